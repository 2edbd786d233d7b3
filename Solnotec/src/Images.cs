using System;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace Solnotec
{
	/// <summary>
	/// The images embedded in this assembly, by file name ("Right.bmp",
	/// "ActivitiesList.onmyplate.bmp").
	/// </summary>
	public static class Images
	{
		/// <summary>The background colour of the bitmaps, made transparent where they are shown.</summary>
		public static readonly Color transparentColor = Color.Magenta;

		/// <summary>A new bitmap of the resource.</summary>
		public static Bitmap GetBitmap(string name)
		{
			using (Stream stream = Open(name))
			using (Bitmap bitmap = new Bitmap(stream))
				return new Bitmap(bitmap);
		}

		/// <summary>An .ico resource, or a bitmap resource made into an icon.</summary>
		public static Icon GetIcon(string name)
		{
			if (!name.EndsWith(".ico", StringComparison.OrdinalIgnoreCase))
				using (Bitmap bitmap = GetBitmap(name))
					return Icon.FromHandle(bitmap.GetHicon());
			using (Stream stream = Open(name))
				return new Icon(stream);
		}

		/// <summary>The resource Solnotec.name, or else the one whose name ends in .name.</summary>
		private static Stream Open(string name)
		{
			Assembly assembly = typeof(Images).Assembly;
			Stream stream = assembly.GetManifestResourceStream("Solnotec." + name);
			if (stream != null) return stream;
			foreach (string resource in assembly.GetManifestResourceNames())
				if (resource.EndsWith("." + name, StringComparison.OrdinalIgnoreCase))
					return assembly.GetManifestResourceStream(resource);
			throw new ArgumentException("No embedded image " + name, "name");
		}
	}
}
