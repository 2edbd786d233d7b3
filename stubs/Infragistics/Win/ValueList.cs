// Stand-in for the Infragistics library (Infragistics.Win value lists), written from the callers.
using System;
using System.Collections;

namespace Infragistics.Win
{
	public class ValueListItem
	{
		Appearance appearance;
		public ValueListItem() { }
		public ValueListItem(object dataValue) { DataValue = dataValue; }
		public ValueListItem(object dataValue, string displayText) { DataValue = dataValue; DisplayText = displayText; }
		public object DataValue { get; set; }
		string displayText;
		public string DisplayText { get { return displayText ?? (DataValue == null ? "" : DataValue.ToString()); } set { displayText = value; } }
		public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; } }
		public object Tag { get; set; }
		public int Index { get; internal set; }
		public override string ToString() { return DisplayText; }
	}

	public class ValueListItemsCollection : IEnumerable
	{
		readonly ArrayList list = new ArrayList();
		public event EventHandler Changed;
		void OnChanged() { for (int i = 0; i < list.Count; i++) ((ValueListItem)list[i]).Index = i; if (Changed != null) Changed(this, EventArgs.Empty); }
		public int Count { get { return list.Count; } }
		public ValueListItem this[int index] { get { return (ValueListItem)list[index]; } }
		public ValueListItem Add(ValueListItem item) { list.Add(item); OnChanged(); return item; }
		public ValueListItem Add(object dataValue) { return Add(new ValueListItem(dataValue)); }
		public ValueListItem Add(object dataValue, string displayText) { return Add(new ValueListItem(dataValue, displayText)); }
		public void AddRange(ValueListItem[] items) { list.AddRange(items); OnChanged(); }
		public void Insert(int index, ValueListItem item) { list.Insert(index, item); OnChanged(); }
		public ValueListItem Insert(int index, object dataValue, string displayText) { var i = new ValueListItem(dataValue, displayText); Insert(index, i); return i; }
		public void Remove(ValueListItem item) { list.Remove(item); OnChanged(); }
		public void RemoveAt(int index) { list.RemoveAt(index); OnChanged(); }
		public void Clear() { list.Clear(); OnChanged(); }
		public bool Contains(ValueListItem item) { return list.Contains(item); }
		public int IndexOf(ValueListItem item) { return list.IndexOf(item); }
		public ValueListItem[] All { get { return (ValueListItem[])list.ToArray(typeof(ValueListItem)); } }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}


	public class ValueList : Infragistics.Shared.KeyedSubObjectBase
	{
		readonly ValueListItemsCollection items = new ValueListItemsCollection();
		public ValueList() { }
		public ValueList(int contextID) { }
		public ValueListItemsCollection ValueListItems { get { return items; } }
		public int SelectedIndex { get; set; }
		public int MaxDropDownItems { get; set; } = 8;

		/// <summary>Index of the first item whose display text is the given text, or -1.</summary>
		public int FindStringExact(string text)
		{
			for (int i = 0; i < items.Count; i++) if (string.Equals(items[i].DisplayText, text, StringComparison.CurrentCultureIgnoreCase)) return i;
			return -1;
		}

		/// <summary>The first item whose DataValue equals the value, or null.</summary>
		public ValueListItem FindByDataValue(object dataValue)
		{
			foreach (ValueListItem i in items) if (Equals(i.DataValue, dataValue)) return i;
			return null;
		}

	}

	public class ValueListsCollection : IEnumerable
	{
		readonly ArrayList list = new ArrayList();
		public int Count { get { return list.Count; } }
		public ValueList this[int index] { get { return (ValueList)list[index]; } }
		public ValueList this[string key] { get { foreach (ValueList v in list) if (string.Equals(v.Key, key, StringComparison.OrdinalIgnoreCase)) return v; throw new ArgumentException("No value list " + key); } }
		public ValueList Add(string key) { var v = new ValueList { Key = key }; list.Add(v); return v; }
		public int Add(ValueList valueList) { return list.Add(valueList); }
		public bool Exists(string key) { foreach (ValueList v in list) if (string.Equals(v.Key, key, StringComparison.OrdinalIgnoreCase)) return true; return false; }
		public void Remove(ValueList valueList) { list.Remove(valueList); }
		public void Remove(string key) { if (Exists(key)) list.Remove(this[key]); }
		public void Clear() { list.Clear(); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}
}
