// Stand-in for the Infragistics library (Infragistics.Shared), written from the callers.
using System;

namespace Infragistics.Shared
{
	/// <summary>Base of the library's objects found by key.</summary>
	public abstract class KeyedSubObjectBase
	{
		public string Key { get; set; }
		public object Tag { get; set; }
	}
}

namespace Infragistics.Shared.Serialization
{
	public static class Utils
	{
		/// <summary>Turns edited text into a value of the type ("" into DBNull); other values pass unchanged.</summary>
		public static object ConvertValue(object value, Type type)
		{
			var s = value as string;
			if (s == null || type == typeof(string) || type == typeof(object)) return value;
			if (s.Length == 0) return DBNull.Value;
			return System.ComponentModel.TypeDescriptor.GetConverter(type).ConvertFromString(s);
		}
	}
}
