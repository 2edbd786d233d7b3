/*
 * Finds a proxy auto-config URL for the machine, first by guessing DNS names and then by asking
 * DHCP. Discover runs the DNS search and falls back to the DHCP search only if that yields
 * nothing. Both searches walk ProxyConfig.Adapters in order and stop at the first adapter that
 * gives an answer. The DHCP path builds a DHCPINFORM request that asks for option 252, broadcasts
 * it from the adapter's own address and scans the reply's options for that URL. Null is returned
 * when neither path finds anything.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Solnotec;

namespace Solnotec
{
	/// <summary>
	/// Implements the WPAD algorithm (cf. Microsoft DHCP Extensions for Web Proxy Autodiscovery v5.0)
	/// </summary>
	public class WebProxyAutoDiscovery
	{
		/// <summary>
		/// Transaction id of the most recent request, overwritten each time BuildDHCPMsg runs.
		/// </summary>
		int xid = 0;

		/// <summary>
		/// DHCP client and server ports; the socket is bound to the client port on the adapter's
		/// address and broadcasts to the server port.
		/// </summary>
		private const int dhcpWpadFromPort  = 68;
		private const int dhcpWpadToPort    = 67;
		/// <summary>
		/// Timeouts in milliseconds, so each adapter may block for up to ten seconds while waiting
		/// for a reply.
		/// </summary>
		private const int sendTimeout       = 1000;
		private const int receiveTimeout    = 10000;

		// DHCP Messages
		// (cf. RFC1541/2131 Dynamic Host Configuration Protocol (June 1997))
		//
		//   0   1   2   3
		//  +---+---+---+---+
		//  |     op(1)     |   Message opcode/type
		//  +---+---+---+---+
		//  |     htype(1)  |   Hardware addr type
		//  +---+---+---+---+
		//  |     hlen(1)   |   Hardware addr length
		//  +---+---+---+---+
		//  |     hops(1)   |   Client sets to zero
		//  +---+---+---+---+
		//  |           xid(4)          |   Transaction ID
		//  +---+---+---+---+---+---+---+---+
		//  |       secs(2)     |       flags(2)    |   Seconds since acq/renewal
		//  +---+---+---+---+---+---+---+---+          reserved - must be 0
		//  |      ciaddr(4)    |   Client IP address
		//  +---+---+---+---+---+---+---+---+
		//  |      yiaddr(4)    |   'your' (client) IP address
		//  +---+---+---+---+---+---+---+---+
		//  |      siaddr(4)    |   Server IP address
		//  +---+---+---+---+---+---+---+---+
		//  |      giaddr(4)    |   Relay agent IP address
		//  +---+---+---+---+---+---+---+---+
		//  |                                               |
		//  +                   chaddr(16)                  +   Client HW address
		//  |                                               |
		//  +---+---+---+---+---+---+---+---+---+---+---+---+
		//  |                                               |
		//  +                   sname(64)                   +   Optional server
		//  |                                               |   host name
		//  +---+---+---+---+---+---+---+---+---+---+---+---+
		//  |                                               |
		//  +                   file(128)                   +   Boot file name
		//  |                                               |
		//  +---+---+---+---+---+---+---+---+---+---+---+---+
		//  |                                   options(312)|
		//  +---+---+---+---+---+---+---+---+---+---+---+---+
		//
		//
		// DHCP Options (Client->Server):
		// client identifier - type/length (cf. RFC2132 DHCP Options and BOOTP Vendor Extensions (March 1997))
		//
		//   0   1   2  (3)                     (3+3)
		//  +---+---+---+---+...+---+         +---+...+---+
		//  | 53|  1| 8 | 61|...|len|  host   | n |addr...|
		//  +---+---+---+---+...+---+   +-----+---+...+---+
		//    ^   ^   ^           ^     |       |     
		//    |   |   |           |     |       | 
		//    |   |   |           |     |     htype(hardware addr type)
		//    |   |   |           | +---+---+...+---+---+
		//    |   |   |           | | 12|len|host.dom.name   |
		//    |   |   |           | +---+---+...+---+---+
		//    |   |   |           |                         
		//    |   |   |          (client identifier)=61             	 
		//    |   |  (dhcp message type)=8 (DHCPINFORM)
		//    |  length=1
		//   (dhcp message type)=53

		private const int offOpCode         = 0;
		private const byte OPCODE_BOOTREQUEST = 1;
		private const byte OPCODE_BOOTREPLY   = 2;
		private const int offHtype          = 1;
		private const byte HTYPE_ETHERNET    = 1;
		private const int offHlen           = 2;
		private const byte HLEN_ETHERNET    = 6;
		private const int offHops           = 3;
		private const byte HOPS = 0;
		private const int offXid            = 4;
		private const int offSecs           = 8;
		private const int offFlags          = 10;
		private const int offCipAddr        = 12;
		private const int offYipAddr        = 16;
		private const int offSipAddr        = 20;
		private const int offGipAddr        = 24;
		private const int offCHAddr         = 28;
		private const int offSname          = 34;
		private const int offFile           = 98;
		private const int offOpt1           = 236;
		private const byte MGC_COOKIE1		= 99;
		private const int offOpt2           = 237;
		private const byte MGC_COOKIE2		= 130;
		private const int offOpt3           = 238;
		private const byte MGC_COOKIE3		= 83;
		private const int offOpt4           = 239;
		private const byte MGC_COOKIE4		= 99;
		private const int offOptId1         = 240;
		private const byte OPTIONID_53		= 53;	// Type of DHCP msg
		private const int offLen1           = 241;
		private const int offCode           = 242;
		private const byte CODE_DHCPINFORM	= 8;
		private const int offOptId2         = 243;
		private const byte OPTIONID_CLID	= 61;	// Client Identifier
		private const int offLen2           = 244;
		/// <summary>
		/// offMacAddr to offOptId3 leaves exactly six bytes, so these fixed offsets hold only for a
		/// six-byte hardware address.
		/// </summary>
		private const int offHtype1		    = 245;
		private const int offMacAddr        = 246; 
		private const int offOptId3         = 252;
		private const byte OPTIONID_HOSTNAME = 12;	// i.e. Host Domain Name
		private const int offLen3           = 253;
		private const int offDnsName        = 254;
		/// <summary>
		/// These offsets are relative to the end of the host name, because its length varies: the
		/// parameter request list code, its length, the requested code and the end marker.
		/// </summary>
		private const int addOptId4         = 0;
		private const byte OPTIONID_PARAMREQLIST = 55;
		private const int addLen4           = 1;	// len=1
		private const int addCode           = 2;
		private const byte CODE_WPAD        = 252;	// WPAD DHCP code
		private const int addEOOpt          = 3;
		private const byte OPTIONID_ENDOFOPTIONS = 255;

		//
		// DHCP Options (Server->Client):
		// Message type - can be one of {DHCPOFFER, DHCPDECLINE, DHCPACK or DHCPNAK}
		//
		//   0   1   2  
		//  +---+---+---+
		//  | 53|  1| n |
		//  +---+---+---+
		//    ^   ^   ^
		//    |   |   |
		//    |   |  (dhcp message type) 
		//    |  length=1
		//   (dhcp message type)=53
		//
		// and the DHCP options (Server->Client):
		// WPAD DHCP option (cf. MS-DHCP pg. 7)
		//
		//   0   1   2 
		//  +---+---+---+ 
		//  |252|  n| * |
		//  +---+---+---+
		//    ^   ^   ^
		//    |   |  (Uninterprested pac file)
		//    | (n=length=strlen(*))
		//  wpadTag=252
		//  
		private const byte CODE_MESSAGEID = 53;
		/// <summary>
		/// Message-type values that make GetDHCPReplyUrl treat a reply as refused.
		/// </summary>
		private const byte MSG_NAK = 6;
		private const byte MSG_DECLINE = 4;

		/// <summary>
		/// Discovers proxy server settings
		/// </summary>
		/// <returns>PAC-compliant javascript URL</returns>
		public string Discover()
		{
			//
			// 1. Try DNS well-knowns "http://wpad.<DOMAIN>/wpad.dat"
			//
			string result = DiscoverDnsRecord();
			if (result == null || result.Length == 0)
			{
				//
				// 2. Try DHCP WPAD Option [251..254]
				//
				result = DiscoverDhcpRecord();
			}

			return result;
		}
 
		private string DiscoverDnsRecord()
		{
			foreach (AdapterInfo ai in ProxyConfig.Adapters)
			{
				string domain = ai.dnsDomain;
				if (domain != null && domain.Length > 0)
				{
					int i = domain.IndexOf('.');
					// Tries wpad.<domain>, then strips the leftmost label and tries again while
					// the remainder still contains a dot. For example, a.b.corp.com tries
					// wpad.a.b.corp.com, wpad.b.corp.com and wpad.corp.com; after the name is
					// stripped to com the dot index is -1 and the loop stops, so the top-level
					// name alone is never tried. A domain without a dot is tried once.
					do
					{
						string wpad = "wpad." + domain;
						try 
						{
							// Only whether the name resolves matters; the returned addresses are
							// discarded, and a failure shows up as the exception caught below.
							Dns.Resolve(wpad);
							string str = String.Format("http://{0}/wpad.dat", wpad);
							System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceInfo, "Using DNS, discovered PAC URL: "+str, "TRACE"); 
							return str;
						}
						catch 
						{
							// no-op..
						}
						if (i > 0)
						{
							domain = domain.Substring(i+1);
							i = domain.IndexOf('.');
						}
					} while (i > 0);
				}
			}
			return null;
		}

		private string DiscoverDhcpRecord()
		{
			foreach (AdapterInfo ai in ProxyConfig.Adapters)
			{
				System.Net.IPAddress ipDhcpSrvr = System.Net.IPAddress.Parse(ai.dhcpSrvrAddr);
				Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				try
				{
					// Binding to the adapter's first IP address on port 68 sends the broadcast out
					// on that adapter and lets its reply arrive here; a bind failure is not caught
					// and leaves the method, though the finally block still closes the socket.
					IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(ai.ipAddress[0]), dhcpWpadFromPort);
					socket.Bind(endPoint);
					socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
					socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, sendTimeout);
					socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, receiveTimeout);

					byte[] msg = BuildDHCPMsg(ai);
					socket.SendTo(msg, new IPEndPoint(IPAddress.Broadcast, dhcpWpadToPort));

					byte[] reply = new byte[1024];
					IPEndPoint listenEP = new IPEndPoint(IPAddress.Any, dhcpWpadFromPort);
					EndPoint remoteEP = (EndPoint)listenEP;
					int replyLen = 0;
					try
					{
						// A timeout raises SocketException, which is swallowed, so replyLen stays
						// 0 and the parser below rejects the empty buffer.
						replyLen = socket.ReceiveFrom(reply, ref remoteEP);
					}
					catch (SocketException)
					{
						// no reply on this adapter..
					}

					string str = GetDHCPReplyUrl(reply, replyLen);
					if (str != null && str.Length > 0)
					{
						System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceInfo, "Using DHCP, discovered PAC URL: "+str, "TRACE"); 
						return str;
					}
				}
				finally
				{
					// Runs for every adapter, including the one that returns a URL, so no socket
					// stays open.
					socket.Close();
				}
			}
			return null;
		}

		private byte[] BuildDHCPMsg(AdapterInfo ai)
		{
			IPAddress ipClient = IPAddress.Parse(ai.ipAddress[0]);
			// The size is the fixed part up to the host name, then the host name itself, then four
			// bytes: three for the parameter request list option and one for the end marker. For a
			// four-character host name the buffer is 254+4+4 = 262 bytes, and the end marker lands
			// at index 261. Fields not written stay zero because new arrays are zero-filled.
			byte[] buf = new byte[offDnsName + ai.dnsName.Length + 3 + 1];
			System.Random rand = new Random((int)(System.DateTime.Now.Ticks & 0xFFFF));

			buf[offOpCode]    = OPCODE_BOOTREQUEST;
			buf[offHtype]     = HTYPE_ETHERNET;
			buf[offHlen]      = HLEN_ETHERNET;
			buf[offHops]      = HOPS;

			// Set a random transaction id
			xid = rand.Next();
			// HostToNetworkOrder makes the four bytes at offset 4 (offXid) go out big-endian, as
			// DHCP expects.
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder(xid)).CopyTo(buf, 4); // into 4 bytes

			ipClient.GetAddressBytes().CopyTo(buf, offCipAddr);
			//remaining off$Addr fields left as 0; assumes (or must ensure) buf is initialsed with "0"'s

			ai.macAddr.CopyTo(buf, offCHAddr);

			// BOOTP/DHCP magic cookie.
			buf[offOpt1] = MGC_COOKIE1;
			buf[offOpt2] = MGC_COOKIE2;
			buf[offOpt3] = MGC_COOKIE3;
			buf[offOpt4] = MGC_COOKIE4;

			// DHCP Message Type (type=1,len=1,code=CODE_DHCPINFORM)
			buf[offOptId1] = OPTIONID_53;
			buf[offLen1]   = 1;
			buf[offCode]   = CODE_DHCPINFORM;

			// DHCP Client Identifier (type=61,len=7,code=1,n[6])
			buf[offOptId2] = OPTIONID_CLID;
			// The length covers the hardware type byte plus the address, so it is 7 for a six-byte
			// MAC.
			buf[offLen2]   = (byte)(1+ai.macAddr.Length);
			buf[offHtype1] = HTYPE_ETHERNET;
			ai.macAddr.CopyTo(buf, offMacAddr); // Ethernet
			
			// Host Domain Name Options (type=12,len=n,code+)
			buf[offOptId3] = offCipAddr;
			buf[offLen3]   = (byte)ai.dnsName.Length;
			// ASCII gives one byte per character, so the copied bytes match the length written
			// above and the sizing of buf.
			System.Text.Encoding.ASCII.GetBytes(ai.dnsName).CopyTo(buf, offDnsName);

			// Finally, add the the PARAMETER_REQUEST_LIST (code=CODE_WPAD*) 
			// so we can get the WPAD option - client requests this info..
			int add = offDnsName + ai.dnsName.Length;
			// Asks the server to include option 252 in its reply, which is the code
			// GetDHCPReplyUrl looks for.
			buf[add+addOptId4] = OPTIONID_PARAMREQLIST;
			buf[add+addLen4] = 1;
			buf[add+addCode] = CODE_WPAD;
			buf[add+addEOOpt] = OPTIONID_ENDOFOPTIONS;

			return buf;
		}

		private string GetDHCPReplyUrl(byte[] reply, int len)
		{
			// Replies shorter than 244 bytes cannot reach the options and are rejected; this
			// includes a zero length after a timeout.
			if (reply == null || len < offLen2)
				return null;

			int x = offOptId1;

			if (reply[offOpt1]==MGC_COOKIE1 &&
				reply[offOpt2]==MGC_COOKIE2 &&
				reply[offOpt3]==MGC_COOKIE3 &&
				reply[offOpt4]==MGC_COOKIE4 )
			{
				int optlen;
				// Walks the code, length and value triples from offset 240. It returns null as
				// soon as a length byte or a value would run past len, so it never reads beyond
				// the received data.
				while (x < len)
				{
					byte code = reply[x++];
					if (x >= len)
						return null;
					optlen = reply[x++];
					if (x + optlen > len)
						return null;
					switch (code)
					{
						// A NAK or DECLINE message type ends the search with null; any other
						// message type is skipped like an unknown option.
						case CODE_MESSAGEID:
							// Is this a decline or nack message? 
							if (optlen > 0 &&
								(reply[x]==MSG_NAK ||
								reply[x]==MSG_DECLINE))
							{
								return null; // Rejected..
							}
							break;
						// Is it the WPAD URL (252)?
						case CODE_WPAD:
							if (optlen < 1)
								return null;
							// The last byte of the value is dropped, so an option of length 30
							// yields a 29-character URL.
							return System.Text.Encoding.ASCII.GetString(reply, x, optlen - 1);
						default:
							// Advance to next option..
							break;
					}
					x += optlen;
				}
			}
			return null;
		}
	}
}
