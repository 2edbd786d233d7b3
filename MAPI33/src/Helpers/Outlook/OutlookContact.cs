/*
 * Converts an Outlook contact between a MAPI message and an object graph. The contact holds five
 * section objects: addresses, electronic addresses, phone numbers, general info and job. Its
 * FromIMessage and ToIMessage each run the base-class step first, then pass the same message to
 * every section in a fixed order. A read copies a property only when Property.Get returns S_OK
 * with a non-null, non-error value, so an absent property leaves its field as it was. A write
 * deletes each property and then sets it only for a non-null value, so a null field clears the
 * stored property. Only the set sits in a try whose exception is dropped.
 */
using System;
using System.Collections;

using MAPI33.MapiTypes;

namespace MAPI33.Helpers.Outlook
{
	[Serializable]
	public sealed partial class OutlookContact : OutlookCommon
	{
		
		
		/// <summary>
		/// Both conversion methods call through these section references without a null check. Each
		/// one must be assigned before FromIMessage or ToIMessage runs.
		/// </summary>
		internal ContactAddresses addresses;
		internal ContactElectronicAddresses electronicaddresses;
		internal ContactPhoneNumbers phonenumbers;
		internal ContactGeneral general;
		internal ContactJob job;

		/// <summary>
		/// Fills the contact from a message: first the base fields, then FileAs from its named
		/// property, then each section in the order addresses, electronic, phones, general, job.
		/// The subject is not read back, so the named FileAs property is the only source for the
		/// text ToIMessage later copies into the subject.
		/// </summary>
		internal override void FromIMessage(IMessage message)
		{
			// Shared by every lookup in this method. Each lookup resets it to null before calling
			// Get, so a value from an earlier lookup can't be taken for the current one.
			MapiTypes.Value val = null;
			
			// Base fields load first, so anything the base sets is in place before the
			// contact-specific properties are read.
			base.FromIMessage(message);
			
			//
			// file as
			//
			val = null;
			// The test has three parts: the call succeeded, it returned a value, and that value is
			// not a MAPI error value. Only then is the string copied. Otherwise FileAs keeps what
			// it held before this call.
			if (Property.Get(message, NamedProps.Outlook.Contact.FileAs, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
			{
				this.FileAs = val.ToString();
			}

			//
			// addresses
			//
			addresses.FromIMessage(message);

			//
			// EA
			//
			electronicaddresses.FromIMessage(message);

			//
			// phones
			//
			phonenumbers.FromIMessage(message);

			//
			// general
			//
			general.FromIMessage(message);

			//
			// job
			//
			job.FromIMessage(message);
			
		}
	
		/// <summary>
		/// Writes the contact back: base fields, then message class, subject, FileAs and its
		/// selector, then each section in the same order that FromIMessage reads them. Because this
		/// runs after base.ToIMessage, any value the base wrote to these same properties is
		/// replaced here.
		/// </summary>
		internal override void ToIMessage(IMessage message)
		{
			//
			// Common
			//
			base.ToIMessage(message);

			//
			// Message Class
			//
			Property.Delete(message, Tags.PR_MESSAGE_CLASS_A);
			// The class property is deleted first. If the well-known contact class value is null
			// or the set throws, the message is left with no class property rather than an old
			// one.
			if (MAPI33.WellKnownValues.PR_MESSAGE_CLASS.IPMContact != null)
			{
				try
				{
					// A failure here is swallowed, so the remaining properties are still written.
					Property.Set(message, Value.Create(Tags.PR_MESSAGE_CLASS_A, MAPI33.WellKnownValues.PR_MESSAGE_CLASS.IPMContact));
				}
				catch (Exception)
				{
					//doesnt matter
				}
			}
			
			//
			// Subject/FileAs
			//
			Property.Delete(message, Tags.ptagSubject);
			// The subject mirrors FileAs. A contact filed as "Smith, Ann" gets that same string as
			// its subject, and a null FileAs leaves the subject deleted.
			if (this.FileAs != null)
			{
				try
				{
					Property.Set(message, Value.Create(Tags.ptagSubject, this.FileAs));
				}
				catch (Exception)
				{
					//doesnt matter
				}
			}

			//
			// FileAs
			//
			Property.Delete(message, NamedProps.Outlook.Contact.FileAs);
			// The same text also goes to the named FileAs property, which is the one FromIMessage
			// reads back. A load and then a save keep the name unchanged.
			if (this.FileAs != null)
			{
				try
				{
					Property.Set(message, NamedProps.Outlook.Contact.FileAs, Value.Create(NamedProps.Outlook.Contact.FileAs, this.FileAs));
				}
				catch (Exception)
				{
					//doesnt matter
				}
			}

			// The selector is deleted and rewritten on every save, whatever FileAs holds, so any
			// format choice already stored on the message is overwritten.
			Property.Delete(message, NamedProps.Outlook.Contact.FileAsSelector);
			try
			{
				int fileasselector = -1; //i.e. not auto formed
				Property.Set(message, NamedProps.Outlook.Contact.FileAsSelector, Value.Create(NamedProps.Outlook.Contact.FileAsSelector, fileasselector));
			}
			catch (Exception)
			{
				//doesnt matter
			}

			//
			// addresses
			//
			addresses.ToIMessage(message);

			//
			// EA
			//
			electronicaddresses.ToIMessage(message);

			//
			// phones
			//
			phonenumbers.ToIMessage(message);

			//
			// general
			//
			general.ToIMessage(message);

			//
			// job
			//
			job.ToIMessage(message);
			
			

		}
		
		
		#region Exposed Properties

		
		/// <summary>
		/// Returns the live section object, not a copy. Edits made through it appear in the next
		/// ToIMessage.
		/// </summary>
		public ContactAddresses Addresses
		{
			get
			{
				return this.addresses;
			}
		}

		/// <summary>
		/// Live reference to the e-mail, NetMeeting, web and network section written by its own
		/// ToIMessage.
		/// </summary>
		public ContactElectronicAddresses ElectronicAddresses
		{
			get
			{
				return this.electronicaddresses;
			}
		}

		/// <summary>
		/// Live reference to the phone section, including its main-phone type selector.
		/// </summary>
		public ContactPhoneNumbers Phones
		{
			get
			{
				return this.phonenumbers;
			}
		}

		/// <summary>
		/// Live reference to the general section. It is loaded and saved as part of the contact's
		/// own conversion calls.
		/// </summary>
		public ContactGeneral GeneralInfo
		{
			get
			{
				return this.general;
			}
		}

		/// <summary>
		/// Live reference to the job section, whose ten string fields map one-to-one to standard
		/// tags.
		/// </summary>
		public ContactJob Job
		{
			get
			{
				return this.job;
			}
		}
		
		
		#endregion
		
		
		public partial class ContactAddresses : Adjustable
		{
			
			
			/// <summary>
			/// Integers stored in the mailing-address selector property. FromIMessage casts any
			/// stored integer to this type, and MailingAddress maps only 1, 2 and 3 to an address.
			/// </summary>
			[Serializable]
			public enum MailingAddressTypes
			{
				None = 0,
				Other = 3,
				Business = 2,
				Home = 1,
			}


			string prefix;
			Hashtable props;
			/// <summary>
			/// These are the three address objects that the read and write methods fill and save.
			/// MailingAddress hands back one of these same instances, so the mailing block of
			/// ToIMessage writes that address's values a second time under the general postal tags.
			/// </summary>
			ContactAddress business;
			ContactAddress home;
			ContactAddress other;
			
			
			/// <summary>
			/// Reads the selector, then the business, home and other components. All business parts
			/// come from named properties. Home and other take city, postal code, state, street and
			/// box from standard tags, and only their country code from a named property. Composite
			/// address strings and country names are never read; the country is rebuilt from its
			/// code each time.
			/// </summary>
			internal void FromIMessage(IMessage message)
			{
				
				MapiTypes.Value val = null;
				
				
				//
				// mailing address type
				//
				val = null;
				if (Property.Get(message, NamedProps.Outlook.Contact.MailingAddressSelector, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					// The cast to MapiInt32 is not inside a try. The integer becomes the enum
					// without a range check, so a stored 7 yields a type that MailingAddress
					// treats as no address, and ToIMessage writes 7 back.
					this.MailingAddressType = (ContactAddresses.MailingAddressTypes)((MapiInt32)val).Value;
				}

				//
				// business address
				//
				val = null;
				// Each component is copied only when the lookup passes the same three-part test,
				// so a missing city leaves business.City as it was.
				if (Property.Get(message, NamedProps.Outlook.Contact.BusinessAddressCity, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.business.City = val.ToString();
				}
				// RegionInfo throws ArgumentException for a name it does not recognise. The empty
				// catch leaves business.Country at its previous value and lets the remaining
				// components load.
				try{
					val = null;
					if (Property.Get(message, NamedProps.Outlook.Contact.BusinessAddressCountryCode, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
					{
						// A code such as DE becomes a RegionInfo whose EnglishName is Germany.
						// ToIMessage later writes that name alongside the code, which is how the
						// country name is regenerated on save.
						this.business.Country = new System.Globalization.RegionInfo(val.ToString());
					}
				}catch(Exception){};
				val = null;
				if (Property.Get(message, NamedProps.Outlook.Contact.BusinessAddressPostalCode, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.business.PostalCode = val.ToString();
				}
				val = null;
				if (Property.Get(message, NamedProps.Outlook.Contact.BusinessAddressState, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.business.State = val.ToString();
				}
				val = null;
				if (Property.Get(message, NamedProps.Outlook.Contact.BusinessAddressStreet, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.business.Street = val.ToString();
				}
				val = null;
				if (Property.Get(message, NamedProps.Outlook.Contact.BusinessAddressPostOfficeBox, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.business.PostOfficeBox = val.ToString();
				}

				//
				// home address
				//
				val = null;
				// Home components use the standard address tags rather than named properties,
				// unlike the business block above. Only the country code is read from a named
				// property.
				if (Property.Get(message, Tags.PR_HOME_ADDRESS_CITY_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.home.City = val.ToString();
				}
				// This is the same guarded lookup as for business: an unrecognised code leaves
				// home.Country unchanged, and the home read continues.
				try{
					val = null;
					if (Property.Get(message, NamedProps.Outlook.Contact.HomeAddressCountryCode, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
					{
						this.home.Country = new System.Globalization.RegionInfo(val.ToString());
					}
				}catch(Exception){};
				val = null;
				if (Property.Get(message, Tags.PR_HOME_ADDRESS_POSTAL_CODE_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.home.PostalCode = val.ToString();
				}
				val = null;
				if (Property.Get(message, Tags.PR_HOME_ADDRESS_STATE_OR_PROVINCE_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.home.State = val.ToString();
				}
				val = null;
				if (Property.Get(message, Tags.PR_HOME_ADDRESS_STREET_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.home.Street = val.ToString();
				}
				val = null;
				if (Property.Get(message, Tags.PR_HOME_ADDRESS_POST_OFFICE_BOX_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.home.PostOfficeBox = val.ToString();
				}

				//
				// other address
				//
				val = null;
				// The other address follows the home pattern: standard tags for its components and
				// a named property for the country code.
				if (Property.Get(message, Tags.PR_OTHER_ADDRESS_CITY_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.other.City = val.ToString();
				}
				// An unrecognised code again leaves other.Country as it was, without stopping the
				// read.
				try{
					val = null;
					if (Property.Get(message, NamedProps.Outlook.Contact.OtherAddressCountryCode, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
					{
						this.other.Country = new System.Globalization.RegionInfo(val.ToString());
					}
				}catch(Exception){};
				val = null;
				if (Property.Get(message, Tags.PR_OTHER_ADDRESS_POSTAL_CODE_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.other.PostalCode = val.ToString();
				}
				val = null;
				if (Property.Get(message, Tags.PR_OTHER_ADDRESS_STATE_OR_PROVINCE_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.other.State = val.ToString();
				}
				val = null;
				if (Property.Get(message, Tags.PR_OTHER_ADDRESS_STREET_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.other.Street = val.ToString();
				}
				val = null;
				if (Property.Get(message, Tags.PR_OTHER_ADDRESS_POST_OFFICE_BOX_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.other.PostOfficeBox = val.ToString();
				}
				
			}
			
			
			
			/// <summary>
			/// Writes the selector, then for each of business, home and other the composite string
			/// and every component, then the mailing block. Each property is deleted before it is
			/// set, so a null component clears the stored value. An address whose Country is null
			/// loses both its country name and its code.
			/// </summary>
			internal void ToIMessage(IMessage message)
			{

				//
				// mailing address type
				//
				Property.Delete(message, NamedProps.Outlook.Contact.MailingAddressSelector);
				// The selector is written even when the type is None, in which case the stored
				// value is 0.
				try
				{
					Property.Set(message, NamedProps.Outlook.Contact.MailingAddressSelector, Value.Create(NamedProps.Outlook.Contact.MailingAddressSelector, (int)this.MailingAddressType));
				}
				catch(Exception){/* duno what to do about this */}
				
				
				//
				// business address and components
				//
				Property.Delete(message, NamedProps.Outlook.Contact.BusinessAddress);
				// The composite text comes from the address's ToString and is written only when
				// that returns non-null. When it does return null, the composite property stays
				// deleted.
				if (this.business.ToString() != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.BusinessAddress, Value.Create(NamedProps.Outlook.Contact.BusinessAddress, this.business.ToString()));
					}
					catch(Exception){/* duno what to do about this */}
				}
				
				Property.Delete(message, NamedProps.Outlook.Contact.BusinessAddressCity);
				if (this.business.City != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.BusinessAddressCity, Value.Create(NamedProps.Outlook.Contact.BusinessAddressCity, this.business.City));
					}
					catch(Exception){/* duno what to do about this */}
				}

				Property.Delete(message, NamedProps.Outlook.Contact.BusinessAddressCountry);
				// The country is stored twice: the English name under the Country property and the
				// two-letter code under CountryCode. Only the code is read back, so the name is
				// regenerated from it on each load.
				if (this.business.Country != null && this.business.Country.EnglishName != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.BusinessAddressCountry, Value.Create(NamedProps.Outlook.Contact.BusinessAddressCountry, this.business.Country==null ? null : this.business.Country.EnglishName));
					}
					catch(Exception){/* duno what to do about this */}
				}

				Property.Delete(message, NamedProps.Outlook.Contact.BusinessAddressCountryCode);
				// A RegionInfo built from DE has TwoLetterISORegionName DE, so a country that was
				// loaded from a code writes that same code back.
				if (this.business.Country != null && this.business.Country.TwoLetterISORegionName != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.BusinessAddressCountryCode, Value.Create(NamedProps.Outlook.Contact.BusinessAddressCountryCode, this.business.Country==null ? null : this.business.Country.TwoLetterISORegionName));
					}
					catch(Exception){/* duno what to do about this */}
				}

				Property.Delete(message, NamedProps.Outlook.Contact.BusinessAddressPostalCode);
				if (this.business.PostalCode != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.BusinessAddressPostalCode, Value.Create(NamedProps.Outlook.Contact.BusinessAddressPostalCode, this.business.PostalCode));
					}
					catch(Exception){/* duno what to do about this */}
				}

				Property.Delete(message, NamedProps.Outlook.Contact.BusinessAddressState);
				if (this.business.State != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.BusinessAddressState, Value.Create(NamedProps.Outlook.Contact.BusinessAddressState, this.business.State));
					}
					catch(Exception){/* duno what to do about this */}
				}

				Property.Delete(message, NamedProps.Outlook.Contact.BusinessAddressStreet);
				if (this.business.Street != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.BusinessAddressStreet, Value.Create(NamedProps.Outlook.Contact.BusinessAddressStreet, this.business.Street));
					}
					catch(Exception){/* duno what to do about this */}
				}

				Property.Delete(message, NamedProps.Outlook.Contact.BusinessAddressPostOfficeBox);
				if (this.business.PostOfficeBox != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.BusinessAddressPostOfficeBox, Value.Create(NamedProps.Outlook.Contact.BusinessAddressPostOfficeBox, this.business.PostOfficeBox));
					}
					catch(Exception){/* duno what to do about this */}
				}

				//
				// home address and components
				//
				Property.Delete(message, NamedProps.Outlook.Contact.HomeAddress);
				// The home composite string goes to a named property, while the home components
				// below use standard tags.
				if (this.home.ToString() != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.HomeAddress, Value.Create(NamedProps.Outlook.Contact.HomeAddress, this.home.ToString()));
					}
					catch(Exception){/* duno what to do about this */}
				}

				Property.Delete(message, Tags.PR_HOME_ADDRESS_CITY_A);
				if (this.home.City != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_HOME_ADDRESS_CITY_A, this.home.City));
					}
					catch(Exception){/* duno what to do about this */}
				}

				// The home country name goes to a standard tag and its code to a named property.
				// This matches the split that FromIMessage reads.
				Property.Delete(message, Tags.PR_HOME_ADDRESS_COUNTRY_A);
				if (this.home.Country != null && this.home.Country.EnglishName != null )
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_HOME_ADDRESS_COUNTRY_A, this.home.Country==null ? null : this.home.Country.EnglishName));
					}
					catch(Exception){/* duno what to do about this */}
				}

				// Only this code property is read back for home. The name written just above is
				// output only.
				Property.Delete(message, NamedProps.Outlook.Contact.HomeAddressCountryCode);
				if (this.home.Country != null && this.home.Country.TwoLetterISORegionName != null )
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.HomeAddressCountryCode, Value.Create(NamedProps.Outlook.Contact.HomeAddressCountryCode, this.home.Country==null ? null : this.home.Country.TwoLetterISORegionName));
					}
					catch(Exception){/* duno what to do about this */}
				}

				Property.Delete(message, Tags.PR_HOME_ADDRESS_POSTAL_CODE_A);
				if (this.home.PostalCode != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_HOME_ADDRESS_POSTAL_CODE_A, this.home.PostalCode));
					}
					catch(Exception){/* duno what to do about this */}
				}

				Property.Delete(message, Tags.PR_HOME_ADDRESS_STATE_OR_PROVINCE_A);
				if (this.home.State != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_HOME_ADDRESS_STATE_OR_PROVINCE_A, this.home.State));
					}
					catch(Exception){/* duno what to do about this */}
				}

				Property.Delete(message, Tags.PR_HOME_ADDRESS_STREET_A);
				if (this.home.Street != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_HOME_ADDRESS_STREET_A, this.home.Street));
					}
					catch(Exception){/* duno what to do about this */}
				}

				Property.Delete(message, Tags.PR_HOME_ADDRESS_POST_OFFICE_BOX_A);
				if (this.home.PostOfficeBox != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_HOME_ADDRESS_POST_OFFICE_BOX_A, this.home.PostOfficeBox));
					}
					catch(Exception){/* duno what to do about this */}
				}


				//
				// other address and components
				//
				Property.Delete(message, NamedProps.Outlook.Contact.OtherAddress);
				// The other address's composite string is written to its named property only when
				// ToString yields non-null text.
				if (this.other.ToString() != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.OtherAddress, Value.Create(NamedProps.Outlook.Contact.OtherAddress, this.other.ToString()));
					}
					catch(Exception){/* duno what to do about this */}
				}

				Property.Delete(message, Tags.PR_OTHER_ADDRESS_CITY_A);
				if (this.other.City != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_OTHER_ADDRESS_CITY_A, this.other.City));
					}
					catch(Exception){/* duno what to do about this */}
				}

				// The other country name goes to a standard tag, and the code to the named
				// property that FromIMessage reads.
				Property.Delete(message, Tags.PR_OTHER_ADDRESS_COUNTRY_A);
				if (this.other.Country != null && this.other.Country.EnglishName != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_OTHER_ADDRESS_COUNTRY_A, this.other.Country==null ? null : this.other.Country.EnglishName));
					}
					catch(Exception){/* duno what to do about this */}
				}

				Property.Delete(message, NamedProps.Outlook.Contact.OtherAddressCountryCode);
				if (this.other.Country != null && this.other.Country.TwoLetterISORegionName != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.OtherAddressCountryCode, Value.Create(NamedProps.Outlook.Contact.OtherAddressCountryCode, this.other.Country==null ? null : this.other.Country.TwoLetterISORegionName));
					}
					catch(Exception){/* duno what to do about this */}
				}

				Property.Delete(message, Tags.PR_OTHER_ADDRESS_POSTAL_CODE_A);
				if (this.other.PostalCode != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_OTHER_ADDRESS_POSTAL_CODE_A, this.other.PostalCode));
					}
					catch(Exception){/* duno what to do about this */}
				}

				Property.Delete(message, Tags.PR_OTHER_ADDRESS_STATE_OR_PROVINCE_A);
				if (this.other.State != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_OTHER_ADDRESS_STATE_OR_PROVINCE_A, this.other.State));
					}
					catch(Exception){/* duno what to do about this */}
				}

				Property.Delete(message, Tags.PR_OTHER_ADDRESS_STREET_A);
				if (this.other.Street != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_OTHER_ADDRESS_STREET_A, this.other.Street));
					}
					catch(Exception){/* duno what to do about this */}
				}

				Property.Delete(message, Tags.PR_OTHER_ADDRESS_POST_OFFICE_BOX_A);
				if (this.other.PostOfficeBox != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_OTHER_ADDRESS_POST_OFFICE_BOX_A, this.other.PostOfficeBox));
					}
					catch(Exception){/* duno what to do about this */}
				}
				
				

				//
				// mailing address and componenents 
				//
				if (this.MailingAddress == null)
				{
					// With no mailing type chosen, every general postal property is removed. A
					// contact switched to None keeps no stale mailing address.
					Property.Delete(message, Tags.PR_COUNTRY_A);
					Property.Delete(message, NamedProps.Outlook.Contact.MailingAddressCountryCode);
					Property.Delete(message, Tags.PR_LOCALITY_A);
					Property.Delete(message, Tags.PR_POSTAL_CODE_A);
					Property.Delete(message, Tags.PR_STATE_OR_PROVINCE_A);
					Property.Delete(message, Tags.PR_STREET_ADDRESS_A);
					Property.Delete(message, Tags.PR_POST_OFFICE_BOX_A);
					Property.Delete(message, Tags.PR_POSTAL_ADDRESS_A);
				}
				else
				{
					// Otherwise the chosen address is written again under the general postal tags.
					// With type Home, for example, home.City is stored under both the home city
					// tag and the locality tag.
					Property.Delete(message, Tags.PR_POSTAL_ADDRESS_A);
					if (this.MailingAddress.ToString() != null)
					{
						try
						{
							Property.Set(message, Value.Create(Tags.PR_POSTAL_ADDRESS_A, this.MailingAddress.ToString()));
						}
						catch(Exception){/* duno what to do about this */}
					}

					Property.Delete(message, Tags.PR_LOCALITY_A);
					if (this.MailingAddress.City != null)
					{
						try
						{
							Property.Set(message, Value.Create(Tags.PR_LOCALITY_A, this.MailingAddress.City));
						}
						catch(Exception){/* duno what to do about this */}
					}

					Property.Delete(message, Tags.PR_COUNTRY_A);
					// The country name and code are handled as in the per-address blocks. A null
					// Country clears both the general country tag and the mailing code property.
					if (this.MailingAddress.Country != null && this.MailingAddress.Country.EnglishName != null)
					{
						try
						{
							Property.Set(message, Value.Create(Tags.PR_COUNTRY_A, this.MailingAddress.Country==null ? null : this.MailingAddress.Country.EnglishName));
						}
						catch(Exception){/* duno what to do about this */}
					}

					Property.Delete(message, NamedProps.Outlook.Contact.MailingAddressCountryCode);
					if (this.MailingAddress.Country != null && this.MailingAddress.Country.TwoLetterISORegionName != null)
					{
						try
						{
							Property.Set(message, NamedProps.Outlook.Contact.MailingAddressCountryCode, Value.Create(NamedProps.Outlook.Contact.MailingAddressCountryCode, this.MailingAddress.Country==null ? null : this.MailingAddress.Country.TwoLetterISORegionName));
						}
						catch(Exception){/* duno what to do about this */}
					}

					Property.Delete(message, Tags.PR_POSTAL_CODE_A);
					if (this.MailingAddress.PostalCode != null)
					{
						try
						{
							Property.Set(message, Value.Create(Tags.PR_POSTAL_CODE_A, this.MailingAddress.PostalCode));
						}
						catch(Exception){/* duno what to do about this */}
					}

					Property.Delete(message, Tags.PR_STATE_OR_PROVINCE_A);
					if (this.MailingAddress.State != null)
					{
						try
						{
							Property.Set(message, Value.Create(Tags.PR_STATE_OR_PROVINCE_A, this.MailingAddress.State));
						}
						catch(Exception){/* duno what to do about this */}
					}

					Property.Delete(message, Tags.PR_STREET_ADDRESS_A);
					if (this.MailingAddress.Street != null)
					{
						try
						{
							Property.Set(message, Value.Create(Tags.PR_STREET_ADDRESS_A, this.MailingAddress.Street));
						}
						catch(Exception){/* duno what to do about this */}
					}

					Property.Delete(message, Tags.PR_POST_OFFICE_BOX_A);
					if (this.MailingAddress.PostOfficeBox != null)
					{
						try
						{
							Property.Set(message, Value.Create(Tags.PR_POST_OFFICE_BOX_A, this.MailingAddress.PostOfficeBox));
						}
						catch(Exception){/* duno what to do about this */}
					}
				}
			}
			
			#region Exposed Properties
			
			/// <summary>
			/// Live reference: setting components on it changes what the next ToIMessage writes
			/// under the business properties.
			/// </summary>
			public ContactAddress BusinessAddress
			{
				get
				{
					return this.business;
				}
			}

			/// <summary>
			/// Live reference to the home address. It is also what MailingAddress returns when the
			/// type is Home.
			/// </summary>
			public ContactAddress HomeAddress
			{
				get
				{
					return this.home;
				}
			}

			/// <summary>
			/// Live reference to the other address. It is also what MailingAddress returns when the
			/// type is Other.
			/// </summary>
			public ContactAddress OtherAddress
			{
				get
				{
					return this.other;
				}
			}

			/// <summary>
			/// Picks the address from the current selector on every read, so changing
			/// MailingAddressType takes effect at once. None, or any integer outside 1 to 3, gives
			/// null, which ToIMessage treats as no mailing address.
			/// </summary>
			public ContactAddress MailingAddress
			{
				get
				{
					ContactAddresses.MailingAddressTypes choice=this.MailingAddressType;
					switch (choice)
					{
						case ContactAddresses.MailingAddressTypes.Business:
							return this.business;
						case ContactAddresses.MailingAddressTypes.Home:
							return this.home;
						case ContactAddresses.MailingAddressTypes.Other:
							return this.other;
						default:
							return null;
					}
				}
			}
			
			
			public partial class ContactAddress : Adjustable
			{
				
				string prefix;
				Hashtable props;

				/// <summary>
				/// Stores the prefix and table exactly as given, without copying or checking them.
				/// </summary>
				internal ContactAddress(string prefix, Hashtable props)
				{
					this.prefix = prefix;
					this.props = props;
				}
			
			}

			
			#endregion
			
		}
		
		
		public partial class ContactElectronicAddresses : Adjustable
		{
			
			
			string prefix;
			Hashtable props;

			ContactEmail email1;
			ContactEmail email2;
			ContactEmail email3;
			ContactNetMeeting netmeeting;
			/// <summary>
			/// Index of the current NetMeeting entry, set by ToIMessage on every save. It is 0 when
			/// a history entry is written and -1 when none is.
			/// </summary>
			int currentNMS;

			
			
			
		
			/// <summary>
			/// Writes the three e-mail slots, then derives the address-book bitmask and index list
			/// from them. Next come the NetMeeting history and current id, then web page, IM
			/// address, free/busy address, network name and FTP site. Each property is deleted
			/// first, so a null field clears its stored value.
			/// </summary>
			internal void ToIMessage(IMessage message)
			{

				//
				// Address1
				//
				Property.Delete(message, NamedProps.Outlook.Contact.Email1DisplayAs);
				// Each of the five e-mail fields is handled on its own, so a slot can keep its
				// address while its display name is cleared.
				if (this.email1.DisplayAs != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.Email1DisplayAs, Value.Create(NamedProps.Outlook.Contact.Email1DisplayAs, this.email1.DisplayAs));
					}
					catch(Exception){/* duno what to do about this */}
				}
				Property.Delete(message, NamedProps.Outlook.Contact.Email1AddressType);
				if (this.email1.AddressType != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.Email1AddressType, Value.Create(NamedProps.Outlook.Contact.Email1AddressType, this.email1.AddressType));
					}
					catch(Exception){/* duno what to do about this */}
				}
				Property.Delete(message, NamedProps.Outlook.Contact.Email1Address);
				if (this.email1.Address != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.Email1Address, Value.Create(NamedProps.Outlook.Contact.Email1Address, this.email1.Address));
					}
					catch(Exception){/* duno what to do about this */}
				}
				Property.Delete(message, NamedProps.Outlook.Contact.Email1DisplayName);
				if (this.email1.DisplayName != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.Email1DisplayName, Value.Create(NamedProps.Outlook.Contact.Email1DisplayName, this.email1.DisplayName));
					}
					catch(Exception){/* duno what to do about this */}
				}				
				Property.Delete(message, NamedProps.Outlook.Contact.Email1EntryID);
				if (this.email1.EntryId != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.Email1EntryID, Value.Create(NamedProps.Outlook.Contact.Email1EntryID, this.email1.EntryId));
					}
					catch(Exception){/* duno what to do about this */}
				}

				//
				// Address2
				//
				Property.Delete(message, NamedProps.Outlook.Contact.Email2DisplayAs);
				// Slot 2 repeats the slot 1 pattern with its own set of named properties.
				if (this.email2.DisplayAs != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.Email2DisplayAs, Value.Create(NamedProps.Outlook.Contact.Email2DisplayAs, this.email2.DisplayAs));
					}
					catch(Exception){/* duno what to do about this */}
				}
				Property.Delete(message, NamedProps.Outlook.Contact.Email2AddressType);
				if (this.email2.AddressType != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.Email2AddressType, Value.Create(NamedProps.Outlook.Contact.Email2AddressType, this.email2.AddressType));
					}
					catch(Exception){/* duno what to do about this */}
				}
                Property.Delete(message, NamedProps.Outlook.Contact.Email2Address);
				if (this.email2.Address != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.Email2Address, Value.Create(NamedProps.Outlook.Contact.Email2Address, this.email2.Address));
					}
					catch(Exception){/* duno what to do about this */}
				}
				Property.Delete(message, NamedProps.Outlook.Contact.Email2DisplayName);
				if (this.email2.DisplayName != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.Email2DisplayName, Value.Create(NamedProps.Outlook.Contact.Email2DisplayName, this.email2.DisplayName));
					}
					catch(Exception){/* duno what to do about this */}
				}				
				Property.Delete(message, NamedProps.Outlook.Contact.Email2EntryID);
				if (this.email2.EntryId != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.Email2EntryID, Value.Create(NamedProps.Outlook.Contact.Email2EntryID, this.email2.EntryId));
					}
					catch(Exception){/* duno what to do about this */}
				}
				
				//
				// Address3
				//
				Property.Delete(message, NamedProps.Outlook.Contact.Email3DisplayAs);
				// Slot 3 repeats the same pattern with its own set of named properties.
				if (this.email3.DisplayAs != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.Email3DisplayAs, Value.Create(NamedProps.Outlook.Contact.Email3DisplayAs, this.email3.DisplayAs));
					}
					catch(Exception){/* duno what to do about this */}
				}
				Property.Delete(message, NamedProps.Outlook.Contact.Email3AddressType);
				if (this.email3.AddressType != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.Email3AddressType, Value.Create(NamedProps.Outlook.Contact.Email3AddressType, this.email3.AddressType));
					}
					catch(Exception){/* duno what to do about this */}
				}
				Property.Delete(message, NamedProps.Outlook.Contact.Email3Address);
				if (this.email3.Address != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.Email3Address, Value.Create(NamedProps.Outlook.Contact.Email3Address, this.email3.Address));
					}
					catch(Exception){/* duno what to do about this */}
				}
				Property.Delete(message, NamedProps.Outlook.Contact.Email3DisplayName);
				if (this.email3.DisplayName != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.Email3DisplayName, Value.Create(NamedProps.Outlook.Contact.Email3DisplayName, this.email3.DisplayName));
					}
					catch(Exception){/* duno what to do about this */}
				}				
				Property.Delete(message, NamedProps.Outlook.Contact.Email3EntryID);
				if (this.email3.EntryId != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.Email3EntryID, Value.Create(NamedProps.Outlook.Contact.Email3EntryID, this.email3.EntryId));
					}
					catch(Exception){/* duno what to do about this */}
				}


				//
				// NamedProps.Outlook.Contact.EmailListType / NamedProps.Outlook.Contact.EmailIndex
				//
				Property.Delete(message, NamedProps.Outlook.Contact.EmailListType);
					
				// Each slot that has an address and is marked for the address book adds its own
				// bit: 1, 2 or 4. With slots 1 and 3 shown and slot 2 hidden, the value is 1+0+4 =
				// 5. With no slot shown, it is 0.
				int email1_in_list = this.email1.Address != null && this.email1.ShowInAddressBook == true ? 1 : 0 ;
				int email2_in_list = this.email2.Address != null && this.email2.ShowInAddressBook == true ? 2 : 0 ;
				int email3_in_list = this.email3.Address != null && this.email3.ShowInAddressBook == true ? 4 : 0 ;
				int inaddressbook = email3_in_list+email2_in_list+email1_in_list;
				try
				{
					Property.Set(message, NamedProps.Outlook.Contact.EmailListType, Value.Create(NamedProps.Outlook.Contact.EmailListType, inaddressbook));
				}
				catch(Exception){}
				

				// The index array holds one entry per shown slot, so it can be empty. Its entries
				// are the zero-based slot numbers, in slot order.
				int []place_in_list = new int[(email1_in_list != 0 ? 1 : 0) + (email2_in_list != 0 ? 1 : 0) + (email3_in_list != 0 ? 1 : 0)];
				place_in_list.Initialize();

				// Slots fill the array from the front. For slots 1 and 3: slot 1 writes place 0 =
				// 0 and moves the cursor to 1, slot 2 is skipped, and slot 3 writes place 1 = 2,
				// giving [0, 2]. With only slots 2 and 3 shown the result is [1, 2].
				int last_occupied_position = 0;
				if (this.email1.Address != null && this.email1.ShowInAddressBook == true)
				{
						place_in_list[0] = 0;
						last_occupied_position = 1;
				}
				if (this.email2.Address != null && this.email2.ShowInAddressBook == true)
				{
						place_in_list[last_occupied_position] = 1;
						last_occupied_position ++;
				}
				if (this.email3.Address != null && this.email3.ShowInAddressBook == true)
				{
						// The cursor is not advanced after slot 3 because no later slot uses it.
						place_in_list[last_occupied_position] = 2;
				}
				
				// The array is always created, so the index property is set even with no shown
				// slot, as an empty array.
				Property.Delete(message, NamedProps.Outlook.Contact.EmailIndex);
				if (place_in_list != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.EmailIndex, Value.Create(NamedProps.Outlook.Contact.EmailIndex, place_in_list));
					}
					catch(Exception){}
				}


				//
				// NamedProps.Outlook.Contact.OnlineNetMeetingSettingsHistory / NamedProps.Outlook.Contact.OnlineNetMeetingSettingsCurrentId
				//
				string [] NMSHistory = new string[1];
				
				// The history holds at most one entry. It is built from the NetMeeting ToString,
				// which gives server/alias only when both parts are non-empty and null otherwise.
				NMSHistory[0] = this.NetMeetingAddress.ToString();
				if (NMSHistory[0] != null && NMSHistory[0].Length > 0 )
				{

					this.currentNMS = 0;
					
					// The stored entry puts the callto scheme in front of server/alias. A server
					// srv with alias bob is stored as srv/bob behind that scheme.
					NMSHistory[0] = "callto://"+NMSHistory[0];
					Property.Delete(message, NamedProps.Outlook.Contact.OnlineNetMeetingSettingsHistory);
					if (NMSHistory != null)
					{
						try
						{
							Property.Set(message, NamedProps.Outlook.Contact.OnlineNetMeetingSettingsHistory, Value.Create(NamedProps.Outlook.Contact.OnlineNetMeetingSettingsHistory, NMSHistory));
						}
						catch (Exception){}
					}
				}
				else
				{
					// With no usable server and alias, the history is deleted and the current id
					// becomes -1, so the id never points into an empty list.
					this.currentNMS = -1;
					Property.Delete(message, NamedProps.Outlook.Contact.OnlineNetMeetingSettingsHistory);
				}

				// The current id is written in both cases, after the history, using the value just
				// chosen above.
				Property.Delete(message, NamedProps.Outlook.Contact.OnlineNetMeetingSettingsCurrentId);
				try
				{
					Property.Set(message, NamedProps.Outlook.Contact.OnlineNetMeetingSettingsCurrentId, Value.Create(NamedProps.Outlook.Contact.OnlineNetMeetingSettingsCurrentId, this.currentNMS));
				}
				catch(Exception){/* duno what to do about this */}
				
				
				//
				// NamedProps.Outlook.Contact.WebPage
				//
				Property.Delete(message, NamedProps.Outlook.Contact.WebPage);
				// The business home page is written both to the named web-page property and to the
				// standard business home page tag.
				if (this.BusinessHomePage != null)
                {
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.WebPage, Value.Create(NamedProps.Outlook.Contact.WebPage, this.BusinessHomePage));
					}
					catch(Exception){/* duno what to do about this */}
				}
				
				Property.Delete(message, Tags.PR_BUSINESS_HOME_PAGE_A);
				if (this.BusinessHomePage != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_BUSINESS_HOME_PAGE_A, this.BusinessHomePage));
					}
					catch(Exception){/* duno what to do about this */}
				}
				
				
				//
				// NamedProps.Outlook.Contact.IMAddress
				//
				Property.Delete(message, NamedProps.Outlook.Contact.IMAddress);
				// The IM, free/busy, network name and FTP fields below each follow the same
				// delete-then-set-if-non-null rule.
				if (this.IMAddress != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.IMAddress, Value.Create(NamedProps.Outlook.Contact.IMAddress, this.IMAddress));
					}
					catch(Exception){/* duno what to do about this */}
				}
				
				
				//
				// NamedProps.Outlook.Contact.InternetFreeBusyAddress
				//
				Property.Delete(message, NamedProps.Outlook.Contact.InternetFreeBusyAddress);
				if (this.InternetFreeBusyAddress != null)
				{
					try
					{
						Property.Set(message, NamedProps.Outlook.Contact.InternetFreeBusyAddress, Value.Create(NamedProps.Outlook.Contact.InternetFreeBusyAddress, this.InternetFreeBusyAddress));
					}
					catch(Exception){/* duno what to do about this */}
				}
				
				
				//
				// PR_COMPUTER_NETWORK_NAME_A
				//
				Property.Delete(message, Tags.PR_COMPUTER_NETWORK_NAME_A);
				if (this.ComputerNetworkName != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_COMPUTER_NETWORK_NAME_A, this.ComputerNetworkName));
					}
					catch(Exception){/* duno what to do about this */}
				}
				
				
				//
				// PR_FTP_SITE_A
				//
				Property.Delete(message, Tags.PR_FTP_SITE_A);
				if (this.FtpAddress != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_FTP_SITE_A, this.FtpAddress));
					}
					catch(Exception){/* duno what to do about this */}
				}


				//
				// PR_BUSINESS_HOME_PAGE_A
				//
				Property.Delete(message, Tags.PR_BUSINESS_HOME_PAGE_A);
				if (this.BusinessHomePage != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_BUSINESS_HOME_PAGE_A, this.BusinessHomePage));
					}
					catch(Exception)
					{
					}
				}
				
			}
			
			#region Exposed Properties
			
			public ContactEmail Email1Address
			{
				get
				{
					return this.email1;
				}
			}
			
			public ContactEmail Email2Address
			{
				get
				{
					return this.email2;
				}
			}

			public ContactEmail Email3Address
			{
				get
				{
					return this.email3;
				}
			}

			/// <summary>
			/// Live reference. Its server and alias decide whether the next save writes a history
			/// entry.
			/// </summary>
			public ContactNetMeeting NetMeetingAddress 
			{
				get 
				{ 
					return this.netmeeting; 
				} 
			}

			
			
			public partial class ContactEmail : Adjustable
			{
				
				string prefix;
				Hashtable props;

				internal ContactEmail(string prefix, Hashtable props)
				{
					this.prefix = prefix;
					this.props = props;
				}

				/// <summary>
				/// An e-mail slot renders as its DisplayAs text, so this returns null when
				/// DisplayAs is null.
				/// </summary>
				public override string ToString()
				{
					return this.DisplayAs;
				}

			}
			
			
			public partial class ContactNetMeeting : Adjustable
			{
				
				string prefix;
				Hashtable props;

				internal ContactNetMeeting(string prefix, Hashtable props)
				{
					this.prefix = prefix;
					this.props = props;
				}

				
				/// <summary>
				/// Returns server and alias joined by a slash, only when both are non-null and
				/// non-empty. Server srv with alias bob gives srv/bob, and a missing alias gives
				/// null rather than "srv/".
				/// </summary>
				public override string ToString()
				{
					
					if ((this.DirectoryServer != null && this.DirectoryServer.Length > 0 ) && (this.EmailAlias != null && this.EmailAlias.Length > 0 ))
					{
						return this.DirectoryServer + "/" + this.EmailAlias ;
					}
					else
					{
						return null;
					}

				}

			}
			
			#endregion
			
		}
		

		public partial class ContactPhoneNumbers : Adjustable
		{
			
			
			
			string prefix;
			Hashtable props;
			
			/// <summary>
			/// There is one ContactPhoneNumber per phone property. FromIMessage fills each one
			/// through FromString, and ToIMessage writes each one's ToString back under the same
			/// tag.
			/// </summary>
			ContactPhoneNumber assistant;
			ContactPhoneNumber business;
			ContactPhoneNumber business2;
			ContactPhoneNumber businessfax;
			ContactPhoneNumber callback;
			ContactPhoneNumber car;
			ContactPhoneNumber company;
			ContactPhoneNumber home;
			ContactPhoneNumber home2;
			ContactPhoneNumber homefax;
			ContactPhoneNumber isdn;
			ContactPhoneNumber mobile;
			ContactPhoneNumber other;
			ContactPhoneNumber otherfax;
			ContactPhoneNumber pager;
			ContactPhoneNumber primary;
			ContactPhoneNumber radio;
			ContactPhoneNumber telex;
			ContactPhoneNumber ttytdd;
			
			/// <summary>
			/// Selector for the four main phone slots. It is read and written before any of the
			/// numbers.
			/// </summary>
			ContactPhoneType types;
			
				
			/// <summary>
			/// Loads the type selector, then every number whose tag passes the three-part test.
			/// Numbers whose property is absent or an error keep whatever they held.
			/// </summary>
			internal void FromIMessage(IMessage message)
			{
				MapiTypes.Value val = null;

				this.types.FromIMessage(message);
				
				
				//
				// assistant
				//
				val = null;
				// The stored text is handed to FromString, which fills the number object from the
				// string.
				if (Property.Get(message, Tags.PR_ASSISTANT_TELEPHONE_NUMBER_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.assistant.FromString(val.ToString());
				}

				//
				// business
				//
				val = null;
				if (Property.Get(message, Tags.PR_OFFICE_TELEPHONE_NUMBER_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.business.FromString(val.ToString());
				}
				val = null;
				if (Property.Get(message, Tags.PR_OFFICE2_TELEPHONE_NUMBER_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.business2.FromString(val.ToString());
				}
				val = null;
				if (Property.Get(message, Tags.PR_BUSINESS_FAX_NUMBER_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.businessfax.FromString(val.ToString());
				}



				//
				// callback
				//
				val = null;
				if (Property.Get(message, Tags.PR_CALLBACK_TELEPHONE_NUMBER_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.callback.FromString(val.ToString());
				}



				//
				// car
				//
				val = null;
				if (Property.Get(message, Tags.PR_CAR_TELEPHONE_NUMBER_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.car.FromString(val.ToString());
				}



				//
				// company
				//
				val = null;
				if (Property.Get(message, Tags.PR_COMPANY_MAIN_PHONE_NUMBER_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.company.FromString(val.ToString());
				}



				//
				// home
				//
				val = null;
				if (Property.Get(message, Tags.PR_HOME_TELEPHONE_NUMBER_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.home.FromString(val.ToString());
				}
				val = null;
				if (Property.Get(message, Tags.PR_HOME2_TELEPHONE_NUMBER_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.home2.FromString(val.ToString());
				}
				val = null;
				if (Property.Get(message, Tags.PR_HOME_FAX_NUMBER_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.homefax.FromString(val.ToString());
				}



				//
				// ISDN
				//
				val = null;
				if (Property.Get(message, Tags.PR_ISDN_NUMBER_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.isdn.FromString(val.ToString());
				}



				//
				// mobile
				//
				val = null;
				if (Property.Get(message, Tags.PR_MOBILE_TELEPHONE_NUMBER_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.mobile.FromString(val.ToString());
				}



				//
				// other
				//
				val = null;
				if (Property.Get(message, Tags.PR_OTHER_TELEPHONE_NUMBER_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.other.FromString(val.ToString());
				}
				val = null;
				// The other-fax slot uses the primary fax tag, both here and in ToIMessage.
				if (Property.Get(message, Tags.PR_PRIMARY_FAX_NUMBER_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.otherfax.FromString(val.ToString());
				}



				//
				// pager
				//
				val = null;
				if (Property.Get(message, Tags.PR_PAGER_TELEPHONE_NUMBER_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.pager.FromString(val.ToString());
				}



				//
				// primary
				//
				val = null;
				if (Property.Get(message, Tags.PR_PRIMARY_TELEPHONE_NUMBER_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.primary.FromString(val.ToString());
				}



				//
				// radio
				//
				val = null;
				if (Property.Get(message, Tags.PR_RADIO_TELEPHONE_NUMBER_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.radio.FromString(val.ToString());
				}



				//
				// telex
				//
				val = null;
				if (Property.Get(message, Tags.PR_TELEX_NUMBER_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.telex.FromString(val.ToString());
				}



				//
				// ttytdd
				//
				val = null;
				if (Property.Get(message, Tags.PR_TTYTDD_PHONE_NUMBER_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.ttytdd.FromString(val.ToString());
				}
				
				
			}
			

			/// <summary>
			/// Writes the type selector, then each number. A number is deleted and then set only
			/// when its ToString is non-null, so an empty number removes its tag.
			/// </summary>
			internal void ToIMessage(IMessage message)
			{
				this.types.ToIMessage(message);
				
				
				//
				// assistant
				//
				Property.Delete(message, Tags.PR_ASSISTANT_TELEPHONE_NUMBER_A);
				// If the set throws, the tag stays deleted and the remaining numbers are still
				// written.
				if (this.assistant.ToString() != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_ASSISTANT_TELEPHONE_NUMBER_A, this.assistant.ToString()));
					}
					catch(Exception){}
				}

				//
				// business
				//
				Property.Delete(message, Tags.PR_OFFICE_TELEPHONE_NUMBER_A);
				if (this.business.ToString() != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_OFFICE_TELEPHONE_NUMBER_A, this.business.ToString()));
					}
					catch(Exception){}
				}
				Property.Delete(message, Tags.PR_OFFICE2_TELEPHONE_NUMBER_A);
				if (this.business2.ToString() != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_OFFICE2_TELEPHONE_NUMBER_A, this.business2.ToString()));
					}
					catch(Exception){}
				}
				Property.Delete(message, Tags.PR_BUSINESS_FAX_NUMBER_A);
				if (this.businessfax.ToString() != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_BUSINESS_FAX_NUMBER_A, this.businessfax.ToString()));
					}
					catch(Exception){}
				}



				//
				// callback
				//
				Property.Delete(message, Tags.PR_CALLBACK_TELEPHONE_NUMBER_A);
				if (this.callback.ToString() != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_CALLBACK_TELEPHONE_NUMBER_A, this.callback.ToString()));
					}
					catch(Exception){}
				}



				//
				// car
				//
				Property.Delete(message, Tags.PR_CAR_TELEPHONE_NUMBER_A);
				if (this.car.ToString() != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_CAR_TELEPHONE_NUMBER_A, this.car.ToString()));
					}
					catch(Exception){}
				}



				//
				// company
				//
				Property.Delete(message, Tags.PR_COMPANY_MAIN_PHONE_NUMBER_A);
				if (this.company.ToString() != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_COMPANY_MAIN_PHONE_NUMBER_A, this.company.ToString()));
					}
					catch(Exception){}
				}



				//
				// home
				//
				Property.Delete(message, Tags.PR_HOME_TELEPHONE_NUMBER_A);
				if (this.home.ToString() != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_HOME_TELEPHONE_NUMBER_A, this.home.ToString()));
					}
					catch(Exception){}
				}
				Property.Delete(message, Tags.PR_HOME2_TELEPHONE_NUMBER_A);
				if (this.home2.ToString() != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_HOME2_TELEPHONE_NUMBER_A, this.home2.ToString()));
					}
					catch(Exception){}
				}
				Property.Delete(message, Tags.PR_HOME_FAX_NUMBER_A);
				if (this.homefax.ToString() != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_HOME_FAX_NUMBER_A, this.homefax.ToString()));
					}
					catch(Exception){}
				}



				//
				// ISDN
				//
				Property.Delete(message, Tags.PR_ISDN_NUMBER_A);
				if (this.isdn.ToString() != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_ISDN_NUMBER_A, this.isdn.ToString()));
					}
					catch(Exception){}
				}



				//
				// mobile
				//
				Property.Delete(message, Tags.PR_MOBILE_TELEPHONE_NUMBER_A);
				if (this.mobile.ToString() != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_MOBILE_TELEPHONE_NUMBER_A, this.mobile.ToString()));
					}
					catch(Exception){}
				}



				//
				// other
				//
				Property.Delete(message, Tags.PR_OTHER_TELEPHONE_NUMBER_A);
				if (this.other.ToString() != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_OTHER_TELEPHONE_NUMBER_A, this.other.ToString()));
					}
					catch(Exception){}
				}
				// This is the same primary fax tag that FromIMessage reads into otherfax, so the
				// slot round-trips.
				Property.Delete(message, Tags.PR_PRIMARY_FAX_NUMBER_A);
				if (this.otherfax.ToString() != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_PRIMARY_FAX_NUMBER_A, this.otherfax.ToString()));
					}
					catch(Exception){}
				}



				//
				// pager
				//
				Property.Delete(message, Tags.PR_PAGER_TELEPHONE_NUMBER_A);
				if (this.pager.ToString() != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_PAGER_TELEPHONE_NUMBER_A, this.pager.ToString()));
					}
					catch(Exception){}
				}



				//
				// primary
				//
				Property.Delete(message, Tags.PR_PRIMARY_TELEPHONE_NUMBER_A);
				if (this.primary.ToString() != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_PRIMARY_TELEPHONE_NUMBER_A, this.primary.ToString()));
					}
					catch(Exception){}
				}



				//
				// radio
				//
				Property.Delete(message, Tags.PR_RADIO_TELEPHONE_NUMBER_A);
				if (this.radio.ToString() != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_RADIO_TELEPHONE_NUMBER_A, this.radio.ToString()));
					}
					catch(Exception){}
				}



				//
				// telex
				//
				Property.Delete(message, Tags.PR_TELEX_NUMBER_A);
				if (this.telex.ToString() != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_TELEX_NUMBER_A, this.telex.ToString()));
					}
					catch(Exception){}
				}



				//
				// ttytdd
				//
				Property.Delete(message, Tags.PR_TTYTDD_PHONE_NUMBER_A);
				if (this.ttytdd.ToString() != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_TTYTDD_PHONE_NUMBER_A, this.ttytdd.ToString()));
					}
					catch(Exception){}
				}
				

				
			}
			
			
			
			#region Exposed Properties
			

			public ContactPhoneNumber AssistantPhoneNumber
			{
				get
				{
					return this.assistant;
				}
			}


			public ContactPhoneNumber BusinessPhoneNumber
			{
				get
				{
					return this.business;
				}
			}


			public ContactPhoneNumber Business2PhoneNumber
			{
				get
				{
					return this.business2;
				}
			}


			public ContactPhoneNumber BusinessFaxNumber
			{
				get
				{
					return this.businessfax;
				}
			}



			public ContactPhoneNumber CallbackPhoneNumber
			{
				get
				{
					return this.callback;
				}
			}



			public ContactPhoneNumber CarPhoneNumber
			{
				get
				{
					return this.car;
				}
			}



			public ContactPhoneNumber CompanyPhoneNumber
			{
				get
				{
					return this.company;
				}
			}



			public ContactPhoneNumber HomePhoneNumber
			{
				get
				{
					return this.home;
				}
			}


			public ContactPhoneNumber Home2PhoneNumber
			{
				get
				{
					return this.home2;
				}
			}


			public ContactPhoneNumber HomeFaxNumber
			{
				get
				{
					return this.homefax;
				}
			}



			public ContactPhoneNumber ISDNNumber
			{
				get
				{
					return this.isdn;
				}
			}



			public ContactPhoneNumber MobilePhoneNumber
			{
				get
				{
					return this.mobile;
				}
			}



			public ContactPhoneNumber OtherPhoneNumber
			{
				get
				{
					return this.other;
				}
			}


			public ContactPhoneNumber OtherFaxNumber
			{
				get
				{
					return this.otherfax;
				}
			}



			public ContactPhoneNumber PagerNumber
			{
				get
				{
					return this.pager;
				}
			}



			public ContactPhoneNumber PrimaryPhoneNumber
			{
				get
				{
					return this.primary;
				}
			}



			public ContactPhoneNumber RadioPhoneNumber
			{
				get
				{
					return this.radio;
				}
			}



			public ContactPhoneNumber TelexNumber
			{
				get
				{
					return this.telex;
				}
			}



			public ContactPhoneNumber TTYTDDPhoneNumber
			{
				get
				{
					return this.ttytdd;
				}
			}

			/// <summary>
			/// Live reference to the selector. Changes made through its indexer are written on the
			/// next save.
			/// </summary>
			public ContactPhoneType MainPhoneTypes
			{
				get
				{
					return this.types;
				}
			}

			
			
			/// <summary>
			/// Values that ContactPhoneType stores in slots 2 to 5 of its selector array. They are
			/// written as they are and are not checked when read.
			/// </summary>
			[Serializable]
			public enum PhoneTypes
			{
				Assistant = 14894,
				Business = 14856,
				Business2 = 14875,
				BusinessFax = 14884,
				Callback = 14850,
				Car = 14878,
				Company = 14935,
				Home = 14857,
				Home2 = 14895,
				HomeFax = 14885,
				ISDN = 14893,
				Mobile = 14876,
				Other = 14879,
				OtherFax = 14883,
				Pager = 14881,
				Primary = 14874,
				Radio = 14877,
				Telex = 14892,
				TTYTDD = 14923,
			}
			
			
			/// <summary>
			/// Wraps a six-element integer array: two fixed leading entries followed by four phone
			/// types, which are exposed through a 0-to-3 indexer.
			/// </summary>
			public class ContactPhoneType : Adjustable
			{
				int [] selectedphonetypes;
				
				#region Internal
				
				internal ContactPhoneType()
				{
					// The defaults are the fixed leading pair 2 and 32896, followed by Business,
					// Home, BusinessFax and Mobile. A selector never loaded from a message still
					// writes a complete array.
					this.selectedphonetypes = new int[6];
					this.selectedphonetypes.Initialize();

					this.selectedphonetypes[0] = 2;
					this.selectedphonetypes[1] = 32896;
					this.selectedphonetypes[2] = (int)ContactPhoneNumbers.PhoneTypes.Business;
					this.selectedphonetypes[3] = (int)ContactPhoneNumbers.PhoneTypes.Home;
					this.selectedphonetypes[4] = (int)ContactPhoneNumbers.PhoneTypes.BusinessFax;
					this.selectedphonetypes[5] = (int)ContactPhoneNumbers.PhoneTypes.Mobile;

				}

				internal void FromIMessage(IMessage message)
				{
					int [] typesarr;
					MapiTypes.Value val = null;
					
					// The value is cast to MapiInt32Array without a guard before its shape is
					// checked.
					if (Property.Get(message, NamedProps.Outlook.Contact.PhoneTypeSelector, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
					{
						typesarr = ((MapiInt32Array)val).Value;
						// Only an array of exactly six entries that starts with the same pair is
						// accepted. Anything else, such as a five-entry array, leaves the current
						// four types in place.
						if ( typesarr != null && typesarr.Length == 6 && typesarr[0] == 2 && typesarr[1] == 32896)
						{
							// Entries 2 to 5 are stored through the indexer, which shifts by two,
							// so this[0] writes slot 2. The integers are cast to PhoneTypes
							// without checking that they name a member.
							this[0] = (ContactPhoneNumbers.PhoneTypes) typesarr[2];
							this[1] = (ContactPhoneNumbers.PhoneTypes) typesarr[3];
							this[2] = (ContactPhoneNumbers.PhoneTypes) typesarr[4];
							this[3] = (ContactPhoneNumbers.PhoneTypes) typesarr[5];
						}
					}
				}
				
				internal void ToIMessage(IMessage message)
				{

					// The whole array is written, leading pair included. Since the pair is only
					// ever assigned in the constructor, it is always written as 2 and 32896.
					Property.Delete(message, NamedProps.Outlook.Contact.PhoneTypeSelector);
					if (this.selectedphonetypes != null)
					{
						try
						{
							Property.Set(message, NamedProps.Outlook.Contact.PhoneTypeSelector, Value.Create(NamedProps.Outlook.Contact.PhoneTypeSelector, this.selectedphonetypes));
						}
						catch(Exception){}
					}
				}
				#endregion
				
				/// <summary>
				/// Index n from 0 to 3 maps to array slot n+2, so this[1] reads slot 3, which is
				/// Home by default. Any other n, such as 4 or -1, throws
				/// ArgumentOutOfRangeException.
				/// </summary>
				public ContactPhoneNumbers.PhoneTypes this[int n]
				{
					get
					{
						if ( n >= 0 && n <=3)
						{
							return (ContactPhoneNumbers.PhoneTypes) this.selectedphonetypes[n+2];
						}
						else
						{
							throw new ArgumentOutOfRangeException("Index out of range.");
						}
					}
					set
					{
						if ( n >= 0 && n <=3)
						{
							this.selectedphonetypes[n+2] = (int)value;
						}
						else
						{
							throw new ArgumentOutOfRangeException("Index out of range.");
						}
					}
				}
				
			}
			
			
			public partial class ContactPhoneNumber : Adjustable
			{
				string prefix;
				Hashtable props;

				#region Internal
				
				/// <summary>
				/// Stores the prefix and table as given, without copying or validating them.
				/// </summary>
				internal ContactPhoneNumber(string prefix, Hashtable props)
				{
					this.prefix = prefix;
					this.props = props;
				}
				
				#endregion
				
			}
			#endregion
		}
		
		
		public partial class ContactGeneral : Adjustable
		{
			string prefix;
			Hashtable props;
			
			/// <summary>
			/// Stores the prefix and table as given. The contact's conversion methods call into
			/// this section after the phone numbers.
			/// </summary>
			internal ContactGeneral(string prefix, Hashtable props)
			{
				this.prefix = prefix;
				this.props = props;
			}
			
		}
		
		
		public partial class ContactJob : Adjustable
		{
			string prefix;
			Hashtable props;
			
			/// <summary>
			/// Stores the prefix and table as given, without copying or validating them.
			/// </summary>
			internal ContactJob(string prefix, Hashtable props)
			{
				this.prefix = prefix;
				this.props = props;
			}
			#region Internal
			
			/// <summary>
			/// Copies ten string properties from standard tags into the job fields. Each absent or
			/// error-valued property leaves its field unchanged.
			/// </summary>
			internal void FromIMessage(IMessage message)
			{
				MapiTypes.Value val = null;
				
				//
				// manager name
				//
				val = null;
				if (Property.Get(message, Tags.PR_MANAGER_NAME_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.ManagerName = val.ToString();
				}

				//
				// assistant name
				//
				val = null;
				if (Property.Get(message, Tags.PR_ASSISTANT_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.AssistantName = val.ToString();
				}
				

				//
				// department name
				//
				val = null;
				if (Property.Get(message, Tags.PR_DEPARTMENT_NAME_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.Department = val.ToString();
				}
				

				//
				// office location
				//
				val = null;
				if (Property.Get(message, Tags.PR_OFFICE_LOCATION_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.OfficeLocation = val.ToString();
				}
				

				//
				// profession
				//
				val = null;
				if (Property.Get(message, Tags.PR_PROFESSION_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.Profession = val.ToString();
				}
				

				//
				// company name
				//
				val = null;
				if (Property.Get(message, Tags.PR_COMPANY_NAME_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.Company = val.ToString();
				}
				

				//
				// job title
				//
				val = null;
				if (Property.Get(message, Tags.PR_TITLE_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.JobTitle = val.ToString();
				}
				

				//
				// referrer
				//
				val = null;
				if (Property.Get(message, Tags.PR_REFERRED_BY_NAME_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.ReferredBy = val.ToString();
				}
				

				//
				// office id no
				//
				val = null;
				if (Property.Get(message, Tags.PR_CUSTOMER_ID_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.CustomerId = val.ToString();
				}
				

				//
				// org id no
				//
				val = null;
				if (Property.Get(message, Tags.PR_ORGANIZATIONAL_ID_NUMBER_A, out val) == ErrorCodes.S_OK && val != null && Property.IfError(val) == ErrorCodes.S_OK)
				{
					this.OrganizationalId = val.ToString();
				}
				
				
			}
			
			/// <summary>
			/// Writes the same ten tags back, deleting each one first so a null field clears it. A
			/// failing set is ignored, and the next tag is still written.
			/// </summary>
			internal void ToIMessage(IMessage message)
			{

				//
				// manager name
				//
				Property.Delete(message, Tags.PR_MANAGER_NAME_A);
				if (this.ManagerName != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_MANAGER_NAME_A, this.ManagerName));
					}
					catch(Exception){}
				}

				//
				// assistant name
				//
				Property.Delete(message, Tags.PR_ASSISTANT_A);
				if (this.AssistantName != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_ASSISTANT_A, this.AssistantName));
					}
					catch(Exception){}
				}

				//
				// department
				//
				Property.Delete(message, Tags.PR_DEPARTMENT_NAME_A);
				if (this.Department != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_DEPARTMENT_NAME_A, this.Department));
					}
					catch(Exception){}
				}
				
				//
				// office location
				//
				Property.Delete(message, Tags.PR_OFFICE_LOCATION_A);
				if (this.OfficeLocation != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_OFFICE_LOCATION_A, this.OfficeLocation));
					}
					catch(Exception){}
				}
				
				//
				// profession
				//
				Property.Delete(message, Tags.PR_PROFESSION_A);
				if (this.Profession != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_PROFESSION_A, this.Profession));
					}
					catch(Exception){}
				}
				
				//
				// Company
				//
				Property.Delete(message, Tags.PR_COMPANY_NAME_A);
				if (this.Company != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_COMPANY_NAME_A, this.Company));
					}
					catch(Exception){}
				}

				//
				// job title
				//
				Property.Delete(message, Tags.PR_TITLE_A);
				if (this.JobTitle != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_TITLE_A, this.JobTitle));
					}
					catch(Exception){}
				}
				
				//
				// referrer
				//
				Property.Delete(message, Tags.PR_REFERRED_BY_NAME_A);
				if (this.ReferredBy != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_REFERRED_BY_NAME_A, this.ReferredBy));
					}
					catch(Exception){}
				}
				
				//
				// office id no
				//
				Property.Delete(message, Tags.PR_CUSTOMER_ID_A);
				if (this.CustomerId != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_CUSTOMER_ID_A, this.CustomerId));
					}
					catch(Exception){}
				}
				
				//
				// org id no
				//
				Property.Delete(message, Tags.PR_ORGANIZATIONAL_ID_NUMBER_A);
				if (this.OrganizationalId != null)
				{
					try
					{
						Property.Set(message, Value.Create(Tags.PR_ORGANIZATIONAL_ID_NUMBER_A, this.OrganizationalId));
					}
					catch(Exception){}
				}
				
			}
			#endregion
		}
	}
}
