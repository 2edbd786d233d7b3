/*
 * Turns tab-separated clipboard text into activities and notes. ParseClipboard reads the clipboard
 * text and splits it with Util.ParseTSV, and Fill loads the rows into dtClipboard, whose first
 * column is a bool import flag. AutoMapColumns and MapColumnIds then match grid header captions to
 * activity fields and store each field's column index in map. DoActivities creates activities and
 * notes from the checked rows and records their Ids in the private view dv. DoActivityRelations
 * reads dv, so it links parents only after DoActivities has run. Errors collect in errList for
 * ShowErrors, and ImportMapping can be saved to and loaded from SOAP XML files.
 */
using System;
using System.IO;
using System.Data;
using System.Collections;
using System.Diagnostics;
using System.Runtime.Serialization.Formatters.Soap;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Infragistics.Win.UltraWinGrid;
using System.Collections.Specialized;
using System.Collections.Generic;

namespace Solnotec
{
	/******************************************************
	 * Convert a TSV clipboard to a list of activities
	 * Set General Properties, TSV column names
	 * Parse the clipboard into a rectangular data table
	 * Map rectangle columns to activities
	 * Generate activities
	 ******************************************************/
	public class TSVToActivities
	{
		/// <summary>
		/// Fill makes this column bool-typed, and DoActivities imports a row only when this cell
		/// holds true.
		/// </summary>
		public const int colImportId = 0;  // Always the first column: Is the record active
		/// <summary>
		/// Holds column indices into dtClipboard, where -1 means unmapped. MapColumnIds or
		/// LoadMapping replaces the contents.
		/// </summary>
		public ImportMapping map;

		/// <summary>
		/// Keys are activity column names and values are their display captions. Code reads a
		/// caption with columns[SomeColumn.ColumnName].
		/// </summary>
		private NameValueCollection columns;
		/// <summary>
		/// Used only as a set of the caption values. Hashtable.Add throws if two column names share
		/// a caption.
		/// </summary>
		private Hashtable columnCaptions;

		/*** Public Methods ***/

		public System.Data.DataTable dtClipboard = null;


		// Constructor
		public TSVToActivities()
		{
			// Starting with an empty table lets the DefaultView.Count checks report zero before
			// anything has been parsed.
			dtClipboard = new DataTable("Activities");
			map = new ImportMapping();
			columns = App.Controller.GetTSVColumns(false);
			columnCaptions = new Hashtable();
			foreach (string s in columns.AllKeys)
				columnCaptions.Add(columns[s], true);
		}

		// Fill datatable with data from tab separated lines and given captions
		public int Fill(DataTable dt, ArrayList rawrows, string importCaption, string instructionsCaption)
		{
			// Copy the rows from the arraylist to a jagged array
			String[][] rows = new String[rawrows.Count][];
			// maxWidth tracks the widest row so every row fits the table. Rows of widths 3, 5 and
			// 0 give five columns and two added rows.
			int maxWidth = 0;
			int i = 0;
			foreach (String[] r in rawrows)
			{
				// A null or zero-length row is kept as null so the loop below skips it.
				if (r == null || r.Length == 0)
				{
					rows[i] = null;
				}
				else
				{
					rows[i] = r;
					maxWidth = Math.Max(maxWidth, rows[i].Length);
				}
				i++;
			}

			// Add the columns to the datatable, under the captions
			for (i = 0; i < maxWidth; i++)
			{
				// Column 0 becomes the bool Import column. Its string from each row is converted
				// to bool when the row is added, so it must be convertible. Rows shorter than
				// maxWidth leave their trailing cells empty.
				if (i == colImportId)
				{
					DataColumn c = dt.Columns.Add("Import");
					c.Caption = importCaption;
					c.DataType = typeof(bool);
				}
				else
				{
					DataColumn c = dt.Columns.Add("Column " + i.ToString());
					c.Caption = instructionsCaption;
					c.DataType = typeof(string);
				}
			}

			// Any rows that don't have any valid fields (all blank lines) are dropped
			foreach (String[] r in rows)
				if (r != null)
					dt.Rows.Add(r);
			// Returns the count of non-blank rows added.
			return dt.Rows.Count;
		}

