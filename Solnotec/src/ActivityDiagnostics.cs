/*
 * Builds a diagnostic tree of UltraTreeNodes describing one activity and the rows linked to it
 * across the controller's tables, and can render that tree as indented text. The constructor loads
 * a contact-alias lookup first and then fills the tree, because the cell labels built while
 * filling may consult that lookup. FillTree works outward from the activity's base row by calling
 * AddDataRowNodes again and again. Each call selects the child rows whose join column equals a
 * value from the parent row, and tags each new row node with its DataRow so that node can be the
 * parent of the next join. Node text comes from DataRowToTreeNode and GetCellAsLabel, and
 * NodesToStringBuilder flattens the finished tree into text.
 */
using System;
using System.Data;
using System.Collections;
using System.Drawing;
using System.Text;
using Infragistics.Win.UltraWinTree;

namespace Solnotec {
	/// <summary>
	/// This object constructs a tree (in the form of a collection of
	/// UltraTreeNodes) that represents all of the information
    /// pertaining to a particular Activity.  The node containing the
    /// Activity itself is put under a "root" node (created at
    /// construction time).  The root can be retrieved from this
    /// class and added to a tree in the GUI, producing an expandable
    /// and expandable tree that presents very nicely to the user.
	/// </summary>
	public class ActivityDiagnostics {

		private Controller.InheritedActivity activity = null;
        private UltraTree diagnosticsTree = null;
        /// <summary>
        /// Maps each contact Id to its Alias. It is filled once at construction, so contacts added
        /// later do not show up in labels.
        /// </summary>
        private Hashtable aliasesHash;
        /// <summary>
        /// Added once per tree level when rendering to text, so a node at depth two is preceded by
        /// eight spaces.
        /// </summary>
        private string singleIndent = "    ";

		public ActivityDiagnostics(Controller.InheritedActivity activity)
            : this(activity, null) {
		}

		/// <summary>
		/// With no tree supplied, a new UltraTree is used. A supplied tree keeps any nodes it
		/// already has, and the new root is appended after them.
		/// </summary>
		public ActivityDiagnostics(Controller.InheritedActivity activity,
            UltraTree diagnosticsTree) {
			this.activity = activity;
            this.diagnosticsTree = diagnosticsTree;
            if (diagnosticsTree == null)
                this.diagnosticsTree = new UltraTree();
            // Must run before FillTree, because GetCellAsLabel reads aliasesHash when labelling
            // PublicId cells.
            MakeAliasesHash();
            FillTree();
        }

        internal UltraTree DiagnosticsTree {
            get { return diagnosticsTree; }
        }

        /// <summary>
        /// The text covers every top-level node, including any nodes the caller's tree held before
        /// construction. Collapsed nodes are included as well, since the walk ignores Expanded.
        /// </summary>
        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            NodesToStringBuilder(sb, "", diagnosticsTree.Nodes);
            return sb.ToString();
        }

        /// <summary>
        /// Writes the same text as ToString, but into the caller's builder instead of a new one.
        /// </summary>
        internal void AppendToStringBuilder(StringBuilder sb) {
            NodesToStringBuilder(sb, "", diagnosticsTree.Nodes);
        }

