/*
 * Drives the planning-application viewer's parent/child links, its information button, the
 * application-picker popup and the application's associated sites. The relationship handlers share
 * one relationship component, fetched from CompList by m_Relationship. The add and update handlers
 * blank or load it, store the "IsAddNotUpdate" flag and open an editor page. OnParentChildSave
 * then reads that flag, validates new links through ValidateNewRelationShip, and writes through
 * AddRelationship or UpdateRelationship. Deletes take the grid's single deleted key and either
 * open a confirmation page or delete at once; m_STATE_LINKDELETECLOSEVIEWFLAG tells the delete
 * methods whether to close a dialog or refresh the grids in place. The popup methods keep the
 * previous session popup source in state so PopupClosed can restore it before sending the picked
 * key to the calling control.
 */
using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CDR;
using Welririx.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Controls.Biz;
using Welririx.UI.Web.Events;
namespace Welririx.CDR.Planning
{
    public partial class PlanApplicationViewerApplet : Welririx.CDR.ApplicationViewerBaseApplet
    {
        /// <summary>
        /// Sets the enabled state of btnInformation. Without view access the button is always
        /// disabled. Otherwise it is enabled only when the application type has a non-blank
        /// StandardOperatingProcedure.
        /// </summary>
        private Result SetSOPButton()
        {
            Result myResult = Result.Success;
            // If user does not have view assiciation permission, do not proceed.
            if (HasViewAccess == false)
            {
                // Returns straight away with the command result, so the application is never
                // looked up for a user without access.
                return base.Page.AddCommand(new CmdSetInternalButtonDisabled("btnInformation", true));
            }
            IPlanningApplication pa = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (pa != null)
            {
                // Disable the SOP(information) button if there is no SOP doc
                bool blDisable = true;
                String applicationTypeSop = pa.ApplicationType.StandardOperatingProcedure;
                // Trim makes a whitespace-only value count as empty, so "   " keeps the button
                // disabled.
                if (applicationTypeSop != null && applicationTypeSop.Trim() != "")
                    blDisable = false;
                myResult += base.Page.AddCommand(new CmdSetInternalButtonDisabled("btnInformation", blDisable));
            }
            else
            {
                // When the application is missing from CompList, no button command is sent; the
                // button keeps whatever state it already had and only a warning result comes back.
                myResult = new Result(this, 1, ResultSeverity.Warning, "Planning Application is null in InitialLoad.");
            }
            return myResult;
        }
        // Relationship Methods
        ////////////////////////////////////
        // Method: ValidateNewRelationShip
        // Adding a relationship to an application
        // Application can only be added if it does not have an expired date if
        // and is an actual application that exists
        public String ValidateNewRelationShip(IPlanningApplication app, String addedNumber, IParentChildRelationship Relation)
        {
            // The method returns either an error message for the editor or the literal "PASSES",
            // and OnParentChildSave tests for that exact literal. Each failing check tries the
            // named local string first and uses the English text when the combined result reports
            // no data found.
            String test = "";
            IPlanningApplication pApp = (IPlanningApplication)NewComponent("Welririx.CDR.Planning.PlanningApplication");
            pApp.ApplicationNumber = addedNumber;
            // Loads the candidate by its number into a fresh component. A NoDataFound load means
            // no application has that number.
            Result myResult = pApp.Load();
            // The Parent Number does not exist //
            if (myResult.IsNoDataFound)
            {
                myResult += LoadLocalString(ref test, "NoAppExists");
                if (myResult.IsNoDataFound)
                {
                    test = "No application exists with this number.";
                }
                return test;
            }

            // Check to see if Application is related to itself //
            if (app.ApplicationNumber.ToUpper() == addedNumber.ToUpper())
            {
                myResult += LoadLocalString(ref test, "SelfRelation");
                if (myResult.IsNoDataFound)
                {
                    test = "Cannot make an application a parent or a child of itself.";
                }
                return test;
            }

            // The Parent is expired
            DateTime dt = System.DateTime.Now;
            // This parses to the DateTime minimum date, which the code treats as no expiry date
            // set. Only the Date parts are compared and the test is >=, so an application expiring
            // today already counts as expired.
            DateTime dt2 = System.DateTime.Parse("01/01/0001");
            if (pApp.ExpireDateTime.Date != dt2.Date)
            {
                if (dt.Date >= pApp.ExpireDateTime.Date)
                {
                    myResult += LoadLocalString(ref test, "Expired");
                    if (myResult.IsNoDataFound)
                    {
                        test = "Expired application";
                    }
                    return test;
                }
            }

            // Both the child list and the parent list are searched whichever side is being added,
            // so a number that is already a child is rejected even when it is being added as a
            // parent. A match whose key equals Relation's key is the record being edited, so it is
            // not reported as a duplicate.
            foreach (IParentChildRelationship x in app.ChildRelationships)
            {
                if ((x.ChildApplication.ApplicationNumber.ToUpper() == addedNumber.ToUpper() && ((IParentChildRelationshipBase)Relation).ParentChildRelationshipKey != ((IParentChildRelationshipBase)x).ParentChildRelationshipKey))
                {
                    myResult += LoadLocalString(ref test, "AlreadyChild");
                    if (myResult.IsNoDataFound)
                    {
                        test = "Application is already a child.";
                    }
                    return test;
                }
            }

            foreach (IParentChildRelationship y in app.ParentRelationships)
            {
                if ((y.ParentApplication.ApplicationNumber.ToUpper() == addedNumber.ToUpper()) && (((IParentChildRelationshipBase)Relation).ParentChildRelationshipKey != ((IParentChildRelationshipBase)y).ParentChildRelationshipKey))
                {
                    myResult += LoadLocalString(ref test, "AlreadyParent");
                    if (myResult.IsNoDataFound)
                    {
                        test = "Application is already a parent.";
                    }
                    return test;
                }
            }
            // Sentinel value that callers compare against to mean every check passed.
            return ("PASSES");
        }

