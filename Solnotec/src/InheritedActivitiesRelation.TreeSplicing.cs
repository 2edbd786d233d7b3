using System;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;

namespace Solnotec
{
    public partial class Controller : SchemaTDS
    {
        /// <summary>
        /// Encapsulate activityId, nextPeerId, parentId in an object
        /// so they can be wrapped in a grid and bound to controls
        /// </summary>
        public partial class InheritedActivitiesRelation : ActivitiesRelation, IComparable
        {
            /// <summary>
            /// Used when we share a node to someone that has an existing
            /// share on it.  We only copy the activity itself.  Shared children
            /// get made when we get the newly shared activity back, because they
            /// track parents, and we only track each relation once, so we can't
            /// be the child's parent for two different siblings at the same time.
            /// </summary>
            /// <param name="contactId"></param>
            /// <returns></returns>
            internal InheritedActivitiesRelation CreateRelationForContact(Int32 contactId)
            {
                InheritedActivitiesRelation newRelation;

                newRelation = App.Controller.ActivitiesRelations.NewActivitiesRelation();

                // set these first, because the set id method copies from parent object
                // overwriting whatever we set after the constructor, this can cause
                // bugs where weird things that are supposed to be null are overwritten
                // with current context data
                newRelation.SharedTo = contactId;
                newRelation.Created = this.Created;
                newRelation.Modified = this.Modified;
                newRelation.ActivityId = this.ActivityId;

                // again, set before add, as the row change event handlers
                // in the controller look up the owner from the relation
                newRelation.Owner = App.Identity.Id;

                App.Controller.Comms.SetSync( newRelation.Id, SyncStates.NeedsSync, SyncReasons.Added );
                App.Controller.ActivitiesRelations.AddActivitiesRelation( newRelation );
                return newRelation;
            }
            internal InheritedActivitiesRelation GetFirstChildRelation(int sharedTo)
            {
                if (!this.IsFirstChildIdNull())
                    return FirstChild.GetActivitiesRelation(sharedTo);

                return null;
            }
            internal InheritedActivitiesRelation GetParentRelation(int sharedTo)
            {
                if (!this.IsParentIdNull())
                    return ParentActivity.GetActivitiesRelation(sharedTo);

                return null;

            }
            internal InheritedActivitiesRelation GetNextPeerRelation(int sharedTo)
            {
                if ( !this.IsNextPeerIdNull() )
                    return this.NextPeer.GetActivitiesRelation( sharedTo );
               
                return null;
            }
            internal InheritedActivitiesRelation GetSharedRelation(int sharedTo)
            {
                return App.Controller.ActivitiesRelations.FindByActivityIdSharedTo( ActivityId, sharedTo );
            }

            /// <summary>
            /// Returns the base, Controller.NULLID SharedTo relation
            /// corresponding to this relation.  This relation might
            /// be the base relation itself, or might be another relation
            /// who's linked-list position in its SharedTo tree has been 
            /// thrown off by moves that will be resolved later, or may
            /// be changes that haven't been fully received yet.  In any case
            /// this singular tree should be in the expected order.
            /// </summary>
            /// <returns>The canonical relation or null</returns>
            internal InheritedActivitiesRelation GetCanonicalRelation()
            {
                return App.Controller.ActivitiesRelations.FindByActivityIdSharedTo(ActivityId, NULLID);
            }

            /// <summary>
            /// Gets the outline order of the canonical relation of the 
            /// activity this relation points to.  Outline order is an
            /// implicit redundant indicator of the hierarchy, and the
            /// canonical relation has a stable parent and next peer
            /// and so has the desired order independant of overall changes
            /// or intermediate changes that are unprocessed because
            /// of query interdepencies, etc.
            /// </summary>
            /// <returns></returns>
            internal Int32 GetCanonicalOrder()
            {
                InheritedActivitiesRelation canArel = App.Controller.ActivitiesRelations.FindByActivityIdSharedTo(ActivityId, NULLID);
                if (canArel != null)
                    return canArel.Activity.OutlineOrder;
                else
                    throw new Exception("GetCanonicalOrder error, no canonical relation found for this relation");
            }


            /// <summary>
            /// Gets the next canonical peer of this relation that
            /// is shared to the sharedTo contact given by the parameter.
            /// </summary>
            /// <param name="sharedTo"></param>
            /// <returns></returns>
            internal InheritedActivitiesRelation GetNextUnsplicedPeerInRoot(int sharedTo)
            {
                InheritedActivitiesRelation relation;

                relation = GetCanonicalRelation();

                while (relation != null)
                {
                    relation = relation.GetNextPeerRelation(NULLID);

                    if (relation != null && relation.Activity.IsSharedWith(sharedTo))
                        return relation;
                }

                return null;
            }
            /// <summary>
            /// Returns a root relation that is not shared with the given
            /// contact.
            /// </summary>
            /// <param name="sharedTo"></param>
            /// <returns></returns>
            internal InheritedActivitiesRelation GetNextRegularRootPeer(int sharedTo)
            {
                InheritedActivitiesRelation relation;

                relation = GetCanonicalRelation();

                while (relation != null)
                {
                    relation = relation.GetNextPeerRelation(NULLID);

                    if (relation != null && !relation.Activity.IsSharedWith(sharedTo))
                        return relation;
                }

                return null;
            }

