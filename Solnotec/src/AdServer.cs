using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>
	/// Client side of the edition and of the sponsored links. The edition, the trial and every
	/// Ads* parameter come from the service's replies (Communicator.GetAdsParams); the ads come from
	/// the provider at AdsGetRequestUrl and are kept in the Ads table with their counters until they
	/// expire and their statistics are sent.
	/// </summary>
	public class AdServer
	{
		public enum ProModes { Pro, Ads, Free, TrialPro }

		public class QueryAdContainerValidEventArgs : EventArgs
		{
			public readonly Controller.InheritedActivity RequestingActivity;
			/// <summary>Set by a container that shows RequestingActivity.</summary>
			public bool IsValidForContainer = false;
			public QueryAdContainerValidEventArgs(Controller.InheritedActivity activity) { RequestingActivity = activity; }
		}
		public delegate void QueryAdContainerValidEventHandler(object sender, QueryAdContainerValidEventArgs args);

		public class NewAdsArrivedEventArgs : EventArgs
		{
			public readonly Controller.InheritedActivity RequestingActivity;
			public readonly Controller.InheritedAd[] NewAds;
			public NewAdsArrivedEventArgs(Controller.InheritedActivity activity, Controller.InheritedAd[] ads) { RequestingActivity = activity; NewAds = ads; }
		}
		public delegate void NewAdsArrivedEventHandler(object sender, NewAdsArrivedEventArgs args);

		public event EventHandler AdsStatusChanged;
		public event QueryAdContainerValidEventHandler QueryAdContainerValid;
		public event NewAdsArrivedEventHandler NewAdsArrived;

		// activity id + keywords hash of the requests under way
		private readonly Hashtable pending = new Hashtable();

		#region Parameters (names starting with "ads" in the service's replies)
		[AppSetting(DefaultValue = false)] public bool AdsEnabled { get; set; } = false;
		/// <summary>The service sets it for the paid edition: the ads may then be collapsed.</summary>
		[AppSetting(DefaultValue = false)] public bool AdsCollapsible { get; set; } = false;
		[AppSetting(DefaultValue = false)] public bool AdsShowOffline { get; set; } = false;
		[AppSetting(DefaultValue = "")] public string AdsProviderId { get; set; } = "";
		/// <summary>Format string; {0} takes the keywords.</summary>
		[AppSetting(DefaultValue = "")] public string AdsGetRequestUrl { get; set; } = "";
		/// <summary>Format string for one keyword ({0}); empty takes the keyword as it is.</summary>
		[AppSetting(DefaultValue = "")] public string AdsGetRequestUrlKeywordFragment { get; set; } = "";
		[AppSetting(DefaultValue = "+")] public string AdsGetRequestUrlKeywordSeparator { get; set; } = "+";
		[AppSetting(DefaultValue = 5)] public int AdsGetRequestUrlMaxNumKeywords { get; set; } = 5;
		/// <summary>Seconds.</summary>
		[AppSetting(DefaultValue = 10)] public int AdsGetRequestTimeout { get; set; } = 10;
		[AppSetting(DefaultValue = 24)] public int AdsHoursBeforeExpiration { get; set; } = 24;
		/// <summary>"Dashboard" or "Details".</summary>
		[AppSetting(DefaultValue = "Dashboard")] public string AdsPosition { get; set; } = "Dashboard";
		[AppSetting(DefaultValue = "")] public string AdsFormat { get; set; } = "";
		[AppSetting(DefaultValue = 3)] public int AdsFormattedLines { get; set; } = 3;
		[AppSetting(DefaultValue = 180)] public int AdsFormattedWidth { get; set; } = 180;
		/// <summary>DataTable filter over an activity's ads; the ads it selects have been shown enough and expire.</summary>
		[AppSetting(DefaultValue = "")] public string AdsImpressionsExpirationExpression { get; set; } = "";
		/// <summary>Picks the keywords out of the activity's name, where/with and comment.</summary>
		[AppSetting(DefaultValue = "")] public string AdsKeywordRegex { get; set; } = "";
		/// <summary>One match per ad, with the groups title, body, link and redirect.</summary>
		[AppSetting(DefaultValue = "")] public string AdsGetResponseRegex { get; set; } = "";
		[AppSetting(DefaultValue = "")] public string AdsGetResponseBaseHref { get; set; } = "";
		/// <summary>A KnownColor name.</summary>
		[AppSetting(DefaultValue = "White")] public string AdsBackColor { get; set; } = "White";
		[AppSetting(DefaultValue = "")] public string AdsExplanation { get; set; } = "";
		#endregion

		private string upgradeUrl, aboutLink, splashText;
		[AppSetting] public string UpgradeUrl { get { return Or(upgradeUrl, Settings.AffiliateUpgradeUrl); } set { upgradeUrl = value; } }
		[AppSetting] public string AboutLink { get { return Or(aboutLink, Settings.AffiliateAboutLink); } set { aboutLink = value; } }
		[AppSetting] public string SplashText { get { return Or(splashText, Settings.AffiliateSplashText); } set { splashText = value; } }

		private static string Or(string value, string otherwise) { return value != null && value.Length > 0 ? value : otherwise; }

		/// <summary>The upgrade page for the user's registered e-mail.</summary>
		public string FullUpgradeUrl
		{
			get { return UpgradeUrl + (UpgradeUrl.IndexOf('?') < 0 ? "?" : "&") + "email=" + Uri.EscapeDataString(App.Identity.Email); }
		}

		/// <summary>
		/// Trial only while the service says one is in progress with days left; Pro when it makes
		/// the ads collapsible (the paid edition, see Communicator.CanRequestTrial); else Ads or Free.
		/// </summary>
		public ProModes ProMode
		{
			get
			{
				if (App.Preferences.TrialInProgress && App.Preferences.DaysInTrial > 0)
					return ProModes.TrialPro;
				if (AdsCollapsible)
					return ProModes.Pro;
				return AdsEnabled ? ProModes.Ads : ProModes.Free;
			}
		}

		public bool Online { get { return App.StatusBarData.ConnectionOK; } }

		public bool CanStartTrial { get { return App.Communicator.CanRequestTrial == ""; } }

		public void NotifyAdsStatusChanged()
		{
			if (AdsStatusChanged != null)
				AdsStatusChanged(this, EventArgs.Empty);
		}

		public void SetDaysInTrial(int days)
		{
			if (App.Preferences.DaysInTrial == days)
				return;
			App.Preferences.DaysInTrial = days;
			NotifyAdsStatusChanged();
		}

		/// <summary>
		/// Takes the "ads…" parameters by name (case aside); other names, and values that don't
		/// convert, are ignored. AdsStatusChanged is raised when a value changed.
		/// </summary>
		public void SetParamsFromHash(Hashtable hash)
		{
			bool changed = false;
			foreach (DictionaryEntry entry in hash)
			{
				PropertyInfo info = GetType().GetProperty((string)entry.Key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
				if (info == null || !info.Name.StartsWith("Ads") || entry.Value == null)
					continue;
				object value;
				try { value = Convert.ChangeType(entry.Value, info.PropertyType, CultureInfo.InvariantCulture); }
				catch (FormatException) { continue; }
				catch (InvalidCastException) { continue; }
				if (!value.Equals(info.GetValue(this, null)))
				{
					info.SetValue(this, value, null);
					changed = true;
				}
			}
			if (changed)
				NotifyAdsStatusChanged();
		}

		/// <summary>Puts every Ads* parameter in hash under the name the service uses ("adsXxx").</summary>
		public void SetHashFromParams(Hashtable hash)
		{
			foreach (PropertyInfo info in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
				if (info.Name.StartsWith("Ads") && info.IsDefined(typeof(AppSettingAttribute), false))
					hash["ads" + info.Name.Substring(3)] = info.GetValue(this, null);
		}

		#region Ads
		/// <summary>
		/// The activity's stored ads for its current keywords; when there are none, the provider is
		/// asked in the background and the ads come with NewAdsArrived.
		/// </summary>
		public Controller.InheritedAd[] GetAds(Controller.InheritedActivity activity, int maxNumAds)
		{
			string[] keywords = Keywords(activity);
			if (keywords.Length == 0)
				return new Controller.InheritedAd[0];
			string hash = Hash(keywords);
			if (AdsImpressionsExpirationExpression.Length > 0)
				Expire(App.Controller.Ads.Select(string.Format(CultureInfo.InvariantCulture, "ObjectId = {0} AND ({1})", activity.Id, AdsImpressionsExpirationExpression)));
			ArrayList ads = new ArrayList();
			foreach (Controller.InheritedAd ad in App.Controller.Ads.Select(string.Format(CultureInfo.InvariantCulture, "ObjectId = {0} AND Expired = false", activity.Id), "Created"))
				if (ad.ContentsHash == hash && ad.Provider == AdsProviderId && ads.Count < maxNumAds)
					ads.Add(ad);
			if (ads.Count == 0 && Online && AdsGetRequestUrl.Length > 0)
				Request(activity, keywords, hash, maxNumAds);
			return (Controller.InheritedAd[])ads.ToArray(typeof(Controller.InheritedAd));
		}

		public Controller.InheritedAd[] GetExpiredAds()
		{
			return (Controller.InheritedAd[])new ArrayList(App.Controller.Ads.Select("Expired = true")).ToArray(typeof(Controller.InheritedAd));
		}

		public void DeleteExpiredAds()
		{
			foreach (Controller.InheritedAd ad in GetExpiredAds())
				ad.Delete();
		}

		public void ExpireAdsByDate()
		{
			DateTime now = DateTime.Now;
			ArrayList old = new ArrayList();
			foreach (Controller.InheritedAd ad in App.Controller.Ads.Select("Expired = false"))
				if (ad.ExpirationDate < now)
					old.Add(ad);
			Expire((System.Data.DataRow[])old.ToArray(typeof(System.Data.DataRow)));
		}

		private static void Expire(System.Data.DataRow[] rows)
		{
			foreach (Controller.InheritedAd ad in rows)
				if (!ad.Expired)
					ad.Expired = true;
		}

		private string[] Keywords(Controller.InheritedActivity activity)
		{
			ArrayList keywords = new ArrayList();
			if (AdsKeywordRegex.Length == 0)
				return new string[0];
			string text = activity["Name"] + " " + activity["WhereWith"] + " " + activity["Comment"];
			foreach (Match m in Regex.Matches(text, AdsKeywordRegex, RegexOptions.IgnoreCase))
				if (keywords.Count < AdsGetRequestUrlMaxNumKeywords && !keywords.Contains(m.Value.ToLower()))
					keywords.Add(m.Value.ToLower());
			return (string[])keywords.ToArray(typeof(string));
		}

		private static string Hash(string[] keywords)
		{
			using (MD5 md5 = MD5.Create())
				return Convert.ToBase64String(md5.ComputeHash(Encoding.UTF8.GetBytes(string.Join(" ", keywords))));
		}

		private void Request(Controller.InheritedActivity activity, string[] keywords, string hash, int maxNumAds)
		{
			string key = activity.Id + " " + hash;
			if (pending.Contains(key))
				return;
			pending[key] = true;
			string[] fragments = new string[keywords.Length];
			for (int i = 0; i < keywords.Length; i++)
				fragments[i] = AdsGetRequestUrlKeywordFragment.Length > 0
					? string.Format(AdsGetRequestUrlKeywordFragment, Uri.EscapeDataString(keywords[i])) : Uri.EscapeDataString(keywords[i]);
			string url = string.Format(AdsGetRequestUrl, string.Join(AdsGetRequestUrlKeywordSeparator, fragments));
			int timeout = AdsGetRequestTimeout * 1000;
			ThreadPool.QueueUserWorkItem(delegate
			{
				string response = null;
				try
				{
					WebRequest request = WebRequest.Create(url);
					request.Timeout = timeout;
					using (WebResponse r = request.GetResponse())
					using (StreamReader reader = new StreamReader(r.GetResponseStream()))
						response = reader.ReadToEnd();
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLineIf(App.TraceSwitch.TraceError, Util.GetAllExceptionMessages(ex), "ADS");
				}
				App.MainForm.BeginInvoke((MethodInvoker)delegate
				{
					pending.Remove(key);
					if (response != null)
						AdsArrived(activity, hash, response, maxNumAds);
				});
			});
		}

		/// <summary>Stores the ads of a reply, if a container still shows the activity, and hands them on.</summary>
		private void AdsArrived(Controller.InheritedActivity activity, string hash, string response, int maxNumAds)
		{
			if (!Util.IsRowThere(activity))
				return;
			QueryAdContainerValidEventArgs query = new QueryAdContainerValidEventArgs(activity);
			if (QueryAdContainerValid != null)
				QueryAdContainerValid(this, query);
			if (!query.IsValidForContainer)
				return;
			ArrayList ads = new ArrayList();
			foreach (Match m in Regex.Matches(response, AdsGetResponseRegex, RegexOptions.IgnoreCase | RegexOptions.Singleline))
			{
				if (ads.Count >= maxNumAds)
					break;
				Controller.InheritedAd ad = App.Controller.Ads.NewAd();
				ad.ObjectId = activity.Id;
				ad.ObjectType = (int)AppLog.ObjectTypes.Activity;
				ad.Provider = AdsProviderId;
				ad.ContentsHash = hash;
				ad.Title = Truncate(m.Groups["title"].Value, 256);
				ad.Body = Truncate(m.Groups["body"].Value, 1000);
				ad.ServerLink = Truncate(Absolute(m.Groups["link"].Value), 1000);
				ad.RedirectTo = Truncate(Absolute(m.Groups["redirect"].Value), 1000);
				ad.ExpirationDate = DateTime.Now.AddHours(AdsHoursBeforeExpiration);
				App.Controller.Ads.AddAd(ad);
				ads.Add(ad);
			}
			if (ads.Count > 0 && NewAdsArrived != null)
				NewAdsArrived(this, new NewAdsArrivedEventArgs(activity, (Controller.InheritedAd[])ads.ToArray(typeof(Controller.InheritedAd))));
		}

		private string Absolute(string link)
		{
			Uri uri;
			if (link.Length > 0 && AdsGetResponseBaseHref.Length > 0 && Uri.TryCreate(new Uri(AdsGetResponseBaseHref), link, out uri))
				return uri.ToString();
			return link;
		}

		private static string Truncate(string s, int max) { return s.Length > max ? s.Substring(0, max) : s; }

		/// <summary>The text of a sponsored link in UltraFormattedLinkLabel markup.</summary>
		public static string FormatStandardAd(string title, string body, string link, string redirect)
		{
			string href = (redirect != null && redirect.Length > 0) ? redirect : link;
			return string.Format("<a href=\"{0}\"><b>{1}</b></a><br/>{2}<br/><span style=\"color:Green;\">{3}</span>",
				SecurityElement.Escape(href), SecurityElement.Escape(title), SecurityElement.Escape(body), SecurityElement.Escape(link));
		}
		#endregion

		#region Messages
		private static string Plain(string formatted)
		{
			return Regex.Replace(Regex.Replace(formatted, "<br\\s*/?>", "\n", RegexOptions.IgnoreCase), "<[^>]+>", "");
		}

		/// <summary>What the sponsored links are, as the service explains them.</summary>
		public void ShowAlert()
		{
			MessageBox.Show(App.DialogParent, AdsExplanation.Length > 0 ? Plain(AdsExplanation) : "These are sponsored links.", "Sponsored Links");
		}

		/// <summary>Asks the service for a trial of the Professional Edition; the service alone grants it.</summary>
		/// <param name="withoutAsking">false first asks the user</param>
		public void OfferStartTrial(bool withoutAsking)
		{
			string whyNot = App.Communicator.CanRequestTrial;
			if (whyNot != "")
			{
				MessageBox.Show(App.DialogParent, Plain(whyNot), "Professional Edition Trial");
				return;
			}
			if (!withoutAsking && MessageBox.Show(App.DialogParent, "Would you like to try the Professional Edition of Accomplice, without sponsored links?",
				"Professional Edition Trial", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;
			MessageBox.Show(App.DialogParent, App.Communicator.EnqueueStartTrial(), "Professional Edition Trial");
		}
		#endregion
	}
}