		// Parse the clipboard and generate a record set from TSV lines
		public int ParseClipboard(string importCaption, string instructionsCaption)
		{
			// Get data from clipboard
			IDataObject data = Clipboard.GetDataObject();
			// With no clipboard object the method returns 0 and leaves the existing dtClipboard
			// unchanged.
			if (data == null)
				return 0;

			// Get string data
			string strData = "";
			// Unicode text is preferred, and plain text is read only if the Unicode text is absent
			// or blank. Trimming and dropping carriage returns leave lines separated by a bare
			// newline.
			if (data.GetDataPresent(DataFormats.UnicodeText))
				strData = ((string)data.GetData(DataFormats.UnicodeText)).Trim().Replace("\r", "");
			if (strData == "" && data.GetDataPresent(DataFormats.Text))
				strData = ((string)data.GetData(DataFormats.Text)).Trim().Replace("\r", "");

			if (strData == "")
				return 0;

			// A fresh table is needed because Fill adds columns, and adding "Import" a second time
			// to an old table would fail on the duplicate name.
			dtClipboard = new DataTable("Activities");
			ArrayList rawrows = Util.ParseTSV(strData, new string[] { "True" });

			Fill(dtClipboard, rawrows, importCaption, instructionsCaption);

			// dtClipboard was just assigned, so this returns the number of rows Fill added.
			if (dtClipboard != null)
				return dtClipboard.DefaultView.Count;
			else
				return 0;
		}

		private DataView dv = null;

		// Map column names to the spreadsheet columns' heading captions
		internal int AutoMapColumns(UltraGrid grid)
		{
			// Returns -1 when there is nothing to map. Otherwise it returns how many header cells
			// matched a known caption.
			if (dtClipboard == null || dtClipboard.DefaultView.Count == 0 || grid == null || grid.Rows.Count == 0)
			{
				return -1; 
			}

			// The first grid row is treated as the spreadsheet's heading row. Each cell's text is
			// matched case-insensitively against the known captions, and a match renames that
			// column's header to the caption's exact spelling.
			UltraGridRow row = grid.Rows[0];
			String[] cptnArray = (new ArrayList(columnCaptions.Keys)).ToArray(typeof(string)) as string[];

			int n = 0;
			foreach (UltraGridCell c in row.Cells)
			{
				int idx = Util.ArrayFindCaseInsensitive(cptnArray, c.Text);
				if (idx > -1)
				{
					c.Column.Header.Caption = cptnArray[idx];
					n++;
				}
			}
			return n;
		}

