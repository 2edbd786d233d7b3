/*
 * Keeps a Hashtable of name-value pairs and moves it between SOAP-formatted XML files or strings
 * and memory, and can also render it as a plain XmlDocument tree. Load and LoadFromXmlText replace
 * the held table with the deserialized one, while Save and ToXmlText serialize whatever table is
 * held at the time. GetAsSimpleXml walks the table recursively: GetNodeForObject picks a node
 * shape by type code and hands nested Hashtables and arrays to GetNodeForHashtable and
 * GetNodeForArray, which call back into it for each item.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Soap;
using System.Windows.Forms;
using System.Xml;

namespace Solnotec
{
	/// <summary>
	///		Serialize and Deserialize name-value pairs to and from xml file.  The type of objects stored in the
	///		hashtable must have both serializable and stringifiable attributes, bool, DateTime and string, int and
	///		double, etc.
	/// </summary>
	public class XmlHash
	{
		Hashtable	hash;
        public Hashtable Hashtable {
            get {
                return hash;
            }
            set {
                hash = value;
            }
        }

		public XmlHash()
		{
			hash = new Hashtable();
		}
		
		public void Load(string path, string fileName)
		{
			// The name passes through Util.StringToFileName and its extension is replaced with
			// .xml, so "notes" loads path\notes.xml, the same path Save builds.
			Load(Path.Combine(path, Path.ChangeExtension(Util.StringToFileName(fileName), ".xml")));
		}
	
		public void Load(string fullPath)
		{
			FileStream fs = null;

			try
			{
				fs = new FileStream(fullPath, FileMode.Open);
			
				SoapFormatter sp = new SoapFormatter();
			
				// If the stream's root object is not a Hashtable, the as cast leaves hash null
				// instead of throwing.
				hash = sp.Deserialize(fs) as Hashtable;
			}
			finally
			{
				// fs stays null when the FileStream constructor throws, as for a missing file, so
				// Close is skipped and the exception still propagates.
				if(fs != null)
					fs.Close();
			}
		}

        public void LoadFromXmlText(string xmlText)
        {
            byte[] b = System.Text.Encoding.UTF8.GetBytes(xmlText);
            MemoryStream ms = new MemoryStream(b);
            SoapFormatter sp = new SoapFormatter();
            hash = sp.Deserialize(ms) as Hashtable;
        }

        public string ToXmlText()
        {
            MemoryStream ms = new MemoryStream();

            SoapFormatter sp = new SoapFormatter();
            sp.Serialize(ms, hash);
            byte[] data = ms.ToArray();
            // Decoding as UTF-8 matches the UTF-8 encoding in LoadFromXmlText, so the returned
            // text can be loaded back.
            return System.Text.Encoding.UTF8.GetString(data);
        }

		public bool Save(string path, string fileName, bool warnIfOverwrite)
		{
			bool saved = false;
			
			string		fullPath = Path.Combine(path, Path.ChangeExtension(Util.StringToFileName(fileName), ".xml"));
			
			// The prompt appears only when warnIfOverwrite is true and the file exists; any answer
			// but Yes returns false and leaves the file untouched.
			if(warnIfOverwrite && File.Exists(fullPath))
				if(DialogResult.Yes != MessageBox.Show("This file already exists, would you like to overwrite?", "Overwrite Existing File", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
					return saved;
				
			SoapFormatter sp = new SoapFormatter();
			
			FileStream fs = null;

			try
			{
				fs = new FileStream(fullPath, FileMode.Create);
			
				sp.Serialize(fs, hash);
				// Set only after Serialize returns; a serialization error closes the stream and
				// leaves the method as an exception, not as false.
				saved = true;
			}
			finally
			{
				if(fs != null)
					fs.Close();
			}
			return saved;
		}
		
		public XmlDocument GetAsSimpleXml(bool compact)
		{
			XmlDocument doc = new XmlDocument();
			
			doc.AppendChild(GetNodeForObject(hash, doc, compact));

			return doc;
		}
	
		XmlNode GetNodeForObject(object obj, XmlDocument doc, bool compact)
		{
			XmlNode node = null;
			// A null obj gives TypeCode.Empty and so an empty whitespace node.
			switch (Type.GetTypeCode(obj == null ? null : obj.GetType()))
			{
				case TypeCode.Boolean:
				case TypeCode.DateTime:
				case TypeCode.Double:
				case TypeCode.Int32:
				case TypeCode.String:
					// Compact mode makes the value itself the element name, so int 5 becomes an
					// element named _x0035_.
					if(compact)
						node = doc.CreateElement(XmlConvert.EncodeName(obj.ToString()));
					else
					{
						// The full type name, such as System.Int32, becomes the element name, with
						// the value as its text.
						node = doc.CreateElement(obj.GetType().ToString());
						node.InnerText = obj.ToString();
					}
					break;
				case TypeCode.DBNull:
					node = doc.CreateElement("DBNull");
					break;
				case TypeCode.Empty:
					node = doc.CreateWhitespace("");
					break;
				// Nested Hashtables and arrays recurse; any other type becomes a Value element
				// with a type attribute and its ToString text.
				default:
					if(obj is System.Collections.Hashtable)
						node = GetNodeForHashtable(obj as Hashtable, doc, compact);
					else if(obj is System.Array)
						node = GetNodeForArray(obj as System.Array, doc, compact);
					else
					{
						node = doc.CreateElement("Value");
						XmlAttribute att = doc.CreateAttribute("type");
						att.Value = obj.GetType().ToString();
						node.Attributes.Append(att);
						node.InnerText = obj.ToString();
					}
					break;
			}
			
			return node;
		}
	
		XmlNode GetNodeForHashtable(Hashtable ht, XmlDocument doc, bool compact)
		{
			XmlNode hashTableNode = doc.CreateElement("Hashtable");
			
			foreach(DictionaryEntry de in ht)
			{
				string	strKey = de.Key.ToString();
				object	objVal = de.Value;
				
				XmlNode node;
				
				// Compact mode needs the encoded key as the element name; otherwise the raw key
				// sits in a name attribute.
				if(compact)
					node = doc.CreateElement(XmlConvert.EncodeName(strKey));
				else
				{
					node = doc.CreateElement("keyVal");
					XmlAttribute att = doc.CreateAttribute("name");
					att.Value = strKey;
					node.Attributes.Append(att);
				}
	
				// Simple values become the key element's text directly, without the type-named
				// wrapper GetNodeForObject adds; null gives empty text.
				if(objVal is bool || objVal is DateTime || objVal is string || objVal is int || objVal is double || objVal is DBNull)
					node.InnerText = objVal.ToString();
				else if (objVal == null)
					node.InnerText = "";
				else
					node.AppendChild(GetNodeForObject(objVal, doc, compact));
				
				hashTableNode.AppendChild(node);
			}
			return hashTableNode;
		}

		XmlNode GetNodeForArray(Array arr, XmlDocument doc, bool compact)
		{
			XmlNode node = doc.CreateElement("Array");

			XmlAttribute att = doc.CreateAttribute("type");
			att.Value = arr.GetType().ToString();
			node.Attributes.Append(att);
			
			// foreach visits every element, multidimensional arrays included, so they come out as
			// one flat list of child nodes.
			foreach(object ob in arr)
			{
				XmlNode tmpNode = GetNodeForObject(ob, doc, compact);
				node.AppendChild(tmpNode);
			}

			return node;
		}
	}
}
