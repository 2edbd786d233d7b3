// Stand-in for the Infragistics library (UltraWinDataSource: an in-memory bindable list of rows), written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinDataSource
{
	public class UltraDataColumn
	{
		public UltraDataColumn(string key) { Key = key; DataType = typeof(string); }
		public string Key { get; set; }
		public Type DataType { get; set; }
		public object DefaultValue { get; set; }
		public DefaultableBoolean AllowDBNull { get; set; }
		public DefaultableBoolean ReadOnly { get; set; }
		public object Tag { get; set; }
		public int Index { get; internal set; }
	}

	public class UltraDataColumnsCollection : IEnumerable
	{
		readonly List<UltraDataColumn> list = new List<UltraDataColumn>();
		public int Count { get { return list.Count; } }
		public UltraDataColumn this[int index] { get { return list[index]; } }
		public UltraDataColumn this[string key] { get { var c = list.Find(x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase)); if (c == null) throw new ArgumentException("No column " + key); return c; } }
		public bool Exists(string key) { return list.Exists(x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase)); }
		public UltraDataColumn Add(string key) { return Add(key, typeof(string)); }
		public UltraDataColumn Add(string key, Type dataType) { var c = new UltraDataColumn(key) { DataType = dataType }; Add(c); return c; }
		void Add(UltraDataColumn c) { c.Index = list.Count; list.Add(c); }
		public void AddRange(object[] columns) { foreach (UltraDataColumn c in columns) Add(c); }
		public void Clear() { list.Clear(); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	public class UltraDataBand
	{
		public UltraDataBand(string key) { Key = key; }
		public string Key { get; set; }
		public UltraDataColumnsCollection Columns { get; } = new UltraDataColumnsCollection();
		public DefaultableBoolean AllowAdd { get; set; }
		public DefaultableBoolean AllowDelete { get; set; }
	}

	/// <summary>A row of values by column key.</summary>
	public class UltraDataRow
	{
		internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
		internal UltraDataRowsCollection Owner;
		public UltraDataRow() { }
		/// <summary>Takes key and value pairs.</summary>
		public UltraDataRow(object[] keysAndValues) { for (int i = 0; i + 1 < keysAndValues.Length; i += 2) values[(string)keysAndValues[i]] = keysAndValues[i + 1]; }
		public object Tag { get; set; }
		public int Index { get { return Owner == null ? -1 : Owner.IndexOf(this); } }
		public object this[string key]
		{
			get
			{
				object v;
				if (values.TryGetValue(key, out v)) return v;
				var c = Owner == null || !Owner.Band.Columns.Exists(key) ? null : Owner.Band.Columns[key];
				return c == null ? null : c.DefaultValue;
			}
			set { values[key] = value; if (Owner != null) Owner.RowChanged(this); }
		}
		public object this[int index] { get { return this[Owner.Band.Columns[index].Key]; } set { this[Owner.Band.Columns[index].Key] = value; } }
		public object this[UltraDataColumn column] { get { return this[column.Key]; } set { this[column.Key] = value; } }
	}

	/// <summary>The rows, as a list a grid binds to: one property per band column.</summary>
	public class UltraDataRowsCollection : IBindingList, ITypedList
	{
		readonly List<UltraDataRow> list = new List<UltraDataRow>();
		internal UltraDataRowsCollection(UltraDataBand band) { Band = band; }
		public UltraDataBand Band { get; private set; }
		public event ListChangedEventHandler ListChanged;
		void Fire(ListChangedType t, int index) { if (ListChanged != null) ListChanged(this, new ListChangedEventArgs(t, index)); }
		internal void RowChanged(UltraDataRow row) { Fire(ListChangedType.ItemChanged, list.IndexOf(row)); }

		public int Count { get { return list.Count; } }
		public UltraDataRow this[int index] { get { return list[index]; } }
		public int IndexOf(UltraDataRow row) { return list.IndexOf(row); }
		/// <summary>Adds a row from values in column order.</summary>
		public UltraDataRow Add(object[] values)
		{
			var row = new UltraDataRow();
			for (int i = 0; i < values.Length && i < Band.Columns.Count; i++) row.values[Band.Columns[i].Key] = values[i];
			Insert(list.Count, row);
			return row;
		}
		public UltraDataRow Add() { return Add(new object[0]); }
		public void AddRange(object[] rows) { foreach (UltraDataRow r in rows) { r.Owner = this; list.Add(r); } Fire(ListChangedType.Reset, -1); }
		void Insert(int index, UltraDataRow row) { row.Owner = this; list.Insert(index, row); Fire(ListChangedType.ItemAdded, index); }
		public void Remove(UltraDataRow row) { Remove(row, false); }
		/// <summary>
		/// raiseEvents is ignored in this stub and ItemDeleted always fires, unlike Infragistics,
		/// where it decides whether the data source's row deletion events are raised.
		/// </summary>
		public void Remove(UltraDataRow row, bool raiseEvents) { int i = list.IndexOf(row); if (i >= 0) RemoveAt(i); }
		public void RemoveAt(int index) { list[index].Owner = null; list.RemoveAt(index); Fire(ListChangedType.ItemDeleted, index); }
		public void Clear() { foreach (var r in list) r.Owner = null; list.Clear(); Fire(ListChangedType.Reset, -1); }
		public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }

		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			var pds = new List<PropertyDescriptor>();
			foreach (UltraDataColumn c in Band.Columns) pds.Add(new ColumnDescriptor(c));
			return new PropertyDescriptorCollection(pds.ToArray());
		}
		public string GetListName(PropertyDescriptor[] listAccessors) { return Band.Key; }

		class ColumnDescriptor : PropertyDescriptor
		{
			readonly UltraDataColumn column;
			public ColumnDescriptor(UltraDataColumn c) : base(c.Key, null) { column = c; }
			public override Type ComponentType { get { return typeof(UltraDataRow); } }
			public override Type PropertyType { get { return column.DataType; } }
			public override bool IsReadOnly { get { return column.ReadOnly == DefaultableBoolean.True; } }
			public override object GetValue(object component) { return ((UltraDataRow)component)[column.Key]; }
			public override void SetValue(object component, object value) { ((UltraDataRow)component)[column.Key] = value; }
			public override bool CanResetValue(object component) { return false; }
			public override void ResetValue(object component) { }
			public override bool ShouldSerializeValue(object component) { return false; }
		}

		object IList.this[int index] { get { return list[index]; } set { throw new NotSupportedException(); } }
		bool IList.IsReadOnly { get { return false; } }
		bool IList.IsFixedSize { get { return false; } }
		int IList.Add(object value) { Insert(list.Count, (UltraDataRow)value); return list.Count - 1; }
		bool IList.Contains(object value) { return list.Contains(value as UltraDataRow); }
		int IList.IndexOf(object value) { return list.IndexOf(value as UltraDataRow); }
		void IList.Insert(int index, object value) { Insert(index, (UltraDataRow)value); }
		void IList.Remove(object value) { Remove(value as UltraDataRow); }
		void ICollection.CopyTo(Array array, int index) { ((ICollection)list).CopyTo(array, index); }
		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return this; } }
		bool IBindingList.AllowNew { get { return Band.AllowAdd != DefaultableBoolean.False; } }
		bool IBindingList.AllowEdit { get { return true; } }
		bool IBindingList.AllowRemove { get { return Band.AllowDelete != DefaultableBoolean.False; } }
		bool IBindingList.SupportsChangeNotification { get { return true; } }
		bool IBindingList.SupportsSearching { get { return false; } }
		bool IBindingList.SupportsSorting { get { return false; } }
		bool IBindingList.IsSorted { get { return false; } }
		PropertyDescriptor IBindingList.SortProperty { get { return null; } }
		ListSortDirection IBindingList.SortDirection { get { return ListSortDirection.Ascending; } }
		object IBindingList.AddNew() { return Add(); }
		void IBindingList.AddIndex(PropertyDescriptor property) { }
		void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction) { throw new NotSupportedException(); }
		int IBindingList.Find(PropertyDescriptor property, object key) { return -1; }
		void IBindingList.RemoveIndex(PropertyDescriptor property) { }
		void IBindingList.RemoveSort() { }
	}

	public class UltraDataSource : Component, IListSource, ISupportInitialize
	{
		/// <summary>
		/// Only this one band exists in the stub, with no child bands, unlike Infragistics, where a
		/// band's ChildBands give each row nested child rows.
		/// </summary>
		readonly UltraDataBand band = new UltraDataBand("Band 0");
		readonly UltraDataRowsCollection rows;
		public UltraDataSource() { rows = new UltraDataRowsCollection(band); }
		public UltraDataSource(IContainer container) : this() { if (container != null) container.Add(this); }
		public UltraDataBand Band { get { return band; } }
		public UltraDataRowsCollection Rows { get { return rows; } }
		public IList GetList() { return rows; }
		public bool ContainsListCollection { get { return false; } }
		public void BeginInit() { }
		public void EndInit() { }
	}
}
