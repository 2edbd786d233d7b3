/*
 * Gives email rows in a typed data table a fixed set of actions (mark read, open, reply, forward,
 * delete, move, list recipients, read plain-text body), each in a synchronous and a Begin/End
 * form. Each Begin method first checks the SupportedFeatures flags and returns null for an
 * unsupported action. Otherwise it starts a private delegate over the matching virtual Impl method
 * with BeginInvoke and files the delegate in one static map under its IAsyncResult. The End method
 * takes that delegate back out and calls EndInvoke. The base class supports no feature and its
 * Impl methods do nothing, so subclasses override both. A static helper fills a tooltip from a
 * row's subject and trimmed body text.
 */
using System;
using System.Data;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace Solnotec
{
	/// <summary>
	/// An IAsyncResult that reports the work as already finished and done synchronously; its
	/// AsyncWaitHandle returns null, so it offers no handle to wait on.
	/// </summary>
	class DummyAsyncResult : IAsyncResult
	{
		internal DummyAsyncResult(object state, object result)
		{
			this.state = state;
		}

		private object state, result;
		internal object Result { get {return result;} set {result = value;} }
		public object AsyncState
		{ 	get { return state; }
		}
		public bool CompletedSynchronously
		{	get { return true; }
		}
		public System.Threading.WaitHandle AsyncWaitHandle
		{	get { return null; }
		}
		public bool IsCompleted
		{	get { return true; }
		}
	}

	/// <summary>
	/// Common abstract base class for email entries.
	/// </summary>
	public abstract class Email : SyncSchemaTDS.Email, IEmailDataRow, IEmail
	{
		/// <summary>
		/// Emails.OnRowChanging and OnRowDeleting read this through MapiNotification; when it is
		/// true they let this row be changed or deleted.
		/// </summary>
		protected bool mapiNotification = false;

		internal Email(DataRowBuilder rb) : base(rb)
		{
			// Written through base because the Id override below throws on set; rows are numbered
			// 0, 1, 2 … in build order, and the numbering restarts with each process.
			base.Id = nextId++;
		}
		internal bool MapiNotification
		{
			get { return mapiNotification; }
		}
		/// <summary>
		/// Id is fixed by the constructor; any later assignment throws.
		/// </summary>
		public override int Id
		{
			get	{ return base.Id; }
			set	{
				throw new InvalidOperationException ("The property Id is read-only.");
			}
		}
		/// <summary>
		/// Keeps HashEntryId in step with the bytes, which Emails.FindByEntryId depends on when it
		/// selects by hash.
		/// </summary>
		public override byte[] EntryId
		{
			get { return base.EntryId; }
			set {
				base.EntryId = value;
				base.HashEntryId = ByteArrayExt.GetHashCode(value);
			}
		}
		/// <summary>
		/// Changes only as a side effect of setting EntryId.
		/// </summary>
		public override int HashEntryId
		{
			get	{ return base.HashEntryId; }
			set	{
				throw new InvalidOperationException ("The property HashEntryId is read-only.");
			}
		}
		/// <summary>
		/// Keeps HashInstanceKey in step for Emails.FindByInstanceKey.
		/// </summary>
		public override byte[] InstanceKey
		{
			get { return base.InstanceKey; }
			set {
				base.InstanceKey = value;
				base.HashInstanceKey = ByteArrayExt.GetHashCode(value);
			}
		}
		public override int HashInstanceKey
		{
			get	{ return base.HashInstanceKey; }
			set	{
				throw new InvalidOperationException ("The property HashInstanceKey is read-only.");
			}
		}
		/// <summary>
		/// The int column is cast without checking, so a stored number with no named member comes
		/// back as that raw value.
		/// </summary>
		public virtual FollowupFlag FollowupFlag
		{	
			get { return (FollowupFlag)base.FollowupFlag; }
			set { base.FollowupFlag = (int)value; }
		}
		public virtual FollowupFlagColor FlagColor
		{	
			get { return (FollowupFlagColor)base.FlagColor; }
			set { base.FlagColor = (int)value; }
		}
		public virtual SyncImportance Importance
		{	
			get { return (SyncImportance)base.Importance; }
			set { base.Importance = (int)value; }
		}
		/// <summary>
		/// With None, every Begin method returns null and every synchronous call returns at once,
		/// or with an empty result, until a subclass widens this.
		/// </summary>
		public virtual SupportedFeatures SupportedFeatures
		{	get { return SupportedFeatures.None; }
		}
		/// <summary>
		/// Blocks until SetReadImpl has run on a thread-pool thread; if the feature is missing,
		/// Begin gives null and End returns at once.
		/// </summary>
		public virtual void SetRead(bool readValue)
		{
			EndSetRead(BeginSetRead(readValue, null, null));
		}
		public virtual IAsyncResult BeginSetRead(bool readValue, 
			AsyncCallback callback, object obj)
		{
			// && binds tighter than ||, so marking read needs the SetRead flag and marking unread
			// needs SetUnRead; for example, SetRead alone lets true through but returns null for
			// false.
			if (readValue && (SupportedFeatures & SupportedFeatures.SetRead) == 0
			||	!readValue && (SupportedFeatures & SupportedFeatures.SetUnRead) == 0)
			{
				return null;
			}
			SetReadDlgt dlgt = new SetReadDlgt(SetReadImpl);
			// BeginInvoke runs SetReadImpl on a thread-pool thread; the delegate is kept because
			// EndInvoke must be called on the same delegate that started the call.
			IAsyncResult ar = dlgt.BeginInvoke(readValue, callback, obj);
			Keep(ar, dlgt);
			return ar;
		}
		public virtual void EndSetRead(IAsyncResult ar)
		{
			// A null result is what Begin returns for an unsupported feature, so there is nothing
			// to finish.
			if (ar == null)
			{
				return;
			}
			// TakeBack removes the entry, so a second End with the same result, or a result from
			// elsewhere, gets null and does nothing; EndInvoke rethrows any exception from
			// SetReadImpl.
			SetReadDlgt dlgt = (SetReadDlgt)TakeBack(ar);
			if (dlgt != null)
			{
				dlgt.EndInvoke(ar);
			}
		}

		#region BeginOpen Open EndOpen
		public virtual void Open(IWin32Window wnd)
		{
			EndOpen(BeginOpen(wnd, null, null));
		}
		/// <summary>
		/// Same pattern as BeginSetRead, gated on the Open flag.
		/// </summary>
		public virtual IAsyncResult BeginOpen(IWin32Window wnd, 
			AsyncCallback callback, object obj)
		{
			if ((SupportedFeatures & SupportedFeatures.Open) == 0)
			{
				return null;
			}
			OpenDlgt dlgt = new OpenDlgt(OpenImpl);
			IAsyncResult ar = dlgt.BeginInvoke(wnd, callback, obj);
			Keep(ar, dlgt);
			return ar;
		}
		public virtual void EndOpen(IAsyncResult ar)
		{
			if (ar == null)
			{
				return;
			}
			OpenDlgt dlgt = (OpenDlgt)TakeBack(ar);
			if (dlgt != null)
			{
				dlgt.EndInvoke(ar);
			}
		}
		#endregion

		#region BeginReply Reply EndReply
		public virtual void Reply(IWin32Window wnd, bool all)
		{
			EndReply(BeginReply(wnd, all, null, null));
		}
		/// <summary>
		/// Same pattern, gated on Reply; all is passed through to ReplyImpl unchanged.
		/// </summary>
		public virtual IAsyncResult BeginReply(IWin32Window wnd, bool all, 
			AsyncCallback callback, object obj)
		{
			if ((SupportedFeatures & SupportedFeatures.Reply) == 0)
			{
				return null;
			}
			ReplyDlgt dlgt = new ReplyDlgt(ReplyImpl);
			IAsyncResult ar = dlgt.BeginInvoke(wnd, all, callback, obj);
			Keep(ar, dlgt);
			return ar;
		}
		public virtual void EndReply(IAsyncResult ar)
		{
			if (ar == null)
			{
				return;
			}
			ReplyDlgt dlgt = (ReplyDlgt)TakeBack(ar);
			if (dlgt != null)
			{
				dlgt.EndInvoke(ar);
			}
		}
		#endregion

		#region BeginForward EndForward Forward
		public virtual void Forward(IWin32Window wnd)
		{
			EndForward(BeginForward(wnd, null, null));
		}
		public virtual IAsyncResult BeginForward(IWin32Window wnd, 
			AsyncCallback callback, object obj)
		{
			if ((SupportedFeatures & SupportedFeatures.Forward) == 0)
			{
				return null;
			}
			ForwardDlgt dlgt = new ForwardDlgt(ForwardImpl);
			IAsyncResult ar = dlgt.BeginInvoke(wnd, callback, null);
			Keep(ar, dlgt);
			return ar;
		}
		public virtual void EndForward(IAsyncResult ar)
		{
			if (ar == null)
			{
				return;
			}
			ForwardDlgt dlgt = (ForwardDlgt)TakeBack(ar);
			if (dlgt != null)
			{
				dlgt.EndInvoke(ar);
			}
		}
		#endregion

		public virtual void Delete(IWin32Window wnd, bool moveToDeletedFolder)
		{
			EndDelete(BeginDelete(wnd, moveToDeletedFolder, null, null));
		}
		/// <summary>
		/// Same pattern, gated on Delete; moveToDeletedFolder is passed through to DeleteImpl.
		/// </summary>
		public virtual IAsyncResult BeginDelete(IWin32Window wnd, 
			bool moveToDeletedFolder, 
			AsyncCallback callback, object state)
		{
			if ((SupportedFeatures & SupportedFeatures.Delete) == 0)
			{
				return null;
			}
			DeleteDlgt dlgt = new DeleteDlgt(DeleteImpl);
			IAsyncResult ar = dlgt.BeginInvoke(wnd, moveToDeletedFolder, callback, null);
			Keep(ar, dlgt);
			return ar;		
		}
		public virtual void EndDelete(IAsyncResult ar)
		{
			if (ar == null)
			{
				return;
			}
			DeleteDlgt dlgt = (DeleteDlgt)TakeBack(ar);
			if (dlgt != null)
			{
				dlgt.EndInvoke(ar);
			}
		}

		#region BeginMoveToFolder Move EndMoveToFolder
		public virtual void MoveToFolder(IWin32Window wnd, string EntryId)
		{
			EndMoveToFolder(BeginMoveToFolder(wnd, EntryId, null, null));
		}
		/// <summary>
		/// Same pattern, gated on MoveToFolder; EntryId here is the target string handed to
		/// MoveToFolderImpl.
		/// </summary>
		public virtual IAsyncResult BeginMoveToFolder(IWin32Window wnd, string EntryId, 
			AsyncCallback callback, object state)
		{
			if ((SupportedFeatures & SupportedFeatures.MoveToFolder) == 0)
			{
				return null;
			}
			MoveToFolderDlgt dlgt = new MoveToFolderDlgt(MoveToFolderImpl);
			IAsyncResult ar = dlgt.BeginInvoke(wnd, EntryId, callback, null);
			Keep(ar, dlgt);
			return ar;		
		}
		public virtual void EndMoveToFolder(IAsyncResult ar)
		{
			if (ar == null)
			{
				return;
			}
			MoveToFolderDlgt dlgt = (MoveToFolderDlgt)TakeBack(ar);
			if (dlgt != null)
			{
				dlgt.EndInvoke(ar);
			}
		}
		#endregion

		/// <summary>
		/// Returns an empty array, not null, when the feature is missing, because End falls through
		/// to its empty default.
		/// </summary>
		public virtual string[] GetRecipientList(RecipientType recipientType, bool includeMyself)
		{
			return EndGetRecipientList(BeginGetRecipientList(recipientType, includeMyself, null, null));
		}
		public virtual IAsyncResult BeginGetRecipientList(RecipientType recipientType, bool includeMyself, 
			AsyncCallback callback, object obj)
		{
			if ((SupportedFeatures & SupportedFeatures.GetRecipientList) == 0)
			{
				return null;
			}
			GetRecipientListDlgt dlgt = new GetRecipientListDlgt(GetRecipientListImpl);
			IAsyncResult ar = dlgt.BeginInvoke(recipientType, includeMyself, callback, obj);
			Keep(ar, dlgt);
			return ar;
		}
		/// <summary>
		/// Default used only if a subclass enables GetRecipientList without overriding this.
		/// </summary>
		protected virtual string[] GetRecipientListImpl(RecipientType recipientType, bool includeMyself)
		{
			return new string[] {};
		}
		private delegate string[] GetRecipientListDlgt(RecipientType recipientType, bool includeMyself);
		/// <summary>
		/// Returns the Impl result; a null or unknown async result gives an empty array.
		/// </summary>
		public virtual string[] EndGetRecipientList(IAsyncResult ar)
		{
			if (ar != null)
			{
				GetRecipientListDlgt dlgt = (GetRecipientListDlgt)TakeBack(ar);
				if (dlgt != null)
				{
					return dlgt.EndInvoke(ar);
				}
			}
			return new string[] {};
		}

		public virtual string GetPlainTextBody(int maxLength)
		{
			// Returns string.Empty when GetPlainTextBody is not supported.
			return EndGetPlainTextBodyDlgt(BeginGetPlainTextBody(maxLength, null, null));
		}
		public virtual IAsyncResult BeginGetPlainTextBody(int maxLength, 
			AsyncCallback callback, object obj)
		{
			if ((SupportedFeatures & SupportedFeatures.GetPlainTextBody) == 0)
			{
				return null;
			}
			GetPlainTextBodyDlgt dlgt = new GetPlainTextBodyDlgt(GetPlainTextBodyImpl);
			IAsyncResult ar = dlgt.BeginInvoke(maxLength, callback, obj);
			Keep(ar, dlgt);
			return ar;
		}
		/// <summary>
		/// Returns the Impl result; a null or unknown async result gives string.Empty.
		/// </summary>
		public virtual string EndGetPlainTextBodyDlgt(IAsyncResult ar)
		{
			if (ar != null)
			{
				GetPlainTextBodyDlgt dlgt = (GetPlainTextBodyDlgt)TakeBack(ar);
				if (dlgt != null)
				{
					return dlgt.EndInvoke(ar);
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Shared across all emails and all threads; HybridDictionary is not synchronized for
		/// concurrent writers, so every access from the Begin/End calls takes a lock on this one
		/// map.
		/// </summary>
		private static HybridDictionary arDelgt = new HybridDictionary();

		/// <summary>Keeps the delegate that a Begin method started, under its IAsyncResult, for End.</summary>
		private static void Keep(IAsyncResult ar, Delegate dlgt)
		{
			lock (arDelgt)
			{
				// Setting through the indexer replaces any entry already stored under the same
				// result.
				arDelgt[ar] = dlgt;
			}
		}

		/// <summary>Takes back the delegate kept for this IAsyncResult; null for one not issued here.</summary>
		private static Delegate TakeBack(IAsyncResult ar)
		{
			lock (arDelgt)
			{
				// The non-generic dictionary indexer gives null for a missing key, and Remove of a
				// missing key does nothing, so unknown results come back as null.
				Delegate dlgt = (Delegate)arDelgt[ar];
				arDelgt.Remove(ar);
				return dlgt;
			}
		}

		/// <summary>
		/// Reached through Begin, this and the other Impl hooks below run on a thread-pool thread,
		/// not on the caller's thread.
		/// </summary>
		protected virtual void SetReadImpl(bool readValue)
		{
		}
		private delegate void SetReadDlgt(bool readValue);

		protected virtual void OpenImpl(IWin32Window wnd)
		{
		}
		private delegate void OpenDlgt(IWin32Window wnd);

		protected virtual void ReplyImpl(IWin32Window wnd, bool all)
		{
		}
		private delegate void ReplyDlgt(IWin32Window wnd, bool all);

		protected virtual void ForwardImpl(IWin32Window wnd)
		{
		}
		private delegate void ForwardDlgt(IWin32Window wnd);

		protected virtual void DeleteImpl(IWin32Window wnd, bool moveToDeletedFolder)
		{
		}
		private delegate void DeleteDlgt(IWin32Window wnd, bool moveToDeletedFolder);

		protected virtual void MoveToFolderImpl(System.Windows.Forms.IWin32Window wnd, string EntryId)
		{
		}
		private delegate void MoveToFolderDlgt(System.Windows.Forms.IWin32Window wnd, string EntryId);

		protected virtual string GetPlainTextBodyImpl(int maxLength)
		{
			return string.Empty;
		}
		private delegate string GetPlainTextBodyDlgt(int maxLength);

		/// <summary>
		/// Shared by every Email row; read and incremented only in the constructor.
		/// </summary>
		private static int nextId = 0;

		// Up to EntryID only stays the same (but not constant) during a program execution.
		public void SetToolTipInfo(Infragistics.Win.UltraWinToolTip.UltraToolTipInfo toolTipInfo, Image image)
		{
			// The Id lets the static overload find this row again in App.SyncController.Emails.
			int emailId = this.Id;

			SetToolTipInfo(toolTipInfo, Subject, emailId, image);
		}

		public static void SetToolTipInfo(Infragistics.Win.UltraWinToolTip.UltraToolTipInfo toolTipInfo, string subject, int entryId, Image image)
		{
			toolTipInfo.ToolTipTitle = subject;
			// FindById gives null for an unknown id; the call below then throws inside the try,
			// and the tooltip gets empty text.
			Email email = App.SyncController.Emails.FindById(entryId);
			string text;
			try
			{
				// int.MaxValue asks for the whole body; trimming to maxChars happens below, and
				// any exception from the fetch also leaves empty text.
				text = email.GetPlainTextBody (int.MaxValue);
			}
			catch	// MAPIConnection.NotLogonError
			{
				text = "";
			}
			if (text == null)
				text = "";
			int maxChars = 700;	// result differs from MS Outlook. Don't know, why.
			// For example, a 1,000-character body becomes its first 700 characters plus "...", 703
			// in all.
			if (text.Length > maxChars)
				text = text.Substring(0, maxChars) + "...";
			// outlook converts any line that contains zero characters (no not even space or 
			// tab) to a blank line
			text = System.Text.RegularExpressions.Regex.Replace(text, "([ \\t\\r]*\\n){3,}", "\r\n\r\n", System.Text.RegularExpressions.RegexOptions.Singleline);
			// After the replacement above, three or more line breaks with only spaces, tabs or CRs
			// between them become one blank line: "a\n\n\n\nb" turns into "a\r\n\r\nb", while
			// "a\n\nb" stays as it is.
			toolTipInfo.ToolTipText = text;
			// Without an image the tooltip shows no icon at all.
			if (image != null)
			{
				toolTipInfo.ToolTipImage = Infragistics.Win.ToolTipImage.Custom;
				toolTipInfo.Appearance.Image = image;	// Image must not be null, otherwise the TT won't display in FW 2.0 RC2
			}
			else
				toolTipInfo.ToolTipImage = Infragistics.Win.ToolTipImage.None;
		}

	}
}