        private void FillTree() {
            // If the activity row is absent, nothing is added and the tree stays as it was, so a
            // fresh tree renders as empty text.
            if (!Util.IsRowThere(activity)) return;
            int payloadId = activity.ActivityBaseId;
            UltraTreeNode rootNode = diagnosticsTree.Nodes.Add(
                "Root - ActivityBaseId: " + payloadId);
            // The Tag must hold the base DataRow, because AddDataRowNodes reads the parent row
            // from the node's Tag to build each join filter.
            rootNode.Tag = activity.ActivityBase;
			// Joins ActivityBases to itself on Id, which lists the base row's own columns under
			// the root.
			AddDataRowNodes(rootNode,
							App.Controller.ActivityBases.IdColumn.ColumnName,
							App.Controller.ActivityBases,
							App.Controller.ActivityBases.IdColumn.ColumnName,
                            new string[]{App.Controller.ActivityBases.IdColumn.ColumnName});
            string[] columnsForActivity = new string[] {
                                  App.Controller.Activities.OwnerColumn.ColumnName,
                                  App.Controller.Activities.NameColumn.ColumnName};

			// Selects every activity sharing this base. The returned row nodes carry their
			// Activities rows as Tag and seed the relation walk below.
			UltraTreeNode[] activityNodes = AddDataRowNodes(
							rootNode,
							App.Controller.ActivityBases.IdColumn.ColumnName,
							App.Controller.Activities,
							App.Controller.Activities.ActivityBaseIdColumn.ColumnName,
                            columnsForActivity);
            string[] columnsForRelation = new string[] {
                         App.Controller.ActivitiesRelations.IdColumn.ColumnName,
                         App.Controller.ActivitiesRelations.ActivityIdColumn.ColumnName,
                         App.Controller.ActivitiesRelations.OwnerColumn.ColumnName,
                         App.Controller.ActivitiesRelations.SharedToColumn.ColumnName};
            // Expansion stops one hop out: the related parent, next-peer and first-child
            // activities show their own relations, but those relations are not followed further,
            // so cycles among relations cannot make the walk recurse.
            foreach (UltraTreeNode actNode in activityNodes) {
                UltraTreeNode[] relationNodes = AddDataRowNodes(
					actNode,
					App.Controller.Activities.IdColumn.ColumnName,
					App.Controller.ActivitiesRelations,
					App.Controller.ActivitiesRelations.ActivityIdColumn.ColumnName,
					columnsForRelation,
                    "Relation");
                foreach (UltraTreeNode relationNode in relationNodes) {
                    // The relation's ParentId is matched against Activities.Id. If ParentId is
                    // null, Controller.NULLID is used in the filter instead, and the group still
                    // appears with whatever count that yields.
                    UltraTreeNode[] parentNodes = AddDataRowNodes(
                        relationNode,
                        App.Controller.ActivitiesRelations.ParentIdColumn.ColumnName,
                        App.Controller.Activities,
                        App.Controller.Activities.IdColumn.ColumnName,
                        columnsForActivity,
                        "Parent");
                    foreach (UltraTreeNode parentNode in parentNodes) {
                        AddDataRowNodes(
                            parentNode,
                            App.Controller.Activities.IdColumn.ColumnName,
                            App.Controller.ActivitiesRelations,
                            App.Controller.ActivitiesRelations.ActivityIdColumn.ColumnName,
                            columnsForRelation);
                    }
                    UltraTreeNode[] nextPeerNodes = AddDataRowNodes(
                        relationNode,
                        App.Controller.ActivitiesRelations.NextPeerIdColumn.ColumnName,
                        App.Controller.Activities,
                        App.Controller.Activities.IdColumn.ColumnName,
                        columnsForActivity,
                        "NextPeer");
                    foreach (UltraTreeNode nextPeerNode in nextPeerNodes) {
                        AddDataRowNodes(
                            nextPeerNode,
                            App.Controller.Activities.IdColumn.ColumnName,
                            App.Controller.ActivitiesRelations,
                            App.Controller.ActivitiesRelations.ActivityIdColumn.ColumnName,
                            columnsForRelation);
                    }
                    UltraTreeNode[] firstChildNodes = AddDataRowNodes(
                        relationNode,
                        App.Controller.ActivitiesRelations.FirstChildIdColumn.ColumnName,
                        App.Controller.Activities,
                        App.Controller.Activities.IdColumn.ColumnName,
                        columnsForActivity,
                        "FirstChild");
                    foreach (UltraTreeNode firstChildNode in firstChildNodes) {
                        AddDataRowNodes(
                            firstChildNode,
                            App.Controller.Activities.IdColumn.ColumnName,
                            App.Controller.ActivitiesRelations,
                            App.Controller.ActivitiesRelations.ActivityIdColumn.ColumnName,
                            columnsForRelation);
                    }
                }
            }

			// Lists share rows with their contact, role and acceptance. GetCellAsLabel shows the
			// last two as enum member names.
			AddDataRowNodes(rootNode,
							App.Controller.ActivityBases.IdColumn.ColumnName,
							App.Controller.ActivitiesShares,
							App.Controller.ActivitiesShares.ActivityBaseIdColumn.ColumnName,
                            new string[]{App.Controller.ActivitiesShares.ContactIdColumn.ColumnName,
                                App.Controller.ActivitiesShares.RoleTypeColumn.ColumnName,
                                App.Controller.ActivitiesShares.AcceptanceColumn.ColumnName});

			AddDataRowNodes(rootNode,
                            App.Controller.ActivityBases.IdColumn.ColumnName,
                            App.Controller.ShareChanges,
                            App.Controller.ShareChanges.ActivityBaseIdColumn.ColumnName,
                            new string[]{App.Controller.ShareChanges.SenderContactColumn.ColumnName,
                            App.Controller.ShareChanges.DestinationContactColumn.ColumnName});

			// Note link rows keyed by the base Id. Each one is then joined to its Note through
			// NoteId, and to the Syncs rows whose ObjectId equals the link row's own Id.
			UltraTreeNode[] ActNoteBaseNodes = AddDataRowNodes(rootNode,
                            App.Controller.ActivityBases.IdColumn.ColumnName,
                            App.Controller.ActivitiesNotes,
                            App.Controller.ActivitiesNotes.ActivityBaseIdColumn.ColumnName,
                            new string[]{App.Controller.ActivitiesNotes.IdColumn.ColumnName});
            foreach (UltraTreeNode actNoteBaseNode in ActNoteBaseNodes) {
                AddDataRowNodes(actNoteBaseNode,
                    App.Controller.ActivitiesNotes.NoteIdColumn.ColumnName,
                    App.Controller.Notes,
                    App.Controller.Notes.IdColumn.ColumnName,
					new string[]{App.Controller.Notes.IdColumn.ColumnName});
                AddDataRowNodes(actNoteBaseNode,
                    App.Controller.ActivitiesNotes.IdColumn.ColumnName,
                    App.Controller.Syncs,
                    App.Controller.Syncs.ObjectIdColumn.ColumnName,
					new string[]{App.Controller.Syncs.ContactIdColumn.ColumnName});
            }
		}