        //Open the dialog box to add a parent
        public Result OnParentAdd()
        {
            // Clears the shared relationship so the parent editor opens blank. Setting
            // "IsAddNotUpdate" to true makes the later save validate the link and add it.
            Result myResult = Result.Success;
            IParentChildRelationship rel = (IParentChildRelationship)CompList.GetByID(m_Relationship);
            rel.Clear();
            SaveStateValue("IsAddNotUpdate", true);

            // Opens the parent editor as a 575 by 366 modal window; its save and close actions
            // come back through OnParentChildSave and OnRelationClose.
            myResult = OpenModalWindow(PagePath + "/PlanApplViewerRelationShipEditorParent.aspx", 575, 366, "Parent Relationship");

            return myResult;
        }

        //Open the dialog box to update a parent
        public Result OnParentUpdate(params object[] obj)
        {
            Result myResult = Result.Success;
            IParentChildRelationship rel = (IParentChildRelationship)CompList.GetByID(m_Relationship);
            rel.Clear();
            // obj[0] must be a boxed int relationship key, or the cast throws. Load then fills the
            // shared component from that key.
            rel.ParentChildRelationshipKey = (int)obj[0];
            rel.Load();

            // False sends the save down the update path, which skips ValidateNewRelationShip.
            SaveStateValue("IsAddNotUpdate", false);

            myResult = OpenModalWindow(PagePath + "/PlanApplViewerRelationShipEditorParent.aspx", 575, 366, "Parent Relationship");
            return myResult;
        }

        //Delete the parent plan link
        public Result OnParentDelete()
        {
            // Loads the relationship picked for deletion in the parents grid and decides whether
            // the user must confirm first.
            Result myResult = Result.Success;
            IParentChildRelationship parentRel = (IParentChildRelationship)CompList.GetByID(m_Relationship);
            if (parentRel != null)
            {
                parentRel.Clear();

                //get the parent relationship key for the selected row in parents grid
                GridState parentsGridState = (GridState)GetControlValueContaining("grParents");
                // The key is taken only when exactly one row is marked deleted. With zero or
                // several rows, the key stays whatever Clear left.
                if (parentsGridState != null && parentsGridState.DeletedKeys.Count == 1)
                {
                    parentRel.ParentChildRelationshipKey = (int)parentsGridState.DeletedKeys[0];
                    myResult += parentRel.LoadByKey();
                }
                // Only a successful load with a key above 1 goes on to deletion; anything else
                // returns without deleting.
                if (myResult.IsSuccess && parentRel.ParentChildRelationshipKey > 1)
                {
                    SaveStateValue(m_STATE_LINKDELETETYPE, PlanApplicationViewerApplet.AssocApplicationTypes.Parent);
                    // When the link carries inherited planning conditions, a confirmation page
                    // opens and the flag is set to true so the delete method closes that dialog
                    // afterwards.
                    if (parentRel.GetInheritedPlanningConditionCount() > 0)
                    {
                        String parentDialogTitleMessage = "";
                        LoadLocalString(ref parentDialogTitleMessage, ParentLinkDeleteConfirmMessageID);
                        SaveStateValue(m_STATE_LINKDELETECLOSEVIEWFLAG, true);
                        myResult += OpenModalWindow(PagePath + "/PlanningLinkDeleteConfirm.aspx", 430, 216, parentDialogTitleMessage);
                    }
                    else
                    {
                        // With no inherited conditions, the link is deleted at once and the flag
                        // is false, so the grids are refreshed in place rather than through a
                        // dialog close.
                        SaveStateValue(m_STATE_LINKDELETECLOSEVIEWFLAG, false);
                        myResult = myResult + DeleteParentPlanLink();
                    }
                }

            }
            return myResult;
        }

