// Stand-in for the pieces of the Infragistics calc manager library that the calc manager's files use but that
// are not in the repo: the component base, property ids, named references, string customizer,
// the formula builder interface and two event delegates.
namespace Infragistics.Win.UltraWinCalcManager
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing.Design;
	using Infragistics.Shared;
	using Infragistics.Win.CalcEngine;

	public delegate void ValueDirtiedEventHandler(object sender, ValueDirtiedEventArgs e);

	public delegate void ParseValueEventHandler(object sender, ParseValueEventArgs e);

	public enum PropertyIds
	{
		Alias,
		AsynchronousCalcDuration,
		AsynchronousCalcInterval,
		CalcFrequency,
		ErrorIcon,
		ErrorIconAlignment,
		ErrorValue,
		Formula,
		PropertyName,
		TreatAsType
	}

	/// <summary>Base of the library's components.</summary>
	public abstract class UltraComponentBase : Component
	{
		// Nothing in this program listens to a component's property changes, so the notification
		// ends here.
		protected void NotifyPropChange(Enum propId)
		{
		}

		protected void NotifyPropChange(Enum propId, PropChangeInfo trigger)
		{
		}
	}

	/// <summary>A named value that formulas can refer to by its key.</summary>
	public class NamedReference
	{
		private UltraCalcNamedReferenceProxy calcReferenceProxy;

		public string Key { get; set; }

		public string Category { get; set; }

		public NamedReferencesCollection ParentCollection { get; internal set; }

		internal UltraCalcNamedReferenceProxy CalcReferenceProxy
		{
			get { return this.calcReferenceProxy; }
		}

		/// <summary>Registers (again) the reference of this named reference with the collection's manager.</summary>
		internal void CreateCalcReferenceProxy()
		{
			IUltraCalcManager calcManager = this.ParentCollection == null ? null : this.ParentCollection.CalcManager;
			if (calcManager == null)
				return;
			if (this.calcReferenceProxy != null)
				calcManager.RemoveReference(this.calcReferenceProxy);
			this.calcReferenceProxy = new UltraCalcNamedReferenceProxy(calcManager, this);
			calcManager.AddReference(this.calcReferenceProxy);
		}
	}

	/// <summary>The named references of a calc manager, found by key without regard to case.</summary>
	public class NamedReferencesCollection : SubObjectBase, IEnumerable
	{
		private readonly UltraCalcManager calcManager;
		private readonly ArrayList list = new ArrayList();

		public NamedReferencesCollection(UltraCalcManager calcManager)
		{
			this.calcManager = calcManager;
		}

		public IUltraCalcManager CalcManager
		{
			get { return this.calcManager; }
		}

		public int Count
		{
			get { return this.list.Count; }
		}

		public NamedReference this[string key]
		{
			get
			{
				foreach (NamedReference namedReference in this.list)
					if (string.Compare(namedReference.Key, key, true) == 0)
						return namedReference;
				return null;
			}
		}

		public bool Exists(string key)
		{
			return this[key] != null;
		}

		public void Clear()
		{
			this.list.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return this.list.GetEnumerator();
		}

		public class NamedReferencesCollectionEditor : UITypeEditor
		{
		}
	}

	/// <summary>Customized strings of the library.</summary>
	internal static class Resources
	{
		private static readonly ResourceCustomizer customizer = new ResourceCustomizer();

		public static ResourceCustomizer Customizer
		{
			get { return customizer; }
		}

		internal sealed class ResourceCustomizer
		{
			// Nothing in this program customizes a string, so there is never one to return.
			public string GetCustomizedString(string name)
			{
				return null;
			}
		}
	}
}

namespace Infragistics.Win.UltraWinCalcManager.FormulaBuilder
{
	using Infragistics.Win.CalcEngine;

	/// <summary>What the formula builder asks a calc manager for.</summary>
	public interface IFormulaBuilderInfo
	{
		ReferenceNode[] GetReferenceTree();
		IUltraCalcReference GetUltraCalcReference(NamedReference namedReference);
		IUltraCalcReference GetUltraCalcReference(CalcSettings calcSettings);
		string[] GetUniqueFunctionCategories();
		UltraCalcFunction[] GetAllFunctions();
		UltraCalcFunction[] GetUnassignedFunctions();
		UltraCalcFunction[] GetFunctions(string category);
	}
}