            /// <summary>
            /// Returns the next canonical peer of this relation that
            /// does not have the given ancestorRelation as a canonical ancestor.
            /// </summary>
            /// <param name="ancestorRelation"></param>
            /// <param name="sharedTo"></param>
            /// <returns></returns>
            internal InheritedActivitiesRelation GetNextSharedDescendantInCanonicalRoot(InheritedActivitiesRelation ancestorRelation, int sharedTo)
            {
                InheritedActivitiesRelation relation;

                relation = GetCanonicalRelation();

                while (relation != null)
                {
                    relation = relation.GetNextPeerRelation(NULLID);
                    if (relation != null && !relation.HasCanonicalAncestor(ancestorRelation))
                        return relation;
                }

                return null;
            }
            internal void ChangeOurTreeFromTheirChanges(int theirOldParentBaseId)
            {
                try
                {
                    // If the id of the thing that is making changes to it's relation
                    // is our own guid, something is screwy, hacked, or badly programmed
                    // we aren't allowed to change our own relations.
                    if (this.Owner == App.Identity.Id)
                        throw new Exception("Error, passing in own relation to ChangeOurTreeFromTheirChanges");

                    InheritedActivity theirActivity;

                    theirActivity = this.Activity;

                    if (theirActivity == null)
                    {
                        throw new Exception("Error in change our tree, their activity not found with activityId = " +
                            this.ActivityId);
                    }

                    InheritedActivity myActivity;

                    myActivity = App.Controller.Activities.FindByActivityBaseIdOwner(theirActivity.ActivityBaseId, App.Identity.Id);

                    if (myActivity == null)
                    {
                        // we haven't received this activity yet, give up, we'll reread
                        // when we sync again.
                        return;
                    }


                    // If we have a relation to that activity and that activity is  not being moved
                    // to our tree by the share owner, change nothing
                    // This might be normal if they are updating stuff we havent shared with them
                    // or if they are changing an item we have shared a copy of
                    if (myActivity.Requestor != this.Owner)
                    {
                        return;
                    }

                    // Now, we should create our relation from the downloaded change, possibly
                    // the change was to have created a share, this didn't create our relation
                    // in push change
                    if (myActivity.GetActivitiesRelation() == null)
                        myActivity.SetRelation(null, RelativeActivityRelations.AsLastChild);
                    myActivity.GetActivitiesRelation();

                    InheritedActivity theirParent = theirActivity.GetParentActivity();

                    Int32 theirParentBaseId = NULLID;
                    if (theirParent != null)
                        theirParentBaseId = theirParent.ActivityBaseId;

                    InheritedActivity myParent = myActivity.GetParentActivity();
                    Int32 myParentBaseId = NULLID;

                    if (myParent != null)
                        myParentBaseId = myParent.ActivityBaseId;

                    if (theirParentBaseId != theirOldParentBaseId)
                    {
                        if (theirOldParentBaseId == NULLID)
                        {
                            // So, they moved the node from the root under some parent.  The only
                            // time we want to do anything in our tree with this is if our
                            // node is in the root of our tree as well, which we are checking
                            // for and bailing on if it's not.
                            if (myParent != null)
                                return;

                            // If the node before theirs has a copy of ours under the same
                            // parent, we want to become its next peer, otherwise we become
                            // the first child of our copy of their parent.  This is
                            // valid because we always keep ourselves up to date with pointers
                            // mapping our relation to peers and such from the latest set of
                            // relations from the canonical SharedTo = NULLID relation
                            InheritedActivitiesRelation rel;
                            rel = App.Controller.ActivitiesRelations.FindByNextPeerIdSharedTo(theirActivity.Id, NULLID);
                            if (rel != null)
                            {
                                InheritedActivity previousPeer = rel.Activity;
                                InheritedActivity previousPeerMyCopy = previousPeer == null ? null : previousPeer.MyCopy;
                                InheritedActivity previousPeerMyParent = null;
                                if (previousPeerMyCopy != null)
                                    previousPeerMyParent = previousPeerMyCopy.GetParentActivity();

                                if (rel.Activity != null &&
                                    rel.Activity.MyCopy != null &&
                                    previousPeerMyParent != null &&
                                    previousPeerMyParent.ActivityBaseId == theirParentBaseId)
                                {
                                    myActivity.SetRelation(rel.Activity.MyCopy,
                                        RelativeActivityRelations.AsNextPeer);
                                }
                                else if (theirParent.MyCopy != null)
                                {
                                    myActivity.SetRelation(theirParent.MyCopy, RelativeActivityRelations.AsFirstChild);
                                }
                            }
                            else
                            {
                                // Their node has no previous peer, so our node becomes
                                // the first child of our copy of their parent.
                                if (theirParent.MyCopy != null)
                                    myActivity.SetRelation(theirParent.MyCopy, RelativeActivityRelations.AsFirstChild);
                            }
                        }
                        else if (theirParent == null)
                        {
                            // Well, the share owner moved us into the root, but we aren't in the 
                            // root, and they didn't move our parent into the root, which should
                            // be the old parent if we currently have a parent and they don't
                            if (myParent != null && myParentBaseId != theirOldParentBaseId)
                            {
                                return;
                            }
                            // otherwise, move it to the root with an as last child setting
                            // because a root relation is always added by last child presently
                            myActivity.SetRelation(null, RelativeActivityRelations.AsLastChild);
                        }
                        else
                        {
                            if (myParentBaseId != theirOldParentBaseId)
                            {
                                // This was going into our tree from someone elses, so
                                // we aren't supposed to be operating from their change
                                // and really, the change message shouldn't have even come
                                // no worries, screwy implicit sharing probably, we should
                                // share folders underneath whatever the target is instead
                                // of having implicit last-children
                                return;
                            }

                            InheritedActivitiesRelation rel;
                            rel = App.Controller.ActivitiesRelations.FindByNextPeerIdSharedTo(theirActivity.Id, NULLID);
                            if (rel != null)
                            {
                                if (rel.Activity != null && rel.Activity.MyCopy != null)
                                {
                                    myActivity.SetRelation(rel.Activity.MyCopy, RelativeActivityRelations.AsNextPeer);
                                }
                                else if (theirParent.MyCopy != null)
                                {
                                    myActivity.SetRelation(theirParent.MyCopy, RelativeActivityRelations.AsFirstChild);
                                }
                            }
                            else
                            {
                                if (theirParent.MyCopy != null)
                                {
                                    myActivity.SetRelation(theirParent.MyCopy, RelativeActivityRelations.AsFirstChild);
                                }
                            }

                        }
                    }
                    else
                    {
                        if (theirParent == null || myParent == null)
                        {
                            return;
                        }
                        if (myParent.ActivityBaseId != theirParent.ActivityBaseId)
                        {
                            return;
                        }

                        // they have the same parent, just a move in the interior of
                        // a tree
                        InheritedActivitiesRelation rel;
                        rel = App.Controller.ActivitiesRelations.FindByNextPeerIdSharedTo(theirActivity.Id, NULLID);
                        if (rel != null)
                        {
                            if (rel.Activity != null && rel.Activity.MyCopy != null)
                            {
                                myActivity.SetRelation(rel.Activity.MyCopy, RelativeActivityRelations.AsNextPeer);
                            }
                            else if (theirParent.MyCopy != null)
                            {
                                myActivity.SetRelation(theirParent.MyCopy, RelativeActivityRelations.AsFirstChild);
                            }
                        }
                        else
                        {
                            if (theirParent.MyCopy != null)
                            {
                                myActivity.SetRelation(theirParent.MyCopy, RelativeActivityRelations.AsFirstChild);
                            }
                        }

                    }
                }
                catch (HierarchyLoopException hle)
                {
                    Trace.WriteLineIf(App.TraceSwitch.TraceInfo, 
                            "Skipping HierarchyLoopException in ChangeOurTreeFromTheirChanges: " + hle.Message, "WARNING");
                }
                catch (Exception exp)
                {
                    throw exp;
                }
            }