        /// <summary>
        /// Deletes the shared relationship that OnParentDelete loaded. How the grids are refreshed
        /// depends on m_STATE_LINKDELETECLOSEVIEWFLAG. Any exception is shown in an error box, and
        /// the result as it stood is returned.
        /// </summary>
        public Result DeleteParentPlanLink()
        {
            Result myResult = Result.Success;
            try
            {
                IParentChildRelationship parentRel = (IParentChildRelationship)CompList.GetByID(m_Relationship);
                if (parentRel != null)
                {
                    // When the component is missing, myResult stays Success, so the refresh steps
                    // below still run.
                    myResult = parentRel.DeleteParentChildRelationship();
                }
                if (myResult.IsSuccess)
                {
                    // True means the call came from the confirmation dialog. That dialog is closed
                    // with RefreshParentChildGrids as its callback, so the grids reload after it
                    // closes.
                    if ((Boolean)GetStateValue(m_STATE_LINKDELETECLOSEVIEWFLAG) == true)
                    {
                        myResult = myResult + CloseModalView("RefreshParentChildGrids");
                    }
                    else
                    {
                        RefreshParentChildGrids();
                    }
                    // The flag is cleared only after a successful delete, so a failed delete
                    // leaves it set.
                    ClearStateValue(m_STATE_LINKDELETECLOSEVIEWFLAG);
                }
            }
            catch (Exception e)
            {
                OpenErrorBox(e);
            }
            return myResult;
        }

        //Open the dialog box to add a child
        public Result OnChildAdd()
        {
            // Same as OnParentAdd, but for the child editor page.
            Result myResult = Result.Success;
            IParentChildRelationship rel = (IParentChildRelationship)CompList.GetByID(m_Relationship);
            rel.Clear();
            SaveStateValue("IsAddNotUpdate", true);

            myResult = OpenModalWindow(PagePath + "/PlanApplViewerRelationShipEditorChild.aspx", 575, 366, "Child Relationship");
            return myResult;
        }

        //Open the dialog box to update a child
        public Result OnChildUpdate(params object[] obj)
        {
            // Same as OnParentUpdate, but obj[0] is the child relationship key and the child
            // editor page opens.
            Result myResult = Result.Success;
            IParentChildRelationship rel = (IParentChildRelationship)CompList.GetByID(m_Relationship);
            rel.Clear();
            rel.ParentChildRelationshipKey = (int)obj[0];
            rel.Load();

            SaveStateValue("IsAddNotUpdate", false);

            myResult = OpenModalWindow(PagePath + "/PlanApplViewerRelationShipEditorChild.aspx", 575, 366, "Child Relationship");
            return myResult;
        }

