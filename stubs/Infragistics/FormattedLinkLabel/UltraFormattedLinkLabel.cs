// Stand-in for the Infragistics library (Infragistics.Win.FormattedLinkLabel): a link label whose Value is text with <a href> tags.
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Infragistics.Win.FormattedLinkLabel
{
	public delegate void LinkClickedEventHandler(object sender, LinkClickedEventArgs e);

	public class LinkClickedEventArgs : EventArgs
	{
		public LinkClickedEventArgs(string linkRef) { LinkRef = linkRef; OpenLink = true; }
		public string LinkRef { get; }
		/// <summary>Whether the label opens the link's href after the handlers ran.</summary>
		public bool OpenLink { get; set; }
	}

	/// <summary>Shows <see cref="Value"/> with its tags stripped; each &lt;a href&gt; becomes a clickable link.</summary>
	public class UltraFormattedLinkLabel : LinkLabel
	{
		private static readonly Regex Anchor = new Regex("<a\\s+href\\s*=\\s*\"([^\"]*)\"[^>]*>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static readonly Regex Tag = new Regex("<[^>]+>");
		private object value;

		public UltraFormattedLinkLabel()
		{
			base.LinkClicked += OnBaseLinkClicked;
		}

		/// <summary>
		/// These appearances are stored but never applied in this stub, unlike Infragistics, which
		/// draws the label and links with them.
		/// </summary>
		public Appearance Appearance { get; set; } = new Appearance();
		public Appearance LinkAppearance { get; set; } = new Appearance();
		public Appearance ActiveLinkAppearance { get; set; } = new Appearance();
		public Appearance HotTrackLinkAppearance { get; set; } = new Appearance();
		public Appearance VisitedLinkAppearance { get; set; } = new Appearance();
		public new System.Drawing.Size Padding { get; set; }

		public new event LinkClickedEventHandler LinkClicked;

		public object Value
		{
			get { return value; }
			set
			{
				this.value = value;
				// Tags other than anchors are only removed here, so formatting such as bold, which
				// the Infragistics label renders, shows as plain text.
				string markup = value == null ? "" : value.ToString();
				string text = "";
				Links.Clear();
				int last = 0;
				var found = new System.Collections.Generic.List<Tuple<int, int, string>>();
				foreach (Match m in Anchor.Matches(markup))
				{
					text += Strip(markup.Substring(last, m.Index - last));
					string inner = Strip(m.Groups[2].Value);
					found.Add(Tuple.Create(text.Length, inner.Length, m.Groups[1].Value));
					text += inner;
					last = m.Index + m.Length;
				}
				text += Strip(markup.Substring(last));
				Text = text;
				Links.Clear();
				foreach (var f in found)
					Links.Add(f.Item1, f.Item2, f.Item3);
			}
		}

		private static string Strip(string s) { return System.Net.WebUtility.HtmlDecode(Tag.Replace(s, "")); }

		private void OnBaseLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			string href = e.Link.LinkData as string;
			LinkClickedEventArgs args = new LinkClickedEventArgs(href);
			LinkClicked?.Invoke(this, args);
			if (args.OpenLink && !string.IsNullOrEmpty(href))
				Process.Start(href);
		}
	}
}