            /// <summary>
            /// Splices a relation that is now shared with our contacts into their trees
            /// under the parent that it should belong underneath, given that
            /// parent has not been deleted.  
            /// 
            /// When this method is called, the relation object has already been set up
            /// with the correct parent and nextpeer values, but it isn't in both trees
            /// and the activity on the other end doesn't have the same pointers, they
            /// will be corrected after round-trip in most cases, or on a redundant sync
            /// or when a redundant message is received.
            /// </summary>
            internal void SetSharedRelationPointers()
            {
                try
                {
                    System.Collections.Generic.List<Controller.InheritedContact> contacts;
                    contacts = new System.Collections.Generic.List<Controller.InheritedContact>(this.Activity.GetActivityContacts());

                    foreach ( Controller.InheritedContact c in contacts )
                    {
                        if (c.Id == App.Identity.Id)
                            continue;

                        Controller.InheritedActivitiesRelation thisRel;

                        thisRel = Activity.GetActivitiesRelation(c.Id);

                        if ( thisRel != null )
                        {
                            // first lets consider this activity we were just given,
                            // if it was a leaf node of the tree with a previous sibling
                            // this relation will set the next peer of the previous sibling
                            // to this relation, because this type is a new relation created
                            // locally and has next peer == null
                            InheritedActivitiesRelation firstRelation =
                                App.Controller.ActivitiesRelations.CalculateOverallFirstRelation(App.Identity.Id, c.Id);

                            // if we were not placed as a firstChild, then we may need to change
                            // our parent's first child pointer, so we will go ahead and reset that
                            // here
                            InheritedActivitiesRelation parentRel;
                            parentRel = thisRel.GetParentRelation(c.Id);
                            if (parentRel != null && parentRel.FirstChildId == thisRel.ActivityId)
                            {
                                if (!thisRel.IsNextPeerIdNull())
                                    parentRel.SetFirstChildId(thisRel.NextPeerId, true);
                                else
                                    parentRel.SetFirstChildIdNull();
                            }

                            // If there was a unique spliced item we were getting ready to insert
                            // its nextpeer to null, otherwise it had no conflicts with other pending
                            // changes
                            InheritedActivitiesRelation pubNextPeerRelation = App.Controller.ActivitiesRelations.
                                FindByNextPeerIdSharedTo(thisRel.ActivityId, c.Id);
                            if (pubNextPeerRelation != null)
                            {
                                if (!thisRel.IsNextPeerIdNull())
                                {
                                    int placeNextPeer = thisRel.NextPeerId;

                                    thisRel.SetNextPeerIdNull();

                                    pubNextPeerRelation.SetNextPeerId(placeNextPeer, true);
                                }
                                else
                                {
                                    pubNextPeerRelation.SetNextPeerIdNull();
                                }
                            }

                            // If we set the firstRelation to be us, we might have a null
                            // next peer, because we're in a firstChild spot, fix it by
                            // finding the nextPeer in our previously calculated root
                            if (firstRelation == thisRel)
                            {
                                firstRelation = firstRelation.GetNextPeerRelation(c.Id);
                            }



                            // now, we have the relation in our tree, in it's new position, with its
                            // next peer fixed up, we need to make sure that
                            // we are listed as our parent activity's first child if that
                            // is the case
                            thisRel.SetNextPeerIdNull();
                            thisRel.SetParentIdNull();

                            // set our parent here and leave us hooked into our parent
                            // if possible so that we can splice ourselves in nicially
                            // our parent relation will have an activity pointer because
                            // we'll never pass in an unsaved activity, only saved ones
                            // we've downloaded or created ourselves

                            InheritedActivity thisRelParentActivity =
                                thisRel.GetCanonicalRelation().ParentActivity;

                            InheritedActivitiesRelation parentActivityRelationForThisContact = null;

                            if (thisRelParentActivity != null)
                            {
                                parentActivityRelationForThisContact =
                                    thisRelParentActivity.GetActivitiesRelation(c.Id);
                            }

                            if ( parentActivityRelationForThisContact != null )
                            {
                                // if it is there, then hook ourselves into it
                                // first, we set the parent, so that when we look for
                                // all of the nodes with no parent, we won't pick up
                                // akward stray leaf nodes, we take ownership of ourselves
                                thisRel.SetParentId(thisRelParentActivity.Id, true);

                                // if so, set us as the first one if there isn't
                                // another one there already
                                if (parentActivityRelationForThisContact.IsFirstChildIdNull())
                                    parentActivityRelationForThisContact.SetFirstChildId(thisRel.ActivityId);
                                else
                                {
                                    // if not, we have to find our new slot into that
                                    // tree.
                                    InheritedActivitiesRelation thisRelsSibling;
                                    thisRelsSibling = parentActivityRelationForThisContact.GetFirstChildRelation(c.Id);


                                    bool didSeeQuestion = false;
                                    while (thisRelsSibling.GetCanonicalOrder() < thisRel.GetCanonicalOrder())
                                    {
                                        if (thisRelsSibling.GetNextPeerRelation(c.Id) != null)
                                        {
                                            // determine whether we're in between two
                                            // or at the end, then finish and exit
                                            // or go to the next
                                            if (thisRel.GetCanonicalRelation().Activity.OutlineOrder <
                                                thisRelsSibling.GetNextPeerRelation(c.Id).GetCanonicalRelation().Activity.OutlineOrder)
                                            {
                                                // we're next, move our child into its place, and insert
                                                // ourselves in
                                                int placeNextPeer = thisRelsSibling.NextPeerId;
                                                thisRelsSibling.SetNextPeerIdNull();
                                                thisRel.SetNextPeerId(placeNextPeer, true);

                                                // need to remove ourselves by setting our next peer to null
                                                // before we do this
                                                thisRelsSibling.SetNextPeerId(thisRel.ActivityId, true);
                                                didSeeQuestion = true;
                                                break;
                                            }
                                            else
                                            {
                                                thisRelsSibling = thisRelsSibling.GetNextPeerRelation(c.Id);
                                            }
                                        }
                                        else
                                        {
                                            // we put ourselves in at the end, we were not first, so just
                                            // set to it in this case, we were last, which is why we
                                            // lost out when checking.
                                            thisRel.SetNextPeerIdNull();
                                            thisRelsSibling.SetNextPeerId(thisRel.ActivityId);
                                            didSeeQuestion = true;
                                            break;
                                        }
                                    }

                                    if (!didSeeQuestion)
                                    {
                                        int firstChildId = parentActivityRelationForThisContact.FirstChildId;
                                        parentActivityRelationForThisContact.SetFirstChildId(thisRel.ActivityId);
                                        if (firstChildId != NULLID && firstChildId != 
                                            thisRel.ActivityId)
                                            thisRel.SetNextPeerId(firstChildId);
                                    }
                                }
                            }
                            else
                            {
                                // we're going into the root, splice ourselves
                                // somewhere in there, but not nested within another root

                                // the first relation is necessarily in the root with our
                                // simplifying assumptions
                                InheritedActivitiesRelation rootLocation = firstRelation;
                                InheritedActivitiesRelation rootLocationPeer = null;

                                while ( rootLocation != null )
                                {
                                    // if we should put ourselves before the location where
                                    // root is, put ourselves there instead by setting our 
                                    // next peer and back peer pointers correctly
                                    if (thisRel.GetCanonicalRelation().Activity.OutlineOrder < 
                                        rootLocation.GetCanonicalRelation().Activity.OutlineOrder)
                                    {
                                        // if the root location peer is not null, then we want
                                        // to set its next peer to null for sanity closers on other
                                        // algorithms
                                        if (rootLocationPeer != null)
                                            rootLocationPeer.SetNextPeerIdNull();

                                        thisRel.SetNextPeerId(rootLocation.ActivityId, true);

                                        // if there is a root peer before us, point it at us
                                        if (rootLocationPeer != null)
                                            rootLocationPeer.SetNextPeerId(thisRel.ActivityId, true);

                                        break;
                                    }


                                    rootLocationPeer = rootLocation;
                                    rootLocation = rootLocation.GetNextPeerRelation(c.Id);
                                }

                                // now, check to see if we should be set in after 
                                // rootLocationPeer, which will be the last peer reached
                                // during this walk if rootLocation == null at the end, 
                                // and which won't be the last peer if we break out of the
                                // loop earlier.
                                if ( rootLocation == null && rootLocationPeer != null && rootLocationPeer.ActivityId != thisRel.ActivityId)
                                {
                                    rootLocationPeer.SetNextPeerId( thisRel.ActivityId, true);
                                }
                            }
                        }
                    }
                }
                catch ( Exception exp )
                {
                    throw exp;
                }
            }