        //Delete the child plan link
        public Result OnChildDelete()
        {
            // Mirrors OnParentDelete for the children grid, recording the Child link type for the
            // confirmation step.
            Result myResult = Result.Success;
            IParentChildRelationship childRel = (IParentChildRelationship)CompList.GetByID(m_Relationship);
            if (childRel != null)
            {
                childRel.Clear();

                //get the child relationship key for the selected row in children grid
                GridState childrenGridState = (GridState)GetControlValueContaining("grChildren");
                // Takes a key only when exactly one child row is marked deleted, as in the parent
                // case.
                if (childrenGridState != null && childrenGridState.DeletedKeys.Count == 1)
                {
                    childRel.ParentChildRelationshipKey = (int)childrenGridState.DeletedKeys[0];
                    myResult += childRel.LoadByKey();
                }
                // Only a successful load with a key above 1 leads to the confirm-or-delete branch.
                if (myResult.IsSuccess && childRel.ParentChildRelationshipKey > 1)
                {
                    SaveStateValue(m_STATE_LINKDELETETYPE, PlanApplicationViewerApplet.AssocApplicationTypes.Child);
                    if (childRel.GetInheritedPlanningConditionCount() > 0)
                    {
                        String ChilddialogTitleMessage = "";
                        LoadLocalString(ref ChilddialogTitleMessage, ChildLinkDeleteConfirmMessageID);
                        SaveStateValue(m_STATE_LINKDELETECLOSEVIEWFLAG, true);
                        myResult += OpenModalWindow(PagePath + "/PlanningLinkDeleteConfirm.aspx", 430, 216, ChilddialogTitleMessage);
                    }
                    else
                    {
                        SaveStateValue(m_STATE_LINKDELETECLOSEVIEWFLAG, false);
                        myResult += DeleteChildPlanLink();
                    }
                }

            }
            return myResult;
        }

        /// <summary>
        /// Child counterpart of DeleteParentPlanLink, with the same flag handling and error box.
        /// </summary>
        public Result DeleteChildPlanLink()
        {
            Result myResult = Result.Success;
            try
            {
                IParentChildRelationship childRel = (IParentChildRelationship)CompList.GetByID(m_Relationship);
                if (childRel != null)
                {
                    myResult = childRel.DeleteParentChildRelationship();
                }
                if (myResult.IsSuccess)
                {
                    if ((Boolean)GetStateValue(m_STATE_LINKDELETECLOSEVIEWFLAG) == true)
                    {
                        myResult = myResult + CloseModalView("RefreshParentChildGrids");
                    }
                    else
                    {
                        RefreshParentChildGrids();
                    }
                    ClearStateValue(m_STATE_LINKDELETECLOSEVIEWFLAG);
                }

            }
            catch (Exception e)
            {
                OpenErrorBox(e);
            }
            return myResult;
        }


        //Save a Parent or a Child
        public Result OnParentChildSave(params object[] obj)
        {
            // Save handler for both editor pages. obj[0] must be exactly "Parent" or "Child";
            // Equals is case-sensitive.
            Result myResult = Result.Success;
            IParentChildRelationship rel = (IParentChildRelationship)CompList.GetByID(m_Relationship);
            IPlanningApplication currentApp = (IPlanningApplication)CompList.GetByID(m_APPL);

            // Unboxes the flag set by the add or update handler, so that flag must be in state
            // before a save.
            Boolean lv_IsAddNotUpdate = (Boolean)GetStateValue("IsAddNotUpdate");

            String parentOrchild = (String)obj[0];

            // On an add with any side other than "Parent" or "Child", valide stays "", so the save
            // fails with an empty validation message.
            String valide = "";
            if (lv_IsAddNotUpdate)
            {
                if (parentOrchild.Equals("Parent"))
                {
                    // Validates the number held in the relationship's parent application, which
                    // comes from the editor's input.
                    valide = ValidateNewRelationShip(currentApp, rel.ParentApplication.ApplicationNumber, rel);
                }
                if (parentOrchild.Equals("Child"))
                {
                    valide = ValidateNewRelationShip(currentApp, rel.ChildApplication.ApplicationNumber, rel);
                }
            }
            else
            {
                // Updates are not validated, so editing an existing link never triggers the
                // duplicate or expiry checks.
                valide = "PASSES";
            }

            if (valide.Equals("PASSES"))
            {
                if (lv_IsAddNotUpdate)
                {
                    myResult = AddRelationship(currentApp, rel, parentOrchild);
                }
                else
                {
                    myResult = UpdateRelationship(currentApp, rel, parentOrchild);
                }

                if (myResult.IsSuccess)
                {
                    // The flag is cleared before the dialog closes; the close asks for
                    // RefreshParentChildGrids so both grids show the change.
                    ClearStateValue("IsAddNotUpdate");
                    myResult = CloseModalView("RefreshParentChildGrids");
                }
            }
            else
            {
                // The message is attached to the ebAppNo field and NoDataFound is returned without
                // closing the dialog, so the user can correct the number.
                SetValidationMessage(GetDecoratedName("ebAppNo"), valide);
                myResult = Result.NoDataFound;
            }

            return myResult;
        }

