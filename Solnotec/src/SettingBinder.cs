/*
 * Converts typed setting values to and from text, and lets reflection calls pick members by that
 * conversion. Properties carry a UserPreference or AppSetting attribute that gives a key prefix,
 * an object id and a default value. SettingBinder is a Binder that picks the first field, method
 * or property whose types pass ChangeType or CanConvertFrom, and it treats a null from ChangeType
 * as no conversion. ChangeType writes primitives, enums and drawing structs as short
 * comma-separated text, and other serializable types as Base64 of BinaryFormatter output, which it
 * reads back only through SettingTypeBinder.
 */
using System;
using System.IO;
using System.Globalization;
using System.Reflection;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing;


namespace Solnotec {
  [AttributeUsageAttribute(AttributeTargets.Property)]
  public abstract class SettingAttribute : Attribute {
    /// <summary>
    /// The setter turns null into an empty string, so ObjectId never returns null.
    /// </summary>
    private string objectId = string.Empty;
    private object defValue;

    /// <summary>
    /// Each concrete attribute returns fixed text ending in a dot, such as "AppSetting.", which
    /// tells the two kinds of setting apart.
    /// </summary>
    public abstract string Prefix { get; }
    public string ObjectId { get { return objectId; } set { objectId = (value != null) ? value : string.Empty; } }

    public object DefaultValue { get { return defValue; } set { defValue = value; } }
  }

  [AttributeUsageAttribute(AttributeTargets.Property)]
  public class UserPreferenceAttribute : SettingAttribute {
    public override string Prefix { get { return "UserPreference."; } }
  }

  [AttributeUsageAttribute(AttributeTargets.Property)]
  public class AppSettingAttribute : SettingAttribute {
   public override string Prefix { get { return "AppSetting."; } }
  }

  public class SettingBinder : Binder {
    /// <summary>
    /// Holds a copy of the caller's arguments in their original order, taken by BindToMethod before
    /// named arguments are moved, so ReorderArgumentArray can put them back.
    /// </summary>
    private class BinderState {
      public object[] args;
    }
    private const char delimiter = ',';

    // Stored setting text is read back only as the setting's own type and the types its fields declare.
    private class SettingTypeBinder : SerializationBinder {
      /// <summary>
      /// Types already allowed. Allow checks this list before it recurses, so a type that refers to
      /// itself, directly or through its fields, is visited only once and the walk ends.
      /// </summary>
      private ArrayList allowed = new ArrayList();

      public SettingTypeBinder(Type type) { Allow(type); }

      /// <summary>
      /// Adds the type, its element type, and the declared type of each instance field of the type
      /// and of every base class, skipping fields marked NonSerialized. It recurses into each of
      /// those types in turn. Only declared field types are added, so stored data that names a
      /// subclass of a field's type is refused.
      /// </summary>
      private void Allow(Type type) {
        if (type == null || allowed.Contains(type)) return;
        allowed.Add(type);
        if (type.HasElementType) Allow(type.GetElementType());
        for (Type t = type; t != null; t = t.BaseType)
          foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            if (!field.IsNotSerialized) Allow(field.FieldType);
      }

      /// <summary>
      /// Type.GetType returns null for a name it cannot resolve, and null is never in the list, so
      /// unresolvable names throw just like names outside the allowed set.
      /// </summary>
      public override Type BindToType(string assemblyName, string typeName) {
        Type type = Type.GetType(typeName + ", " + assemblyName);
        if (!allowed.Contains(type)) throw new SerializationException("A stored setting may not hold a " + typeName);
        return type;
      }
    }

    /// <summary>
    /// Returns the first field, in the order given, whose type the value converts to, or null when
    /// none does.
    /// </summary>
    public override FieldInfo BindToField(BindingFlags bindingAttr, FieldInfo[] match, object valu, CultureInfo culture) {
      if (match == null) throw new ArgumentNullException("match");
      for (int i = 0; i < match.Length; i++) {
        if (ChangeType(valu, match[i].FieldType, culture) != null) return match[i];
      }
      return null;
    }

    /// <summary>
    /// Picks the first candidate with as many parameters as there are arguments, where every
    /// argument converts to its parameter's type. When names are given, each argument is moved in
    /// place to the slot of the parameter with that name: names {"y","x"} for parameters (x, y) put
    /// the second original argument first. The original order stays in the returned state.
    /// </summary>
    public override MethodBase BindToMethod(BindingFlags bindingAttr, MethodBase[] match, ref object[] args, ParameterModifier[] modifiers, CultureInfo culture, string[] names, out object state) {
      state = null;
      if (match == null) throw new ArgumentNullException();
      BinderState newState = new BinderState();
      newState.args = new object[args.Length];
      args.CopyTo(newState.args, 0);
      state = newState;

      for (int i = 0; i < match.Length; i++) {
        ParameterInfo[] pi = match[i].GetParameters();
        if (args.Length == pi.Length) {
          int paramCount = 0;
          for (int j = 0; j < args.Length; j++) {
            if (names != null) {
              if (names.Length != args.Length) throw new ArgumentException("names and args must have the same number of elements.");
              for (int k = 0; k < names.Length; k++) {
                if (pi[j].Name == names[k].ToString()) args[j] = newState.args[k];
              }
            }
            // The first argument that won't convert ends the check for this candidate, which
            // leaves paramCount short of args.Length.
            if (ChangeType(args[j], pi[j].ParameterType, culture) == null) break;
            paramCount++;
          }
          if (paramCount == args.Length) return match[i];
        }
      }
      return null;
    }

