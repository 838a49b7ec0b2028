/*
 * Saves a planning start application and keeps its site, or location, data in step with what the
 * user picks. The save handler runs its checks in a fixed order (page controls, pending
 * application details, agency custom validation, child applets, associated sites, linked
 * locations, tab constraints) and stops at the first stage that fails; only then does it copy plan
 * copies and add the application. The popup and dropdown handlers set one of four site keys
 * (address, property, parcel, asset) on the application and then call FillLinkedLocation. That
 * call clears the linked-location entries, rebuilds them, refreshes property owners and reloads
 * the site grids. A site key above 1 counts as set, and the handlers share PrimarySite, the
 * TabPageState stored in applet state and the data-miner flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Security;
using Welririx.Core.DataMining;
using Welririx.Core.Search;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web;
using Welririx.AssetManager.Biz;
using Welririx.Property.Biz;
using Welririx.CDR.Common.Lists;
using Welririx.CDR.Groups.Search;
using Welririx.CDR.Groups;
using Welririx.CDR.Statistics.Security;
using Welririx.CDR.Workbench;
using Welririx.CDR.WorkStep;
using Welririx.CDR.EventNotification.Biz;
using System.Web.UI;
using Welririx.AccountGeneration;

namespace Welririx.CDR.Planning
{
    public partial class PlanningApplet : CDRStartApplicationAppletBase, ILocationBasedStartProcess
    {
        /// <summary>
        /// On Save
        /// </summary>
        /// <returns></returns>
        public Result OnSaveClick()
        {
            // Starts as Success, so if page-control validation fails the method returns Success;
            // the validation messages come from ValidatePageControls itself.
            Result lResult = Result.Success;
            // Tells the page-control validation which rule set to apply; OnApplicationTypeChange
            // sets "TypeChange" instead.
            ValidationType = "Save";
            bool isValid = true;
            IPlanningApplication oApp = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);

            //Check for validation errors on the location tab
            if (!ValidatePageControls())
                return lResult;

            bool w_CheckDetailScreen;
            // Skipped once the user has opened the details tab. Otherwise, any effective detail
            // that is shown at start, belongs to the initial or a blank process state, and whose
            // condition formula returns true blocks the save until it is reviewed.
            if (!IsDetailTabClicked)
            {
                w_CheckDetailScreen = false;
                // Cycle throug all application details and ensure they are on the screen.
                foreach (IApplicationDetailType w_AppDet in oApp.ApplicationType.ApplicationDetailTypes)
                {
                    if (w_AppDet.IsShownInStartApplication)
                    {
                        if (w_AppDet.AddOnProcessState.IsInitialProcessState || w_AppDet.AddOnProcessState.Code.Trim() == "")
                        {
                            // A handler key of 1 or less means no condition formula is set, so
                            // that detail never blocks the save.
                            if (w_AppDet.IsEffective && w_AppDet.AddOnConditionFormula.HandlerKey > 1)
                            {
                                bool isInitial = false;
                                object Result = null;
                                lResult = ServerApplication.InvokeSpecificEvent(w_AppDet.AddOnConditionFormula.HandlerKey, CurrentUser.UserInfo, ref Result, oApp);
                                // Only a successful call that returns a real Boolean counts. A
                                // null or non-Boolean return leaves isInitial false, so that
                                // detail does not block.
                                if (lResult.IsSuccess && Result != null && Result.GetType() == typeof(Boolean))
                                {
                                    isInitial = (Boolean)Result;
                                }

                                if (isInitial)
                                {
                                    w_CheckDetailScreen = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (w_CheckDetailScreen)
                {
                    lResult = OpenMessageBox("Review details before saving");
                    return lResult;
                }
            }

            object returnValue = null;
            // Runs every agency's CustomValidate handler for the planning application. Any
            // severity other than Success, warnings included, stops the save.
            lResult = ServerApplication.InvokeAllAgencyEvents("Welririx.CDR.Planning.PlanningApplication", "CustomValidate", CurrentUser, ref returnValue, oApp);
            if (!lResult.IsSuccess || lResult.Severity != ResultSeverity.Success)
                return lResult;

            lResult = ValidateChildApplets();
            // Unlike the agency check, a child-applet warning lets the save go on; only failure or
            // Error severity stops it.
            if (!lResult.IsSuccess || lResult.Severity == ResultSeverity.Error)
                return lResult;

            bool isAssocIdInvalid = false;
            foreach (IAssociatedProperty oAssociatedProp in oApp.AssociatedProperties)
            {
                if (!ValidateAssociatedSite(oAssociatedProp))
                {
                    isAssocIdInvalid = true;
                    break;
                }
            }

            // Stops at the first invalid associated site and returns the child-validation result,
            // which is usually Success. Any message has to come from ValidateAssociatedSite.
            if (isAssocIdInvalid)
            {
                return lResult;
            }

            // Rebuilds linked locations from the current site key before the primary applicant is
            // set and the constraints are checked. The constraint checks then see the same
            // associated properties that will be saved.
            lResult = FillLinkedLocation();

            // Set Primary Applicant
            if (lResult.IsSuccess)
                lResult = SetPrimaryApplicant();

            if (!lResult.IsSuccess)
                return lResult;

            // The three hashtables are shared by the site, applicant and job-description checks,
            // and each check adds its own entries. All three checks run even after one fails, so
            // the errors applet gets every problem at once.
            System.Collections.Hashtable[] q_Hashtables = new[] { new System.Collections.Hashtable(), new System.Collections.Hashtable(), new System.Collections.Hashtable() };
            if (!CheckConstraintOnSiteTab(q_Hashtables, oApp, ref lResult))
            {
                isValid = false;
            }

            if (!CheckConstraintOnApplicantTab(q_Hashtables, oApp, ref lResult))
            {
                isValid = false;
            }

            if (!CheckConstraintOnJobDecsriptionTab(q_Hashtables, oApp, ref lResult))
            {
                isValid = false;
            }

            // Opens the errors applet only when some constraint failed but no check returned a
            // hard failure. A failed Result is returned as it is, without the applet.
            if (!isValid && lResult.IsSuccess)
            {
                lResult += CallChildApplet("Welririx.CDR.Planning.StartPlanErrorsApplet", null, PrimarySite, q_Hashtables);
                return lResult;
            }

            // Runs the GIS data miners at most once per site selection. The flag is set before the
            // run, and OnAddressPopupClosed clears it when the chosen site key changes. Both a
            // valid primary site key and start details are required.
            if (lResult.IsSuccess && !(bool)GetStateValue(DATAMINERFLAG) && IsPrimarySiteValid(oApp) && HasStartDetails(oApp))
            {
                this.SaveStateValue(DATAMINERFLAG, true);
                Result pmResult = oApp.ProcessesDataMiners("Welririx.CDR.Planning.PlanningApplet:BeforeWorkbench", "GIS");
                // A data-miner failure is shown in an error box but does not stop the save;
                // lResult is reset to Success.
                if (!pmResult.IsSuccess)
                {
                    OpenErrorBox(pmResult);
                    lResult = Result.Success;
                }
            }

            TabPageState w_tabPage = (TabPageState)GetStateValue("TabPageState");
            // Loads the start application details if the details tab was never loaded, then
            // switches to that tab. This assignment replaces any earlier Result rather than adding
            // to it.
            if (w_tabPage != null && !w_tabPage.DetailsIsLoaded && HasStartDetails(oApp))
            {
                lResult = oApp.AddStartApplicationDetails();
                object[] parms = {"tpgApplDetails"};
                lResult += VisualApplet.CallEventProc(VContext, "Rule_swpDetails", null, parms);
            }

            //Note PlanCopy is not part of the Component List, thus the need to have an applet level variable to hold on to the PlanCopy component
            if (lResult.IsSuccess)
            {
                //Clear out the old Plan Copies, as if the user changed the number of plans on the plan tab, some Plan Copies may be getting overridden.
                oApp.Application.PlanCopies.Clear();
                // Each plan copy held by the applet is copied into a new component, both its own
                // fields and its CommonPlanCopy. The new copy is attached to the application; the
                // applet-held originals are never attached.
                if (oApp.NumberOfPlans > 0)
                {
                    IPlanCopyCollection compPlanCopies = (IPlanCopyCollection)CompList.GetByID(m_COMPID_PLANCOPIES);
                    if (compPlanCopies != null)
                    {
                        foreach (IPlanCopy oCopy in compPlanCopies)
                        {
                            IPlanCopy w_PCopy = ServerApplication.NewComponent<IPlanCopy>();
                            lResult += w_PCopy.CopyFrom(oCopy);
                            lResult += w_PCopy.CommonPlanCopy.CopyFrom(oCopy.CommonPlanCopy);
                            w_PCopy.Application = oApp.Application;
                            lResult += oApp.Application.PlanCopies.Add(w_PCopy);
                        }
                    }
                }
            }
            if (lResult.IsSuccess)
            {
                string pagePath;
                // The application key is reset to 0 before AddApplication is called.
                oApp.Application.ApplicationKey = 0;
                lResult = oApp.AddApplication();
                // On success the view moves to the after-save page, which is recorded as the
                // current page.
                if (lResult.IsSuccess)
                {
                    pagePath = "/PlanApplicationAfterSave.aspx";
                    AddCurrentPage("PlanApplicationAfterSave.aspx");
                    SetViewPage(PagePath + pagePath, false);
                }
                // This code shows the initial milestone failure text, but lResult keeps the
                // failure. The account-generation codes below instead replace lResult with the
                // result of an advisory-fatal message box using the localized "AcctGenNumberSetup"
                // text.
                if(!lResult.IsSuccess && lResult.Code == 3464996)
                {
                    OpenMessageBox("Application Create - Initial Milestone Failed: " + lResult.Description);
                }
                else if (!lResult.IsSuccess)
                {
                    if(lResult.Code == 2432972 || lResult.Code == 2432971)
                    {
                        lResult = OpenMessageBox(ServerApplication.Strings.LoadLocalString("AcctGenNumberSetup", this), CmdShowMessageBox.MessageBoxType.AdvisoryFatal);
                    }
                }
            }

            return lResult;
        }

        /// <summary>
        /// Checks only the key that matches PrimarySite; any other PrimarySite value gives false.
        /// For example, with PrimarySite "parcel", ParcelKey 1 gives false and ParcelKey 42 gives
        /// true.
        /// </summary>
        private Boolean IsPrimarySiteValid(IPlanningApplication oApp)
        {
            Boolean isValid = false;
            switch (PrimarySite)
            {
                case "address":
                    if (oApp.Address.AddressKey > 1)
                    {
                        isValid = true;
                    }
                    break;
                case "property":
                    if (oApp.Property.PropertyKey > 1)
                    {
                        isValid = true;
                    }
                    break;
                case "parcel":
                    if (oApp.Parcel.ParcelKey > 1)
                    {
                        isValid = true;
                    }
                    break;
                case "asset":
                    if (oApp.Asset.AssetKey > 1)
                    {
                        isValid = true;
                    }
                    break;
            }
            return isValid;
        }

        /// <summary>
        /// Refreshes the linked-site and associated-property grids and always returns Success.
        /// </summary>
        public Result LoadSitesGrids()
        {
            Result lResult = Result.Success;
            IPlanningApplication compPlanning = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);

            object oGrid = GetControlValueContaining("grLinkSite");
            object oAssocuatedGrid = GetControlValueContaining("grAssocProp");

            // The grid states stored as control values are used first, and each is refreshed if
            // present. The Grid controls on the page are used only when neither state is found,
            // and then only when both controls exist.
            if (oGrid != null || oAssocuatedGrid != null)
            {
                if (oGrid != null)
                    ((GridState)oGrid).Refresh(true);
                if (oAssocuatedGrid != null)
                    ((GridState)oAssocuatedGrid).Refresh(true);
            }
            else
            {
                oGrid = FindControl("grLinkSite");
                oAssocuatedGrid = FindControl("grAssocProp");
                if (oGrid != null && oAssocuatedGrid != null)
                {
                    ((Grid)oGrid).State.Refresh(true);
                    ((Grid)oAssocuatedGrid).State.Refresh(true);
                }
            }

            return lResult;
        }

        /// <summary>Clears the associated application properties
        /// </summary>
        /// <returns></returns>
        public Result ClearLinkedLocation()
        {
            Result lResult = Result.Success;
            //clear the associated properties and linked locations when linked location changes.
            IPlanningApplication oApp = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
            if (oApp != null)
            {
                //First Clear out the Associated Property Collection so that it reflects what is on the ones on the grid
                IAssociatedPropertyCollection assoc = (IAssociatedPropertyCollection)NewComponent("Welririx.CDR.Planning.AssociatedPropertyCollection", CurrentUser);
                // Matching entries are gathered into a separate collection first, so nothing is
                // removed from AssociatedProperties while it is being enumerated.
                foreach (IAssociatedProperty associatedProperty in oApp.AssociatedProperties)
                {
                    if (associatedProperty.isLinkedLocation)
                    {
                        assoc.Add(associatedProperty);
                    }
                }

                foreach (IAssociatedProperty associatedProperty in assoc)
                {
                    // Only the result of the last Remove is kept and returned.
                    lResult = oApp.AssociatedProperties.Remove(associatedProperty);
                }
            }
            LoadSitesGrids();
            return lResult;
        }


        /// <summary>
        /// Takes the first site key above 1, checking address, then property, then parcel, then
        /// asset. For example, AddressKey 1 with PropertyKey 77 fills from property 77 even if a
        /// parcel key is also set.
        /// </summary>
        public Result FillLinkedLocation()
        {
            Result lResult = Result.Success;
            IPlanningApplication oApp = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
            if (oApp != null)
            {
                if (oApp.Address.AddressKey > 1)
                {
                    lResult = FillLinkedLocation(ApplicationSiteOption.Address, oApp.Address.AddressKey);
                    if (lResult.IsSuccess)
                    {
                        // After an address fill, the primary applicant is set again, but only when
                        // the applicant still has contact key 1, the value the code uses for no
                        // contact.
                        IApplicant applicant = CompList.GetById<IApplicant>(m_COMPID_PRIMARYAPPLICANT);
                        if (applicant != null && applicant.Contact.ContactKey == 1)
                        {
                            lResult = SetPrimaryApplicant();
                        }
                    }

                }
                else if (oApp.Property.PropertyKey > 1)
                {
                    lResult = FillLinkedLocation(ApplicationSiteOption.Property, oApp.Property.PropertyKey);
                }
                else if (oApp.Parcel.ParcelKey > 1)
                {
                    lResult = FillLinkedLocation(ApplicationSiteOption.Parcel, oApp.Parcel.ParcelKey);
                }
                else if (oApp.Asset.AssetKey > 1)
                {
                    lResult = FillLinkedLocation(ApplicationSiteOption.Asset, oApp.Asset.AssetKey);
                }
                else
                {
                    // When no site key is set, the linked locations are cleared and the owners
                    // refreshed, so the grids show no linked sites.
                    lResult = ClearLinkedLocation();
                    if (lResult.IsSuccess)
                    {
                        lResult = RefreshPropertyOwners();
                    }
                }

            }
            return lResult;
        }

        /// <summary>
        /// Sets the given site key on the application and then rebuilds the linked properties from
        /// it. A key of 1 or less skips the assignment but still clears and refills from whatever
        /// keys are already set.
        /// </summary>
        public Result FillLinkedLocation(ApplicationSiteOption type, int key)
        {
            Result lResult = Result.Success;
            IPlanningApplication oApp = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
            if (oApp != null)
            {
                if (key > 1)
                {
                    switch (type)
                    {
                        case ApplicationSiteOption.Address:
                            oApp.Address.AddressKey = key;
                            break;
                        case ApplicationSiteOption.Parcel:
                            oApp.Parcel.ParcelKey = key;
                            break;
                        case ApplicationSiteOption.Property:
                            oApp.Property.PropertyKey = key;
                            break;
                        case ApplicationSiteOption.Asset:
                            oApp.Asset.AssetKey = key;
                            break;

                    }
                }
                // The old linked entries are cleared before FillLinkedProperties, so locations
                // from a previous site do not stay behind. Property owners are refreshed only if
                // every earlier step succeeded.
                lResult = ClearLinkedLocation();
                if (lResult.IsSuccess)
                {
                    lResult = oApp.FillLinkedProperties();
                }
                if (lResult.IsSuccess)
                {
                    lResult = RefreshPropertyOwners();
                }

                //Load the Appropriate grids on the site screen.

                lResult += LoadSitesGrids();
            }

            return lResult;
        }

        /// <summary>
        /// Asset ID on change rule
        /// </summary>
        /// <returns></returns>
        public Result OnAssetIDChanged()
        {
            Result lResult = Result.Success;
            lResult = ValidateChildApplets();
            if (lResult.IsSuccess && lResult.Severity != ResultSeverity.Error && PrimarySite == "asset")
            {
                lResult = FillLinkedLocation();
                if (lResult.IsSuccess)
                {
                    lResult = LoadSitesGrids();
                }
            }
            return lResult;
        }

        /// <summary>
        /// Expects the asset popup's GridState as the first argument; anything else, or no
        /// argument, does nothing and returns Success.
        /// </summary>
        public Result OnAssetPopupClosed(params object[] val)
        {
            Result lResult = Result.Success;
            if (val.Length > 0 && val[0] is GridState)
            {
                lResult = FillLinkedLocation(ApplicationSiteOption.Asset, Converter.CastToInt(((GridState)val[0]).SelectedKey));
                if (lResult.IsSuccess)
                {
                    lResult = LoadSitesGrids();
                }
            }
            return lResult;
        }

        /// <summary>
        /// Marks the applicant tab for reload, because an address fill can change the primary
        /// applicant.
        /// </summary>
        public Result OnAddressPopupClosed(int key)
        {
            Result lResult = Result.Success;

            TabPageState state = (TabPageState)GetStateValue("TabPageState");
            if (state != null)
                state.ApplicantIsLoaded = false;

            lResult = FillLinkedLocation(ApplicationSiteOption.Address, key);
            if (lResult.IsSuccess)
            {
                lResult = LoadSitesGrids();
            }
            //check if this was the poskey address to select
            PrimarySiteKey = PrimarySite + "_" + key;
            if (PrimarySiteKey != LastSiteKey)
            {
                this.SaveStateValue(DATAMINERFLAG, false);
                LastSiteKey = PrimarySiteKey;
            }
            return lResult;
        }

        /// <summary>
        /// Opens the parcel search popup with ParcelIDPopupClosed as its close callback.
        /// </summary>
        public Result OnParcelPopup()
        {
            Result lResult = Result.Success;
            lResult = CallChildApplet("Welririx.CDR.ParcelSearchPopupApplet", ParcelIDPopupClosed, true);
            return lResult;
        }


        public Result ParcelIDPopupClosed(params object[] val)
        {
            Result lResult = Result.Success;
            IPlanningApplication oApp = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
            // The parcel key is reset to 1 first, so a cancelled or empty selection leaves no
            // parcel chosen.
            oApp.Parcel.ParcelKey = 1;
            if (val != null && val.Length > 0 && val[0].ToString() != "null")
            {
                // The direct cast needs SelectedKey to hold a boxed int; any other type throws.
                int ParcelKey = (int)((GridState)val[0]).SelectedKey;
                if (ParcelKey > 1)
                {
                    oApp.Parcel.ParcelKey = ParcelKey;
                    lResult = oApp.Parcel.LoadByKey();
                    // Linked locations are filled only when the parcel loads and exists, so a key
                    // for a missing parcel leaves the key set but adds no linked entries.
                    if (lResult.IsSuccess && !lResult.IsNoDataFound)
                    {
                        lResult = FillLinkedLocation(ApplicationSiteOption.Parcel, ParcelKey);
                        if (lResult.IsSuccess)
                        {
                            lResult = LoadSitesGrids();
                        }
                    }
                }
            }
            return lResult;
        }


        /// <summary>
        /// Expects an int associated-property key as the first argument. It opens the viewer applet
        /// that matches the type of the first entry with that key, and does nothing if no entry
        /// matches.
        /// </summary>
        public Result OnLocationInfoViewer(params object[] obj)
        {
            Result lResult = Result.Success;
            if (obj != null && obj.Length >= 1)
            {
                int AssociatedPropKey = (int)obj[0];
                IPlanningApplication oApp = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
                if (oApp != null)
                {
                    foreach (IAssociatedProperty oProp in oApp.AssociatedProperties)
                    {
                        if (oProp.AssociatedPropertyKey == AssociatedPropKey)
                        {
                            switch (oProp.Type)
                            {
                                case ApplicationSiteOption.Address:
                                    lResult = CallChildApplet("Welririx.Property.AddressViewerApplet", null, oProp.Address.AddressKey, true);
                                    break;
                                case ApplicationSiteOption.Parcel:
                                    lResult = CallChildApplet("Welririx.Property.ParcelViewerApplet", null, oProp.Parcel.ParcelKey, true);
                                    break;
                                case ApplicationSiteOption.Property:
                                    lResult = CallChildApplet("Welririx.Property.PropertyViewerApplet", null, oProp.Property.PropertyKey, true);
                                    break;
                                case ApplicationSiteOption.Asset:
                                    // An asset with no linear range (both ends 0 or less) opens
                                    // the plain asset viewer. Otherwise the roadway viewer opens
                                    // on that asset with its from and to footage.
                                    if ((oProp.LinearFromFeet <= 0 && oProp.LinearToFeet <= 0))
                                    {
                                        lResult = CallChildApplet("Welririx.AssetManagement.AssetInfoViewerApplet", null, oProp.Asset.AssetKey, true);
                                    }
                                    else
                                    {
                                        lResult = CallChildApplet("Welririx.AssetManagement.Roadway.RoadwayInfoViewerApplet", null, oProp.Asset.AssetKey, oProp.LinearFromFeet, oProp.LinearToFeet, true, true);
                                    }
                                    break;

                            }
                            break;
                        }
                    }
                }
            }
            return lResult;
        }
        /// <summary>
        /// Retrieves the Primary Key in assosiation to the Moniker name
        /// </summary>
        /// <param name="sMoniker">Moniker Name</param>
        /// <param name="nPrimaryKey">out value, Primary Key</param>
        /// <returns>Result Code</returns>
        private Result GetPrimaryKey(string sMoniker, out int nPrimaryKey)
        {
            int nPKey = 0;
            Result result = Result.Success;
            if (ChildDelegates.Count > 0)
            {
                foreach (VisualDelegate oDelegate in ChildDelegates)
                {
                    if (oDelegate != null)
                    {
                        if (oDelegate.Moniker.CompareTo(sMoniker) == 0)
                        {
                            object oPropertyValue = GetDelegateProperty(oDelegate, "PrimaryKey");
                            if (oPropertyValue == null) break;

                            // This cast needs the property to hold a boxed int.
                            nPKey = (int)oPropertyValue;
                            break; // get out of the function, we have what we need
                        }
                    }
                }
            }

            nPrimaryKey = nPKey;

            return result;
        }

        public void OnAddressEditCancel()
        {
            OnHomeClick();
        }

        /// <summary>
        /// Opens the standard operating procedures page in a 600 by 436 window and records it as
        /// the current page only if the window opened.
        /// </summary>
        public Result OpenStartInstructions()
        {
            Result result = Result.Success;
            try
            {
                result = OpenWindow(this.PagePath + "/PlanStdOperatingProcedures.aspx", 600, 436);
                if (result.IsSuccess)
                {
                    AddCurrentPage("PlanStdOperatingProcedures.aspx");
                }
            }
            catch (Exception ex)
            {
                // An exception is shown in an error box and is not rethrown, so the returned
                // result is the one from before the throw, usually Success.
                OpenErrorBox(ex);
            }
            return result;
        }

        /// <summary>
        /// Validates under the "TypeChange" rule set. On failure, the type box's message is shown
        /// at field level; otherwise the application type change is applied.
        /// </summary>
        public Result OnApplicationTypeChange()
        {
            Result lResult = Result.Success;
            ValidationType = "TypeChange";
            if (!this.ValidatePageControls())
            {
                lResult = SetSingleControlValidationMessage(GetDecoratedName("APTypeEditBox"));
            }
            else
            {
                IPlanningApplication oPlanning = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
                if (oPlanning != null)
                {
                    lResult = APTypeChanged(oPlanning);
                }
            }
            return lResult;
        }

        private Result SetSingleControlValidationMessage(String controlID)
        {
            Result lResult = Result.Success;
            // Acts only when exactly one validation message command is queued and it targets the
            // given control, so a message is shown at field level only when it is the sole error.
            // Always returns Success.
            var validationCmds = Page.Commands.Items.Cast<Command>().OfType<CmdSetValidationMsg>();
            if (validationCmds.Count() == 1)
            {
                var cmd = validationCmds.ToList()[0];
                if (cmd.ControlId == controlID)
                {
                    cmd.FieldLevel = true;
                }
            }

            return lResult;
        }

        /// <summary>
        /// Handles a change of site type. It clears the linked locations and every site component
        /// except the chosen one, removes the address and asset child applets, and reloads the
        /// sites tab. It returns nothing, so every Result along the way is discarded.
        /// </summary>
        public void OnSelectSiteRule()
        {
            Result lResult = Result.Success;
            PrimarySite = (String)GetControlValue(GetDecoratedName("ddbSiteType"));
            IPlanningApplication oApp = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
            if (oApp != null)
            {
                lResult = ClearLinkedLocation();
                // Each case keeps only the site component that matches the new type; an unknown
                // value leaves all four site components as they are.
                switch (PrimarySite)
                {
                    case "property":
                        oApp.Address.Clear();
                        oApp.Parcel.Clear();
                        oApp.Asset.Clear();
                        break;
                    case "parcel":
                        PrimarySite = "parcel";
                        oApp.Address.Clear();
                        oApp.Property.Clear();
                        oApp.Asset.Clear();
                        break;
                    case "address":
                        oApp.Asset.Clear();
                        oApp.Parcel.Clear();
                        oApp.Property.Clear();
                        break;
                    case "asset":
                        oApp.Parcel.Clear();
                        oApp.Address.Clear();
                        oApp.Property.Clear();
                        break;
                }
                // Building floor and room are kept only for asset sites.
                if (!"asset".Equals(PrimarySite))
                {
                    oApp.BuildingFloor.Clear();
                    oApp.BuildingRoom.Clear();
                }

                VisualDelegate addressFullDelegate = FindChild("Welririx.Property.AddressFullApplet");
                if (addressFullDelegate != null)
                    RemoveChild(addressFullDelegate.AppletID);

                // Asset control applet IDs are gathered first and removed afterwards, so
                // ChildDelegates is not changed while it is being enumerated.
                ArrayList toRemoveList = new ArrayList();
                foreach (VisualDelegate oDelegate in ChildDelegates)
                {
                    if (oDelegate.AppletID.Contains("Welririx.AssetManagement.AssetControl"))
                    {
                        toRemoveList.Add(oDelegate.AppletID);
                    }
                }
                foreach (Object id in toRemoveList)
                {
                    RemoveChild((String)id);
                }

                lResult += RefreshPropertyOwners();
                // Marks the site tab as not loaded, so OnSelectSitesTab rebuilds it for the new
                // site type.
                TabPageState w_TabPage = (TabPageState)GetStateValue("TabPageState");
                if (w_TabPage != null)
                {
                    w_TabPage.SiteIsLoaded = false;
                }
                lResult += this.OnSelectSitesTab();
            }
            else
            {
                this.OpenMessageBox("Unable to get Application Component from the CompList.");
            }
        }

        /// <summary>
        /// Hidden shows a blank page and hides the site-type dropdown. Any other constraint shows
        /// the info control for PrimarySite and makes its key field required only when the
        /// constraint is Required.
        /// </summary>
        private Result SwapInfoControl(CDRConstraintsEnum constraint)
        {
            Result lResult = Result.Success;
            if (constraint == CDRConstraintsEnum.Hidden)
            {
                lResult += SwapView(SiteTabDecorator + "ctlInfo", (this.PagePath + @"/PlanDetailBlankPage.ascx"));
                lResult += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ddbSiteType"), "Visible", false));
            }
            else
            {
                switch (PrimarySite)
                {
                    case "property":
                        lResult = SwapView(SiteTabDecorator + "ctlInfo", (this.PagePath + @"/PlanningInfoProperty.ascx"));
                        lResult += Page.AddCommand(new CmdSetMapDrawerID("mdAddressGIS", "CDR.Planning.PlanningApplet:AddressEditDetail-Property", CurrentUser));
                        lResult += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ddbSiteType"), "Visible", true));
                        lResult += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("hebPropertyID"), "Required", constraint == CDRConstraintsEnum.Required));
                        break;
                    case "parcel":
                        lResult = SwapView(SiteTabDecorator + "ctlInfo", (this.PagePath + @"/PlanningInfoParcel.ascx"));
                        lResult += Page.AddCommand(new CmdSetMapDrawerID("mdAddressGIS", "CDR.Planning.PlanningApplet:AddressEditDetail-Parcel", CurrentUser));
                        lResult += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ddbSiteType"), "Visible", true));
                        lResult += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebParcelID"), "Required", constraint == CDRConstraintsEnum.Required));
                        break;
                    case "asset":
                        lResult = SwapView(SiteTabDecorator + "ctlInfo", (this.PagePath + @"/InfoAsset.ascx"));
                        lResult += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ddbSiteType"), "Visible", true));
                        AssetControl l_assetControl = (AssetControl)FindControl(GetDecoratedName("AssetControl1"));
                        if (l_assetControl != null)
                            l_assetControl.AssetRequired = constraint == CDRConstraintsEnum.Required;
                        break;
                    // Address and any unrecognised site type use the address view. The existing
                    // address full applet is removed first so the swapped-in view does not reuse
                    // it.
                    default:
                        VisualDelegate addressFullDelegate = FindChild("Welririx.Property.AddressFullApplet");
                        if (addressFullDelegate != null)
                            RemoveChild(addressFullDelegate.AppletID);
                        lResult = SwapView(SiteTabDecorator + "ctlInfo", (this.PagePath + @"/PlanningInfoAddress.ascx"));
                        lResult += Page.AddCommand(new CmdSetMapDrawerID("mdAddressGIS", "CDR.Planning.PlanningApplet:AddressEditDetail-Address", CurrentUser));
                        lResult += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ddbSiteType"), "Visible", true));

                        // The address control may not exist yet after the swap, so the required
                        // flag is set only if it is found.
                        Property.AddressControl l_AddressControl = (Property.AddressControl)FindControl(GetDecoratedName("uccPlanApplicationAddress"));
                        if (l_AddressControl != null)
                            l_AddressControl.Required = constraint == CDRConstraintsEnum.Required;
                        break;
                }
            }
            return lResult;
        }
    }
}
