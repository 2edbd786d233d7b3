using System;
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Text;

namespace Solnotec
{
	/// <summary>
	/// Keeps a list of registered tags (defined at compile time)
	/// and lets exceptions to be thrown irrespective of current
	/// conditions. It has benefits when debugging. Unhandled tags simply return.
	/// </summary>
	public class DeliberateException : ApplicationException, ISerializable
	{
		private static StringDictionary registeredTags;
		private static StringCollection throwingTags;

		private string tag;

		static DeliberateException()
		{
			registeredTags = new StringDictionary();
			throwingTags   = new StringCollection();

			RegisterTags ( new string[] {
							 "any",
							 "all exceptions (don't know how far you can get with this...)",

							 "sci",
							 "SyncController.InitClass()",

							 "scx",
							 "SyncController.InitializeXMapi()",

							 "scs",
							 "SyncController.InitializeSMapi()",

							 "scd",
							 "SyncController.Dispose()",

							 "mns",
							 "MapiNavigator.SetToDefaultStore()",

							 "cebi",
							 "ContactsEditBox.InsertImage()",

							 "vdd",
							 "VarianceData.Deserialize()",

							 "tsu",
							 "Simulates exception from App.SyncController.UserProperties",
						 } );
		}

		/// <summary>
		/// Makes registered tag known to the DeliberateException helper class.
		/// </summary>
		public static void RegisterTag ( string tag, string description )
		{
			// Adding a tag that is already registered throws, whatever its casing.
			registeredTags.Add ( tag.ToLower (), description );
		}

		/// <summary>
		/// Makes registered tags known to the DeliberateException helper class.
		/// </summary>
		public static void RegisterTags ( string[] tagsAndDescriptions )
		{
			// The odd-length check runs before anything is added, so an unpaired list registers
			// nothing. A duplicate tag partway through still leaves the earlier pairs registered.
			if ( ( tagsAndDescriptions.Length & 1 ) != 0 ) {
				throw new ArgumentException ( "The parameter must have even number of strings. Each pair representing a tag and a description.", "tagsAndDescriptions" );
			}

			for ( int i = 0; i < tagsAndDescriptions.Length; i += 2 ) {
				registeredTags.Add ( tagsAndDescriptions[i].ToLower (),
									 tagsAndDescriptions[i+1] );
			}
		}

		/// <summary>
		/// Ask if the prefix is registered.
		/// </summary>
		public static bool IsRegisteredTag ( string tag )
		{
			return registeredTags.ContainsKey ( tag );
		}

		/// <summary>
		/// Instantly start throwing exceptions for prefix.
		/// </summary>
		public static void EnableTag ( string tag )
		{
			tag = tag.ToLower ();
			// Enabling the same tag twice stores it twice. Throw only checks whether it is
			// present.
			throwingTags.Add ( tag );
			// A tag enabled without being registered is registered with itself as its description,
			// so it still appears in the listing and in messages.
			if ( !registeredTags.ContainsKey ( tag ) ) {
				RegisterTag ( tag, tag );
			}
		}


		public static string ListRegiteredTags ()
		{
			StringBuilder sb = new StringBuilder ();
			foreach ( DictionaryEntry de in registeredTags ) {
				// Pads each tag to 16 characters so the descriptions line up in a column.
				sb.AppendFormat ( "\t{0,-16}: {1}\n", de.Key, de.Value );
			}
			return sb.ToString ();
		}


		/// <summary>
		/// Default constructor. 
		/// </summary>
		public DeliberateException ()
		{
		}

		/// <summary>
		/// Contructor with predefined tag name.
		/// </summary>
		public DeliberateException ( string tag )
		{
			this.tag = tag;
		}

		/// <summary>
		/// Full contructor.
		/// </summary>
		public DeliberateException ( string tag, string message )
			: base ( message )
		{
			this.tag = tag;
		}


		protected DeliberateException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			tag = info.GetString("tag");
		}
		public void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			base.GetObjectData(info, context);
			// The tag is stored under the same "tag" name that the deserialising constructor reads
			// back.
			info.AddValue("tag", this.tag);
		}

		/// <summary>
		/// Get or set the tag for this instance.
		/// </summary>
		public string Tag
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}

		/// <summary>
		/// Returns the message with tag name appended.
		/// </summary>
		public override string Message
		{
			get
			{
				// The lookup finds the description whatever the tag's casing. For tag "vdd" and
				// message "x" this gives "vdd - VarianceData.Deserialize(): x". An unregistered
				// tag gives "tag: x".
				string description = tag == null ? null : (string)registeredTags [tag];

				return string.Format ( "{0}{1}: {2}",
								tag,
								description == null ? string.Empty : " - " + description,
								base.Message );
			}
		}

		/// <summary>
		/// Construct and throw this exception if tag is throwing.
		/// </summary>
		public static void Throw ( string tag, string message )
		{
			tag = tag.ToLower ();

			// Every tag throws here once "any" has been enabled. The check runs after
			// lowercasing, so any casing of the tag matches.
			if ( throwingTags.Contains ( "any" ) || throwingTags.Contains ( tag ) ) {
				throw new DeliberateException ( tag, message );
			}
		}

		/// <summary>
		/// Construct and throw this exception if the tag is throwing.
		/// </summary>
		public static void Throw ( string tag )
		{
			// Every tag throws here once "any" has been enabled. Other tags are
			// lowercased before the lookup, but the exception keeps the caller's casing.
			if ( throwingTags.Contains ( "any" ) || throwingTags.Contains ( tag.ToLower () ) ) {
				throw new DeliberateException ( tag );
			}
		}
	}
}
