// Stand-in for the missing part of the MAPI33 library: the property value classes (the base
// Value, the scalar types, and the stand-in halves of the MAPI33 part's array and binary classes).
using System;
using System.Runtime.InteropServices;
using System.Text;
using __MAPI33__INTERNALS__;

namespace MAPI33.MapiTypes
{
	[Serializable]
	public abstract partial class Value
	{
		public Tags PropTag;
		/// <summary>Set when the value was made for a named property whose tag is not resolved yet.</summary>
		public MAPINAMEID Name;
		public Value(Tags tag) { PropTag = tag; }
		internal unsafe Value(_SPropValue* value) { PropTag = (Tags)value->ulPropTag; }
		internal unsafe virtual void ToNative(_SPropValue* value, void* LastAllocatedBuffer) { value->ulPropTag = (uint)PropTag; }
		internal virtual object Raw => GetType().GetField("Value")?.GetValue(this);
		public override string ToString() => Raw is byte[] b ? Hex(b) : Convert.ToString(Raw);
		internal static string Hex(byte[] b) { var s = new StringBuilder(b.Length * 2); foreach (byte x in b) s.Append(x.ToString("X2")); return s.ToString(); }

		/// <summary>Makes the value class that matches the tag's property type.</summary>
		public static Value Create(Tags tag, object value)
		{
			switch ((TagTypes)((uint)tag & 0xFFFF))
			{
				case TagTypes.TypeInt16: return new MapiInt16(tag, Convert.ToInt16(value));
				case TagTypes.TypeInt32: return new MapiInt32(tag, Convert.ToInt32(value));
				case TagTypes.TypeFloat: return new MapiSingle(tag, Convert.ToSingle(value));
				case TagTypes.TypeDouble: return new MapiDouble(tag, Convert.ToDouble(value));
				case TagTypes.TypeCurrency: return new MapiCurrency(tag, Convert.ToInt64(value));
				case TagTypes.TypeAppTime: return new MapiAppTime(tag, Convert.ToDouble(value));
				case TagTypes.TypeBoolean: return new MapiBoolean(tag, Convert.ToBoolean(value));
				case TagTypes.TypeInt64: return new MapiInt64(tag, Convert.ToInt64(value));
				case TagTypes.TypeString8: return new MapiString(tag, (string)value);
				case TagTypes.TypeUnicode: return new MapiUnicode(tag, (string)value);
				case TagTypes.TypeSysTime: return new MapiSysTime(tag, Convert.ToDateTime(value));
				case TagTypes.TypeClsId: return new MapiGuid(tag, (Guid)value);
				case TagTypes.TypeBinary: return new MapiBinary(tag, (byte[])value);
				case TagTypes.TypeError: return new MapiError(tag, (Error)value);
				case (TagTypes)0x1003: return new MapiInt32Array((int[])value) { PropTag = tag };
				case (TagTypes)0x101E: return new MapiStringArray((string[])value) { PropTag = tag };
				case (TagTypes)0x101F: return new MapiUnicodeArray(tag, (string[])value);
				case (TagTypes)0x1102: return new MapiBinaryArray((Array[])value) { PropTag = tag };
			}
			return new MapiObject(tag, value);
		}
		public static Value Create(Tags tag, int value) => Create(tag, (object)value);
		public static Value Create(Tags tag, string value) => Create(tag, (object)value);
		public static Value Create(Tags tag, int[] value) => Create(tag, (object)value);
		public static Value Create(Tags tag, string[] value) => Create(tag, (object)value);
		public static Value Create(MAPINAMEID name, object value) { Value v = Create((Tags)name.type, value); v.Name = name; return v; }
	}

	public abstract class MapiType
	{
		public static unsafe Guid ToGuid(int address) => *(Guid*)new IntPtr(address).ToPointer();
	}