        /// <summary>
        /// Adds the link with the current application on the opposite side to parentOrchild. It
        /// then reloads the matching relationship collection so the application's lists include the
        /// new row.
        /// </summary>
        public Result AddRelationship(IPlanningApplication app, IParentChildRelationship relation, String parentOrchild)
        {
            Result myResult = Result.Success;
            if (parentOrchild.Equals("Parent"))
            {
                // When adding a parent, the current application is the child. Its key goes on the
                // child side before the add.
                relation.ChildApplication.PlanningApplicationKey = app.PlanningApplicationKey;
                myResult = relation.AddParentChildRelationship();
                if (myResult.IsSuccess)
                {
                    SaveStateValue("IsAddNotUpdate", false);
                    // Reloads the parent list by filtering on this application as the child.
                    app.ParentRelationships.Clear();
                    app.ParentRelationships.ChildApplication = app.PlanningApplicationKey;
                    app.ParentRelationships.LoadByID();
                }
            }


            // The branches are tested independently; a side other than "Parent" or "Child" adds
            // nothing and returns Success.
            if (parentOrchild.Equals("Child"))
            {
                relation.ParentApplication.PlanningApplicationKey = app.PlanningApplicationKey;
                myResult = relation.AddParentChildRelationship();
                if (myResult.IsSuccess)
                {
                    SaveStateValue("IsAddNotUpdate", false);
                    app.ChildRelationships.Clear();
                    app.ChildRelationships.ParentApplication = app.PlanningApplicationKey;
                    app.ChildRelationships.LoadByID();
                }
            }
            return myResult;
        }

        /// <summary>
        /// Saves the edited link and reloads the collection for the side being edited. Any other
        /// side value writes nothing and returns Success, so OnParentChildSave still closes the
        /// dialog.
        /// </summary>
        public Result UpdateRelationship(IPlanningApplication app, IParentChildRelationship relation, String parentOrchild)
        {
            Result myResult = Result.Success;
            if (parentOrchild.Equals("Parent"))
            {
                myResult = relation.UpdateParentChildRelationship();
                if (myResult.IsSuccess)
                {
                    app.ParentRelationships.Clear();
                    app.ParentRelationships.ChildApplication = app.PlanningApplicationKey;
                    app.ParentRelationships.LoadByID();
                }
            }
            if (myResult.IsSuccess && parentOrchild.Equals("Child"))
            {
                myResult = relation.UpdateParentChildRelationship();
                if (myResult.IsSuccess)
                {
                    app.ChildRelationships.Clear();
                    app.ChildRelationships.ParentApplication = app.PlanningApplicationKey;
                    app.ChildRelationships.LoadByID();
                }
            }
            return myResult;
        }

        //Cancel or Save
        public Result OnRelationClose()
        {
            // Cancel path. It clears the add/update flag and closes with the same refresh callback
            // as a save, so the grids reload even when nothing changed.
            Result myResult = Result.Success;
            ClearStateValue("IsAddNotUpdate");
            myResult = CloseModalView("RefreshParentChildGrids");
            return myResult;
        }

        //Refresh the parent and child grids
        public Result RefreshParentChildGrids()
        {
            // Refreshes whichever relationship grids are present and reloads the
            // planning-conditions grid with "Update". The header text is reset only when that
            // reload succeeds.
            Result myResult = Result.Success;
            GridState childrenGridState = (GridState)GetControlValueContaining("grChildren");
            GridState parentsGridState = (GridState)GetControlValueContaining("grParents");
            if (childrenGridState != null)
            {
                childrenGridState.Refresh(true);
            }
            if (parentsGridState != null)
            {
                parentsGridState.Refresh(true);
            }
            myResult = myResult + ReloadPlanCondGrid("Update");
            if (myResult.IsSuccess)
            {
                myResult += SetHeaderAreaText();
            }
            return myResult;
        }