		// Take the column headings from the Grid, and use them to map to the captions
		// from the spreadsheet
		internal string MapColumnIds(UltraGrid grid, string instructionsCaption)
		{
			if (dtClipboard == null || dtClipboard.DefaultView.Count == 0 || grid == null || grid.Rows.Count == 0)
			{
				// A non-empty return string always means failure.
				return "There is no data to import.";
			}

			string errString = "";
			UltraGridRow row = grid.Rows[0];
			// Every index is reset first so a mapping from an earlier call or a loaded file cannot
			// survive a column that no longer carries that caption.
			map.colName = -1;
			map.colId = -1;
			map.colParentId = -1;
			map.colNextSteps = -1;
			map.colStatus = -1;
			map.colImportance = -1;
			map.colOnMyPlate = -1;
			map.colDueDate = -1;
			map.colCompletionDate = -1;
			map.colWhereWith = -1;
			map.colCompletionDate = -1;
			// i counts cells, so each stored index is the grid column position. DoActivities uses
			// that position to index dtClipboard's view.
			int i = 0;
			Hashtable dupTable = new Hashtable();
			foreach (UltraGridCell c in row.Cells)
			{
				string cptn = c.Column.Header.Caption;
				// Columns still showing the instructions caption are unmapped and ignored. Each
				// extra column with a caption already seen adds one duplicate message.
				if (cptn != instructionsCaption)
				{
					if (dupTable.ContainsKey(cptn))
						errString += string.Format("More than one of your columns is mapped to '{0}'\r\n", cptn);
					else
					{
						// "Id" and "SubActivity Of" are fixed captions rather than entries in
						// columns. A caption that matches no field is accepted without effect.
						dupTable.Add(cptn, true);
						// Name is assumed required
						if (cptn == columns[App.Controller.Activities.NameColumn.ColumnName])
							map.colName = i;
						else if (cptn == "Id")
							map.colId = i;
						else if (cptn == "SubActivity Of")
							map.colParentId = i;
						else if (cptn == columns[App.Controller.Activities.CommentColumn.ColumnName])
							map.colNextSteps = i;
						else if (cptn == columns[App.Controller.Activities.StatusColumn.ColumnName])
							map.colStatus = i;
						else if (cptn == columns[App.Controller.Activities.ImportanceColumn.ColumnName])
							map.colImportance = i;
						else if (cptn == columns[App.Controller.Activities.OnMyPlateColumn.ColumnName])
							map.colOnMyPlate = i;
						else if (cptn == columns[App.Controller.Activities.DueDateColumn.ColumnName])
							map.colDueDate = i;
						else if (cptn == columns[App.Controller.Activities.CompletionDateColumn.ColumnName])
							map.colCompletionDate = i;
						else if (cptn == columns[App.Controller.Activities.WhereWithColumn.ColumnName])
							map.colWhereWith = i;
					}
				}
				i++;
			}
			// The name column is the only required mapping.
			if (map.colName == -1)
				errString += "One of your columns MUST be mapped to the description field.\r\n";
			// A parent-id column is only useful with an id column, because parents are looked up
			// by Id in DoActivityRelations.
			if (map.colId == -1 && map.colParentId != -1)
				errString += "If a column is used for the Super-Activity Id, then another column must be used for the Activity Id.\r\n";
			// Trim removes the trailing line break, so an empty result means the mapping is
			// accepted.
			return errString.Trim();
		}

		public string[] getPossibleColumnValues(string columnName)
		{
			string[] result = null;

			return result;
		}

		// Set the grid headers from the mapping
		public void SetGridHeaders(ColumnsCollection cols)
		{
			// Does the reverse of MapColumnIds, for example after LoadMapping: it writes captions
			// onto the grid columns at the stored positions. Unmapped columns keep their current
			// caption.
			if (map.colName != -1)
				cols[map.colName].Header.Caption = columns[App.Controller.Activities.NameColumn.ColumnName];
			if (map.colId != -1)
				cols[map.colId].Header.Caption = "Id";
			if (map.colParentId != -1)
				cols[map.colParentId].Header.Caption = "SubActivity Of";
			if (map.colNextSteps != -1)
				cols[map.colNextSteps].Header.Caption = columns[App.Controller.Activities.CommentColumn.ColumnName];
			if (map.colStatus != -1)
				cols[map.colStatus].Header.Caption = columns[App.Controller.Activities.StatusColumn.ColumnName];
			if (map.colImportance != -1)
				cols[map.colImportance].Header.Caption = columns[App.Controller.Activities.ImportanceColumn.ColumnName];
			if (map.colOnMyPlate != -1)
				cols[map.colOnMyPlate].Header.Caption = columns[App.Controller.Activities.OnMyPlateColumn.ColumnName];
			if (map.colDueDate != -1)
				cols[map.colDueDate].Header.Caption = columns[App.Controller.Activities.DueDateColumn.ColumnName];
			if (map.colWhereWith != -1)
				cols[map.colWhereWith].Header.Caption = columns[App.Controller.Activities.WhereWithColumn.ColumnName];
			if (map.colCompletionDate != -1)
				cols[map.colCompletionDate].Header.Caption = columns[App.Controller.Activities.CompletionDateColumn.ColumnName];
		}


