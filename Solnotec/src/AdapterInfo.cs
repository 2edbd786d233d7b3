/*
 * Holds addressing details for one network adapter and turns a colon-separated hex MAC string into
 * six bytes.
 */
namespace Solnotec
{
	/// <summary>
	/// Manage Ethernet and network adapters.
	/// </summary>
	public struct AdapterInfo
	{
		public byte[] macAddr;
		public string dhcpSrvrAddr;
		public string dnsDomain;
		public string dnsName;
		public string[] ipAddress;

		public void SetMacAddress(string mac)
		{
            int             i1 = 0, i2, j = 0;
			macAddr = new byte[6];
			do
			{
				i2 = mac.IndexOf(':',i1);
				if(i2<0)
				{
					i2 = mac.Length;
				}
				// Each group parses as hex, so "00:1A:FF" gives 0x00, 0x1A, 0xFF, and a seventh
				// group overruns the array.
				macAddr[j++] = 
					byte.Parse(mac.Substring(i1,i2-i1),
					System.Globalization.NumberStyles.AllowHexSpecifier);
				i1=i2+1;
			} while (i2<mac.Length); 
		}

   }
}