        public Result SetParentChildGridTitles()
        {
            Result result = Result.Success;
            // Builds the titles from the application type's description; for a description
            // "Rezoning" the parent title reads "This Rezoning application has the following
            // applications as parents:". The titles are sent as client script commands, and the
            // method always returns Success.
            IPlanningApplication applicationInfo = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (applicationInfo != null)
            {
                String decoratedProcessorName = applicationInfo.ApplicationType.Description;
                String gridParentTitle = "This " + decoratedProcessorName + " application has the following applications as parents:";
                String gridChildTitle = "This " + decoratedProcessorName + " application has the following applications as children:";

                String parentGridID = GetDecoratedName("grParents");
                String childGridID = GetDecoratedName("grChildren");
                if (childGridID != null && parentGridID != null)
                {
                    // Each find-control script binds the grid to the script variable named here,
                    // which the setTitle call that follows relies on.
                    String parentGridFindControl = ControlUtils.GetFindControlScript("parentGrid", parentGridID);
                    String childGridFindControl = ControlUtils.GetFindControlScript("childGrid", childGridID);

                    String parentGridScript = "parentGrid.setTitle(\"" + gridParentTitle + "\");";
                    String childGridScript = "childGrid.setTitle(\"" + gridChildTitle + "\");";

                    base.Page.AddCommand(new CmdRenderScript(parentGridFindControl + parentGridScript));
                    base.Page.AddCommand(new CmdRenderScript(childGridFindControl + childGridScript));
                }
            }
            return result;
        }

        //Shows modal for selecting an application
        public Result PlanApplicationsPopup()
        {
            // Opens the application picker. The one-element args [true] leaves expired
            // applications in the list.
            Result myResult = Result.Success;
            object[] args = new object[1]; //open popup with Expired rows included
            args[0] = true;
            // The current session popup source is saved before this applet's SourceID replaces it.
            // PopupClosed puts the saved value back so an outer popup caller can still be
            // answered.
            SaveStateValue("PrevSource", VContext.Session[SessionPopupSource]);
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            myResult = CallChildApplet("Welririx.CDR.Planning.PlanApplicationsPopupApplet", new EventDelegate(PopupClosed), args);
            return myResult;
        }

        public Result PlanApplicationsPopupWithoutExpired()
        {
            Result myResult = Result.Success;
            // Two arguments, [true, false], ask the picker to filter out expired applications; the
            // first marks that a second argument follows.
            object[] args = new object[2]; //open popup with Expired rows filtered
            args[0] = true; //indicates we are passing a second argument
            args[1] = false; //filter Expired rows
            SaveStateValue("PrevSource", VContext.Session[SessionPopupSource]);//used for calling back individual applets
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            myResult = CallChildApplet("Welririx.CDR.Planning.PlanApplicationsPopupApplet", new EventDelegate(PopupClosed), args);
            return myResult;
        }

        /// <summary>
        /// Callback for both picker variants. It acts only when info[0] is a GridState; any other
        /// input returns Success without changing the session.
        /// </summary>
        public Result PopupClosed(params object[] info)
        {
            if (info != null && info.Length > 0)
            {
                if (info[0] is GridState)
                {
                    // Reads the control to fill before removing the session entry. A saved
                    // previous source that is not blank is then written back, and PrevSource is
                    // reset to "".
                    String SetControlSource = (String)VContext.Session[SessionPopupSource];
                    VContext.Session.Remove(SessionPopupSource);
                    String PrevSessionPopupSource;
                    if (GetStateValue("PrevSource") != null)
                    {
                        PrevSessionPopupSource = GetStateValue("PrevSource").ToString();
                        if (PrevSessionPopupSource.Trim().Length > 0)
                            VContext.Session[SessionPopupSource] = PrevSessionPopupSource;//this is used for calling back individual window
                        SaveStateValue("PrevSource", ""); //clears the state value
                    }
                    GridState popupgs = info[0] as GridState;
                    if (popupgs != null)
                    {
                        // Writes the picked row's key as a string into the control recorded when
                        // the popup opened, and returns that call's result.
                        return SetControlValue(SetControlSource, Converter.CastToString(popupgs.SelectedKey));//send the key back to whoever called this
                    }
                }
            }
            return Result.Success;
        }

        //Associated Properties
        //Refreshes the Associated Properties Grid
        public Result RefreshAssocPropGrid()
        {
            // Returns NoDataFound when the associated-property grid state is not present, and
            // Success after refreshing it.
            Result myResult = Result.NoDataFound;
            object GridProp = GetControlValueContaining("grAssocProp");
            if (GridProp is GridState)
            {
                ((GridState)GridProp).Refresh(true);
                myResult = Result.Success;
            }
            return myResult;
        }

