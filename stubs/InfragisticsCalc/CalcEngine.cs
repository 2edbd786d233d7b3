// Stand-in for the Infragistics.Win.CalcEngine types that the calc manager uses. This is a plain
// stand-in, not a formula engine: it has no formula parser or evaluator. Every formula it compiles
// reports a syntax error saying so, references resolve by name, and the engine keeps the
// formulas, functions and suspension state its callers hand it.
namespace Infragistics.Win.CalcEngine
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Reflection;

	public interface IUltraCalcReference
	{
		string AbsoluteName { get; }
		object Context { get; }
		IUltraCalcFormula Formula { get; }
		IUltraCalcReference CreateReference(string reference);
	}

	public interface IUltraCalcFormula
	{
		IUltraCalcReference BaseReference { get; }
		string FormulaString { get; }
		bool HasSyntaxError { get; }
		string SyntaxError { get; }
	}

	public interface IUltraCalcParticipant
	{
		IUltraCalcManager CalcManager { get; set; }
		IUltraCalcReference RootReference { get; }
		bool SuppressCalcSettings { get; }
		ReferenceNode GetDesignerReferences(IFormulaProvider formulaProvider);
		void RecreateReference();
	}

	public interface IFormulaProvider
	{
		IUltraCalcReference Reference { get; }
		IUltraCalcParticipant Participant { get; }
		IUltraCalcManager CalcManager { get; }
	}

	public interface IUltraCalcManager
	{
		event UltraCalcReferenceEventHandler CalcEngineDirtyValue;
		event UltraCalcReferenceEventHandler CalcEngineRecalcValue;
		void AddParticipant(IUltraCalcParticipant participant);
		void RemoveParticipant(IUltraCalcParticipant participant);
		void AddReference(IUltraCalcReference reference);
		void RemoveReference(IUltraCalcReference reference);
		void AddRowReference(IUltraCalcReference reference);
		void RemoveRowReference(IUltraCalcReference reference);
		void RowsCollectionReferenceResynched(IUltraCalcReference reference);
		void RowsCollectionReferenceSorted(IUltraCalcReference reference);
		void RowsCollectionVisibilityChanged(IUltraCalcReference reference);
		object PerformAction(UltraCalcAction action, object data);
		void AddFormula(IUltraCalcFormula formula);
		void RemoveFormula(IUltraCalcFormula formula);
		IUltraCalcFormula CompileFormula(IUltraCalcReference baseReference, string formula);
		IUltraCalcFormula CompileFormula(IUltraCalcReference baseReference, string formula, bool suppressSyntaxErrorEvent);
		void NotifyValueChanged(IUltraCalcReference reference);
		IUltraCalcReference GetReference(string name);
		FormulaCalculationErrorEventArgs RaiseFormulaError(IUltraCalcReference reference, object errorValue, UltraCalcErrorValue errorInfo, Icon errorIcon);
		bool EnsureCalculated(IUltraCalcReference reference, bool wait);
	}

	public enum UltraCalcAction
	{
		Recalc
	}

	public enum ResolveReferenceType
	{
	}

	public enum UltraCalcErrorCode
	{
		None,
		Generic
	}

	public enum ValueDirtiedAction
	{
		ValueChanged,
		ReferenceAdded,
		ReferenceRemoved,
		RowReferenceAdded,
		RowReferenceRemoved,
		RowsCollectionReferenceResynched,
		RowsCollectionReferenceSorted,
		RowsCollectionVisibilityChanged,
		FormulaAdded,
		FormulaRemoved
	}

	public enum ReferenceNodeType
	{
		NamedReferenceNodeHolder = 1,
		CalcSettingsNodeHolder,
		NamedReferenceCategory_All,
		NamedReferenceCategory_Unassigned,
		NamedReferenceCategory_UserDefined,
		NamedReferenceLeafNode
	}

	/// <summary>The result of a calculation: a plain value or an UltraCalcErrorValue.</summary>
	public class UltraCalcValue
	{
		private readonly object value;

		public UltraCalcValue(object value)
		{
			this.value = value;
		}

		public object Value
		{
			get { return this.value; }
		}
	}

	public class UltraCalcErrorValue
	{
		private readonly UltraCalcErrorCode code;
		private readonly string message;

		public UltraCalcErrorValue(UltraCalcErrorCode code, string message)
		{
			this.code = code;
			this.message = message;
		}

		public UltraCalcErrorCode Code
		{
			get { return this.code; }
		}

		public string Message
		{
			get { return this.message; }
		}
	}

	/// <summary>Stands for a reference name that could not be resolved.</summary>
	public class UltraCalcReferenceError : IUltraCalcReference
	{
		private readonly string reference;
		private readonly string message;

		public UltraCalcReferenceError(string reference, string message)
		{
			this.reference = reference;
			this.message = message;
		}

		public string AbsoluteName
		{
			get { return this.reference; }
		}

		public object Context
		{
			get { return null; }
		}

		public IUltraCalcFormula Formula
		{
			get { return null; }
		}

		public IUltraCalcReference CreateReference(string reference)
		{
			return new UltraCalcReferenceError(reference, this.message);
		}
	}

	public delegate void UltraCalcReferenceEventHandler(object sender, UltraCalcReferenceEventArgs e);

	public class UltraCalcReferenceEventArgs : EventArgs
	{
		private readonly IUltraCalcReference reference;

		public UltraCalcReferenceEventArgs(IUltraCalcReference reference)
		{
			this.reference = reference;
		}

		public IUltraCalcReference Reference
		{
			get { return this.reference; }
		}
	}

	public abstract class FormulaErrorEventArgsBase : EventArgs
	{
		private readonly object context;
		private string errorDisplayText;

		protected FormulaErrorEventArgsBase(object context, string errorDisplayText)
		{
			this.context = context;
			this.errorDisplayText = errorDisplayText;
		}

		public object Context
		{
			get { return this.context; }
		}

		public string ErrorDisplayText
		{
			get { return this.errorDisplayText; }
			set { this.errorDisplayText = value; }
		}
	}

	/// <summary>Arguments of a formula error; handlers may change the text, icon and value shown.</summary>
	public class FormulaCalculationErrorEventArgs : FormulaErrorEventArgsBase
	{
		private object errorValue;
		private Icon errorDisplayIcon;

		public FormulaCalculationErrorEventArgs(object context, string errorDisplayText, object errorValue, UltraCalcErrorValue errorInfo, Icon errorDisplayIcon)
			: base(context, errorDisplayText)
		{
			this.errorValue = errorValue;
			this.errorDisplayIcon = errorDisplayIcon;
		}

		public object ErrorValue
		{
			get { return this.errorValue; }
			set { this.errorValue = value; }
		}

		public Icon ErrorDisplayIcon
		{
			get { return this.errorDisplayIcon; }
			set { this.errorDisplayIcon = value; }
		}
	}

	internal class TopologicalChangeEventArgs : EventArgs
	{
	}

	/// <summary>A node of the reference tree shown by the formula builder.</summary>
	public class ReferenceNode
	{
		private readonly IUltraCalcReference reference;
		private readonly string displayName;
		private readonly ReferenceNodeType nodeType;
		private ReferenceNode[] childReferences;

		public ReferenceNode(IUltraCalcReference reference, object parent, bool isLeaf, string displayName)
			: this(reference, parent, isLeaf, displayName, 0)
		{
		}

		public ReferenceNode(IUltraCalcReference reference, object parent, bool isLeaf, string displayName, ReferenceNodeType nodeType)
		{
			this.reference = reference;
			this.displayName = displayName;
			this.nodeType = nodeType;
		}

		public ReferenceNode[] ChildReferences
		{
			get { return this.childReferences; }
			set { this.childReferences = value; }
		}

		public string DisplayNameResolved
		{
			get { return this.displayName != null || this.reference == null ? this.displayName : this.reference.AbsoluteName; }
		}
	}

	public abstract class UltraCalcFunction
	{
		public abstract string Name { get; }
		public abstract string Category { get; }
	}

	public class UltraCalcFunctionFactory : IEnumerable
	{
		private readonly ArrayList functions = new ArrayList();

		internal bool Add(UltraCalcFunction function)
		{
			foreach (UltraCalcFunction f in this.functions)
				if (string.Compare(f.Name, function.Name, true) == 0)
					return false;
			this.functions.Add(function);
			return true;
		}

		public IEnumerator GetEnumerator()
		{
			return this.functions.GetEnumerator();
		}
	}

	/// <summary>A formula text bound to its base reference. The stand-in parses none.</summary>
	public class UltraCalcFormula : IUltraCalcFormula
	{
		private readonly IUltraCalcReference baseReference;
		private readonly string formula;

		public UltraCalcFormula(IUltraCalcReference baseReference, string formula, UltraCalcFunctionFactory functionFactory)
		{
			this.baseReference = baseReference;
			this.formula = formula;
		}

		public IUltraCalcReference BaseReference
		{
			get { return this.baseReference; }
		}

		public string FormulaString
		{
			get { return this.formula; }
		}

		public bool HasSyntaxError
		{
			get { return true; }
		}

		public string SyntaxError
		{
			get { return "Formulas cannot be parsed: this build has no formula engine."; }
		}
	}

	/// <summary>Parses a reference name such as "//root/child" or "root.child" into its parts.</summary>
	internal class RefParser
	{
		private readonly List<RefTuple> tuples;

		public RefParser()
		{
			this.tuples = new List<RefTuple>();
		}

		public RefParser(RefParser refParser)
		{
			this.tuples = new List<RefTuple>(refParser.tuples);
		}

		public RefParser(string reference) : this()
		{
			foreach (string name in reference.Split(new char[] { '/', '.' }, StringSplitOptions.RemoveEmptyEntries))
				this.tuples.Add(new RefTuple(name));
		}

		public RefTuple this[int index]
		{
			get { return this.tuples[index]; }
		}

		public int TupleCount
		{
			get { return this.tuples.Count; }
		}

		public bool IsRoot
		{
			get { return this.tuples.Count == 1; }
		}

		public override string ToString()
		{
			return "//" + string.Join("/", this.tuples.ConvertAll(t => t.Name).ToArray());
		}
	}

	internal class RefTuple
	{
		private readonly string name;

		public RefTuple(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get { return this.name; }
		}
	}

	/// <summary>Base of the references in the calc tree: a name below a parent.</summary>
	internal abstract class RefBase : IUltraCalcReference
	{
		public abstract string ElementName { get; }
		public abstract object Context { get; }
		public abstract RefBase BaseParent { get; }
		public abstract IUltraCalcReference FindItem(string name, int index, bool isRelative);
		public abstract IUltraCalcReference FindItem(string name, string index);
		public abstract IUltraCalcReference FindItem(string name);
		public abstract IUltraCalcReference FindSummaryItem(string name);
		public abstract IUltraCalcReference FindAll(string name);
		public abstract IUltraCalcReference ResolveReference(IUltraCalcReference reference, ResolveReferenceType referenceType);
		public abstract IUltraCalcReference CreateReference(string reference);

		public virtual string AbsoluteName
		{
			get { return this.BaseParent == null ? "//" + this.ElementName : this.BaseParent.AbsoluteName + "/" + this.ElementName; }
		}

		/// <summary>A reference without a value of its own holds an empty value and takes none.</summary>
		public virtual UltraCalcValue Value
		{
			get { return new UltraCalcValue(null); }
			set { throw new NotSupportedException(this.AbsoluteName); }
		}

		public virtual IUltraCalcFormula Formula
		{
			get { return null; }
		}

		protected virtual RefBase FindRoot()
		{
			RefBase root = this;
			while (root.BaseParent != null)
				root = root.BaseParent;
			return root;
		}

		/// <summary>Walks the parsed names down from the root; an unknown name gives an error reference.</summary>
		protected virtual IUltraCalcReference BuildReference(RefParser buildRP, bool forceDataRef)
		{
			RefBase root = this.FindRoot();
			IUltraCalcReference found = string.Compare(buildRP[0].Name, root.ElementName, true) == 0 ? root : null;
			for (int i = 1; i < buildRP.TupleCount && found is RefBase; i++)
				found = ((RefBase)found).FindItem(buildRP[i].Name);
			return found != null ? found : new UltraCalcReferenceError(buildRP.ToString(), "Could not find Reference");
		}
	}

	/// <summary>
	/// The calculation engine. Without a formula evaluator it keeps no dependency graph: it holds
	/// the formulas and functions it is given and the suspension count, and it cannot recalculate
	/// a formula (Recalc throws NotSupportedException while any formula is held).
	/// </summary>
	internal class UltraCalcEngine
	{
		private readonly UltraCalcFunctionFactory functionFactory = new UltraCalcFunctionFactory();
		private readonly ArrayList formulas = new ArrayList();
		private int notificationSuspended;
		private bool enableMarkedColumns = true;

		/// <summary>
		/// This stub never raises Circularity, DirtyValue or RecalcValue, whereas the library's
		/// engine raises them as formulas become dirty, are recalculated or refer to themselves in
		/// a cycle.
		/// </summary>
		public event UltraCalcReferenceEventHandler Circularity;
		public event UltraCalcReferenceEventHandler DirtyValue;
		public event UltraCalcReferenceEventHandler RecalcValue;

		public UltraCalcFunctionFactory FunctionFactory
		{
			get { return this.functionFactory; }
		}

		public bool EnableMarkedColumns
		{
			get { return this.enableMarkedColumns; }
			set { this.enableMarkedColumns = value; }
		}

		public bool IsNotificationProcessingSuspended
		{
			get { return this.notificationSuspended > 0; }
		}

		public void SuspendNotificationProcessing()
		{
			this.notificationSuspended++;
		}

		public void ResumeNotificationProcessing(bool dirtyAllFormulas)
		{
			if (this.notificationSuspended > 0)
				this.notificationSuspended--;
			if (dirtyAllFormulas)
				this.DirtyAllFormulas();
		}

		// With no dependency graph there is nothing to mark: every held formula stays pending.
		public void DirtyAllFormulas()
		{
		}

		/// <summary>
		/// The body is empty, so a changed value marks no formula dirty here, whereas the library's
		/// engine marks the formulas that depend on the reference for recalculation.
		/// </summary>
		public void NotifyValueChanged(IUltraCalcReference reference)
		{
		}

		/// <summary>
		/// This is also empty, so added or removed references, rows and formulas change no
		/// dependencies here, whereas the library's engine updates its dependency graph.
		/// </summary>
		public void NotifyTopologicalChange(IUltraCalcReference reference, ReferenceActionCode action)
		{
		}

		public bool AddFunction(UltraCalcFunction function)
		{
			return this.functionFactory.Add(function);
		}

		/// <summary>Adds every concrete UltraCalcFunction type of the assembly that has a default constructor.</summary>
		public bool AddFunctionLibrary(Assembly assembly)
		{
			bool added = false;
			foreach (Type type in assembly.GetTypes())
				if (typeof(UltraCalcFunction).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
					added |= this.AddFunction((UltraCalcFunction)Activator.CreateInstance(type));
			return added;
		}

		public void AddFormula(IUltraCalcFormula formula)
		{
			this.formulas.Add(formula);
		}

		public void DeleteFormula(IUltraCalcFormula formula)
		{
			this.formulas.Remove(formula);
		}

		/// <summary>
		/// Both arguments are ignored: any held formula makes every reference count as dirty, and
		/// with none held nothing is, unlike the library, which checks whether this reference still
		/// awaits recalculation.
		/// </summary>
		public bool IsDirty(IUltraCalcReference reference, bool wait)
		{
			return this.formulas.Count > 0;
		}

		public bool Recalc(long ticks)
		{
			if (this.formulas.Count > 0)
				throw new NotSupportedException("Formulas cannot be calculated: this build has no formula engine.");
			return false;
		}

		/// <summary>
		/// Nothing is evaluated: every call returns a Generic error value carrying the syntax-error
		/// text, whereas the library's engine parses and evaluates the formula and returns its
		/// result.
		/// </summary>
		public UltraCalcValue CalculateFormula(IUltraCalcManager calcManager, string formula)
		{
			UltraCalcFormula calcFormula = new UltraCalcFormula(null, formula, this.functionFactory);
			return new UltraCalcValue(new UltraCalcErrorValue(UltraCalcErrorCode.Generic, calcFormula.SyntaxError));
		}

		/// <summary>
		/// This always throws, with the action's name as the message, whereas the library's engine
		/// performs the action.
		/// </summary>
		public object PerformActionPartial(UltraCalcAction action, object data)
		{
			throw new NotSupportedException(action.ToString());
		}
	}
}