    /// <summary>
    /// Copies the saved original arguments back over args, undoing any moves made by name.
    /// </summary>
    public override void ReorderArgumentArray(ref object[] args, object state) {
      ((BinderState)state).args.CopyTo(args, 0);
    }

    /// <summary>
    /// Equal types always match. Otherwise one side must be string and the other one of the listed
    /// types. The Serializable check ignores inherited attributes, so a subclass must carry the
    /// attribute itself or implement ISerializable.
    /// </summary>
    private bool CanConvertFrom(System.Type type1, System.Type type2) {
      // at least one type must be a string
      if (type1 == type2) return true;
      if (type1 != typeof(string) && type2 != typeof(string)) return false;
      System.Type type = (type1 != typeof(string)) ? type1 : type2;
      // can convert primitive types, enum, some structs, or serializable types
      if (type.IsPrimitive || type.IsEnum || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(Point) ||
          type == typeof(Size) || type == typeof(Color) || type == typeof(Font) || type == typeof(PointF) || type == typeof(SizeF) ||
          type.GetCustomAttributes(typeof(SerializableAttribute), false).Length > 0 ||
          type.GetInterface("ISerializable") != null) return true;

      return false;
    }

    /// <summary>
    /// Returns null instead of throwing for a pair that CanConvertFrom rejects, and the Bind and
    /// Select methods read that null as no match. The non-string side decides the format: for a
    /// string source that is the target type, otherwise the value's own type.
    /// </summary>
    public override object ChangeType(object valu, Type type, CultureInfo culture) {
      if (!CanConvertFrom(valu.GetType(), type)) return null;

      if (valu.GetType() == type) return valu;
      System.Type _This = (valu is string) ? type : valu.GetType();

      // This overload of Convert.ChangeType formats and parses with the current thread culture.
      // The culture argument is not passed on.
      if (_This.IsPrimitive || _This == typeof(DateTime) || _This == typeof(decimal))
        return Convert.ChangeType(valu, type);
      // An enum target is parsed from the text, and an enum source becomes its text form.
      if (_This.IsEnum) {
        if (type.IsEnum) return System.Enum.Parse(type, valu as string);
        return valu.ToString();
      }
      if (_This == typeof(Color)) {
        // The text is alpha, red, green and blue as invariant integers. For "255,10,20,30", pos2
        // is 3, giving alpha 255. Then pos1 is 4 and pos2 is 6-4=2, giving red 10. Then pos1 is 7
        // and pos2 is 2, giving green 20. The rest from pos1 10 gives blue 30.
        if (valu is string) { // from string to Color
          string a = (string)valu;
          int pos1 = 0, pos2 = a.IndexOf(delimiter);
          int alpha = int.Parse(a.Substring(pos1, pos2), System.Globalization.CultureInfo.InvariantCulture);
          pos1 += pos2 + 1; pos2 = a.IndexOf(delimiter, pos1) - pos1;
          int red = int.Parse(a.Substring(pos1, pos2), System.Globalization.CultureInfo.InvariantCulture);
          pos1 += pos2 + 1; pos2 = a.IndexOf(delimiter, pos1) - pos1;
          int green = int.Parse(a.Substring(pos1, pos2), System.Globalization.CultureInfo.InvariantCulture);
          pos1 += pos2 + 1;
          int blue = int.Parse(a.Substring(pos1), System.Globalization.CultureInfo.InvariantCulture);
          return Color.FromArgb(alpha, red, green, blue);
        } 
        else { // from Color to string
          Color c = (Color)valu;
          return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}", c.A, c.R, c.G, c.B);
        }
      }
      if (_This == typeof(Font)) {
        // The text is family, size and style. The family is cut at the first comma, so a family
        // name cannot contain one. The style is taken to the end, so a combined style written as
        // "Bold, Italic" still parses back as both flags.
        if (valu is string) { // from string to Font
          string a = (string)valu;
          int pos1 = 0, pos2 = a.IndexOf(delimiter);
          string family = a.Substring(pos1, pos2);
          pos1 += pos2 + 1; pos2 = a.IndexOf(delimiter, pos1) - pos1;
          float size = float.Parse(a.Substring(pos1, pos2), System.Globalization.CultureInfo.InvariantCulture);
          pos1 += pos2 + 1;
          FontStyle style = (FontStyle)Enum.Parse(typeof(FontStyle), a.Substring(pos1));
          return new Font(family, size, style);
        } 
        else { // from Font to string
          Font f = (Font)valu;
          return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", f.FontFamily.Name, f.Size, f.Style);
        }
      }
      // Point and Size share the "x,y" form, split at the first comma. The parts are trimmed and
      // parsed with the current culture, and writing also uses the current culture.
      if (_This == typeof(Point) || _This == typeof(Size)) {
        if (valu is string) { // from string to Size or Point
          string a = (string)valu;
          int comma = a.IndexOf(',');
          int val1 = int.Parse(a.Substring(0, comma).Trim()), val2 = int.Parse(a.Substring(comma + 1).Trim());
          return (_This == typeof(Point)) ? (object)new Point(val1, val2) : (object)new Size(val1, val2);
        } else { // from Point to string
          int val1, val2;
          if (_This == typeof(Point)) {
            val1 = ((Point)valu).X;
            val2 = ((Point)valu).Y;
          }
          else {
            val1 = ((Size)valu).Width;
            val2 = ((Size)valu).Height;
          }
          return string.Format("{0},{1}", val1, val2);
        }
      }
      // Uses the same split as Point, but floats are read and written in the invariant culture, so
      // the decimal mark is always a dot and never clashes with the comma separator.
      if (_This == typeof(PointF) || _This == typeof(SizeF)) {
        if (valu is string) { // from string to PointF or SizeF
          string a = (string)valu;
          int comma = a.IndexOf(',');
          float val1 = float.Parse(a.Substring(0, comma), System.Globalization.CultureInfo.InvariantCulture), val2 = float.Parse(a.Substring(comma + 1), System.Globalization.CultureInfo.InvariantCulture);
          return (_This == typeof(PointF)) ? (object)new PointF(val1, val2) : (object)new SizeF(val1, val2);
        } else {  // from PointF to string
          float val1, val2;
          if (_This == typeof(PointF)) {
            val1 = ((PointF)valu).X;
            val2 = ((PointF)valu).Y;
          }
          else {
            val1 = ((SizeF)valu).Width;
            val2 = ((SizeF)valu).Height;
          }
          return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1}", val1, val2);
        }
      }
      