		/// <summary>
		/// Uses no suffix, so the group title holds only the table name and the match count.
		/// </summary>
		private UltraTreeNode[] AddDataRowNodes(UltraTreeNode parentNode,
						string parentJoinColumn,
						DataTable childTable,
						string childJoinColumn,
                        string[] columnsForChildLabel) {
            return AddDataRowNodes(parentNode, parentJoinColumn, childTable, 
                childJoinColumn, columnsForChildLabel, "");
        }

        /// <summary>
        /// Adds one bold, expanded group node under parentNode, titled by table name, optional
        /// suffix and match count. Under it go numbered nodes, one per matching child row, and
        /// those numbered nodes are returned. The group is added even when nothing matches, for
        /// example "&lt;table&gt; (0)"; the returned array is then empty, so the callers' foreach
        /// loops do nothing.
        /// </summary>
        private UltraTreeNode[] AddDataRowNodes(UltraTreeNode parentNode, 
            string parentJoinColumn,
            DataTable childTable, string childJoinColumn,
            string[] columnsForChildLabel, string collectionNameSuffix) {
            UltraTreeNode collectionNode = new UltraTreeNode();
            // The parent node's Tag must be a DataRow. The root and every node this method returns
            // are tagged that way.
            DataRow parentRow = parentNode.Tag as DataRow;
            string filter;
            int parentKey;
            // Int join columns are compared numerically, with a DBNull value replaced by
            // Controller.NULLID. Any other column type is compared as a quoted string, with
            // embedded quotes doubled as DataTable expressions require, so it's becomes 'it''s'.
            if (parentRow.Table.Columns[parentJoinColumn].DataType == typeof(int)) {
                parentKey = parentRow[parentJoinColumn] is int ? (int)parentRow[parentJoinColumn] : Controller.NULLID;
                filter = string.Format("{0} = {1}", childJoinColumn, parentKey);
            } else {
                filter = string.Format("{0} = '{1}'", childJoinColumn, parentRow[parentJoinColumn].ToString().Replace("'", "''"));
            }
            // Each matched row's position in this array becomes its [i] label.
            DataRow[] childRows = childTable.Select(filter);
            bool AddCollectionNode = true;
            UltraTreeNode[] collectionNodes = new UltraTreeNode[childRows.Length];


            for (int i = 0; i < childRows.Length; i++) {
                collectionNodes[i] = new UltraTreeNode();
                // The full-row node built here supplies the label. It is then renamed "(Contents)"
                // and nested, collapsed, under the numbered node, so the label shows inline while
                // every cell value stays one expansion away. For example, the second Activities
                // row reads "[1]: <table>: <owner>; <name>".
                UltraTreeNode childRowNode = DataRowToTreeNode(childRows[i], columnsForChildLabel);
                collectionNodes[i].Text = string.Format("[{0}]: {1}", i, childRowNode.Text);
                childRowNode.Text = "(Contents)";
                childRowNode.Override.NodeAppearance.ForeColor = Color.Blue;
                collectionNodes[i].Nodes.Add(childRowNode);
                childRowNode.Expanded = false;
                collectionNodes[i].Expanded = true;
                // Tagging the node with the child row lets it serve as parentNode in a further
                // AddDataRowNodes call.
                collectionNodes[i].Tag = childRows[i];
                if (AddCollectionNode)
                    collectionNode.Nodes.Add(collectionNodes[i]);
            }

            if (AddCollectionNode) {
                // With suffix "Relation" and three matches, the title reads "<table> Relation
                // (3)"; without a suffix it reads "<table> (3)".
                if (collectionNameSuffix != "")
                    collectionNode.Text = string.Format("{0} {1} ({2})",
                        childTable.TableName, collectionNameSuffix, childRows.Length);
                else
                    collectionNode.Text = string.Format("{0} ({1})", childTable.TableName,
                        childRows.Length);
                collectionNode.Override.NodeAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
                collectionNode.Expanded = true;
                parentNode.Nodes.Add(collectionNode);
            }
            else {
                parentNode.Nodes.Add(collectionNodes[0]);
            }
            return collectionNodes;
        }

