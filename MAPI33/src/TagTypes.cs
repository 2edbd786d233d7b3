/*
 * Property type codes held in a ushort, with two modifier bits that combine with a base type by
 * bitwise OR.
 */
namespace MAPI33 {
    using System;

    [Flags, Serializable]
    public enum TagTypes : ushort
    {
        /// <summary>
        /// For example, TypeUnicode 0x1f OR ModifierMultiValue 0x1000 gives 0x101f, which is
        /// PT_MV_UNICODE below; TypeString8 0x1e with the same bit gives 0x101e, which is
        /// PT_MV_STRING8.
        /// </summary>
        ModifierInstance = 0x2000,
        ModifierMultiValue = 0x1000,
        TypeVirtual = 0x105,
        TypeFileEA = 0x104,
        TypeFileHandle = 0x103,
        TypeActions = 0xfe,
        TypeRestriction = 0xfd,
        TypeBinary = 0x102,
        TypeClsId = 0x48,
        TypeSysTime = 0x40,
        TypeUnicode = 0x1f,
        TypeString8 = 30,
        TypeInt64 = 20,
        TypeObject = 13,
        TypeBoolean = 11,
        TypeError = 10,
        TypeAppTime = 7,
        TypeCurrency = 6,
        TypeDouble = 5,
        TypeFloat = 4,
        TypeInt32 = 3,
        TypeInt16 = 2,
        TypeNull = 1,
        TypeUnspecified = 0,
        /// <summary>
        /// These aliases reuse existing values: each single-value PT_ name equals the Type member
        /// it names, and the two multi-value aliases are written as literals.
        /// </summary>
        PT_LONG = TypeInt32, PT_DOUBLE = TypeDouble, PT_BOOLEAN = TypeBoolean, PT_UNICODE = TypeUnicode, PT_STRING8 = TypeString8,
        PT_SYSTIME = TypeSysTime, PT_BINARY = TypeBinary, PT_MV_UNICODE = 0x101f, PT_MV_STRING8 = 0x101e
    }
}
