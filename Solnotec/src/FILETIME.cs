/*
 * Holds a non-negative Windows file time count, kept as a long, in a comparable, cloneable value.
 * Equality, hashing and ordering all use the raw count, while ToString and the explicit cast
 * convert through DateTime.FromFileTime, which gives local time.
 */
using System;
namespace Solnotec
{
	[Serializable()]
	public struct FILETIME: IComparable, ICloneable
	{
		private long dateTime;

		public FILETIME(long dateTime)
		{
			if (dateTime < 0)
				throw new ArgumentException("The parameter cannot have negative value.", "dateTime");
			this.dateTime = dateTime;
		}

		public FILETIME(System.DateTime dto)
		{
			// DateTime.ToFileTime throws for dates before 1601, so this path never stores a
			// negative count either.
			this.dateTime = dto.ToFileTime();
		}

		public long Value
		{
			get { return this.dateTime; }
		}

		public bool Equals(FILETIME ft)
		{
			return dateTime == ft.dateTime;
		}

		public override bool Equals(object obj)
		{
			if (! (obj is FILETIME))
				return false;
			return this.Equals((FILETIME) obj);
		}

		public override int GetHashCode()
		{
			// XORs the low and high 32 bits, so 0x1_00000002 hashes to 2 ^ 1 = 3.
			return (int) ((dateTime & 0xFFFFFFFF) ^ (dateTime >> 32));
		}

		public override string ToString()
		{
			return System.DateTime.FromFileTime(this.dateTime).ToString();
		}

		public static explicit operator System.DateTime(FILETIME ft)
		{
			return System.DateTime.FromFileTime(ft.dateTime);
		}

		public static bool operator==(FILETIME ft1, FILETIME ft2)
		{
			return ft1.Equals(ft2);
		}

		public static bool operator!=(FILETIME ft1, FILETIME ft2)
		{
			return !(ft1 == ft2);
		}

		public int CompareTo(object obj)
		{
			// Null also fails this test, so it throws rather than sorting first.
			if (! (obj is FILETIME))
				throw new ArgumentException("The parameter must be an instance of FILETIME struct.", "obj");
			return this.dateTime.CompareTo(((FILETIME) obj).dateTime);
		}

		public object Clone()
		{
			return new FILETIME(this.dateTime);
		}
	}
}