        //Fill All Asso Props
        public Result OnFillAssociatedProperties()
        {
            Result myResult = Result.Success;
            IPlanningApplication planningApp = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planningApp != null)
            {
                // AutoLoad is turned off and recursive processing turned on before
                // FillAssociatedProperties runs on the application.
                planningApp.AssociatedProperties.AutoLoad = false;
                planningApp.ProcessCollectionsRecursively = true;

                if (myResult.IsSuccess)
                {
                    myResult = planningApp.FillAssociatedProperties();
                }
            }
            if (myResult.IsSuccess)
            {
                // The grid refresh result is ignored, so a missing grid does not change the
                // returned result.
                RefreshAssocPropGrid();
            }
            else
            {
                // These two failure texts are matched exactly. They are shown to the user and
                // turned into Success; any other failure is returned unchanged.
                if (myResult.Description.Equals("No primary sites found. Unable to load associated properties.") ||
                    myResult.Description.Equals("More than one primary site found. Unable to load associated properties."))
                {
                    OpenMessageBox(myResult.Description);
                    myResult = Result.Success;
                }
            }
            return myResult;
        }


        //Item is deleted from the grid
        public Result OnAssocPropDelete()
        {
            // Deletes each associated property marked in the grid by building a new component from
            // its key. After each successful delete, the application's collection is reloaded.
            Result myResult = Result.Success;
            IPlanningApplication planningApp = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planningApp != null)
            {
                GridState propGridState = (GridState)GetControlValueContaining("grAssocProp");
                if (propGridState != null)
                {
                    foreach (int key in propGridState.DeletedKeys)
                    {
                        IAssociatedProperty oProp = (IAssociatedProperty)NewComponent("Welririx.CDR.Planning.AssociatedProperty");
                        oProp.AssociatedPropertyKey = key;
                        // myResult is overwritten on every pass, so only the last deletion's
                        // result decides whether the locations refresh below runs. An empty key
                        // list leaves Success.
                        myResult = oProp.DeleteAssociatedProperty();
                        if (myResult.IsSuccess)
                        {
                            planningApp.AssociatedProperties.Clear();
                            planningApp.AssociatedProperties.PlanningApplication = planningApp.PlanningApplicationKey;
                            planningApp.AssociatedProperties.Load();
                        }
                    }
                }
                else
                {
                    // The missing-grid and missing-application cases only show a message; myResult
                    // stays Success, so RefreshAssociatedLocations still runs.
                    OpenMessageBox("Could not get GridState.");
                }
            }
            else
            {
                OpenMessageBox("Could not get Planning Application from CompList.");
            }