		// Actually process the all selected entries as activites and, if entries are indented, add notes
		public object[] DoActivities(bool indentedToNotes, bool autoShareNotes)
		{
			// These two lists are returned together as a two-element array, activities first.
			ArrayList actList = new ArrayList();
			ArrayList noteList = new ArrayList();

			// Each run starts with an empty error list and per-error prompting switched on again.
			errList.Clear();
			stopOnEachError = true;

			// Returns null rather than empty lists when there is nothing to import.
			if (dtClipboard == null || dtClipboard.DefaultView.Count == 0)
			{
				MessageBox.Show(App.MainForm, "No activities found.");
				return null;
			}

			// Auto-persist stays suspended for the whole loop, and the finally block resumes it
			// even if an exception escapes.
			App.Controller.SuspendAutoPersist();
			try
			{
				// Holds ids and parents ids for all entered activities so that a second pass can be made to create the
				// association links between them. 
				DataTable dt = new DataTable("Activities");
				// dv keeps each created activity with its raw Id and ParentId strings for
				// DoActivityRelations.
				dv = new DataView(dt);
				DataColumn c;
				c = dt.Columns.Add("Id"); c.DataType = typeof(string); c.AllowDBNull = true;
				c = dt.Columns.Add("ParentId"); c.DataType = typeof(string); c.AllowDBNull = true;
				c = dt.Columns.Add("Activity"); c.DataType = typeof(Controller.InheritedActivity); c.AllowDBNull = false;

				Controller.InheritedNote lastNote = null;

				foreach (DataRowView view in dtClipboard.DefaultView)
				{
					// Only rows whose Import flag is true and whose name cell holds a string are
					// processed, so DBNull names are skipped.
					if (view[0] is bool && (bool)view[0] && view[map.colName] is string)
					{
						string actName = (string)view[map.colName];
						// The name is trimmed and cut to the database Name length. A name that
						// ends up empty skips the row.
						string name = TruncateField(actName, "Name");
						if (name != "")
						{
							Controller.InheritedActivity item;
							// If we're importing notes from an indented struture, we check if this is a note or activity and act accordingly 
							if (indentedToNotes && (view[1] is System.DBNull || view[1].ToString() == ""))
							{
								// In indented mode, a row whose column 1 is empty becomes a note
								// on the most recently created activity, or on no activity if none
								// exists yet. Column 1 is a fixed position, not a mapped field.
								item = actList.Count == 0 ? null : (Controller.InheritedActivity)actList[actList.Count - 1];
								string text = actName.Trim();
								// The note height grows with its line count. Text with two
								// newlines gives 24 + 16 * 2 = 56.
								int height = 24 + 16 * Regex.Matches(text, "[\\n]").Count;
								Controller.NotePrivacy privacy = autoShareNotes ? App.Preferences.NewNotesOnSharedActivityPrivacy : App.Preferences.NewNotesPrivacy;
								Controller.InheritedNote note = App.Controller.Notes.AddNote(actName.Trim(), true, height, item, privacy);
								noteList.Add(note);
								// preserve date created ordering if possible
								if (lastNote != null)
								{
									// Each new note swaps its Created and Modified values with the
									// previous note. For three notes created at t1 < t2 < t3, the
									// swaps leave them at t2, t3 and t1.
									note.BeginEdit();
									lastNote.BeginEdit();
									DateTime created = note.Created;
									DateTime modified = note.Modified;
									note.Created = lastNote.Created;
									note.Modified = lastNote.Modified;
									lastNote.Created = created;
									lastNote.Modified = modified;
									note.EndEdit();
									lastNote.EndEdit();
								}
								lastNote = note;
							}
							else // Save this activity
							{
								item = App.Controller.Activities.NewActivity(name);

								string itemId = "";
								string itemParentId = "";

								// Ids are kept only when both id columns are mapped and the parent
								// cell holds a string. Otherwise Id and ParentId both stay empty.
								if (map.colId != -1 && map.colParentId != -1 && view[map.colParentId] is string)
								{
									if (view[map.colId] is string)
										itemId = (string)view[map.colId];
									itemParentId = (string)view[map.colParentId];
								}

								if (map.colNextSteps != -1)
									item.Comment = TruncateField(view[map.colNextSteps].ToString(), "Comment");

								if (map.colImportance != -1)
								{
									string val = view[map.colImportance].ToString();
									// A value table from a loaded mapping is checked first. Next
									// the text is matched case-insensitively against
									// ImportanceDescriptions and its index used. Blank or
									// unmatched text gives 0.
									if (map.importances.ContainsKey(val))
										item.Importance = (int)map.importances[val];
									else
									{
										int result = (val == "") ? -1 : Util.ArrayFindCaseInsensitive(Controller.ImportanceDescriptions, val);
										item.Importance = result > -1 ? result : 0;
									}
								}

								if (map.colStatus != -1)
								{
									string val = view[map.colStatus].ToString();
									if (map.statuses.ContainsKey(val))
										item.Status = (int)map.statuses[val];
									else
									{
										int result = (val == "") ? -1 : Util.ArrayFindCaseInsensitive(Controller.StatusDescriptions, val);
										item.Status = result > -1 ? result : 0;
									}
								}

								if (map.colOnMyPlate != -1)
								{
									string val = view[map.colOnMyPlate].ToString();
									// The lookup order is the mapping's value table, then a parsed
									// date stored as OnMyPlateDate, then a description match.
									// Blank text fails the date parse and ends at 0.
									if (map.onmyplates.ContainsKey(val))
										item.OnMyPlate = (int)map.onmyplates[val];
									else
									{
										try
										{
											DateTime d = DateTime.Parse(val);
											item.OnMyPlateDate = d;
										}
										catch
										{
											int result = (val == "") ? -1 : Util.ArrayFindCaseInsensitive(Controller.OnMyPlateDescriptions, val);
											item.OnMyPlate = result > -1 ? result : 0;
										}
									}
								}

								if (map.colCompletionDate != -1)
								{
									try
									{
										// A blank cell becomes "" through DBNull.ToString and
										// fails the parse. A failed date leaves the field unset
										// and only writes a trace warning, with no dialog.
										item.CompletionDate = DateTime.Parse(view[map.colCompletionDate].ToString());
									}
									catch (Exception)
									{
										Trace.WriteLineIf(App.TraceSwitch.TraceWarning, "TSVToACtivities.DoActivities Warning: Completion Date parse failed");
									}
								}

								if (map.colDueDate != -1)
								{
									try
									{
										item.DueDate = DateTime.Parse(view[map.colDueDate].ToString());
									}
									catch (Exception)
									{
										Trace.WriteLineIf(App.TraceSwitch.TraceWarning, "TSVToACtivities.DoActivities Warning: Due Date parse failed");
									}
								}

								if (map.colWhereWith != -1)
								{
									string val = TruncateField(view[map.colWhereWith].ToString(), "WhereWith");
									item.WhereWith = val;
								}

								if (map.colNextSteps != -1)
								{
									string val = TruncateField(view[map.colNextSteps].ToString(), "Comment");
									item.Comment = val;
								}
								try
								{
									// If AddActivity throws, the activity is added to neither
									// actList nor dv, so no link is made for it later.
									item.okToAdd = true;
									App.Controller.Activities.AddActivity(item, true);
									actList.Add(item);
									// Clearing lastNote restarts the timestamp swapping for notes
									// under the new activity.
									lastNote = null;
									DataRowView newrow;
									newrow = dv.AddNew();
									newrow["Id"] = itemId;
									newrow["ParentId"] = itemParentId;
									newrow["Activity"] = item;
									newrow.EndEdit();
								}
								catch (Exception ex)
								{
									DialogProcessErrors(string.Format("Error creating activity '{0}' (Id='{1}'): {2}", actName, itemId, ex.Message));
								}
							}
						}
					}
				}
			}
			finally
			{
				App.Controller.ResumeAutoPersist();
			}
			