      // Any type not handled above falls through to BinaryFormatter, with the bytes carried as
      // Base64 text.
      BinaryFormatter formatter = new BinaryFormatter();
      
      if (valu is string) { // from string to object
        // Binding is limited to the target type and the types its fields declare, so stored text
        // that names any other type throws SerializationException instead of being built.
        formatter.Binder = new SettingTypeBinder(type);
        using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(valu as string), false)) {
          return formatter.Deserialize(ms);
        }
      }
      else { // from object to string
        using (MemoryStream ms = new MemoryStream()) {
          formatter.Serialize(ms, valu);
          return Convert.ToBase64String(ms.GetBuffer());
        }
      }
    }

    /// <summary>
    /// Matches by declared types alone, without values. It returns the first candidate with an
    /// equal parameter count where CanConvertFrom accepts each given type against its parameter
    /// type, or null when none qualifies.
    /// </summary>
    public override MethodBase SelectMethod(BindingFlags bindingAttr, MethodBase[] match, Type[] types, ParameterModifier[] modifiers) {
      if (match == null) throw new ArgumentNullException("match");
      for (int i = 0; i < match.Length; i++) {
        int typeCount = 0;
        ParameterInfo[] pi = match[i].GetParameters();
        if (types.Length == pi.Length) {
          for (int j = 0; j < types.Length; j++) {
            if (!CanConvertFrom(types[j], pi[j].ParameterType)) break;
            typeCount++;
          }
          if (typeCount == types.Length) return match[i];
        }
      }
      return null;
    }

    /// <summary>
    /// Works like SelectMethod over the index parameters, and the property's type must also pair
    /// with returnType. For a plain property the index arrays are empty, so the loop is skipped and
    /// only the return type decides.
    /// </summary>
    public override PropertyInfo SelectProperty(BindingFlags bindingAttr, PropertyInfo[] match, Type returnType, Type[] indexes, ParameterModifier[] modifiers) {
      if (match == null) throw new ArgumentNullException("match");
      for (int i = 0; i < match.Length; i++) {
        int typeCount = 0;
        ParameterInfo[] pi = match[i].GetIndexParameters();
        if (indexes.Length == pi.Length) {
          for (int j = 0; j < indexes.Length; j++) {
            if (!CanConvertFrom(indexes[j], pi[j].ParameterType)) break;
            typeCount++;
          }
          if (typeCount == indexes.Length && CanConvertFrom(returnType, match[i].PropertyType)) return match[i];
        }
      }
      return null;
    }
  }
}
