/*
 * Checks the activity relations held by App.Controller for consistency, showing a message box for
 * each problem it finds. Every check queries ActivitiesRelations with filter strings through
 * Select and casts the rows to InheritedActivitiesRelation arrays. The checks cover three things:
 * first-child links that must be matched by a child row pointing back, parents of unshared rows
 * that must have a first child, and unshared chains that must have a single end per parent. Each
 * check returns true when it found a problem.
 */
using System.Collections;
using System.Windows.Forms;

namespace Solnotec
{
    public class RelationChecker
    {
        /// <summary>
        /// Runs all three checks, with no short-circuit, so every problem gets its own message; it
        /// returns true only when none of them reported anything.
        /// </summary>
        internal static bool CheckIfRelationsGood()
        {
            bool something = false;
            if (CheckForBadFirstChildPointers())
            {
                something = true;
            }
            if (CheckForBadFirstChildPointers2())
            {
                something = true;
            }
            if (CheckForMultipleEndPointsNonShared())
            {
                something = true;
            }

            return !something;
        }

        internal static bool CheckForBadFirstChildPointers()
        {
            Controller.InheritedActivitiesRelation[] results = (Controller.InheritedActivitiesRelation[])App.Controller.ActivitiesRelations.Select("FirstChildId is not null");
            bool bad = false;

            foreach (Controller.InheritedActivitiesRelation r in results)
            {
                string findOther = "";
                // Matches the child under the same sharing as the parent row, using the "is null"
                // form for unshared rows.
                if (r.SharedTo == Controller.NULLID)
                {
                    findOther = string.Format("activityId = {0} and parentId = {1} and sharedTo is null", r.FirstChildId, r.ActivityId);
                }
                else
                {
                    findOther = string.Format("activityId = {0} and parentId = {1} and sharedTo = {2}", r.FirstChildId, r.ActivityId, r.SharedTo);
                }
                Controller.InheritedActivitiesRelation[] resultsOther = (Controller.InheritedActivitiesRelation[])App.Controller.ActivitiesRelations.Select(findOther);
                // Exactly one back-pointing row is required, so a missing child and a duplicate
                // child are both reported. For example, a parent with activity 5 and FirstChildId
                // 9 needs one row with activityId 9 and parentId 5.
                if (resultsOther.Length != 1)
                {
                    MessageBox.Show("Error with parent pointing to child and child pointing to parent for " + r.Activity.Name);
                    bad = true;
                }
            }

            return bad;
        }

        internal static bool CheckForBadFirstChildPointers2()
        {
            Controller.InheritedActivitiesRelation[] results = (Controller.InheritedActivitiesRelation[])App.Controller.ActivitiesRelations.Select("ParentId is not null and sharedTo is null");
            bool bad = false;

            // Collects the distinct parent ids so that each parent's own rows are queried only
            // once.
            Hashtable ht = new Hashtable();
            foreach (Controller.InheritedActivitiesRelation r in results)
            {
                if (!ht.ContainsKey(r.ParentId))
                {
                    ht.Add(r.ParentId, r.ParentId);
                }
            }

            foreach (DictionaryEntry de in ht)
            {
                string findOther = string.Format("activityId = {0} and sharedTo is null", de.Key);
                Controller.InheritedActivitiesRelation[] resultsOther = (Controller.InheritedActivitiesRelation[])App.Controller.ActivitiesRelations.Select(findOther);

                foreach (Controller.InheritedActivitiesRelation r in resultsOther)
                {
                    // A value of -1 means no first child, which is wrong for a parent that another
                    // unshared row names as its parent.
                    if (r.FirstChildId == -1)
                    {
                        MessageBox.Show(string.Format("Parent relation ({0})has null first child on activity {1}", r.Id, r.Activity.Name));
                        bad = true;
                    }
                }
            }

            return bad;
        }

        internal static bool CheckForMultipleEndPointsNonShared()
        {
            Hashtable ht = new Hashtable();
            bool bad = false;

            foreach (Controller.InheritedContact c in App.Controller.Contacts)
            {
                string accountCheck = "";

                // Only the current identity's contact filters on its own Owner. Every other
                // contact repeats the same "Owner is null" query.
                if (c.Id == App.Identity.Id)
                {
                    accountCheck = " Owner = " + c.Id;
                }
                else
                {
                    accountCheck = " Owner is null";
                }

                string finder = "NextPeerId is null and sharedTo is null and " + accountCheck;

                Controller.InheritedActivitiesRelation[] results = (Controller.InheritedActivitiesRelation[])App.Controller.ActivitiesRelations.Select(finder);
                foreach (Controller.InheritedActivitiesRelation r in results)
                {
                    if (!ht.ContainsKey(r.ParentId))
                    {
                        // The table keeps the first chain end seen for each parent across all
                        // contacts.
                        ht.Add(r.ParentId, r);
                    }
                    else if (!object.ReferenceEquals(ht[r.ParentId], r))
                    {
                        MessageBox.Show("Error, multiple chain ends for parent " + r.ParentId + ", for this activity: " + r.Activity.Name);
                        bad = true;
                    }
                }
            }

            return bad;
        }
    }
}