			return new object[] { actList, noteList };
		}

		// Connect the activities together with links. Relationships will be added as [created] children 
		// to each [parents] in Controller.
		public int DoActivityRelations(Controller.InheritedActivity defaultParent, bool autoShare)
		{
			int createdLinks = 0;
			// dv is set only by DoActivities, so before that run this returns 0 and does nothing.
			if (dv != null && dv.Count > 0)
			{
				App.Controller.SuspendAutoPersist();
				
				try
				{
					// Create a Hashtable of Ids -> Objects for fast lookup later
					string id = "";
					string parId = "";
					// When two rows share an Id, the first row's activity is the one found as
					// parent.
					Hashtable idTable = new Hashtable();
					foreach (DataRowView row in dv)
					{
						string rowTableId = row["Id"].ToString();
						if (!idTable.ContainsKey(rowTableId))
							idTable.Add(rowTableId, (Controller.InheritedActivity)row["Activity"]);
					}

					// Establish linkages
					foreach (DataRowView row in dv)
					{
						Controller.InheritedActivity thisAct = (Controller.InheritedActivity)row["Activity"];
						bool mother_created = false;
						// Id-based links are made only when both id columns were mapped. An empty
						// ParentId means no link.
						if (map.colParentId != -1 && map.colId != -1)
						{
							id = (string)row["Id"];
							parId = (string)row["ParentId"];
							string thisName = (thisAct == null ? "<null>" : thisAct.Name);

							if (parId.Length != 0)
							{
								if (idTable.ContainsKey(parId))
								{
									Controller.InheritedActivity col_parent = (idTable[parId] as Controller.InheritedActivity);
									string colName = (col_parent == null ? "<null>" : col_parent.Name);
									string errmsg = "Error in creating link between activity '{0}' (Id='{1}') and activity '{2}' (Id='{3}'): {4}";
									try
									{
										// Any exception is reported, and the activity then falls
										// through to the default parent below.
										thisAct.SetParent(col_parent, autoShare, autoShare, autoShare); // auto share has to be before setting parent
										mother_created = true;
										createdLinks++;
									}
									catch (Exception e)
									{
										DialogProcessErrors(String.Format(errmsg, thisName, id, colName, parId, e.Message));
									}
								}
								else
								{
									// An unknown parent Id is reported, and the activity falls
									// back to the default parent.
									string errmsg = "Error in creating link for activity '{0}' (Id='{1}'): parent Id='{2}' not found";
									DialogProcessErrors(String.Format(errmsg, thisName, id, parId));
								}
							}
						}
						if (!mother_created)
						{
							// Activities left without a parent link go under defaultParent when
							// Util.IsRowThere accepts it. This call is not wrapped, so its
							// exceptions propagate.
							if (Util.IsRowThere(defaultParent))
								thisAct.SetParent(defaultParent, autoShare, autoShare, autoShare); // auto share has to be before setting parent
						}
					}
				}
				finally
				{
					App.Controller.ResumeAutoPersist();
				}
			}

			// The count covers only links made from Id columns, not attachments to the default
			// parent.
			return createdLinks;
		}


