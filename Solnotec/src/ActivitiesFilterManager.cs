using System;
using System.Collections;

namespace Solnotec
{
	/// <summary>
	/// The filters of an activities list, keyed by FilterTypes name. The Project entry is a plain
	/// Hashtable (ProjectActivityBaseId, ProjectName), not an expression filter.
	/// </summary>
	[Serializable]
	public class ActivitiesFilterManager : ExpressionFilterManager
	{
		/// <summary>Each name is also the activity column the filter reads (MultiText: Name, Comment, WhereWith).</summary>
		public enum FilterTypes
		{
			Project,
			Status,
			Importance,
			OnMyPlate,
			OnMyPlateOrDue,
			DueDate,
			CompletionDate,
			Created,
			Modified,
			OwnerRole,
			Requestor,
			Name,
			Comment,
			WhereWith,
			MultiText
		}

		public ActivitiesFilterManager()
		{
		}

		/// <summary>Loads the stored filter list of this name; unknown names give no filters.</summary>
		public ActivitiesFilterManager(string savedFilterName) : base(savedFilterName)
		{
			Controller.InheritedFilterList list = App.Controller.FilterLists.FindByName(savedFilterName);
			if (list != null)
				filters = list.ActivitiesFilterManager.Filters;
		}

		public ActivitiesFilterManager(XmlHash hash)
		{
			if (hash.Hashtable == null)
				return;
			foreach (DictionaryEntry de in hash.Hashtable)
			{
				string key = (string)de.Key;
				Hashtable values = de.Value as Hashtable;
				ExpressionFilterBase filter = key == FilterTypes.Project.ToString() || values == null ? null : CreateFilter(key);
				if (filter != null)
				{
					filter.SetFromHashtable(values);
					filters[key] = filter;
				}
				else
					filters[key] = de.Value;
			}
		}

		public Hashtable Project
		{
			get { return filters[FilterTypes.Project.ToString()] as Hashtable; }
		}

		/// <summary>-1 (or an id that finds no activity) removes the project.</summary>
		public void SetProject(int activityBaseId)
		{
			string key = FilterTypes.Project.ToString();
			filters.Remove(key);
			if (activityBaseId == -1)
				return;
			Controller.InheritedActivityBase activityBase = App.Controller.ActivityBases.FindById(activityBaseId) as Controller.InheritedActivityBase;
			Controller.InheritedActivity activity = activityBase == null ? null : activityBase.GetAVersion();
			if (activity == null)
				return;
			Hashtable project = new Hashtable();
			project.Add("ProjectActivityBaseId", activityBaseId);
			project.Add("ProjectName", activity.Name);
			filters.Add(key, project);
		}

		/// <summary>The default: Active and Pending activities.</summary>
		public void SetToDefault()
		{
			filters.Clear();
			NumberListExpressionFilter status = (NumberListExpressionFilter)CreateFilter(FilterTypes.Status.ToString());
			bool[] choices = new bool[status.Length];
			for (int i = 0; i < choices.Length; i++)
				choices[i] = status.ChoiceValues[i] == (int)Controller.Statuses.Active || status.ChoiceValues[i] == (int)Controller.Statuses.Pending;
			status.SetAll(status.ChoiceNames, choices);
			filters.Add(status.Name, status);
		}

		/// <summary>A cleared filter for the type of this name, or null for Project and unknown names.</summary>
		public static ExpressionFilterBase CreateFilter(string filterTypeName)
		{
			object found = Util.EnumFind(typeof(FilterTypes), filterTypeName);
			if (found == null)
				return null;
			FilterTypes type = (FilterTypes)found;
			string name = type.ToString();
			switch (type)
			{
				case FilterTypes.Status:
				case FilterTypes.Importance:
				case FilterTypes.OnMyPlate:
				case FilterTypes.OwnerRole:
					return new NumberListExpressionFilter(name, ChoiceEnum(type));
				case FilterTypes.OnMyPlateOrDue:
					return new OnMyPlateOrDueExpressionFilter(name);
				case FilterTypes.DueDate:
				case FilterTypes.CompletionDate:
				case FilterTypes.Created:
				case FilterTypes.Modified:
					return new DateExpressionFilter(name);
				case FilterTypes.Requestor:
					return new ContactListExpressionFilter(name);
				case FilterTypes.Name:
				case FilterTypes.Comment:
				case FilterTypes.WhereWith:
					return new TextExpressionFilter(name);
				case FilterTypes.MultiText:
					return new MultiColumnTextExpressionFilter(name);
			}
			return null;
		}

		private static Type ChoiceEnum(FilterTypes type)
		{
			switch (type)
			{
				case FilterTypes.Status: return typeof(Controller.Statuses);
				case FilterTypes.Importance: return typeof(Controller.Importances);
				case FilterTypes.OnMyPlate: return typeof(Controller.OnMyPlates);
				case FilterTypes.OwnerRole: return typeof(Controller.Roles);
			}
			return null;
		}

		/// <summary>The field name shown to the user; "" for types not offered as fields.</summary>
		public static string GetFilterTypeDescription(FilterTypes type)
		{
			switch (type)
			{
				case FilterTypes.Status: return "Status";
				case FilterTypes.Importance: return "Importance";
				case FilterTypes.OnMyPlate: return "On My Plate";
				case FilterTypes.OnMyPlateOrDue: return "On My Plate or Due";
				case FilterTypes.DueDate: return "Due Date";
				case FilterTypes.CompletionDate: return "Completion Date";
				case FilterTypes.Created: return "Created";
				case FilterTypes.Modified: return "Modified";
				case FilterTypes.OwnerRole: return "My Role";
				case FilterTypes.Requestor: return "Requestor";
				case FilterTypes.Name: return "Description";
				case FilterTypes.Comment: return "Progress";
				case FilterTypes.WhereWith: return "Category";
				case FilterTypes.MultiText: return "Description, Progress or Category";
			}
			return "";
		}

		/// <summary>Descriptions of a number-list type's choices, in the order of its ChoiceValues.</summary>
		public static string[] GetFilterTypeChoiceDescriptions(string filterTypeName)
		{
			object found = Util.EnumFind(typeof(FilterTypes), filterTypeName);
			Type choices = found == null ? null : ChoiceEnum((FilterTypes)found);
			if (choices == null)
				return new string[0];
			string[] names = Enum.GetNames(choices);
			for (int i = 0; i < names.Length; i++)
				names[i] = System.Text.RegularExpressions.Regex.Replace(names[i], "(?<=[a-z])(?=[A-Z])", " ");
			return names;
		}
	}
}
