/*
 * Turns a set of allowed enum members for one column into a filter expression of the form "Column
 * IN (v1,v2,...)". The names and integer values of the enum are read once in the constructor into
 * parallel arrays, and a bool array of the same length records which members are allowed.
 * Indexers, SetAll and SetFromHashtable change those flags and keep a running count of allowed
 * members. GetExpression rebuilds the string only when a change has marked it dirty, and returns
 * an empty expression when every member is allowed.
 */
using System;
using System.Collections;

namespace Solnotec
{
	/// <summary>
	/// Summary description for NumberListExpressionFilter.
	/// </summary>
	[Serializable]
	public class NumberListExpressionFilter : SingleColumnExpressionFilterBase
	{
		private Type enumType;

		// This is really an ArrayList, but we use a simple array instead so it can be easily 
		// serialized.
		private int[] choiceValues;
		/// <summary>
		/// Values in enum declaration order; position i matches ChoiceNames[i] and Choices[i].
		/// </summary>
		public int[] ChoiceValues
		{
			get { return choiceValues; }
		}

		private string[] choiceNames;
		public string[] ChoiceNames
		{
			get { return choiceNames; }
		}

		/// <summary>
		/// One flag per enum member, true when that member is allowed; every entry starts true.
		/// </summary>
		private bool[] choices;
		public bool[] Choices
		{
			get { return choices; }
		}

		private int length;
		public   int Length
		{
			get { return length; }
		}

		/// <summary>
		/// Count of true entries in choices, kept in step by every setter so GetExpression can size
		/// its array without recounting.
		/// </summary>
		private int   numTrue     = 0;
		private bool  isDirty     = false;          // whether expression needs to be regenerated
		private string expression = "";

		public NumberListExpressionFilter(string columnName, Type enumType) : 
			base(columnName)
		{
			this.enumType = enumType;

			choiceNames   = Enum.GetNames(enumType);
			// The cast relies on the enum's underlying type being int.
			choiceValues  = (int[]) Enum.GetValues(enumType);

			length        = choiceValues.Length;
			choices       = new bool[length];
			// Starts with every member allowed, so numTrue equals length and no expression is
			// produced.
			Clear();
		}

		/// <summary>
		/// Hashtable enumerates Keys and Values in the same order, so the two copied arrays stay
		/// paired; the values must be bools for the copy into bool[] to succeed. Keys that are not
		/// member names are ignored by SetAll.
		/// </summary>
		public override void SetFromHashtable(Hashtable hash)
		{
			string[] newChoiceNames = new String[hash.Count];
			bool[]   newChoices     = new Boolean[hash.Count];

			hash.Keys.CopyTo(newChoiceNames, 0);
			hash.Values.CopyTo(newChoices, 0);

			SetAll(newChoiceNames, newChoices);
		}


		/// <summary>
		/// choiceValue is used directly as a position in choices, not looked up among the enum
		/// values.
		/// </summary>
		public bool this[int choiceValue]
		{
			get { return choices[choiceValue]; }
			set 
			{
				if (choices[choiceValue] == value)
					return;

				choices[choiceValue] = value;
				if (value)
					++numTrue;
				else
					--numTrue;
				if (numTrue == 0)
				{
					string msg = "Error in NumberListExpressionFilter Indexer: At least one choice"
						+ " for '" + columnName + "' must be allowed";
					throw new Exception(msg);
				}
				// isClear marks the case where every member is allowed, which GetExpression turns
				// into an empty expression.
				isClear = numTrue == length;
				isDirty = true;
			}
		}

		public bool this[String choiceName]
		{
			get 
			{
				int index = Util.ArrayFind(choiceNames, choiceName);
				if (index < 0)
				{
					string msg = "Error in NumberListExpressionFilter Indexer: unrecognized choice name '"
						+ choiceName + "' for column '" + columnName + "'";
					throw new ArgumentException(msg);
				}
				return choices[index];
			}
			set 
			{
				int index = Util.ArrayFind(choiceNames, choiceName);
				if (index < 0)
				{
					string msg = "Error in NumberListExpressionFilter Indexer: unrecognized choice name '"
						+ choiceName + "' for column '" + columnName + "'";
					throw new ArgumentException(msg);
				}
				// Unlike the int indexer, this does not throw when no choice is left allowed.
				if (choices[index] == value)
					return;
				choices[index] = value;
				if (value)
					++numTrue;
				else
					--numTrue;
				isClear = numTrue == length;
				isDirty = true;
			}
		}

		/// <summary>
		/// Starts from all allowed and clears only the names passed with false; names missing from
		/// the arrays stay allowed. Example: members A, B, C with names {A} and values {false}
		/// leave numTrue at 2, isClear false, and the expression covering B and C.
		/// </summary>
		public void SetAll(String[] newChoiceNames, bool[] newChoices)
		{
			if (newChoiceNames.Length != newChoices.Length)
				throw new Exception("The number of values passed to NumberListExpressionFilter.SetAll for '"
					+ columnName + "' does not match the number of choice names passed to it");

			Clear();
			for (int i = 0; i < newChoiceNames.Length; ++i)
			{
				int index = Util.ArrayFind(choiceNames, newChoiceNames[i]);
				if (index >= 0)  // ignore choice names that are not recognized
				{
					choices[index] = newChoices[i];
					if (!choices[index])
						--numTrue;
				}
			}
			if (numTrue == 0)
			{
				string msg = "Error in NumberListExpressionFilter.SetAll: At least one choice"
					+ " for '" + columnName + "' must be allowed";
				throw new Exception(msg);
			}
			isClear = numTrue == length;
			isDirty = true;
		}

		/// <summary>
		/// Inverse of SetFromHashtable: maps each member name to its allowed flag, covering every
		/// member.
		/// </summary>
		public override Hashtable GetAsHashtable()
		{
			Hashtable hashtable = new Hashtable();
			for (int i = 0; i < length; ++i)
				hashtable.Add(choiceNames[i], choices[i]);
			return hashtable;
		}

		/// <summary>
		/// Resets to the all-allowed state; the cached expression is reset to empty and not marked
		/// dirty.
		/// </summary>
		public override void Clear()
		{
			base.Clear();
			for (int i = 0; i < length; ++i)
				choices[i] = true;
			numTrue    = length;
			expression = "";
			isDirty    = false;
		}

		public override string GetExpression()
		{
			if (!isDirty)
				return expression;

			// Every member allowed means no restriction, so the empty string is cached.
			if (isClear)
			{
				expression = "";
				isDirty    = false;
				return expression;
			}

			// numTrue is exactly the count of true flags, so j ends at the array's last slot.
			string[] chosenValues = new String[numTrue];
			int j = 0;
			for (int i = 0; i < choices.Length; ++i)
			{
				if (choices[i])
					chosenValues[j++] = choiceValues[i].ToString();
			}

			// Example: column "Status" with values 0, 1, 2 and only 1 disallowed gives "Status IN
			// (0,2)".
			expression = String.Format("{0} IN ({1})", columnName, String.Join(",", chosenValues));
			isDirty = false;
			return expression;
		}
	}
}