		/// <summary>
		/// Labels the node by the Id column alone.
		/// </summary>
		private UltraTreeNode DataRowToTreeNode(DataRow row) {
            return DataRowToTreeNode(row, "Id");
        }

        private UltraTreeNode DataRowToTreeNode(DataRow row, 
            string columnForNodeName) {
            return DataRowToTreeNode(row, new string[]{columnForNodeName});
        }

        /// <summary>
        /// Node text is the table name followed by the labels of the chosen columns, joined with ";
        /// ". Below it, one child per column, in table order, shows "ColumnName: label". This
        /// covers every column, whichever ones were chosen for the name.
        /// </summary>
        private UltraTreeNode DataRowToTreeNode(DataRow row,
            string[] columnsForNodeName) {
			UltraTreeNode node = new UltraTreeNode();
            string[] nameLabels = new string[columnsForNodeName.Length];
            for (int i = 0; i < columnsForNodeName.Length; i++) {
                nameLabels[i] = GetCellAsLabel(row, columnsForNodeName[i]);
            }
			node.Text = row.Table.TableName + ": " + string.Join("; ", nameLabels);
			for (int i = 0; i < row.ItemArray.Length; i++) {
				UltraTreeNode childNode = node.Nodes.Add();
				string childColumnName = row.Table.Columns[i].ColumnName;
				string childContent = GetCellAsLabel(row, childColumnName);
				childNode.Text = childColumnName + ": " + childContent;
			}
			node.Expanded = false;
			return node;
        }

        /// <summary>
        /// Walks depth-first, writing each node's text on its own CRLF-terminated line followed by
        /// its children one indent deeper. The output therefore follows the tree's display order.
        /// </summary>
        private void NodesToStringBuilder(StringBuilder sb, string indent,
            TreeNodesCollection nodes) {
            string subIndent = indent + singleIndent;
            foreach (UltraTreeNode node in nodes) {
                sb.AppendFormat("{0}{1}\r\n", indent, node.Text);
                NodesToStringBuilder(sb, subIndent, node.Nodes);
            }
        }

        /// <summary>
        /// A later contact with the same Id overwrites an earlier entry.
        /// </summary>
        private void MakeAliasesHash() {
            aliasesHash = new Hashtable();
            foreach (Controller.InheritedContact row in App.Controller.Contacts) {
                aliasesHash[row.Id] = row.Alias;
            }
        }

        /// <summary>
        /// Non-null role type and acceptance cells are shown by enum member name. The match is on
        /// column name alone, so any table with a column of that name is treated the same way. A
        /// value with no defined member yields null from Enum.GetName.
        /// </summary>
        private string GetCellAsLabel(DataRow row, string columnName) {
            if (row[columnName] != DBNull.Value) {
                if (columnName == App.Controller.ActivitiesShares.RoleTypeColumn.ColumnName) {
                    return Enum.GetName(typeof(Controller.Roles), row[columnName]);
                } else if (columnName == App.Controller.ActivitiesShares.AcceptanceColumn.ColumnName) {
                    return Enum.GetName(typeof(Controller.Acceptances), row[columnName]);
                }
            }
            // otherwise:
            string content = row[columnName].ToString();
            string labelToShow;
            // Column descriptors are keyed as "Table:Column". Only columns marked CommunicateAs
            // PublicId are treated as ids. Every other cell, including a DBNull cell (whose text
            // is empty), is shortened by Util.TruncateString with a limit of 50.
            string key = row.Table.TableName + ":" + columnName;
            if (Persistor.tableColumnDescriptors.ContainsKey(key)) {
                if (((Persistor.DbColumn)Persistor.tableColumnDescriptors[key]).
                    CommunicateAs == Persistor.CommunicateTypes.PublicId) {
                    // An int id is shown with the public id from Comms and, when it is a known
                    // contact Id, with that contact's alias: "<id> [<alias>] (PublicId: '<pid>')".
                    // A value that is not an int, such as DBNull, shows as NULLID instead.
                    if (row[columnName] is int) {
                        string publicKey = App.Controller.Comms.GetPublicId((int)row[columnName]);
                if (aliasesHash.Contains(row[columnName]))
                    labelToShow = string.Format("{0} [{1}] (PublicId: '{2}')",
                        content, aliasesHash[row[columnName]], publicKey);
                        else
                    labelToShow = string.Format("{0} (PublicId: '{1}')",
                        content, publicKey);
                    } else {
                        labelToShow = Controller.NULLID.ToString();
                    }
                } else {
                    labelToShow = Util.TruncateString(content, 50);
                }
            }
            else {
                labelToShow = Util.TruncateString(content, 50);
            }
            return labelToShow;
        }
    }
}