		// Load an options file
		public bool LoadMapping(String mappingName)
		{
			// Builds the same file path as SaveToFile: the sanitized name plus ".xml" under
			// Settings.ImportPath.
			String mappingFileName = Util.StringToFileName(mappingName) + ".xml";
			String mappingFilePath = Path.Combine(Settings.ImportPath, mappingFileName);

			ImportMapping open;
			FileStream stream = null;
			try
			{
				// A missing or unreadable file throws out of the method, so a call returns only
				// after the file has been read.
				stream = new FileStream(mappingFilePath, System.IO.FileMode.Open);
				SoapFormatter ser = new SoapFormatter();
				stream.Position = 0;
				// The as cast yields null if the file holds some other type, and that null is then
				// assigned to map.
				open = ser.Deserialize(stream) as ImportMapping;
			}
			finally
			{
				if (stream != null)
					stream.Close();
			}

			map = open;
			return true;
		}

		// Wrapper for Persistor's truncate string, (see Persistor, for dbColName defn's)
		public string TruncateField(string val, string dbColName)
		{
			// The limit is the length of the named persisted activity column. The value is trimmed
			// before it is cut to that length.
			int maxLen = Persistor.GetActivityColumn(dbColName).Length;
			return Util.TruncateString(val.Trim(), maxLen);
		}
		
