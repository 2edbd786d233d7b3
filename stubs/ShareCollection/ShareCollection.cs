// Stand-in for the network-shares helper class (ShareCollection) that the program uses to turn a
// local path into the UNC path of the Windows share that holds it. This machine publishes no
// Windows shares, so no local path lies under one and every path stays as it is.
namespace Solnotec
{
	public class ShareCollection
	{
		/// <summary>The UNC form of a local path under a share of this machine; here, the path itself.</summary>
		public static string PathToUnc(string path)
		{
			return path;
		}
	}
}