            if (myResult.IsSuccess)
            {
                myResult = RefreshAssociatedLocations();
            }
            return myResult;
        }

        public Result OnLocationInfoViewer(params object[] obj)
        {
            // Opens the viewer that matches the site type of the associated property whose key is
            // obj[0], which must be a boxed int. With no argument or no matching key, it returns
            // Success without opening anything.
            Result myResult = Result.Success;
            if (obj != null && obj.Length >= 1)
            {
                int assocPropertyKey = (int)obj[0];
                IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_APPL);
                if (planningApplication != null)
                {
                    foreach (IAssociatedProperty associatedProperty in planningApplication.AssociatedProperties)
                    {
                        if (associatedProperty.AssociatedPropertyKey == assocPropertyKey)
                        {
                            switch (associatedProperty.Type)
                            {
                                case ApplicationSiteOption.Address:
                                    myResult = CallChildApplet("Welririx.Property.AddressViewerApplet", null, associatedProperty.Address.AddressKey, true);
                                    break;
                                case ApplicationSiteOption.Parcel:
                                    myResult = CallChildApplet("Welririx.Property.ParcelViewerApplet", null, associatedProperty.Parcel.ParcelKey, true);
                                    break;
                                case ApplicationSiteOption.Property:
                                    myResult = CallChildApplet("Welririx.Property.PropertyViewerApplet", null, associatedProperty.Property.PropertyKey, true);
                                    break;
                                case ApplicationSiteOption.Street:
                                    // A street site with both linear offsets at or below zero
                                    // opens the whole asset. Otherwise the roadway viewer opens on
                                    // the From to To feet range.
                                    if (associatedProperty.LinearFromFeet <= 0.0 && associatedProperty.LinearToFeet <= 0.0)
                                    {
                                        myResult = CallChildApplet("Welririx.AssetManagement.AssetInfoViewerApplet", null, associatedProperty.Asset.AssetKey, true);
                                    }
                                    else
                                    {
                                        myResult = CallChildApplet("Welririx.AssetManagement.Roadway.RoadwayInfoViewerApplet", null, associatedProperty.Asset.AssetKey, associatedProperty.LinearFromFeet, associatedProperty.LinearToFeet, true, true);
                                    }
                                    break;
                            }
                            // Stops the search after the first matching key.
                            break;
                        }
                    }
                }
            }
            return myResult;
        }

        /// <summary>
        /// Returns true only when the site is not already linked and is not the application's own
        /// primary site. Each rejection shows a localized message, and a missing application gives
        /// false with no message.
        /// </summary>
        private Boolean ValidateAssociatedSite(IAssociatedProperty oProp)
        {
            Result result = Result.Success;
            Boolean retValue = false;
            String sAssocLinked = "AssocLinked";
            String sAssocPrimary = "AssocAsPrimary";
            IPlanningApplication planningApp = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planningApp != null)
            {
                // isAssocPropADuplicate reporting NoDataFound is read here as "no duplicate
                // found".
                if (planningApp.isAssocPropADuplicate(oProp).IsNoDataFound == true)
                {
                    Boolean bPrimary = false;
                    switch (oProp.Type)
                    {
                        case ApplicationSiteOption.Address:
                            if (planningApp.Address.AddressKey == oProp.Address.AddressKey)
                                bPrimary = true;
                            break;
                        case ApplicationSiteOption.Parcel:
                            if (planningApp.Parcel.ParcelKey == oProp.Parcel.ParcelKey)
                                bPrimary = true;
                            break;
                        case ApplicationSiteOption.Property:
                            if (planningApp.Property.PropertyKey == oProp.Property.PropertyKey)
                                bPrimary = true;
                            break;
                        case ApplicationSiteOption.Street:
                            // A street site counts as primary only when asset, floor, room and all
                            // four linear values match. The linear values are rounded to 4
                            // decimals, so 10.00004 and 10.0 feet compare equal.
                            if (planningApp.Asset.AssetKey == oProp.Asset.AssetKey &&
                                planningApp.BuildingFloor.FloorDetailKey == oProp.BuildingFloor.FloorDetailKey &&
                                planningApp.BuildingRoom.RoomDetailKey == oProp.BuildingRoom.RoomDetailKey &&
                                Math.Round(planningApp.LinearFromFeet, 4) == Math.Round(oProp.LinearFromFeet, 4) &&
                                Math.Round(planningApp.LinearFromMeters, 4) == Math.Round(oProp.LinearFromMeters, 4) &&
                                Math.Round(planningApp.LinearToFeet, 4) == Math.Round(oProp.LinearToFeet, 4) &&
                                Math.Round(planningApp.LinearToMeters, 4) == Math.Round(oProp.LinearToMeters, 4))
                                bPrimary = true;
                            break;
                    }

                    if (bPrimary == false)
                    {
                        retValue = true;
                    }
                    else
                    {
                        OpenMessageBox(LoadLocalString(sAssocPrimary));
                    }
                }
                else
                {
                    OpenMessageBox(LoadLocalString(sAssocLinked));
                }
            }
            return retValue;
        }
        public Result OnAssocPropChange(params object[] obj)
        {
            // Finds the associated property whose key is obj[0] and copies it into a separate new
            // component. The copy goes to the site-selection applet, with OnAssocChangeClosed as
            // the callback, so the applet works on the copy rather than the collection's own item.
            IPlanningApplication planningApp = (IPlanningApplication)CompList.GetByID(m_APPL);
            Result result = Result.Success;

            if (planningApp != null)
            {
                IAssociatedProperty oProp = base.NewComponent<IAssociatedProperty>();

                result = planningApp.AssociatedProperties.FindByKey(obj[0], ref oProp);
                IAssociatedProperty oPropClone = base.NewComponent<IAssociatedProperty>();
                result += oPropClone.CopyFrom(oProp);

                result += CallChildApplet("Welririx.CDR.Planning.PlanAssociatedPropertySelectApplet", new EventDelegate(OnAssocChangeClosed), oPropClone);
            }
            return result;
        }
    }
}
