/*
 * Handles the viewer's links to building and project applications, the building-link add, update
 * and delete flow with its confirmation page, opening the billing account, and searching planning
 * applications with previous/next paging. Every method works on components cached in CompList
 * under shared IDs, mainly m_APPL for the viewed application and m_BldgPlanApp for the building
 * link being edited. Work that spans several requests passes values through saved state:
 * "IsAddNotUpdate", the link delete type and the close-view flag. It also passes the ID of the
 * control that opened a popup through the session. A popup opener must store that control ID
 * before its close callback reads and removes it. OnBuildingAdd or OnBuildingUpdate must run
 * before OnBuildingAppSave, and OnSearchApplications must fill the result collection that
 * OnViewPrevious and OnViewNext index into.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;

// Required Usings
using Welririx.Core;
using Welririx.Core.Classification;
using Welririx.Core.Data;
using Welririx.Core.Validation;
using Welririx.Core.Workflow;
using Welririx.UI.Web;

using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Rules;

using Welririx.CDR;
using Welririx.CDR.Project;
using Welririx.CDR.Building;
using Welririx.Billing;
using Welririx.Property;



namespace Welririx.CDR.Planning
{
    public partial class PlanApplicationViewerApplet : ApplicationViewerBaseApplet
    {
        /// <summary>
        /// Called via the popup child applets, retrieves values from the clicked record
        /// </summary>
        /// <param name="info">Extra details</param>
        /// <returns>A result object</returns>
        public Result ProjectPopupClosed(params object[] info)
        {
            // Acts only when the first argument is a GridState; any other call returns success,
            // changes nothing and leaves the session entry in place.
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                // make a copy of the control's name, remove it from the session
                string target = (string)VContext.Session[this.SessionPopupSource];
                // The control ID is removed as soon as it is read, so a second close callback in
                // the same session would get a null target.
                VContext.Session.Remove(this.SessionPopupSource);

                GridState gs = info[0] as GridState;
                // Every selected row is walked, so if several rows were selected, the last row's
                // values win for both the control and the key.
                if (gs != null && gs.SelectedRows.Count > 0)
                {
                    foreach (GridState.GridRow gr in gs.SelectedRows)
                    {
                        foreach (GridState.GridCell gc in gr.Cells)
                        {
                            // Cells whose column has no ID are skipped; a cell is used only when
                            // its column's Bind path compares as exactly equal (CompareTo returns
                            // zero) to one of the two paths below.
                            if (gc.Column.ID != null)
                            {
                                if (gc.Column.Bind.CompareTo("ProjectApplication.ApplicationNumber") == 0)
                                {
                                    // The number goes into whichever control launched the popup,
                                    // using the ID that the opener stored in the session.
                                    this.SetControlValue(target, gc.Value.ToString());
                                }
                                else if (gc.Column.Bind.CompareTo("ProjectApplication.ProjectApplicationKey") == 0)
                                {
                                    // must be > 1 to be a valid key
                                    int pak = int.Parse(gc.Value.ToString());
                                    // Worked example: a cell value of "57" sets the key to 57,
                                    // while "1" or "0" is ignored and leaves the existing key
                                    // unchanged.
                                    if (pak > 1)
                                    {
                                        // Only the in-memory project-application component cached
                                        // under m_PlanProjApp is changed; nothing is loaded or
                                        // saved here.
                                        IPlanningProjectApplication ppa = (IPlanningProjectApplication)this.CompList.GetByID(m_PlanProjApp);
                                        if (ppa != null) ppa.ProjectApplication.ProjectApplicationKey = pak;
                                    }
                                }
                            }

                        }
                    }
                }
            }

            // Returns success whether or not any row or matching column was found.
            return Result.Success;
        }


        /// <summary>
        /// Stores the ID of the control that raised the event in the session, then opens the
        /// building applications popup child applet. BuildingPopupClosed is passed as its close
        /// callback, with a single argument of true.
        /// </summary>
        public Result BuildingApplicationsPopup()
        {
            Result result = Result.Success;
            object[] arr = new object[1];
            arr[0] = true;
            // This must be written before the child applet is called, because BuildingPopupClosed
            // reads this session key and then removes it.
            VContext.Session[this.SessionPopupSource] = VContext.SourceID;
            result = CallChildApplet("Welririx.CDR.Building.BldgApplicationsPopupApplet", new EventDelegate(BuildingPopupClosed), arr);

            return result;
        }

        /// <summary>
        /// Event to add a new Building Application to the Planning 
        /// </summary>
        /// <returns>Result object</returns>
        public Result OnBuildingAdd()
        {
            Result result = Result.Success;

            IBuildingPlanningApplication bpa = (IBuildingPlanningApplication)CompList.GetByID(m_BldgPlanApp);
            // Clearing the cached link component means that the later OnBuildingAppSave starts
            // from an empty record, apart from the keys it fills in itself.
            bpa.Clear();
            // OnBuildingAppSave reads this flag to choose between Add and Update, and
            // OnBuildingAppClosed clears it.
            this.SaveStateValue("IsAddNotUpdate", true);
            // The shared building editor page opens as a 430 by 366 modal window; OnBuildingUpdate
            // opens the same page with the same size.
            result = OpenModalWindow(PagePath + @"/PlanApplViewerBuildingEditor.aspx", 430, 366, "Associated Building");
            return result;
        }

        /// <summary>
        /// Event to update the relation with a Building Application to the Planning 
        /// </summary>
        /// <param name="obj">Passing in Keys</param>
        /// <returns>Result object</returns>
        public Result OnBuildingUpdate(params Object[] obj)
        {
            Result result = Result.Success;

            IBuildingPlanningApplication bpa = (IBuildingPlanningApplication)CompList.GetByID(m_BldgPlanApp);
            bpa.Clear();
            // The first argument must be a boxed int key; the unboxing cast fails on any other
            // type.
            bpa.BuildingPlanningApplicationKey = (int)obj[0];
            // The steps run in order (clear, set key, load), so the component holds exactly the
            // chosen link record before the shared editor opens.
            bpa.Load();
            // Setting false makes OnBuildingAppSave call UpdateBuildingPlanningApplication instead
            // of Add.
            this.SaveStateValue("IsAddNotUpdate", false);
            result = OpenModalWindow(PagePath + @"/PlanApplViewerBuildingEditor.aspx", 430, 366, "Associated Building");
            return result;
        }

        /// <summary>
        /// Event to remove the relation with a Building Application to the Planning 
        /// </summary>
        /// <returns>Result object</returns>
        public Result OnBuildingDelete()
        {
            Result result = Result.Success;
            IBuildingPlanningApplication bpa = (IBuildingPlanningApplication)CompList.GetByID(m_BldgPlanApp);
            // When no link component is cached, nothing happens and success is returned.
            if (bpa != null)
            {
                bpa.Clear();
                // The grid's state lists the keys the user marked for deletion; a key is taken
                // only when exactly one is listed, so zero or several marked rows load nothing.
                GridState gs = (GridState)GetControlValueContaining("grBldgApps");
                if (gs != null && gs.DeletedKeys.Count == 1)
                {
                    bpa.BuildingPlanningApplicationKey = (int)gs.DeletedKeys[0];
                    // Results are combined with +=, so a failed load turns IsSuccess false and the
                    // check below then skips the delete.
                    result += bpa.LoadByKey();
                }

                // Only a key above 1 goes ahead; this is the same validity rule used for keys
                // picked in the popups.
                if (result.IsSuccess && bpa.BuildingPlanningApplicationKey > 1)
                {
                    // The link type is saved because OnLinkDeleteConfirmOK and
                    // OnLinkDeleteConfirmCancel run on a later request and must know which link
                    // the confirmation page was about.
                    this.SaveStateValue(m_STATE_LINKDELETETYPE, AssocApplicationTypes.Building);
                    // A link that has inherited planning conditions needs the user's confirmation,
                    // so a prompt loaded by message ID is shown on a confirmation page; a link
                    // without them is deleted at once.
                    if (bpa.GetInheritedPlanningConditionCount() > 0)
                    {
                        string deletePrompt = "";
                        LoadLocalString(ref deletePrompt, PlanBldgLinkDeleteConfirmMessageID);
                        // True tells DeletePlanBldgLink that a modal is open, so it must close
                        // that modal with a refresh rather than refresh the grid in place.
                        this.SaveStateValue(m_STATE_LINKDELETECLOSEVIEWFLAG, true);
                        result += OpenModalWindow(PagePath + @"/PlanningLinkDeleteConfirm.aspx", 430, 216, deletePrompt);                    
                    }
                    else
                    {
                        // False because no modal is open here, so DeletePlanBldgLink refreshes the
                        // grid directly.
                        this.SaveStateValue(m_STATE_LINKDELETECLOSEVIEWFLAG, false);
                        result += DeletePlanBldgLink();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Actually performs the link deletion
        /// </summary>
        /// <returns>Result object</returns>
        public Result DeletePlanBldgLink()
        {
            Result result = Result.Success;
            try
            {
                // Uses the link record that OnBuildingDelete loaded; nothing reloads it here, so
                // that method must have run first on this or an earlier request.
                IBuildingPlanningApplication bpa = (IBuildingPlanningApplication)CompList.GetByID(m_BldgPlanApp);
                if (bpa != null)
                    result = bpa.DeleteBuildingPlanningApplication();
                // If no component is cached, result stays at success and the refresh steps below
                // still run.
                if (result.IsSuccess)
                {
                    // Unboxes the flag saved by OnBuildingDelete, so the flag must be in state
                    // before this method runs.
                    if((bool)GetStateValue(m_STATE_LINKDELETECLOSEVIEWFLAG))
                    {
                        // Closes the confirmation modal, passing the name of the
                        // RefreshPlanBldgAppGrid method as the close argument.
                        result += CloseModalView("RefreshPlanBldgAppGrid");
                    }
                    else
                    {
                        RefreshPlanBldgAppGrid();
                    }
                    // The flag is cleared only after a successful delete; after a failure it stays
                    // for the next attempt.
                    this.ClearStateValue(m_STATE_LINKDELETECLOSEVIEWFLAG);
                }
            }
            catch (Exception e)
            {
                // Any exception is shown in an error box and not rethrown; result then holds
                // whatever value it had before the exception.
                OpenErrorBox(e);
            }
            return result;
        }

        /// <summary>
        /// Saves the building link edited in the modal editor. It resolves the typed building
        /// application number to a key, sets the planning key, and, for an add, rejects a link that
        /// already exists. It then adds or updates the link, advances the planning application's
        /// state, and closes the modal with a grid refresh.
        /// </summary>
        public Result OnBuildingAppSave()
        {
            Result result = Result.Success;

            IBuildingPlanningApplication bpa = (IBuildingPlanningApplication)CompList.GetByID(m_BldgPlanApp);
            IPlanningApplication appl = (IPlanningApplication)CompList.GetByID(m_APPL);
            // Reads the mode set by OnBuildingAdd or OnBuildingUpdate, so the editor must have
            // been opened through one of them.
            bool isAdd = (bool)GetStateValue("IsAddNotUpdate");
            // When page validation fails, nothing is saved, success is returned and the modal
            // stays open.
            if (ValidatePageControls())
            {
                // Load the Building Application that was selected 
                IBuildingApplication ba = (IBuildingApplication)NewComponent("Welririx.CDR.Building.BuildingApplication", this.Context.CurrentUser);
                if (ba != null)
                {
                    ba.ApplicationNumber = (String)GetControlValue("ebAppNo");
                    // The lookup uses the number typed in ebAppNo; the building key is copied only
                    // when the lookup succeeds, otherwise the key already on the link (for
                    // example, one set by BuildingPopupClosed) stays. Later assignments to result
                    // replace this lookup result.
                    result = ba.LoadByID();
                    if (result.IsSuccess) bpa.BuildingApplication.BuildingApplicationKey = ba.BuildingApplicationKey;
                }


                if (bpa != null && appl != null)
                {
                    // The planning key always comes from the viewed application, so both adds and
                    // updates point the link at it.
                    bpa.PlanningApplication.PlanningApplicationKey = appl.PlanningApplicationKey;

                    // Try to load the existing one with these keys
                    if (isAdd)
                    {
                        // A separate component is used for the duplicate check, so the lookup does
                        // not overwrite the values being edited in bpa.
                        IBuildingPlanningApplication bdsAtt = (IBuildingPlanningApplication)NewComponent("Welririx.CDR.Building.BuildingPlanningApplication", this.Context.CurrentUser);
                        if (bdsAtt != null)
                        {
                            bdsAtt.CopyFrom(bpa);
                            result = bdsAtt.LoadByID();
                            // Only a successful lookup that actually found a row counts as a
                            // duplicate; the add then stops with a message, and the modal stays
                            // open.
                            if (result.IsSuccess && !result.IsNoDataFound)
                            {
                                OpenMessageBox("Found Existing Building Application");
                                return result;
                            }
                        }
                    }

                    // Save the record
                    if (isAdd)
                        result = bpa.AddBuildingPlanningApplication();
                    else
                        result = bpa.UpdateBuildingPlanningApplication();
                    // The planning application's state advances only after a successful add or
                    // update, and its result replaces the save result.
                    if (result.IsSuccess)
                    {
                        result = appl.ProcessNextState();
                        // The result of closing the modal is not combined into result, so the
                        // method reports the outcome of ProcessNextState.
                        CloseModalView("RefreshPlanBldgAppGrid");
                    }
                }

            }
            return result;
        }

        /// <summary>
        /// Clears the add/update mode left by the editor, reloads the viewed application, and
        /// closes the modal. The results of the reload and the close are combined.
        /// </summary>
        public Result OnBuildingAppClosed()
        {
            Result result = Result.Success;

            this.ClearStateValue("IsAddNotUpdate");
            result = ReloadApplication();
            result += CloseModalView("RefreshBldgAppGrid");

            return result;


        }

        /// <summary>
        /// Re-queries the building links grid when its state can be found, then reloads the
        /// planning conditions grid. DeletePlanBldgLink calls this directly, and the modal close
        /// calls name it.
        /// </summary>
        public Result RefreshPlanBldgAppGrid()
        {
            Result result = Result.Success;
            GridState gs = (GridState)GetControlValueContaining("grBldgApps");
            if (gs != null)
            {
                result = gs.Refresh(true);
            }
            // The conditions grid is reloaded even when no building grid state was found, and its
            // result is combined with the grid refresh result.
            result += ReloadPlanCondGrid();
            return result;
        }

        /// <summary>
        /// Called via the popup child applets, retrieves values from the clicked record
        /// </summary>
        /// <param name="info">Extra details</param>
        /// <returns>A result object</returns>
        public Result BuildingPopupClosed(params object[] info)
        {
            // Follows the same walk as ProjectPopupClosed, but uses the building application's
            // bind paths and the building link component.
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                // make a copy of the control's name, remove it from the session
                string target = (string)VContext.Session[this.SessionPopupSource];
                VContext.Session.Remove(this.SessionPopupSource);

                GridState gs = info[0] as GridState;
                if (gs != null && gs.SelectedRows.Count > 0)
                {
                    foreach (GridState.GridRow gr in gs.SelectedRows)
                    {
                        foreach (GridState.GridCell gc in gr.Cells)
                        {
                            if (gc.Column.ID != null)
                            {
                                // The number typed or picked here is what OnBuildingAppSave later
                                // reads back from ebAppNo, when that is the target control.
                                if (gc.Column.Bind.CompareTo("BuildingApplication.ApplicationNumber") == 0)
                                {
                                    this.SetControlValue(target, gc.Value.ToString());
                                }
                                else if (gc.Column.Bind.CompareTo("BuildingApplication.BuildingApplicationKey") == 0)
                                {
                                    // must be > 1 to be a valid key
                                    int bak = int.Parse(gc.Value.ToString());
                                    // Worked example: a key of 1042 is set on the link component's
                                    // building application, while 0 or 1 is ignored.
                                    // OnBuildingAppSave overwrites this key only when its own
                                    // lookup by number succeeds.
                                    if (bak > 1)
                                    {
                                        IBuildingPlanningApplication parentApp = (IBuildingPlanningApplication)this.CompList.GetByID(m_BldgPlanApp);
                                        if (parentApp != null) parentApp.BuildingApplication.BuildingApplicationKey = bak;
                                    }
                                }
                            }

                        }
                    }
                }
            }

            // Returns success whether or not a row was applied.
            return Result.Success;
        }

        /// <summary>
        /// Handles the cancel button on the link delete confirmation pop-up
        /// </summary>
        /// <returns>Result object</returns>
        public Result OnLinkDeleteConfirmCancel()
        {
            Result result = Result.Success;
            // The link type was saved by a delete handler before the confirmation page opened; the
            // unboxing cast needs it to be present.
            AssocApplicationTypes deleteLinkType = (AssocApplicationTypes)GetStateValue(m_STATE_LINKDELETETYPE);
            // Each link type closes the confirmation page with its own grid refresh name; Parent
            // and Child share one, and any other value closes nothing and returns success.
            switch(deleteLinkType)
            {
                case AssocApplicationTypes.Building:
                    result = CloseModalView("RefreshPlanBldgAppGrid");
                    break;

                case AssocApplicationTypes.Project:
                    result = CloseModalView("RefreshProjectGrid");
                    break;

                case AssocApplicationTypes.Parent:
                case AssocApplicationTypes.Child:
                    result = CloseModalView("RefreshParentChildGrids");
                    break;
            }
            // Only the close-view flag is cleared here; the link type stays in state until the
            // next delete overwrites it.
            this.ClearStateValue(m_STATE_LINKDELETECLOSEVIEWFLAG);            
            return result;
        }

        /// <summary>
        /// Handles the OK button on the link delete confirmation pop-up
        /// </summary>
        /// <returns>Result object</returns>
        public Result OnLinkDeleteConfirmOK()
        {
            Result result = Result.Success;
            AssocApplicationTypes deleteLinkType = (AssocApplicationTypes)GetStateValue(m_STATE_LINKDELETETYPE);
            // Sends the confirmed delete to the handler for the saved link type. For Building, the
            // close-view flag is true on this path, so DeletePlanBldgLink closes this confirmation
            // modal itself.
            switch (deleteLinkType)
            {
                case AssocApplicationTypes.Building:
                    result = DeletePlanBldgLink();
                    break;
                
                case AssocApplicationTypes.Project:
                    result = DeletePlanProjLink();
                    break;

                case AssocApplicationTypes.Parent:
                    result = DeleteParentPlanLink(); 
                    break;

                case AssocApplicationTypes.Child:
                    result = DeleteChildPlanLink();
                    break;
            }
            return result;
        }

        /// <summary>
        /// Re-points the contact child applets at the current primary applicant. Nothing is sent
        /// unless the viewed application exists, SetPrimaryApplicant succeeds and the primary
        /// applicant contact component is cached.
        /// </summary>
        private Result ReloadApplicantsApplets()
        {
            Result result = Result.Success;
            IPlanningApplication appl = (IPlanningApplication)CompList.GetByID(m_APPL);

            if (appl != null)
            {
                result = SetPrimaryApplicant();
                if (result.IsSuccess)
                {
                    // Load primary applicant
                    Welririx.Resources.IContact primaryApplicant = (Welririx.Resources.IContact)CompList.GetByID(m_COMPID_PRIMARYAPPLICANT);

                    if (primaryApplicant != null)
                    {
                        // Loop through app child applets and add any ContactInfoApplets
                        foreach (VisualDelegate vd in this.ChildDelegates)
                        {
                            // Every child whose moniker matches exactly receives the contact key,
                            // so several contact info applets are each updated and their results
                            // combined.
                            if (vd.Moniker == "Welririx.Resources.ContactInfoApplet")
                            {
                                result += CallChildApplet(vd, "LoadPrimaryKey", primaryApplicant.ContactKey);
                            }
                        }
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Opens the billing account viewer child applet for the viewed application's account, with
        /// no close callback, passing the account number as its argument.
        /// </summary>
        public Result OnManageAccount()
        {
            Result result = Result.Success;
            // Load the current (primary) Application
            IPlanningApplication appl = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (appl != null)
            {
                // An account value above 1 counts as a real account; 0 or 1 shows an exclamation
                // message instead.
                if (appl.Application.Account > 1)
                {
                    // Open the Account screen and flow the control
                    result = this.CallChildApplet("Welririx.Billing.AccountInformationViewerApplet", null, appl.Application.Account);
                }
                else
                {
                    this.OpenMessageBox("No Account Available", CmdShowMessageBox.MessageBoxType.Exclamation);
                }
            }
            else {
                // A missing application component is reported as an error result with code 1.
                result = new Result(this, 1, ResultSeverity.Error, "Application came from CompList as null.");
            }
            return result;
        }

        /// <summary>
        /// Builds search criteria from the search component and from the address search child
        /// applet, then loads matching applications into the cached collection. When there are
        /// matches, it shows the first one and sets paging, access and the view.
        /// </summary>
        public Result OnSearchApplications()
        {
            Result result = Result.Success;
            IPlanningApplication appESO = (IPlanningApplication)CompList.GetByID(m_COMPID_PLANapp_Search);
            IPlanningApplication appl = (IPlanningApplication)CompList.GetByID(m_APPL);
            IPlanningApplicationCollection appColl = (IPlanningApplicationCollection)CompList.GetByID(m_COMPID_PLANapp_SearchColl);

            // The viewed application is emptied before searching, so a search that finds nothing
            // leaves no record loaded.
            appl.Clear();
            if (appColl != null && appESO != null && appl != null)
            {
                DBOperativeCollection deps = new DBOperativeCollection();

                // Grab the base search set of operatives
                DBOperativeCollection searchParams = new DBOperativeCollection();
                // deps holds one operative built from the m_APPL component ID and is passed as the
                // first operative set to the collection load.
                deps.Add(new IDOperativeByCommonID("CDR.Planning", m_APPL));

                // Primary fields for the main Application entity to query against
                if (appESO.ApplicationNumber != null && appESO.ApplicationNumber.Length > 0)
                {
                    searchParams.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.ApplicationNumber", ComparisonOperator.Equal_To, appESO.ApplicationNumber));
                }

                // Associated property schema to return/JOIN against
                CDBSchema associatedPropSchema = null;
                VisualDelegate childAddressSearchApplet = FindChild("Welririx.Property.AddressSearchApplet");
                VisualApplet child = null;
                DBOperativeCollection associatedAddressesDBOperatives = new DBOperativeCollection();
                DBOperativeCollection associatedPropertiesDBOperatives = new DBOperativeCollection();
                // Both collections were just created, so in practice only a missing address search
                // child skips the address criteria.
                if (childAddressSearchApplet != null && associatedAddressesDBOperatives != null && associatedPropertiesDBOperatives != null)
                {
                    // The address search child adds its own operatives into searchParams.
                    result += CallChildApplet(childAddressSearchApplet, "GetSearchParams", null, searchParams, false);

                    IAddress searchESOforSchema = (IAddress)NewComponent("Welririx.Property.Address");
                    Welririx.Core.Data.SchemaLoader loader = Welririx.Core.ServerApplication.GetSchemaLoader(this.CurrentUser.GetProvider());
                    // Builds the address tables into associatedPropSchema by ref, joined under
                    // PlanningApplication.Address; this assignment replaces the result of the
                    // child call above.
                    result = searchESOforSchema.AddTablesToSchema(loader, "CDR.Planning", "PlanningApplication.Address", ref associatedPropSchema);

                    // A second instance of the address search applet is created on this page's
                    // context, so its GetSearchParams can be called directly against the posted
                    // control values.
                    if (result.IsSuccess) result = VisualApplet.GetAppletInstance(out child, new VisualContext(null, this.Page, null, childAddressSearchApplet.AppletID, childAddressSearchApplet.Moniker, this.VContext.Data));
                    // The same posted values are read twice, once for the associated properties'
                    // address path and once for the application's own address path. This gives two
                    // separate operative sets that the collection load receives separately.
                    if (child != null && result.IsSuccess) result = child.GetSearchParams(this.VContext.ControlValues.GetEnumerator(), "CDR.Planning", "PlanningApplication.AssociatedProperties.Address", null, associatedPropertiesDBOperatives, null, false);
                    if (child != null && result.IsSuccess) result = child.GetSearchParams(this.VContext.ControlValues.GetEnumerator(), "CDR.Planning", "PlanningApplication.Address", null, associatedAddressesDBOperatives, null, false);

                    // Any associated-property criterion gets an extra test that isLinkedLocation
                    // equals "Y", which limits those matches to properties linked as the location.
                    if (associatedPropertiesDBOperatives.Count > 0)
                    {
                        // Force the application relationship to "Location"
                        associatedPropertiesDBOperatives.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.Is_Equal_To, "Y"));
                    }
                }

                // The sub-entities CDRProperty and AssociatedProperty need to be added if any more constraints are added to search on these schemas
                if (searchParams.Count > 0 || associatedAddressesDBOperatives.Count > 0 || associatedPropertiesDBOperatives.Count > 0)
                {
                    result = appColl.LoadByLinkedAssociatedAddress(deps, searchParams, associatedAddressesDBOperatives, associatedPropertiesDBOperatives, 101);
                    if (result.IsSuccess)
                    {
                        if (appColl.Count > 0)
                        {
                            // Enable next and previous buttons depend on array item
                            this.CurrentlyViewedApplicationIndex= 0;

                            // Make sure we're viewing the first item
                            appl.PlanningApplicationKey = (int)appColl[0].PrimaryKey;
                            result += appl.LoadByKey();

                            // Load the primary applicant
                            result += SetPrimaryApplicant();

                            // The account number is set only when the user holds the purchased
                            // billing server license.
                            if (this.CurrentUser.HasPurchasedServerLicense("CDR Billing"))
                                result += this.SetAccountNumber(appl.Application.Account);
							
                            // False is passed when there is more than one result and true when
                            // there is exactly one, so paging buttons change with the result
                            // count.
                            if (appColl.Count > 1)
                            {
                                DisableNextAndPreviousButton(false);
                            }
                            else
                            {
                                DisableNextAndPreviousButton(true);
                            }

                            // Viewing needs an access right built from the application type and an
                            // access right built from the status code. For example, type
                            // "Rezoning" with status "OPEN" builds one path ending in "Application
                            // Types/Rezoning/Application/View Application/View Application" and
                            // one ending in "View/Status/OPEN".
                            bool hasViewPermission =
                                this.CurrentUser.HaveAccRight(
                                      @"CDR/Planning/Application Types/" + appl.ApplicationType.ApplicationType +
                                      @"/Application/View Application/View Application",
                                      @"CDR/Planning/Status Codes/Application/View Application/View/Status/" +
                                      appl.PlanApplicationStatus.Code);
                            // The access flag is stored before SetNavBarButtonAccess runs; that
                            // call's result is asserted rather than combined into result.
                            this.HasViewAccess = hasViewPermission;

                            this.SetNavBarButtonAccess().Assert();

                            // Without permission, the record's data is removed and a blank view
                            // titled with the application number is shown. ViewDisabled records
                            // that the blank view is in place, for the paging methods.
                            if (!hasViewPermission)
                            {
                                string skeletonTitleGB = null;
                                result += this.LoadLocalString(ref skeletonTitleGB, "GBInfoTitle");
                                // The number is formatted into the title template only when a
                                // non-empty template was loaded.
                                if (skeletonTitleGB != null && skeletonTitleGB.Length > 0)
                                {
                                    skeletonTitleGB = string.Format(skeletonTitleGB, appl.ApplicationNumber);
                                }
                                    
                                    // remove the data from the current view
                                    result += appl.Clear();

                                    result += this.SwapView(m_UCCID_InformationUCC,
                                        PagePath + @"/PlanningInformationViewerBlankGB.ascx");

                                    result += this.SetBlankGBTitle(skeletonTitleGB, true );

                                    ViewDisabled = true;
								
                            }
                            else
                            {
                                // With permission, the viewer is swapped in and titled only if the
                                // search group box collapsed successfully.
                                result += this.CollapseSearchGB();

                                if (result.IsSuccess)
                                {
                                    // Swap to viewer as there's at least one search return
                                    result += this.SwapView(m_UCCID_InformationUCC, PagePath + @"/PlanningInformationViewerSwap.ascx");
                                    result += this.SetViewerTitle(false);
                                    ViewDisabled = false;
                                }
                            }

						    
                        }
                        else
                        {
                            // No result found -> disable next/previous and gray
                            result += DisableNextAndPreviousButton(true);
                            result += this.SwapView(m_UCCID_InformationUCC, PagePath + @"/PlanningInformationViewerBlankGB.ascx");
                            Label emptyLabel = (Label)FindControl(GetDecoratedName("labelNoAccess"));
                            if (emptyLabel != null) emptyLabel.Text = "No record found.";
                        }

                        // Search result count
                        result += this.SetSearchText(appColl.Count);

                    }
                }
                else
                {
                    // Reached when no criterion came from either the number field or the address
                    // child.
                    result += this.DisplayMessage("NeedSearchParams");
                }
            }

            return result;
        }

        /// <summary>
        /// Viewer function to move previous of curent item in GridState
        /// </summary>
        public Result OnViewPrevious()
        {
            Result result = Result.Success;
            // At the first record, only the FirstRecord message is shown and nothing is loaded.
            if (this.CurrentlyViewedApplicationIndex > 0)
            {
                IPlanningApplication appl = (IPlanningApplication)CompList.GetByID(m_APPL);
                IPlanningApplicationCollection appColl = (IPlanningApplicationCollection)CompList.GetByID(m_COMPID_PLANapp_SearchColl);

                if (appl != null && appColl != null)
                {
                    // Load the record in the collection before the primary record
                    appl.PlanningApplicationKey = (int)appColl[--this.CurrentlyViewedApplicationIndex].PrimaryKey;
                    result = appl.LoadByKey();

                    // Load the primary applicant
                    result += SetPrimaryApplicant();
                    // Uses the same type and status access check as OnSearchApplications, and it
                    // is re-run for every record paged to.
                    bool hasViewPermission =
                        this.CurrentUser.HaveAccRight(
                              @"CDR/Planning/Application Types/" + appl.ApplicationType.ApplicationType +
                              @"/Application/View Application/View Application",
                              @"CDR/Planning/Status Codes/Application/View Application/View/Status/" +
                              appl.PlanApplicationStatus.Code);
                    this.HasViewAccess = hasViewPermission;

                    this.SetNavBarButtonAccess().Assert();

                    if (!hasViewPermission)
                    {
                        string skeletonTitleGB = null;
                        result += this.LoadLocalString(ref skeletonTitleGB, "GBInfoTitle");
                        if (skeletonTitleGB != null && skeletonTitleGB.Length > 0)
                        {
                            skeletonTitleGB = string.Format(skeletonTitleGB, appl.ApplicationNumber);
                        }

                        // remove the data from the current view
                        result += appl.Clear();

                        // ViewDisabled tracks what the information area holds: only the first
                        // record without access after a viewable one swaps in the blank view and
                        // cleans up. A blank view already in place is just retitled, with false
                        // passed instead of true.
                        if (!ViewDisabled)
                        {
                            result += this.SwapView(m_UCCID_InformationUCC,
                                PagePath + @"/PlanningInformationViewerBlankGB.ascx");

                            // Clean-up any existing child applets
                            VisualDelegate hearingApplet = FindChild("Welririx.CDR.Planning.PlanningHearingApplet");
                            // OnCleanup is sent only when a hearing child applet exists.
                            if (hearingApplet != null)
                                result += CallChildApplet(hearingApplet, "OnCleanup", null);

                            result += this.SetBlankGBTitle(skeletonTitleGB, true);
                            ViewDisabled = true;
                        }
                        else
                        {
                            result += this.SetBlankGBTitle(skeletonTitleGB, false);
                        }

                    }
                    else
                    {
                        // When coming back from the blank view, the whole viewer is swapped in
                        // again. When the viewer is already showing, only its header and tab pages
                        // are reloaded, under the decorated header prefix, and WasLastShown is
                        // set.
                        if (ViewDisabled)
                        {
                            
                            
                            result += this.SwapView(m_UCCID_InformationUCC, 
                                PagePath + @"/PlanningInformationViewerSwap.ascx");
                            
                            ViewDisabled = false;

                        }
                        else
                        {
                            
                            
                            result += this.SwapView(uccHeaderDecoratedID + "uccHeader",
                                PagePath + @"/PlanApplicationViewerHeader.ascx");
                            result += this.SwapView(uccHeaderDecoratedID + "uccTabPages",
                                PagePath + @"/PlanApplicationViewerTabPages.ascx");
                            WasLastShown = true;
                        }

                        // Header text and title are set only when the swaps succeeded.
                        if (result.IsSuccess)
                        {
                            result += SetHeaderAreaText();
                            result += this.SetViewerTitle(false);
                        }
                    }

                }

            }
            else
            {
                result += this.DisplayMessage("FirstRecord");
            }
            return result;
        }

        /// <summary>
        /// Viewer function to move next of curent item in GridState
        /// </summary>
        public Result OnViewNext()
        {
            Result result = Result.Success;
            IPlanningApplication appl = (IPlanningApplication)CompList.GetByID(m_APPL);
            IPlanningApplicationCollection appColl = (IPlanningApplicationCollection)CompList.GetByID(m_COMPID_PLANapp_SearchColl);

            if (appl != null && appColl != null)
            {
                // The upper bound is Count minus 1; for example, with 3 results the index stops at
                // 2, and a further Next shows LastRecord. A missing component skips everything and
                // returns success.
                if (this.CurrentlyViewedApplicationIndex < appColl.Count - 1)
                {

                    // Load the record in the collection after the primary record
                    appl.PlanningApplicationKey = (int)appColl[++this.CurrentlyViewedApplicationIndex].PrimaryKey;
                    result = appl.LoadByKey();

                    // Load the primary applicant
                    result += SetPrimaryApplicant();
                    bool hasViewPermission =
                        this.CurrentUser.HaveAccRight(
                              @"CDR/Planning/Application Types/" + appl.ApplicationType.ApplicationType +
                              @"/Application/View Application/View Application",
                              @"CDR/Planning/Status Codes/Application/View Application/View/Status/" +
                              appl.PlanApplicationStatus.Code);
                    this.HasViewAccess = hasViewPermission;

                    this.SetNavBarButtonAccess().Assert();

                    // Takes the same blank-view path as OnViewPrevious, keyed on ViewDisabled, so
                    // the first record without access swaps and cleans up once, and later ones
                    // only retitle.
                    if (!hasViewPermission)
                    {
                        string skeletonTitleGB = null;
                        result += this.LoadLocalString(ref skeletonTitleGB, "GBInfoTitle");
                        if (skeletonTitleGB != null && skeletonTitleGB.Length > 0)
                        {
                            skeletonTitleGB = string.Format(skeletonTitleGB, appl.ApplicationNumber);
                        }

                        // remove the data from the current view
                        result += appl.Clear();

                        if (!ViewDisabled)
                        {
                            result += this.SwapView(m_UCCID_InformationUCC,
                                PagePath + @"/PlanningInformationViewerBlankGB.ascx");
                            
                            // Clean-up any existing child applets
                            VisualDelegate hearingApplet = FindChild("Welririx.CDR.Planning.PlanningHearingApplet");
                            if (hearingApplet != null)
                                result += CallChildApplet(hearingApplet, "OnCleanup", null);

                            result += this.SetBlankGBTitle(skeletonTitleGB, true);
                            ViewDisabled = true;
                        }
                        else
                        {
                            result += this.SetBlankGBTitle(skeletonTitleGB, false);
                        }

                    }
                    else
                    {
                        // Mirrors OnViewPrevious: the whole viewer is swapped back in after a
                        // blank view, otherwise only the header and tab pages are reloaded.
                        if (ViewDisabled)
                        {
                            result += this.SwapView(m_UCCID_InformationUCC, 
                                
                                PagePath + @"/PlanningInformationViewerSwap.ascx");
                            
                            ViewDisabled = false;

                        }
                        else
                        {
                            
                            
                            result += this.SwapView(uccHeaderDecoratedID + "uccHeader",
                                PagePath + @"/PlanApplicationViewerHeader.ascx");
                            result += this.SwapView(uccHeaderDecoratedID + "uccTabPages",
                                PagePath + @"/PlanApplicationViewerTabPages.ascx");
                            WasLastShown = true;
                        }

                        // The header and title are refreshed only after the view swaps succeeded.
                        if (result.IsSuccess)
                        {
                            result += SetHeaderAreaText();
                            result += this.SetViewerTitle(false);
                        }

                    }

                }
                else
                {
                    result += this.DisplayMessage("LastRecord");
                }
            }

            return result;
        }
    }

}
