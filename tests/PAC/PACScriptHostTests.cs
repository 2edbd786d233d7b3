/*
 * Runs a proxy auto-config script through PACScriptHost.Run, which takes the script, the URL and
 * the host and returns the string that FindProxyForURL gives. The script sends plain and intranet
 * hosts direct, download paths to one proxy and everything else to another with a direct fallback.
 * A script with a syntax error must raise ApplicationException.
 */
using System;
using Solnotec;
using Xunit;

namespace Tests.PAC
{
    public class PACScriptHostTests
    {
        const string Script =
            "function FindProxyForURL(url, host) {\n" +
            "  if (isPlainHostName(host) || dnsDomainIs(host, \".intranet.example\"))\n" +
            "    return \"DIRECT\";\n" +
            "  if (shExpMatch(url, \"*/downloads/*\"))\n" +
            "    return \"PROXY files.example:3128\";\n" +
            "  return \"PROXY proxy.example:8080; DIRECT\";\n" +
            "}\n";

        [Fact]
        public void RunGivesTheProxyTheScriptNamesForEachUrl()
        {
            using (PACScriptHost host = new PACScriptHost())
            {
                // An outside host with an ordinary path falls through to the last return, and both
                // entries come back in one string.
                Assert.Equal("PROXY proxy.example:8080; DIRECT", host.Run(Script, "http://www.example.org/index.html", "www.example.org"));
                Assert.Equal("DIRECT", host.Run(Script, "http://wiki.intranet.example/start", "wiki.intranet.example"));
                // Same host as the first case, but the download path matches first.
                Assert.Equal("PROXY files.example:3128", host.Run(Script, "http://www.example.org/downloads/a.zip", "www.example.org"));
            }
        }

        [Fact]
        public void ScriptWithSyntaxErrorThrowsThePacScriptError()
        {
            using (PACScriptHost host = new PACScriptHost())
            {
                ApplicationException e = Assert.Throws<ApplicationException>(() =>
                    host.Run("function FindProxyForURL(url, host) {\n  return \"DIRECT\";\n", "http://a.example/", "a.example"));
                // The message opens with the error position and carries the script as given after
                // "unmodified script:".
                Assert.StartsWith("PAC script error (3,", e.Message);
                Assert.Contains("unmodified script:", e.Message);
            }
        }
    }
}
