/*
 * Builds a borderless, topmost, centred white 400×160 window with no taskbar button. Its single
 * label fills the window and shows the product name, the version from Settings, a starting notice
 * and Settings' affiliate text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>The window shown while the application starts: product, version and affiliate text.</summary>
	public class Splash : Form
	{
		public Splash()
		{
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = false;
			TopMost = true;
			BackColor = Color.White;
			ClientSize = new Size(400, 160);
			Text = "Accomplice";

			Label label = new Label();
			label.Dock = DockStyle.Fill;
			label.TextAlign = ContentAlignment.MiddleCenter;
			label.Font = new Font(FontFamily.GenericSansSerif, 11f);
			label.Text = "Accomplice\u2122\r\nVersion " + Settings.FullVersion + "\r\n\r\nStarting...\r\n" + Settings.AffiliateSplashText;
			Controls.Add(label);
		}
	}
}