		private void DialogProcessErrors(string message)
		{
			// Prompting continues until the user answers No. Every message is still added to
			// errList for ShowErrors.
			if (stopOnEachError)
			{
				DialogResult result = MessageBox.Show(message + "\r\n\r\n Do you want to stop again on the next error, if any?\r\n Select 'No' to wait until all lines are processed before showing any errors.", "Import From Spreadsheet", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
				if (result == DialogResult.No)
					stopOnEachError = false;
			}
			errList.Add(message);
		}

		public void ShowErrors()
		{
			String msg = "List of errors: \r\n\r\n";
			int i = 1;
			foreach (String s in errList)
			{
				msg = msg + i + ". " + s + "\r\n";
				i++;
			}
			// i stays at 1 when errList is empty, so no box is shown.
			if (i > 1)
			{
				MessageBox.Show(msg);
			}
		}

		private char[] colSeparator = new char[] { '\t' };
		private char[] rowSeparator = new char[] { '\n' };

		private ArrayList errList = new ArrayList();
		private bool stopOnEachError = true;
	}


	/************ Mapping object - to store defaults ******************/
	[Serializable]
	public class ImportMapping
	{
		/// <summary>
		/// Each field is a column position in dtClipboard, where -1 means the field is not
		/// imported.
		/// </summary>
		public int colName;
		public int colId;
		public int colParentId;
		public int colNextSteps;
		public int colStatus;
		public int colImportance;
		public int colOnMyPlate;
		public int colDueDate;
		public int colWhereWith;
		public int colCompletionDate;

		/// <summary>
		/// These lists map raw cell text to the integer codes stored on an activity. DoActivities
		/// checks them before it tries the description arrays.
		/// </summary>
		public SortedList importances;
		public SortedList statuses;
		public SortedList onmyplates;


		// Constructor
		public ImportMapping()
		{
			colName = -1;
			colId = -1;
			colParentId = -1;
			colNextSteps = -1;
			colStatus = -1;
			colImportance = -1;
			colOnMyPlate = -1;
			colDueDate = -1;
			colWhereWith = -1;
			colCompletionDate = -1;

			importances = new SortedList();
			statuses = new SortedList();
			onmyplates = new SortedList();
		}

		// Save an options file
		public void SaveToFile(String mappingName)
		{
			// An empty name shows a prompt and nothing is written.
			if (mappingName == "")
			{
				MessageBox.Show("Please enter a name for this mapping file.");
				return;
			}

			String mappingFileName = Util.StringToFileName(mappingName) + ".xml";
			String mappingFilePath = Path.Combine(Settings.ImportPath, mappingFileName);

			// An existing file is overwritten only after the user confirms.
			if (File.Exists(mappingFilePath))
			{
				DialogResult r = MessageBox.Show("This file already exists, would you like to overwrite?", "Save Mapping File", MessageBoxButtons.YesNo);
				if (r != DialogResult.Yes)
					return;
			}

			// Writes the whole object, index fields and value lists together, in SOAP XML for
			// LoadMapping to read back.
			SoapFormatter ser = new SoapFormatter();
			FileStream stream = new FileStream(mappingFilePath, System.IO.FileMode.Create);
			ser.Serialize(stream, this);
			stream.Close();
		}
	}


}
