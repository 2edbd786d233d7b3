/*
 * Keeps named filters in a hashtable whose values are either filter objects or plain hashtables.
 * GetExpression joins the filters that are not clear into one AND expression. GetAsXMLHash turns
 * each filter into its hashtable form, passes plain hashtables through unchanged, and SaveAsXML
 * writes the result under Settings.FiltersPath. ClearAll clears filter objects in place and drops
 * the plain hashtables, and Clone makes a deep copy by a SOAP round trip.
 */
using System;
using System.Collections;
using System.Text;
using Infragistics.Win.UltraWinTree;
using System.IO;
using System.Runtime.Serialization.Formatters.Soap;

namespace Solnotec
{
	// ======================================================================
	/// <summary>
	/// Represents a set of named expression filters.
	/// </summary>
	[Serializable]
	public abstract class ExpressionFilterManager : ICloneable
	{
		#region Event
		public delegate void ExpressionChangedEventHandler(object sender, EventArgs e);

		/// <summary>
		/// Marking the backing field NonSerialized keeps subscribers out of Clone's serialization,
		/// so a clone starts with no listeners.
		/// </summary>
		[field: NonSerialized()]
		public event ExpressionChangedEventHandler ExpressionChanged;
		#endregion

		#region Fields
		protected Hashtable filters = new Hashtable();
		#endregion

		#region Properties
		public Hashtable Filters
		{
			get { return filters; }
		}

		public ExpressionFilterBase this[string key]
		{
			// Returns null both for a missing key and for an entry stored as a plain hashtable.
			get { return filters[key] as ExpressionFilterBase; }
		}
		#endregion
	
		#region Constructors
		public ExpressionFilterManager()
		{
	
		}

		public ExpressionFilterManager(string savedFilterName)
		{
		}
		#endregion

		public virtual bool SaveAsXML(string savedFilterName, bool warnIfOverwrite)
		{
			//convert the hashtable into a XmlHash and save it to file
			XmlHash toSave = GetAsXMLHash();
			bool saved = toSave.Save(Settings.FiltersPath, savedFilterName, warnIfOverwrite);
			
			return saved;
		}

		public XmlHash GetAsXMLHash()
		{
			//this Hashtable will we be store the data
			Hashtable ht = new Hashtable();
			
			foreach(DictionaryEntry one in filters)
			{
				string key = (string) one.Key;
				
				if (one.Value is ExpressionFilterBase)
				{
					ExpressionFilterBase f = (ExpressionFilterBase) one.Value;
					ht.Add(key, f.GetAsHashtable());
					//the inner ht is the table descibing the ExprFilter
				}
				else
				{
					//this is already hasttable of hashtables
					Hashtable h = one.Value as Hashtable;
					ht.Add(key, h);
				}						
			}

			XmlHash xo = new XmlHash();
			xo.Hashtable = ht;
			return xo;
		}

		// ------------------------------------------------------------------		
		public void OnExpressionChanged()
		{
			if (ExpressionChanged != null)
				ExpressionChanged(this, new EventArgs());
		}//OnExpressionChanged

		// ------------------------------------------------------------------		
		public void ClearAll()
		{
			// Keys are gathered first and removed after the loop because removing from a Hashtable
			// while enumerating it throws InvalidOperationException.
			ArrayList toRemove = new ArrayList();
			foreach (DictionaryEntry de in filters)
			{
				if (de.Value is ExpressionFilterBase)
				{
					ExpressionFilterBase efb = (ExpressionFilterBase)de.Value;
					efb.Clear();
				}	
				else
				{
					//a hashtable was saved as $-App filter (with special key)
					//but now it is cleared, so remove it
					string name = (string)de.Key;
					toRemove.Add(name);
				}
			}
			foreach (string name in toRemove)
				filters.Remove(name);
		}//ClearAll

				
		#region Expression
		// ------------------------------------------------------------------		
		public string GetExpression()
		{
			StringBuilder sb = new StringBuilder();
			foreach (DictionaryEntry de in filters)
			{
				if (de.Value is ExpressionFilterBase)
				{
					ExpressionFilterBase eFilter = (ExpressionFilterBase) de.Value;
					if (eFilter.IsClear)
						continue;

					string expr = eFilter.GetExpression();
					// With active filters giving "x>1" and "y<2", this yields "(x>1) AND (y<2)";
					// the order follows hashtable enumeration, not insertion.
					if (sb.Length != 0)
						sb.Append(") AND (");
					sb.Append(expr);				
				}
			}

			// With no active filter the result is the literal "1" rather than an empty string.
			if (sb.Length == 0)
				return "1";
			else
				return string.Format("({0})", sb.ToString());
		}
		#endregion

		#region Methods

		// ------------------------------------------------------------------		
		public object Clone()
		{
			MemoryStream m = new MemoryStream();

			ExpressionFilterManager efm = null;
			
			try
			{
				SoapFormatter f = new SoapFormatter();
				// Every object reachable from the filters must be serializable, and the result is
				// null if deserialization yields another type.
				f.Serialize(m,this);
				m.Position = 0;
				efm = f.Deserialize(m) as ExpressionFilterManager;
			}
			finally
			{
				if (m != null)
					m.Close();
			}
			return efm;
		}//Clone

		#endregion
	
	}//ExpressionFilterManager
	// ======================================================================
}
