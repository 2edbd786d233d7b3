/*
 * Checks how ProxyConfig chooses a proxy. With a PAC script it downloads the script from its URL
 * and uses the proxy the script names. With a fixed proxy server it builds the proxy URI from
 * address and port and checks hosts against a bypass list.
 */
using System;
using System.Net;
using System.Text;
using System.Threading;
using Solnotec;
using Xunit;

namespace Tests.PAC
{
    public class ProxyConfigTests
    {
        [Fact]
        public void PacScriptChoiceGivesTheProxyTheScriptNames()
        {
            const string script =
                "function FindProxyForURL(url, host) {\n" +
                "  return isPlainHostName(host) ? \"DIRECT\" : \"PROXY proxy.example:8080; DIRECT\";\n" +
                "}\n";
            HttpListener listener = new HttpListener();
            // The listener serves the script on loopback at a random port between 20000 and 39999.
            int port = new Random().Next(20000, 40000);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // The worker answers only the first request, whatever path it asks for, with the
            // script text.
            ThreadPool.QueueUserWorkItem(delegate
            {
                HttpListenerContext context = listener.GetContext();
                byte[] body = Encoding.ASCII.GetBytes(script);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });
            try
            {
                ProxyConfig config = new ProxyConfig();
                config.UseIEProxySettings = false;
                config.UsePACScript = true;
                config.UrlPACScript = "http://127.0.0.1:" + port + "/proxy.pac";
                // The script's first entry, the 8080 proxy, comes back as an http URI, and the
                // DIRECT fallback after it is not used.
                Assert.Equal(new Uri("http://proxy.example:8080/"), config.GetProxy(new Uri("http://www.example.org/a.html")));
                // wiki is a plain host name, so the script returns DIRECT and the URL counts as
                // bypassed.
                Assert.True(config.IsBypassed(new Uri("http://wiki/start")));
            }
            finally
            {
                // The listener is closed even when an assertion fails.
                listener.Close();
            }
        }

        [Fact]
        public void ProxyServerChoiceSkipsTheBypassList()
        {
            ProxyConfig config = new ProxyConfig();
            config.UseIEProxySettings = false;
            config.UseProxyServer = true;
            config.ProxyAddress = "proxy.example";
            config.ProxyPort = 3128;
            // Entries are separated by semicolons and may use wildcards: one matches intranet host
            // names, the other IP addresses starting with 10.
            config.BypassProxy = "*.intranet.example; 10.*";
            // Address and port become an http URI with a trailing slash.
            Assert.Equal(new Uri("http://proxy.example:3128/"), config.GetProxy(new Uri("http://www.example.org/")));
            Assert.True(config.IsBypassed(new Uri("http://wiki.intranet.example/")));
            Assert.True(config.IsBypassed(new Uri("http://10.1.2.3/")));
        }
    }
}
