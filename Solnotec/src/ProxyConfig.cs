using System;
using System.Collections;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace Solnotec
{
	/// <summary>
	/// The proxy choices of Preferences › Connection, kept as AppSetting.* settings, and the proxy
	/// that Communicator installs for the whole process from them: none, the system's ("the same
	/// settings as Internet Explorer"), or the manual ones, tried in order: discovered script
	/// (WPAD), script at UrlPACScript, then ProxyAddress:ProxyPort; direct when none gives a proxy.
	/// </summary>
	public class ProxyConfig : IWebProxy
	{
		[AppSetting(DefaultValue = false)] public bool DoNotUseProxy { get; set; } = false;
		[AppSetting(DefaultValue = true)] public bool UseIEProxySettings { get; set; } = true;
		[AppSetting(DefaultValue = false)] public bool DiscoverProxy { get; set; } = false;
		[AppSetting(DefaultValue = false)] public bool UsePACScript { get; set; } = false;
		[AppSetting(DefaultValue = "")] public string UrlPACScript { get; set; } = "";
		[AppSetting(DefaultValue = false)] public bool UseProxyServer { get; set; } = false;
		[AppSetting(DefaultValue = "")] public string ProxyAddress { get; set; } = "";
		[AppSetting(DefaultValue = (ushort)8080)] public ushort ProxyPort { get; set; } = 8080;
		[AppSetting(DefaultValue = true)] public bool BypassProxyForLocal { get; set; } = true;
		/// <summary>Addresses separated by ';' or ',', '*' standing for any characters, as in Internet Explorer.</summary>
		[AppSetting(DefaultValue = "")] public string BypassProxy { get; set; } = "";

		public ICredentials Credentials { get; set; }

		private PACScriptHost pacHost;
		private string discoveredUrl, scriptUrl, script;
		private bool discovered;

		/// <summary>This machine's network adapters that have an IPv4 address.</summary>
		public static AdapterInfo[] Adapters
		{
			get
			{
				ArrayList list = new ArrayList();
				foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
				{
					if (ni.OperationalStatus != OperationalStatus.Up || ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
						continue;
					IPInterfaceProperties props = ni.GetIPProperties();
					ArrayList ips = new ArrayList();
					foreach (UnicastIPAddressInformation a in props.UnicastAddresses)
						if (a.Address.AddressFamily == AddressFamily.InterNetwork)
							ips.Add(a.Address.ToString());
					if (ips.Count == 0)
						continue;
					AdapterInfo ai = new AdapterInfo();
					ai.macAddr = ni.GetPhysicalAddress().GetAddressBytes();
					ai.ipAddress = (string[])ips.ToArray(typeof(string));
					ai.dnsDomain = props.DnsSuffix;
					ai.dnsName = Dns.GetHostName();
					// the DHCPINFORM goes out as a broadcast: an unknown server is the broadcast address
					ai.dhcpSrvrAddr = IPAddress.Broadcast.ToString();
					try
					{
						foreach (IPAddress dhcp in props.DhcpServerAddresses)
							if (dhcp.AddressFamily == AddressFamily.InterNetwork)
								ai.dhcpSrvrAddr = dhcp.ToString();
					}
					catch (NotImplementedException) { }
					list.Add(ai);
				}
				return (AdapterInfo[])list.ToArray(typeof(AdapterInfo));
			}
		}

		public Uri GetProxy(Uri destination)
		{
			if (DoNotUseProxy)
				return destination;
			if (UseIEProxySettings)
				return WebRequest.GetSystemWebProxy().GetProxy(destination);
			lock (this)
			{
				if (DiscoverProxy && !discovered)
				{
					discovered = true;
					discoveredUrl = Try(delegate { return new WebProxyAutoDiscovery().Discover(); });
				}
				Uri proxy = null;
				if (DiscoverProxy && discoveredUrl != null)
					proxy = FromScript(discoveredUrl, destination);
				if (proxy == null && UsePACScript && UrlPACScript.Length > 0)
					proxy = FromScript(UrlPACScript, destination);
				if (proxy != null)
					return proxy;
			}
			if (UseProxyServer && ProxyAddress.Length > 0)
				return ServerProxy().GetProxy(destination);
			return destination;
		}

		public bool IsBypassed(Uri host)
		{
			return GetProxy(host) == host;
		}

		private System.Net.WebProxy ServerProxy()
		{
			ArrayList bypass = new ArrayList();
			foreach (string s in BypassProxy.Split(';', ',', ' ', '\r', '\n'))
				if (s.Length > 0)
					bypass.Add(Regex.Escape(s).Replace("\\*", ".*"));
			System.Net.WebProxy proxy = new System.Net.WebProxy(ProxyAddress, ProxyPort);
			proxy.BypassProxyOnLocal = BypassProxyForLocal;
			proxy.BypassList = (string[])bypass.ToArray(typeof(string));
			proxy.Credentials = Credentials;
			return proxy;
		}

		/// <summary>
		/// The first usable entry of what the script's FindProxyForURL returns ("PROXY host:port;
		/// DIRECT"): the destination itself for DIRECT, null when the script can't be had or run.
		/// </summary>
		private Uri FromScript(string url, Uri destination)
		{
			if (url != scriptUrl)
			{
				script = Try(delegate
				{
					using (WebClient client = new WebClient())
					{
						client.Proxy = GlobalProxySelection.GetEmptyWebProxy();
						return client.DownloadString(url);
					}
				});
				scriptUrl = url;
			}
			if (script == null)
				return null;
			if (pacHost == null)
				pacHost = new PACScriptHost();
			string result = Try(delegate { return pacHost.Run(script, destination.ToString(), destination.Host); });
			if (result == null)
				return null;
			foreach (string entry in result.Split(';'))
			{
				string[] words = entry.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 1 && words[0].ToUpper() == "DIRECT")
					return destination;
				if (words.Length == 2 && words[0].ToUpper() == "PROXY")
					return new Uri("http://" + words[1]);
			}
			return null;
		}

		private delegate string Getter();

		private static string Try(Getter getter)
		{
			try
			{
				return getter();
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "PROXY");
				return null;
			}
		}
	}
}