	[Serializable] public class MapiInt16 : Value { public short Value; public MapiInt16(Tags t, short v) : base(t) { Value = v; } internal unsafe MapiInt16(_SPropValue* p) : base(p) { Value = p->Value.i; } }
	[Serializable] public class MapiInt32 : Value { public int Value; public MapiInt32(Tags t, int v) : base(t) { Value = v; } internal unsafe MapiInt32(_SPropValue* p) : base(p) { Value = p->Value.l; } }
	[Serializable] public class MapiSingle : Value { public float Value; public MapiSingle(Tags t, float v) : base(t) { Value = v; } internal unsafe MapiSingle(_SPropValue* p) : base(p) { Value = p->Value.flt; } }
	[Serializable] public class MapiDouble : Value { public double Value; public MapiDouble(Tags t, double v) : base(t) { Value = v; } internal unsafe MapiDouble(_SPropValue* p) : base(p) { Value = p->Value.dbl; } }
	[Serializable] public class MapiCurrency : Value { public long Value; public MapiCurrency(Tags t, long v) : base(t) { Value = v; } internal unsafe MapiCurrency(_SPropValue* p) : base(p) { Value = p->Value.li; } }
	[Serializable] public class MapiAppTime : Value { public double Value; public MapiAppTime(Tags t, double v) : base(t) { Value = v; } internal unsafe MapiAppTime(_SPropValue* p) : base(p) { Value = p->Value.dbl; } }
	[Serializable] public class MapiBoolean : Value { public bool Value; public MapiBoolean(Tags t, bool v) : base(t) { Value = v; } internal unsafe MapiBoolean(_SPropValue* p) : base(p) { Value = p->Value.b != 0; } }
	[Serializable] public class MapiInt64 : Value { public long Value; public MapiInt64(Tags t, long v) : base(t) { Value = v; } internal unsafe MapiInt64(_SPropValue* p) : base(p) { Value = p->Value.li; } }
	[Serializable] public class MapiString : Value { public string Value; public MapiString(Tags t, string v) : base(t) { Value = v; } internal unsafe MapiString(_SPropValue* p) : base(p) { Value = new string(p->Value.lpszA); } }
	[Serializable] public class MapiUnicode : Value { public string Value; public MapiUnicode(Tags t, string v) : base(t) { Value = v; } internal unsafe MapiUnicode(_SPropValue* p) : base(p) { Value = new string(p->Value.lpszW); } }
	[Serializable] public class MapiSysTime : Value { public DateTime Value; public MapiSysTime(Tags t, DateTime v) : base(t) { Value = v; } internal unsafe MapiSysTime(_SPropValue* p) : base(p) { Value = DateTime.FromFileTimeUtc(p->Value.li); } }
	[Serializable] public class MapiGuid : Value { public Guid Value; public MapiGuid(Tags t, Guid v) : base(t) { Value = v; } internal unsafe MapiGuid(_SPropValue* p) : base(p) { Value = *(Guid*)p->Value.lpguid; } }
	[Serializable] public class MapiError : Value { public Error Value; public MapiError(Tags t, Error v) : base((Tags)((uint)t & 0xFFFF0000 | (uint)TagTypes.TypeError)) { Value = v; } internal unsafe MapiError(_SPropValue* p) : base(p) { Value = (Error)p->Value.err; } }
	[Serializable] public class MapiNull : Value { public MapiNull(Tags t) : base(t) { } internal unsafe MapiNull(_SPropValue* p) : base(p) { } }
	[Serializable] public class MapiUnspecified : Value { public MapiUnspecified(Tags t) : base(t) { } internal unsafe MapiUnspecified(_SPropValue* p) : base(p) { } }
	[Serializable] public class MapiObject : Value { [NonSerialized] public object Value; public MapiObject(Tags t, object v) : base(t) { Value = v; } internal unsafe MapiObject(_SPropValue* p) : base(p) { } }

	public unsafe partial class MapiInt16Array { internal MapiInt16Array(_SPropValue* p) : base(p) { Value = new short[p->Value.MV.cValues]; Marshal.Copy((IntPtr)p->Value.MV.lp, Value, 0, Value.Length); } }
	public unsafe partial class MapiInt32Array { internal MapiInt32Array(_SPropValue* p) : base(p) { Value = new int[p->Value.MV.cValues]; Marshal.Copy((IntPtr)p->Value.MV.lp, Value, 0, Value.Length); } }
	public unsafe partial class MapiSingleArray { internal MapiSingleArray(_SPropValue* p) : base(p) { Value = new float[p->Value.MV.cValues]; Marshal.Copy((IntPtr)p->Value.MV.lp, Value, 0, Value.Length); } }
	public unsafe partial class MapiDoubleArray { internal MapiDoubleArray(_SPropValue* p) : base(p) { Value = new double[p->Value.MV.cValues]; Marshal.Copy((IntPtr)p->Value.MV.lp, Value, 0, Value.Length); } }
	public unsafe partial class MapiInt64Array { internal MapiInt64Array(_SPropValue* p) : base(p) { Value = new long[p->Value.MV.cValues]; Marshal.Copy((IntPtr)p->Value.MV.lp, Value, 0, Value.Length); } }
	public unsafe partial class MapiStringArray { internal MapiStringArray(_SPropValue* p) : base(p) { Value = new string[p->Value.MV.cValues]; for (int i = 0; i < Value.Length; i++) Value[i] = new string(((sbyte**)p->Value.MV.lp)[i]); } }
	public unsafe partial class MapiBinaryArray
	{
		internal MapiBinaryArray(_SPropValue* p) : base(p)
		{
			Value = new Array[p->Value.MV.cValues];
			for (int i = 0; i < Value.Length; i++) { _SBinary b = ((_SBinary*)p->Value.MV.lp)[i]; var a = new byte[b.cb]; Marshal.Copy((IntPtr)b.lpb, a, 0, a.Length); Value[i] = a; }
		}
	}
	public partial class MapiBinary { public MapiBinary(Tags tag, byte[] value) : base(tag) { Value = value; } }
		public unsafe partial class MapiUnicodeArray
	{
		public MapiUnicodeArray(Tags tag, string[] value) : base(tag) { Value = value; }
		internal MapiUnicodeArray(_SPropValue* p) : base(p) { Value = new string[p->Value.MV.cValues]; for (int i = 0; i < Value.Length; i++) Value[i] = new string(((char**)p->Value.MV.lp)[i]); }
	}
}