            internal global::System.Int32 NextPeerLoopLength()
            {
                Int32 returnCount=0;
                Controller.InheritedActivitiesRelation next = this.GetNextPeerRelation( SharedTo );
                while ( next != null &&
                    ( next != this ) &&
                    returnCount < 5000)
                {
                    next = next.GetNextPeerRelation( SharedTo );
                    returnCount++;
                }

                if ( next != null )
                    return returnCount;

                return -1;
            }

            internal void SpliceChildrenIntoRoot()
            {
                if (App.TraceSwitch.TraceInfo)
                    Trace.WriteLine("SpliceChildrenIntoRoot start");

                Controller.InheritedActivitiesRelation firstChild =
                        GetFirstChildRelation(this.SharedTo);

                if (firstChild == null)
                {
                    // no children, so nothing needs done while not shared
                    // when we are shared, we fix these in SpliceNewShareUnderParent
                    return;
                }

                Controller.InheritedActivitiesRelation firstInRoot =
                    App.Controller.ActivitiesRelations.CalculateOverallFirstRelation(App.Identity.Id, this.SharedTo);
                
                Controller.InheritedActivitiesRelation rootLoopP =
                        firstChild.GetNextPeerRelation(this.SharedTo);

                while (firstChild != null)
                {
                    firstChild.SetParentIdNull();

                    if (firstChild.GetCanonicalOrder() < firstInRoot.GetCanonicalOrder())
                    {
                        firstChild.SetNextPeerId(firstInRoot.ActivityId);
                        firstInRoot = firstChild;
                    }
                    else
                    {
                        // run down the loop looking for someone that we're before
                        // and splice in the child before them, starting from the root
                        Controller.InheritedActivitiesRelation rootLoop = firstInRoot;
                        Controller.InheritedActivitiesRelation rootLoopP4 = firstInRoot.GetNextPeerRelation(this.SharedTo);
                        bool didSplice = false;

                        while (rootLoopP4 != null &&
                                !didSplice)
                        {
                            if (firstChild.GetCanonicalOrder() < rootLoopP4.GetCanonicalOrder())
                            {
                                // point the previous one at the child, then
                                // the child at the one we're before
                                rootLoop.SetNextPeerId(firstChild.ActivityId,true);
                                firstChild.SetNextPeerId(rootLoopP4.ActivityId,true);
                                didSplice = true;
                            }
                            else
                            {
                                rootLoop = rootLoopP4;
                                rootLoopP4 = rootLoopP4.GetNextPeerRelation(this.SharedTo);
                            }
                        }

                        if (!didSplice && rootLoop.ActivityId != firstChild.ActivityId )
                        {
                            // must be last
                            rootLoop.SetNextPeerId(firstChild.ActivityId, true);
                        }
                    }

                    firstChild = rootLoopP;

                    if (rootLoopP != null)
                        rootLoopP = rootLoopP.GetNextPeerRelation(this.SharedTo);
                    if (firstChild != null)
                        firstChild.SetNextPeerIdNull();
                }
            }
            internal void SpliceNewShareUnderParent()
            {
                if (App.TraceSwitch.TraceInfo)
                    Trace.WriteLine("SpliceNewChildUnderParent start");
                
                // When we call this method, we have shared a new copy of an activity
                // we didn't previously have a share for, and have added a new
                // relation after the activity has been sucessfully saved.
                //
                // The relation has an activityId for our own activity, the owner matches us
                // and the SharedTo matches the contact, so the relation doesn't have either
                // a nextPeerId directing it's reading position in the tree, nor does it have
                // parentId to direct it's writing position under the new parent

                // Methodology is to find the last sibling and make the last sibling's
                // nextPeerId match this relation's unspliced state, then initialize
                // this relations parentId and nextPeerId, it relies on these constraints
                // to locate itself in other trees, which may be imperfect, because of
                // write sequence considerations
                try
                {
                    App.Controller.SuspendRelationConstraintCheck();

                    Controller.InheritedActivitiesRelation canonicalRelation =
                        GetCanonicalRelation();

                    Controller.InheritedActivitiesRelation canonicalParentRelation =
                        canonicalRelation.GetParentRelation(NULLID);

                    Controller.InheritedActivitiesRelation lastChildRelation = null;

                    Controller.InheritedActivitiesRelation lastChild = lastChildRelation;
                    Controller.InheritedActivitiesRelation canFullLastChild = lastChildRelation;

                    Controller.InheritedActivitiesRelation lastChildSanityCheck = null;

                    string activityCriteria = null;

                    if (canonicalParentRelation != null &&
                        canonicalParentRelation.GetSharedRelation(this.SharedTo) != null)
                    {
                        lastChildRelation = canonicalParentRelation.GetSharedRelation(this.SharedTo);
                        this.SetParentId(lastChildRelation.ActivityId);
                        activityCriteria=String.Format("parentId = {0} and nextPeerId is null and sharedTo = {1}",
                            lastChildRelation.ActivityId, SharedTo);                        
                    }
                    else
                    {
                        // we are mangled, somewhere, and our nextpeer is null
                        // no matter what the value of our parentid is, need to find
                        // somewhere to splice in
                        activityCriteria=String.Format("parentId is null and nextPeerId is null and sharedTo = {0}",
                               SharedTo);
                    }

                    InheritedActivitiesRelation[] lastChildren = App.Controller.ActivitiesRelations.
                        Select( activityCriteria ) as InheritedActivitiesRelation[];

                    if ( lastChildren.Length == 1 )
                    {
                        // we never set up the parent's first child id, because
                        // the child was received and placed before the parent was
                        if (lastChildRelation != null)
                            lastChildRelation.SetFirstChildId(this.ActivityId);
                       
                        return;
                    }

                    if (lastChildren.Length == 2)
                    {
                        // difficult case, there are two last children for this
                        // parent, because the queries came in the wrong order, just
                        // set the last one to be ourselves..
                        if (lastChildren[0].Id == this.Id)
                        {
                            lastChildSanityCheck = lastChildren[1];
                        }
                        else
                        {
                            lastChildSanityCheck = lastChildren[0];
                        }
                        // now run down our tree until we find where we should be in
                        // both of them
                        lastChild = canFullLastChild = lastChildSanityCheck;
                         while (lastChild != null)
                        {
                            lastChild = App.Controller.ActivitiesRelations.FindByNextPeerIdSharedTo(lastChild.ActivityId, SharedTo);
                            if (lastChild != null)
                            {
                                canFullLastChild = lastChild;
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("Error in SpliceNewChildUnderParent, cannot have more than 2 or less than 1 last children" );
                    }

                    // only fix up the activity we want to be, the other one gets
                    // fixed automatically every time we alter the sharedto tree
                    // in a potentially incorrect way, unless we're the top one
                    if (this.GetCanonicalRelation().Activity.OutlineOrder <
                        canFullLastChild.Activity.OutlineOrder)
                    {
                        this.SetNextPeerId(canFullLastChild.ActivityId);
                        if (lastChildRelation != null)
                            lastChildRelation.SetFirstChildId(this.ActivityId);
                    }
                    else
                    {
                        // we need to be spliced in, look for our spot from
                        // after canFullLastChild, which is less than us
                        lastChild = canFullLastChild;
                        InheritedActivitiesRelation lastChildp = lastChild.GetNextPeerRelation(SharedTo);
                        while ( lastChildp != null )
                        {
                            if (this.Activity.OutlineOrder <
                                lastChildp.Activity.OutlineOrder)
                            {
                                lastChild.SetNextPeerId(Controller.NULLID);
                                this.SetNextPeerId(lastChildp.ActivityId);
                                lastChild.SetNextPeerId(this.ActivityId);
                                return;
                            }
                            lastChild = lastChildp;
                            lastChildp = lastChildp.GetNextPeerRelation(SharedTo);
                        }

                        lastChild.SetNextPeerId(this.ActivityId);
                    }
                }
                catch ( Exception exp )
                {
                    throw exp;
                }
                finally
                {
                    App.Controller.ResumeRelationConstraintCheck();
                }
              

            }

            /// <summary>
            /// Repairs a local clone of a child relation that we had shared with the
            /// contact to which we originally shared the parent relation.  So, if we
            /// add a new share, C.  We are supposed to make a local relation recording
            /// what we told them, because they alone have the authority to not tell us they
            /// want to share the activity and to continue to manage it in their own right
            /// For every child of A that we intend to include in the share passed to the
            /// contact, but they are already shared across, splice the singular relation
            /// under their copy of A so shares don't overwrite each other at the top level.
            /// Another way to think of this method is that we're changing each child so
            /// the tree:
            ///            Parent
            ///           /      \
            ///         Child     D
            ///       /       \
            /// Descendant   Another Child
            ///
            /// becomes:
            ///
            ///                             Parent
            ///                            /      \
            ///                          A         D
            ///                        /   \
            ///              Child         Another Child
            ///            /       \
            ///    Descendant        C
            /// </summary>
            internal void SpliceSharedChildRelationsUnderNewShare()
            {
                if (App.TraceSwitch.TraceInfo)
                    Trace.WriteLine("SpliceSharedChildRelationsUnderNewShare start");


                // In this scenario, the child node has been shared, but the parent has changed
                // since, because we were unworthy of receiving a copy of it, and so it got
                // shared here, but only returned its empty node copy, or returned a spliced
                // relation, but didn't return its descendant.
                //
                // We need to move every leftover descendants of the shared child that is still here
                // (has not yet been processed with a last-child or sibling last child operation)
                // out from their underneath the shared child node and put them back under
                // that node in their new position in our tree.
                //
                // To do this, we need to set each child's canonical parentId to the parentId
                // of its ancestor whose parentId is set to our outer sharing activity

                int oldSharedTo = SharedTo;

                // if nothing to do, we might not have any children
                if ( GetCanonicalRelation().FirstChild == null )
                    return;

                Controller.InheritedActivitiesRelation firstInRoot =
                    App.Controller.ActivitiesRelations.CalculateOverallFirstRelation(App.Identity.Id, this.SharedTo);
                bool foundLateChild = false;

                Controller.InheritedActivitiesRelation canonicalFirstChild =
                    GetCanonicalRelation().GetFirstChildRelation(NULLID);

                while (canonicalFirstChild != null)
                {
                    if (canonicalFirstChild.GetSharedRelation(this.SharedTo) != null)
                    {
                        foundLateChild = true;
                        canonicalFirstChild.GetSharedRelation(this.SharedTo). SetParentId( this.ActivityId,true);

                        if (this.IsFirstChildIdNull())
                            this.SetFirstChildId(canonicalFirstChild.ActivityId, true);
                    }

                    canonicalFirstChild = canonicalFirstChild.GetNextPeerRelation(NULLID);
                }

                if (!foundLateChild)
                    return;

                Controller.InheritedActivitiesRelation sharedRelation = firstInRoot;
                Controller.InheritedActivitiesRelation nextUnsplicedPeer = sharedRelation;
                Controller.InheritedActivitiesRelation lastSplicedInChild = null;
                Controller.InheritedActivitiesRelation sharedOuterParent = null;
                Int32 outerParentId = NULLID;

                // we just got here, and aren't pointed at a child, scan the line
                // until we find one
                if (sharedRelation.ParentId != ActivityId)
                    while (sharedRelation != null && sharedRelation.ParentId != ActivityId)
                        sharedRelation =
                        sharedRelation.GetNextPeerRelation(SharedTo);

                nextUnsplicedPeer = sharedRelation;
                // sharedRelation might be null, because we aren't actually a child on our peer
                // thread, this normally happens when a sharedTo thread doesn't yet have data
                // from a create-a-child operation
                while (sharedRelation != null)
                {
                    // scan the line until the next peer is one of our children
                    while (sharedRelation != null)
                    {
                        if (!sharedRelation.IsNextPeerIdNull() &&
                            sharedRelation.GetNextPeerRelation(SharedTo).ParentId == this.ActivityId)
                        {
                            nextUnsplicedPeer = sharedRelation;
                            break;
                        }

                        nextUnsplicedPeer = sharedRelation;
                        sharedRelation = sharedRelation.GetNextPeerRelation(SharedTo);
                    }

                    if (sharedRelation == null)
                    {
                        nextUnsplicedPeer.SetNextPeerIdNull();
                        break;
                    }

                    sharedRelation = sharedRelation.GetNextPeerRelation(SharedTo);
                    nextUnsplicedPeer.SetNextPeerIdNull();

                    // pull the children out of the line until we reach
                    // a relation without a parent
                    while (sharedRelation != null)
                    {
                        sharedOuterParent = sharedRelation;
                        if (sharedRelation.IsParentIdNull())
                        {
                            lastSplicedInChild = sharedRelation;
                            break;
                        }

                        sharedRelation = sharedRelation.GetNextPeerRelation(SharedTo);
                        sharedOuterParent.SetNextPeerIdNull();
                    }

                    // hook the peer before the children to the relation after them
                    if (lastSplicedInChild != null)
                        outerParentId = lastSplicedInChild.ActivityId;

                    nextUnsplicedPeer.SetNextPeerId(outerParentId);

                    lastSplicedInChild = null;
                    outerParentId = NULLID;
                }

                // now that we're done adding the missing children, we need to
                // set up our new share consistently with everyones canonical tree

                // get our firstChildId, which will be the smallest of the spliced in
                // relations that has a null nextpeer, and hook it up with outsiders

                canonicalFirstChild = GetCanonicalRelation().GetFirstChildRelation(NULLID);
                Controller.InheritedActivitiesRelation lastSharedChildRelation = null;

                while (canonicalFirstChild != null)
                {
                    if (canonicalFirstChild.GetSharedRelation(oldSharedTo) != null)
                    {
                        lastSharedChildRelation = canonicalFirstChild.GetSharedRelation(oldSharedTo);
                        canonicalFirstChild = canonicalFirstChild.GetNextPeerRelation(NULLID);
                        break;
                    }

                    canonicalFirstChild = canonicalFirstChild.GetNextPeerRelation(NULLID);
                }

                while (canonicalFirstChild != null)
                {
                    if (canonicalFirstChild.GetSharedRelation(oldSharedTo) != null)
                    {
                        lastSharedChildRelation.SetNextPeerId(canonicalFirstChild.ActivityId, true);
                        lastSharedChildRelation = canonicalFirstChild.GetSharedRelation(oldSharedTo);
                    }

                    canonicalFirstChild = canonicalFirstChild.GetNextPeerRelation(NULLID);
                }

                if (lastSharedChildRelation != null)
                {
                    // setting this explicitly next peer id is null probably redundant, but it looks
                    // odd having it not be set at all, always wrap up a lead so it has a next peer
                    lastSharedChildRelation.SetNextPeerId(NULLID);
                }

            }
            internal InheritedActivitiesRelation GetLastChild(int sharedTo)
            {
                if (this.IsFirstChildIdNull())
                    return null;

                Controller.InheritedActivitiesRelation lastChild = GetFirstChildRelation(sharedTo);

                while (!lastChild.IsNextPeerIdNull())
                    lastChild = lastChild.GetNextPeerRelation(sharedTo);

                return lastChild;

            }


            internal void Splice107RelationIntoTheirTree()
            {
                if (!this.IsParentIdNull())
                {
                    Controller.InheritedActivitiesRelation parent = GetParentRelation(SharedTo);
                    if (parent == null)
                        throw new Exception("Error, has a parent but no parent relation object");

                    if (parent.IsFirstChildIdNull())
                        parent.SetFirstChildId(this.ActivityId);
                    else
                        parent.GetLastChild(Controller.NULLID).SetNextPeerId(this.ActivityId);

                }
                else
                {
                    Controller.InheritedActivitiesRelation lastRoot =
                        App.Controller.ActivitiesRelations.
                        FindByParentIdNextPeerIdSharedTo(
                            Controller.NULLID, Controller.NULLID, Controller.NULLID);

                    if (lastRoot == this)
                    {
                        // our parent relation wasn't created
                        throw new Exception("Error, found last root object that is this relation, cannot splice" );
                    }

                    lastRoot.SetNextPeerId(this.ActivityId);
                }
            }

            internal string TreeString()
            {
                string tree = Id+": ";

                if (ParentActivity != null)
                    tree += "(P)" + ParentActivity.Name + "->(A)";
                else
                    tree += "(P)null->(A)";

                tree += Activity.Name;


                tree += "->(NP)";
                if (NextPeer != null)
                    tree += NextPeer.Name;
                else
                    tree += "null";

                tree += "->(FC)";
                if (FirstChild != null)
                    tree += FirstChild.Name;
                else
                    tree += "null";

                if (SyncState == SyncStates.NeedsSync)
                    tree += " (Needs Sync)";

                return tree;
            }

            internal static string TreeString( string name)
            {
                return TreeString( name, App.Identity.Id, NULLID);
            }

            internal static string TreeString( string name, int owner)
            {
                return TreeString( name, owner, NULLID);
            }

            internal static string TreeString( string name, int owner, int sharedTo )
            {
                Controller.InheritedActivity[] activities = null;
                
                // ensure that the activity exists
                activities = App.Controller.Activities.Select( 
                    "Name = '" + Util.EscapeStringForDS(name) + "' and owner = " + owner ) as 
                        Controller.InheritedActivity[];

                if ( activities != null &&
                     activities.Length > 0 )
                {
                    Controller.InheritedActivitiesRelation[] relations = null;

                    if ( sharedTo != NULLID )
                    {
                        relations = App.Controller.ActivitiesRelations.Select(
                            "activityId = " + activities[0].Id +
                            " and sharedTo = " + sharedTo ) as 
                                Solnotec.Controller.InheritedActivitiesRelation[];

                    }
                    else
                    {
                        relations = App.Controller.ActivitiesRelations.Select(
                            "activityId = " + activities[0].Id  +
                            " and sharedTo is null" ) as 
                                Solnotec.Controller.InheritedActivitiesRelation[];
                    }

                    if ( relations.Length != 0 )
                        return relations[0].TreeString();

                    return "Relation not found";
                }

                return "Activity not found";
            }

            internal static string debugPrintRelations()
            {
                string returnString = "";

                foreach ( DataColumn dc in App.Controller.ActivitiesRelations.Columns )
                    returnString += dc.ColumnName + "\t";

                returnString += "\r\n";

                foreach ( Controller.InheritedActivitiesRelation iaRel in App.Controller.ActivitiesRelations )
                {
                    foreach ( DataColumn dc in App.Controller.ActivitiesRelations.Columns )
                        returnString += iaRel[dc].ToString() + "\t";

                    returnString += "\r\n";
                }
                
                return returnString;
            }

            // shares
            /// <summary>
            /// This method creates a new sync for an activity, and gives us a chance to erase 
            /// the activityRelation if we're running on the contact's terminal creating the prehistoric
            /// message
            /// </summary>
            internal void CreateSyncForDeletedRelation()
            {
                Controller.InheritedSync sync;
                sync = App.Controller.Syncs.NewSync();

                sync.ObjectId = this.ActivityId;
                sync.ContactId = this.SharedTo;
                sync.ActionType = (int)Controller.SyncObjectTypes.Activities;
                App.Controller.Syncs.AddSync(sync);

                App.Controller.Comms.SetSync(sync.Id, SyncStates.NeedsSync, SyncReasons.Deleted);


                return;
            }

            // call in context of an existing share
            internal void AddShareSoFixTreeForContact(int contactId )
            {
            if ( Activity.GetActivitiesRelation( contactId ) == null &&
                         Owner == App.Identity.Id )
            {
                Controller.InheritedActivitiesRelation newArel;
                newArel = CreateRelationForContact(contactId);
                newArel.SpliceNewShareUnderParent();
                newArel.SpliceSharedChildRelationsUnderNewShare();
            }

            }


            internal Int32 GetDepth()
            {
                Int32 closure = -1;
                InheritedActivitiesRelation nextP =this;

                while (nextP != null)
                {
                    nextP = nextP.GetParentRelation(this.SharedTo);
                    closure++;
                }

                return closure;
            }

            /// <summary>
            /// Compares this InheritedActivitiesRelation to another by their
            /// canonical order on activities.
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public int CompareTo( object obj)
            {
                Controller.InheritedActivitiesRelation inheritedActivityRelation;

                inheritedActivityRelation = obj as Controller.InheritedActivitiesRelation;

                if (!Util.IsRowThere(this))
                    return 1;

                Controller.InheritedActivity activity1 = this.Activity;

                if (!Util.IsRowThere(activity1))
                    return 1;

                if (!Util.IsRowThere(inheritedActivityRelation))
                    return -1;


                Controller.InheritedActivity activity2 = inheritedActivityRelation.Activity;

                if (!Util.IsRowThere(activity2))
                    return -1;


                return activity1.OutlineOrder.CompareTo(activity2.OutlineOrder);
            }

        } // end class InheritedActivitiesRelations

        public class HierarchyLoopException : Exception
        {
            InheritedActivity currentChild;
            InheritedActivity attemptedParent;
            public HierarchyLoopException(string message, InheritedActivity currentChild,
                    InheritedActivity attemptedParent )
                : base (message)
            {
                this.currentChild = currentChild;
                this.attemptedParent = attemptedParent;
            }
        }
        public class TangledHierarchyException : Exception
        {
            InheritedActivity currentChild;
            InheritedActivity attemptedParent;
            InheritedActivity attemptedPreviousPeer;
            public TangledHierarchyException(string message, InheritedActivity currentChild,
                    InheritedActivity attemptedParent, InheritedActivity attemptedPreviousPeer)
                : base (message)
            {
                this.currentChild = currentChild;
                this.attemptedParent = attemptedParent;
                this.attemptedPreviousPeer = attemptedPreviousPeer;
            }
        }

        /// <summary>
        /// Encapuslates ActivitiesShare with some convenience methods
        /// and events to call to manage SharesNotifications
        /// </summary>
    #region InheritedActivitiesShares
        public partial class InheritedActivitiesSharesDataTable : SchemaTDS.ActivitiesSharesDataTable
        {
            private bool hasChanges = false;

            private bool acceptanceChangingFromReceived = false;

            internal bool HasChanges
            {
                get 
                {
                    return hasChanges;
                }
                set
                {
                    hasChanges = value;
                    if ( hasChanges )
                    {
                        App.Controller.HasChanges = true;
                    }
                }
            }
            internal InheritedActivitiesSharesDataTable()
            {
            }

            internal InheritedActivitiesSharesDataTable(System.Data.DataTable table) 
                : base(table)
            {
            }


            protected override System.Data.DataRow 
                NewRowFromBuilder(System.Data.DataRowBuilder builder)
            {
                return new InheritedActivitiesShare(builder);
            }

            protected override System.Type GetRowType()
            {
                return typeof(InheritedActivitiesShare);
            }

            public InheritedActivitiesShare this[int index]
            {
                get { return (InheritedActivitiesShare) base.Rows[index]; }
            }

            /// <summary>
            /// Everywhere else in our code _userProfile.ActivitiesShares
            /// is refered to, it is not accessnig the Controller.ActivitiesSharesTable
            /// type, necesitating this weirdness
            /// (Because in the dataset, the table names have to be plural)
            /// </summary>
            /// <returns></returns>
            public InheritedActivitiesShare NewActivitiesShare()
            {
                return (InheritedActivitiesShare) base.NewRow();
            }


            private ShareAcceptedRejectedEventHandler ShareAcceptedRejectedEventHandleList;

            public event ShareAcceptedRejectedEventHandler ShareAcceptedRejected
            {
                add { ShareAcceptedRejectedEventHandleList += value ; }
                remove { ShareAcceptedRejectedEventHandleList -= value ; }
            }



            public event DataRowChangeEventHandler ActivitiesShareAdded;

            /// <summary>
            /// This AddActivitiesShare is here so we can FK to the share,
            /// it ensures that the user's publicId is looked up and
            /// added into the comms database
            /// </summary>
            /// <param name="row"></param>
            /// <param name="publicId"></param>
            public void AddActivitiesShare(SchemaTDS.ActivitiesShare row,
                string publicId)
            {
                App.Controller.Comms.EnsurePublicId(publicId, row.Id);
                this.AddActivitiesShare(row);
            }

            public override void AddActivitiesShare(SchemaTDS.ActivitiesShare row)
            {

                if (App.Controller.Comms.GetPublicId(row.Id) == "")
                    throw new Exception("Adding a share without an existing publicId");


                base.AddActivitiesShare(row);
                this.HasChanges = true;

                App.Controller.PersistRowAsNeeded(DataRowAction.Add, row);


                if (ActivitiesShareAdded != null)
                {
                    ActivitiesShareAdded(this, 
                        new DataRowChangeEventArgs(row, DataRowAction.Add));
                }

                if ( row.Sharer == App.Identity.Id &&
                     row.ContactId != App.Identity.Id )
                {
                    // only recurse sharing if we're actiually the sharer, 
                    // and the other contact is either myself or something
                    // else (like Activities or Trash)
                    Controller.InheritedActivity activity = App.Controller.Activities.FindByActivityBaseIdOwner(
                        row.ActivityBaseId, App.Identity.Id);

                    if (activity == null)
                        return;
                    Controller.InheritedActivitiesRelation relation = activity.GetActivitiesRelation();
                    if (relation != null)
                    {
                        relation.AddShareSoFixTreeForContact(row.ContactId);
                    }

                }
            }

            public InheritedActivitiesShare 
                GetShare(int contactId, int activityBaseId, Controller.Roles role)
            {
                System.Data.DataRow[] share = 
                    base.Select("contactId = " + contactId +
                    " and activityBaseid = " + activityBaseId +
                    " and roletype = " + (int)role );

                if ( share.Length > 0 )
                    return ( share[0] as InheritedActivitiesShare );
                else
                    return null;
            }

            public InheritedActivitiesShare[] GetSharesByBaseContact(int activityBaseId,int contactId)
            {
                string filter = String.Format("ActivityBaseId = {0} AND ContactId = {1}", activityBaseId,contactId);
                return base.Select(filter) as InheritedActivitiesShare[];
            }

            public InheritedActivitiesShare[] GetSharesByBase(int activityBaseId)
            {
                string filter = String.Format("ActivityBaseId = {0}", activityBaseId);
                return base.Select(filter) as InheritedActivitiesShare[];
            }

        } // End of Activities Share DataTable class definition
    #endregion InheritedActivitiesShares
    }
} // end namespace Solnotec
