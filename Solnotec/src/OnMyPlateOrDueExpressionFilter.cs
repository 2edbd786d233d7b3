/*
 * Builds a row-filter expression string from a filter type and a relative date, covering due dates
 * and the OnMyPlate flag. Set and SetFromHashtable store the choice and mark it dirty.
 * GetExpression rebuilds the string only when it is dirty and otherwise returns the cached copy.
 * GetAsHashtable writes the two enum names under the same keys SetFromHashtable reads.
 */
using System;
using System.Collections;

namespace Solnotec
{
	/// <summary>
	/// Summary description for OnMyPlateOrDueExpressionFilter.
	/// </summary>
	[Serializable]
	public class OnMyPlateOrDueExpressionFilter: ExpressionFilterBase
	{
		private string expression = "";
		private FilterTypes filterType;
		private DateExpressionFilter.RelativeDates relativeDateBefore;
		/// <summary>
		/// True when the cached expression no longer matches the stored settings; GetExpression
		/// resets it after rebuilding.
		/// </summary>
		private bool isDirty = false;
		
		public FilterTypes FilterType    {get{return filterType;}}
		public DateExpressionFilter.RelativeDates RelativeDateBefore    {get{return relativeDateBefore;}}

		public OnMyPlateOrDueExpressionFilter(string name)
			: base(name)
		{
			Clear();
		}

		public void Set(FilterTypes filterType, DateExpressionFilter.RelativeDates relativeDateBefore)
		{
			// None means no filter, so the filter is reset instead of storing a type that builds
			// nothing.
			if (filterType == FilterTypes.None)
			{
				Clear();
				return;
			}
			// Cleared so GetExpression builds an expression instead of returning an empty one.
			this.isClear = false;
			this.filterType = filterType;
			this.relativeDateBefore = relativeDateBefore;
			this.isDirty = true;
		}

		public override void SetFromHashtable(Hashtable hash)
		{
			// Clearing first means the filter stays cleared if either key is missing or does not
			// resolve to an enum value, because Set runs only when both resolve.
			Clear();

			object filterTypeEnum = null;
			if (hash.ContainsKey("FilterType"))
				filterTypeEnum = Util.EnumFind(typeof(FilterTypes), hash["FilterType"]);

			object relativeDateBeforeEnum = null;
			if (hash.ContainsKey("RelativeDateBefore"))
				relativeDateBeforeEnum = Util.EnumFind(typeof(DateExpressionFilter.RelativeDates), hash["RelativeDateBefore"]);

			if (filterTypeEnum != null && relativeDateBeforeEnum != null)
				this.Set((FilterTypes)filterTypeEnum, (DateExpressionFilter.RelativeDates)relativeDateBeforeEnum);
		}

		public override Hashtable GetAsHashtable()
		{
			Hashtable hash = new Hashtable();
			hash.Add("FilterType",filterType.ToString());
			hash.Add("RelativeDateBefore",relativeDateBefore.ToString());
			return hash;
		}

		public override void Clear()
		{
			base.Clear();
			this.filterType = FilterTypes.None;
			this.relativeDateBefore = DateExpressionFilter.RelativeDates.Today;
			this.expression = "";
			this.isDirty = false;
		}

		public override string GetExpression()
		{
			// Returns the cached expression when the settings have not changed since the last
			// build.
			if (!isDirty) return expression;
			if (isClear)
			{
				expression = "";
				isDirty = false;
				return expression;
			}

			string dueDateExp = "";	
			if (filterType == FilterTypes.Due || 
				filterType == FilterTypes.OnMyPlateOrDue)
			{
				switch (relativeDateBefore)
				{
					case DateExpressionFilter.RelativeDates.None:
						dueDateExp = "DueDate IS NULL";
						break;
					case DateExpressionFilter.RelativeDates.Ever:
						dueDateExp = "DueDate IS NOT NULL";
						break;
					default:
						// Any other relative date is resolved to a concrete date. ISNULL(...,
						// false) makes rows with a null DueDate fail the test instead of giving
						// null.
						dueDateExp = String.Format("ISNULL(DueDate <= '{0}', false)",
							DateExpressionFilter.ResolveRelativeDate(relativeDateBefore).ToShortDateString());
						break;
				}
			}

			string onMyPlateExp = "";
			if (filterType == FilterTypes.OnMyPlate || 
				filterType == FilterTypes.OnMyPlateOrDue)
			{
				switch (relativeDateBefore)
				{
					case DateExpressionFilter.RelativeDates.None:
						// None ignores dates and matches rows that are off the plate and have no
						// plate date. Today only tests the flag.
						onMyPlateExp = String.Format("OnMyPlate = {0} AND OnMyPlateDate IS NULL", 0);
						break;
					case DateExpressionFilter.RelativeDates.Today:
						onMyPlateExp = String.Format("OnMyPlate = {0}", 1);
						break;
					case DateExpressionFilter.RelativeDates.Ever:
						onMyPlateExp = String.Format("OnMyPlate = {0} OR OnMyPlateDate IS NOT NULL", 1);
						break;
					default:
						onMyPlateExp = String.Format("OnMyPlate = {0} OR ISNULL(OnMyPlateDate <= '{1}', false)", 
							1, DateExpressionFilter.ResolveRelativeDate(relativeDateBefore).ToShortDateString());
						break;
				}
			}

			// For example, OnMyPlateOrDue with Ever gives "(DueDate IS NOT NULL) OR (OnMyPlate = 1
			// OR OnMyPlateDate IS NOT NULL)". The parentheses keep each part's own OR grouped.
			// With a single type one part is empty, so concatenation yields the other part alone.
			if (dueDateExp != "" && onMyPlateExp != "")
			{
				expression = String.Format("({0}) OR ({1})", dueDateExp, onMyPlateExp);
			}else{
				expression = dueDateExp + onMyPlateExp;
			}
			isDirty = false;
			return expression;
		}

		#region Static Members

		/// <summary>
		/// Filter types on which OnMyPlateOrDueExpressionFilter works
		/// </summary>
		public enum FilterTypes
		{
			None,
			OnMyPlate, 
			Due,
			OnMyPlateOrDue
		}

		#endregion
	}
}
