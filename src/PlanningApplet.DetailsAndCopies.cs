/*
 * Handles the start-application page's site selection from the map, the buttons that open related
 * child applets, the filter-code popups, the agency detail extensions shown on the details tab,
 * and the editing of plan copies. Most handlers first fetch the planning application from CompList
 * under m_CDRPlanning and do nothing further when it is missing or its key is not above 1. The
 * plan copy collection lives in CompList under m_COMPID_PLANCOPIES, and the copy being edited
 * lives under m_COMPID_PLANCOPY. A work-type or occupancy popup handler must store the calling
 * control in the session before OnFilterCodePopupClosed reads it back. OnCopyInfo opens the copy
 * popup, and the save handlers there validate through ValidatePlanCopy before writing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.CDR;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.CDR.Planning
{
	public partial class PlanningApplet : CDRStartApplicationAppletBase, ILocationBasedStartProcess
	{
        #region ILocationBasedStartProcess Members
        /// <summary>
        /// This Event is raised from MapDrawerApplet when 
        /// an Address/Parcel/LandParcel/Asset is selected on the Map (For CDR Module - Start Application Page)
        /// </summary>
        /// <param name="SelectedComp">Selected Property Information(Address/Parcel/LandParcel/Asset) from the Map</param>
        public Result OnMapDrawerSetLocation(IComponent SelectedComp)
        {
            // The result stays Success when the application is missing or the selection is
            // rejected. In both cases the tab-state reset and tab reselection below still run.
            Result res = Result.Success;
            IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
            if ((planningApplication != null))
            {
                // Only a loaded component with an int primary key greater than 1 is accepted. A
                // key of 1, or a non-int key, leaves the current site information untouched.
                if ((SelectedComp != null) && SelectedComp.IsLoaded && (SelectedComp.PrimaryKey is int) && (Converter.CastToInt(SelectedComp.PrimaryKey) > 1))
                {
                    // The old site data is cleared before a new key is set, so only one of
                    // address, parcel, property or asset stays filled. If clearing fails, none of
                    // the branches below run.
                    res = ClearAllSiteInformation();

                    if (res.IsSuccess)
                    {
                        // The type checks run in order and the first match wins. An asset is taken
                        // only when HasAsset is true. If no branch matches, no key is stored, but
                        // OnSelectSiteRule and FillLinkedLocation still run.
                        if (SelectedComp is Welririx.Property.IAddress)
                        {
                            planningApplication.Address.PrimaryKey = SelectedComp.PrimaryKey;
                            // The site-type drop-down is set to the kind of key just stored, and
                            // its result becomes the method's result.
                            res = SetControlValue(GetDecoratedName("ddbSiteType"), "address");
                        }
                        else if (SelectedComp is Welririx.Property.IParcel)
                        {
                            planningApplication.Parcel.PrimaryKey = SelectedComp.PrimaryKey;
                            res = SetControlValue(GetDecoratedName("ddbSiteType"), "parcel");
                        }
                        else if (SelectedComp is Welririx.Property.IPropertyInformation)
                        {
                            planningApplication.Property.PrimaryKey = SelectedComp.PrimaryKey;
                            res = SetControlValue(GetDecoratedName("ddbSiteType"), "property");
                        }
                        else if ((SelectedComp is Welririx.AssetManagement.IBaseAsset) && (HasAsset))
                        {
                            planningApplication.Asset.PrimaryKey = SelectedComp.PrimaryKey;
                            res = SetControlValue(GetDecoratedName("ddbSiteType"), "asset");
                        }
                        //Load Selected record
                        OnSelectSiteRule();
                        FillLinkedLocation();
                    }
                }
            }
            else
            {
                OpenMessageBox("Unable to get PlanningApplication from the CompList.");
            }
            // These flags are set to false whatever the outcome above, marking the site and
            // applicant tabs as not loaded.
            TabPageState tabPageState = (TabPageState)GetStateValue("TabPageState");
            if (tabPageState != null)
            {
                tabPageState.SiteIsLoaded = false;
                tabPageState.ApplicantIsLoaded = false;
            }

            // Only the sites and applicants tabs are re-selected inside tpApplInfo. Any other
            // stored tab name, or no stored name, leaves the selection as it is.
            string currentTab = (string)GetStateValue(m_CurrentTab);
            if (currentTab != null)
            {
                switch (currentTab)
                {
                    case "tpgApplSites":
                        SetCurrentTab(GetDecoratedName("tpApplInfo"), "tpgApplSites");
                        break;
                    case "tpgApplApplicants":
                        SetCurrentTab(GetDecoratedName("tpApplInfo"), "tpgApplApplicants");
                        break;
                    default:
                        break;
                }
            }
            return res;
        }
        /// <summary>
        /// For each extension whose parent is a Component and which has no child yet, scans the
        /// parent's Children and keeps the last IEnhancedComponent found, then removes the agency
        /// children from the parent. An empty collection returns Success. Otherwise the result is
        /// the one from the last parent processed.
        /// </summary>
        private Result SetEnhancedComponents(AgencyPageExtensionColl coll)
        {

            Result res = Result.Success;
            foreach (AgencyPageExtension ext in coll)
            {
                Component comp = ext.ParentComponent as Component;
                if ((comp != null) && (ext.ChildComponent == null))
                {
                    //set the child component to be the last agency component added to the parent
                    foreach (DictionaryEntry oEntry in (IDictionary)comp.Children)
                    {
                        //child components are added later than the agency component because 
                        //agency components need request id
                        if (oEntry.Value is IEnhancedComponent)
                        {
                            // Each match overwrites the earlier one, so the child ends up being
                            // the last enhanced entry in the dictionary's enumeration order.
                            ext.ChildComponent = (IComponent)oEntry.Value;
                        }
                    }
                    // Runs only after the child reference is captured, so the extension keeps its
                    // child even after the parent drops its agency children.
                    res = comp.RemoveAgencyChildren();
                }
            }
            return res;
        }

        #endregion
        #region Public Event Handlers

        /// <summary>
        /// Check application Status
        /// </summary>
        public Result OnCheckApplicationStatus()
        {
            Result res = Result.Success;
            IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);

            // A key greater than 1 is treated here as a usable application. Otherwise no child
            // applet opens and Success is returned.
            if ((planningApplication != null) && (planningApplication.PlanningApplicationKey > 1))
            {
                res = CallChildApplet("Welririx.CDR.Planning.PlanCheckApplicationStatusApplet", null, true, planningApplication.PlanningApplicationKey);
            }
            return res;
        }

        /// <summary>
        /// Re-enter a new permit button click
        /// </summary>
        public Result NewApp()
        {
            Result res = Result.Success;
            // The home handler is called only when the applet is not a popup. IsPopup is then
            // passed on to the new PlanningApplet call.
            if (!IsPopup)
            {
                OnHomeClick();
            }
            res = CallChildApplet("Welririx.CDR.Planning.PlanningApplet", null, IsPopup);
            return res;
        }

        /// <summary>
        /// application information viewer button click
        /// </summary>
        public Result OnApplicationInfoViewer()
        {
            Result res = Result.Success;
            IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);

            if ((planningApplication != null) && (planningApplication.PlanningApplicationKey > 1))
            {
                // Passes only the application key. The viewer applet receives no delegate, so
                // nothing here reacts when it closes.
                res = CallChildApplet("Welririx.CDR.Planning.PlanApplicationViewerApplet", null, planningApplication.PlanningApplicationKey);
            }
            return res;
        }

        /// <summary>
        /// Pay Fee button click
        /// </summary>
        public Result PayFee()
        {
            Result res = Result.Success;
            IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);

            if ((planningApplication != null) && (planningApplication.PlanningApplicationKey > 1))
            {
                // Follows the same guard as the viewer and status handlers: no fee applet opens
                // unless the application has a key above 1.
                res = CallChildApplet("Welririx.CDR.Planning.PlanFeePayApplet", null, planningApplication.PlanningApplicationKey);
            }
            return res;
        }

        /// <summary>
        /// Start a same type of application with the same copy information
        /// </summary>
        public Result NewAppSameInfo()
        {
            Result res = Result.Success;
            IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);

            if ((planningApplication != null) && (planningApplication.PlanningApplicationKey > 1))
            {
                // Reloads the application by key before copying from it. A failed load, or one
                // that reports no data, starts nothing and returns the load result.
                res = planningApplication.LoadByKey();
                if (res.IsSuccess && !res.IsNoDataFound)
                {
                    // A detail collection already saved in state under "DetailCollection" is
                    // reused. Otherwise a new one is created.
                    IApplicationDetailCollection addDetailColl = (IApplicationDetailCollection)GetStateValue("DetailCollection");
                    if (addDetailColl == null)
                    {
                        addDetailColl = (IApplicationDetailCollection)NewComponent("Welririx.CDR.Planning.ApplicationDetailCollection");
                    }

                    // The current plan copy collection is passed on if present. Otherwise a new
                    // collection is created and passed.
                    IPlanCopyCollection planCopyColl = (IPlanCopyCollection)CompList.GetByID(m_COMPID_PLANCOPIES);
                    if (planCopyColl == null)
                    {
                        planCopyColl = (IPlanCopyCollection)NewComponent("Welririx.CDR.Planning.PlanCopyCollection");
                    }

                    Welririx.UI.Web.DetailPages.CopyEnhancedCompDetails CopyDetailHelper = new Welririx.UI.Web.DetailPages.CopyEnhancedCompDetails(this as Welririx.UI.Web.VisualApplet);
                    // Copies the loaded application's details into addDetailColl through the
                    // helper, typed by the detail-type collection.
                    res = CopyDetailHelper.CopyStartDetails<IApplicationDetailTypeCollection>((IComponentCollection)addDetailColl, planningApplication.ApplicationDetails, true);

                    // The new applet receives the reloaded application, the filled detail
                    // collection and the plan copies, in that order.
                    res = CallChildApplet("Welririx.CDR.Planning.PlanningApplet", null, IsPopup, planningApplication, addDetailColl, planCopyColl);
                }
            }
            return res;
        }

        /// <summary>
        /// Open popup to select work type
        /// </summary>
        public Result OnWorkTypePopup()
        {
            Result res = Result.Success;
            // The source control's id is stored in the session under SessionPopupSource.
            // OnFilterCodePopupClosed reads it to know which control receives the picked code.
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            // Opens the filter popup for the WorkType group, passing the current application type
            // and work type values as the starting filter.
            res = CallChildApplet("Welririx.CDR.Planning.PlanFilterCodePopupApplet",
                new EventDelegate(OnFilterCodePopupClosed), CDRFilterCodeGroupType.WorkType,
                GetControlValue(GetDecoratedName("APTypeEditBox")),
                GetControlValue(GetDecoratedName("WorkTypeEditBox")));

            return res;
        }

        /// <summary>
        /// Open popup to select occupancy class
        /// </summary>
        public Result OnOccupancyTypePopup()
        {
            Result res = Result.Success;
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            // Three argument sets are possible. When both application type and work type are
            // filled, the three values are passed with no group type. When only work type is
            // filled, the OccupancyType group is used with work type. Otherwise the OccupancyClass
            // group is used with application type.
            if (((string)GetControlValue(GetDecoratedName("APTypeEditBox"))).Trim() != "" &&
                ((string)GetControlValue(GetDecoratedName("WorkTypeEditBox"))).Trim() != "")
            {
                res = CallChildApplet("Welririx.CDR.Planning.PlanFilterCodePopupApplet",
                    new EventDelegate(OnFilterCodePopupClosed),
                    GetControlValue(GetDecoratedName("APTypeEditBox")),
                    GetControlValue(GetDecoratedName("WorkTypeEditBox")),
                    GetControlValue(GetDecoratedName("OccupancyTypeEditBox")));
            }
            else if (((string)GetControlValue(GetDecoratedName("WorkTypeEditBox"))).Trim() != "")
            {
                res = CallChildApplet("Welririx.CDR.Planning.PlanFilterCodePopupApplet",
                    new EventDelegate(OnFilterCodePopupClosed), CDRFilterCodeGroupType.OccupancyType,
                    GetControlValue(GetDecoratedName("WorkTypeEditBox")),
                    GetControlValue(GetDecoratedName("OccupancyTypeEditBox")));
            }
            else
            {
                res = CallChildApplet("Welririx.CDR.Planning.PlanFilterCodePopupApplet",
                    new EventDelegate(OnFilterCodePopupClosed), CDRFilterCodeGroupType.OccupancyClass,
                    GetControlValue(GetDecoratedName("APTypeEditBox")),
                    GetControlValue(GetDecoratedName("OccupancyTypeEditBox")));
            }

            return res;
        }

        /// <summary>
        /// Work Type/Occupancy Type popup gets closed
        /// </summary>
        public Result OnFilterCodePopupClosed(params object[] info)
        {
            Result res = Result.Success;
            // With a null or empty info array nothing is changed, and the session entry stays in
            // place.
            if ((info != null) && (info.Length > 0))
            {
                // The caller's id is read and then removed, so a later close cannot reuse it. Only
                // info[0] is written into that control, and focus is then queued back to it.
                string strCallerCtlName = (string)VContext.Session[SessionPopupSource];
                VContext.Session.Remove(SessionPopupSource);
                SetControlValue(strCallerCtlName, info[0].ToString());
                res = Page.AddCommand(new Welririx.UI.Web.CmdSetFocus(strCallerCtlName));
            }
            return res;
        }

        /// <summary>
        /// Event handler to add Agency records
        /// </summary>
        public Result AddAgencyDetailRecords()
        {
            Result res = Result.Success;
            AgencyPageExtensionColl agencyComponents = null;
            // agencyClassName and orderList are parallel lists. Entry n of each comes from the
            // same detail.
            ArrayList agencyClassName = new ArrayList();
            ArrayList orderList = new ArrayList();
            IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
            if (planningApplication != null)
            {
                bool foundAgency = false;
                orderList = new ArrayList();

                IApplicationDetailCollection listOfApplicationDetails;
                // Sorting by display order fixes the order in which extensions are requested and
                // later paired with details.
                res = planningApplication.ApplicationDetails.GetSortedListByDisplayOrder(out listOfApplicationDetails);
                if (res.IsSuccess && (listOfApplicationDetails != null))
                {
                    foreach (IApplicationDetail appDetail in listOfApplicationDetails)
                    {
                        // Only details whose type is shown in the start application and has a
                        // non-empty class name get an extension.
                        if ((appDetail.ApplicationDetailType.IsShownInStartApplication) && (appDetail.ApplicationDetailType.ClassName.Length > 0))
                        {
                            agencyClassName.Add(appDetail.ApplicationDetailType.ClassName);
                            orderList.Add(appDetail);
                            foundAgency = true;
                        }
                    }
                    if (foundAgency)
                    {
                        // The extension collection is fetched only when at least one qualifying
                        // detail was found.
                        res = ServerApplication.GetPageExtensionCollection(agencyClassName, out agencyComponents);
                        if ((agencyComponents != null) && (res.IsSuccess))
                        {
                            int index = 0;
                            foreach (AgencyPageExtension comp in agencyComponents)
                            {
                                // Extensions are paired with details by position, so the
                                // collection is expected in the order of the requested names. For
                                // example, the second extension gets the second sorted detail.
                                comp.ParentComponent = (IComponent)orderList[index++];
                            }
                            // Place the new component on the swap control
                            Welririx.UI.Web.Controls.CmdSwapAgencyView swapCommand;
                            // The swap result is added to res, so a failure there is kept
                            // alongside the earlier results.
                            res += Welririx.UI.Web.ServerControlUtils.SwapPageExtension(agencyComponents, VContext, GetDecoratedName("uccDetailSwap"), out swapCommand);
                        }
                    }
                }
            }
            else
            {
                // A missing application is reported as an error result with code 6 rather than as
                // a message box.
                res = new Result(this, 6, ResultSeverity.Error, "Planning application missing from component list");
            }
            return res;
        }

        /// <summary>
        /// Event handler to reload Agency records
        /// </summary>
        public Result ReloadAgencyDetailRecords(bool bFirstLoadedFromRuleSwp)
        {
            Result res = Result.Success;
            IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
            if (planningApplication != null)
            {
                AgencyPageExtensionColl agencyComponents = null;
                ArrayList agencyClassName = new ArrayList();
                ArrayList orderList = new ArrayList();
                bool foundAgency = false;

                // Collects the detail types that currently apply to this application type. The
                // passes below use it to add missing detail rows and remove rows that no longer
                // apply.
                IApplicationDetailTypeCollection coll = (IApplicationDetailTypeCollection)NewComponent("Welririx.CDR.Planning.ApplicationDetailTypeCollection");
                object ret = null;
                foreach (IApplicationDetailType applDetailType in planningApplication.ApplicationType.ApplicationDetailTypes)
                {
                    if (applDetailType.IsShownInStartApplication)
                    {
                        // A type qualifies when it is shown in the start application, has an
                        // initial add-on state or a blank state code, and is effective.
                        if (applDetailType.AddOnProcessState.IsInitialProcessState || applDetailType.AddOnProcessState.Code.Trim() == "")
                        {
                            if (applDetailType.IsEffective)
                            {
                                // A type with a condition formula (handler key above 1) is added
                                // only if the formula returns a bool true. A failed call, a null
                                // return or a non-bool return leaves it out.
                                if (applDetailType.AddOnConditionFormula.HandlerKey > 1)
                                {

                                    bool aFlag = false;
                                    // res takes the result of each formula call in turn. The check
                                    // before the add pass sees the last call made, and types
                                    // without a formula leave res unchanged.
                                    res = ServerApplication.InvokeSpecificEvent(applDetailType.AddOnConditionFormula.HandlerKey, CurrentUser.UserInfo, ref ret, planningApplication);
                                    if (res.IsSuccess)
                                    {
                                        if ((ret != null) && (ret.GetType() == typeof(bool)))
                                        {
                                            aFlag = (bool)ret;
                                        }
                                    }
                                    if (aFlag)
                                    {
                                        coll.Add(applDetailType);
                                    }
                                }
                                else
                                {
                                    coll.Add(applDetailType);
                                }
                            }
                        }
                    }
                }

                if (res.IsSuccess)
                {
                    bool bSwpPlan = false;
                    foreach (IApplicationDetailType aType in coll)
                    {
                        // A type needs a new detail row only when no existing detail already uses
                        // its type key.
                        bool bHasRequired = true;
                        foreach (IApplicationDetail aDetailInfo in planningApplication.ApplicationDetails)
                        {
                            if ((aDetailInfo.ApplicationDetailType.ApplicationDetailTypeKey) == (aType.ApplicationDetailTypeKey))
                            {
                                bHasRequired = false;
                                break;
                            }
                        }
                        if (bHasRequired)
                        {
                            // Each new row is linked to the application and given the type key.
                            // The loop stops at the first failed add, and bSwpPlan records that
                            // the details changed.
                            IApplicationDetail line = (IApplicationDetail)NewComponent("Welririx.CDR.Planning.ApplicationDetail");
                            if (line != null)
                            {
                                line.PlanningApplication = planningApplication;

                                line.ApplicationDetailType.ApplicationDetailTypeKey = aType.ApplicationDetailTypeKey;
                                if (res.IsSuccess)
                                {
                                    res = planningApplication.ApplicationDetails.Add(line);
                                }
                                if (res.HasFailed)
                                {
                                    break;
                                }
                                bSwpPlan = true;
                            }
                        }
                    }

                    // Unless first loaded from the rule swap, details are renumbered from 2 in
                    // collection order. Index starts at 1 and is raised before each assignment, so
                    // three details get keys 2, 3 and 4. This runs before the removal pass, which
                    // finds rows by ApplicationDetailKey.
                    if (!bFirstLoadedFromRuleSwp)
                    {
                        int index = 1;
                        foreach (IApplicationDetail appDetail in planningApplication.ApplicationDetails)
                        {
                            index++;
                            appDetail.ApplicationDetailKey = index;
                        }
                    }

                    // remove data , which unchecked the IsShownInStartApplication 
                    ArrayList refreshCollIndex = new ArrayList();
                    // Marks for removal each detail whose type is no longer in the applicable set,
                    // and flags the change.
                    foreach (IApplicationDetail line in planningApplication.ApplicationDetails)
                    {

                        bool bIsRemove1 = true;
                        foreach (IApplicationDetailType aType in coll)
                        {
                            if ((line.ApplicationDetailType.ApplicationDetailTypeKey) == (aType.ApplicationDetailTypeKey))
                            {
                                bIsRemove1 = false;
                                break;
                            }
                        }

                        if (bIsRemove1)
                        {
                            bSwpPlan = true;
                            // Keys are gathered first and removed in a second loop, so the details
                            // collection is not changed while it is being enumerated.
                            refreshCollIndex.Add(line.ApplicationDetailKey);
                        }
                    }
                    foreach (object aObj in refreshCollIndex)
                    {
                        // Only Int32 keys are removed. Any other key type is skipped.
                        if (aObj is Int32)
                        {
                            int nDelIndex = Converter.CastToInt(aObj);
                            planningApplication.ApplicationDetails.RemoveByKey(nDelIndex);
                        }
                    }

                    // The extensions are rebuilt only when rows were added or removed, or on the
                    // first load from the rule swap. Otherwise the current view is kept.
                    if (bSwpPlan || bFirstLoadedFromRuleSwp)
                    {
                        if (!bFirstLoadedFromRuleSwp)
                        {
                            // Outside the first load, the details tab is refilled from its control
                            // before the extensions are placed into uccDetailSwap.
                            res = FillTab(GetDecoratedName("tpApplInfo"), "tpgApplDetails", PagePath + "/StartPlanDetailsTab.ascx");
                        }
                        //fill an array with all the agency page record types
                        agencyClassName = new ArrayList();
                        orderList = new ArrayList();
                        foundAgency = false;
                        IApplicationDetailCollection listOfApplicationDetails;
                        // From here the steps match AddAgencyDetailRecords: sort, collect the
                        // class names, pair by position, and swap onto the page.
                        res = planningApplication.ApplicationDetails.GetSortedListByDisplayOrder(out listOfApplicationDetails);
                        if (res.IsSuccess && (listOfApplicationDetails != null))
                        {
                            foreach (IApplicationDetail detailInfo in listOfApplicationDetails)
                            {
                                if ((detailInfo.ApplicationDetailType.IsShownInStartApplication) && (detailInfo.ApplicationDetailType.ClassName.Length > 0))
                                {
                                    agencyClassName.Add(detailInfo.ApplicationDetailType.ClassName);
                                    orderList.Add(detailInfo);
                                    foundAgency = true;
                                }
                            }
                            if (foundAgency)
                            {
                                res = ServerApplication.GetPageExtensionCollection(agencyClassName, out agencyComponents);
                                if ((agencyComponents != null) && (res.IsSuccess))
                                {
                                    int index = 0;
                                    foreach (AgencyPageExtension comp in agencyComponents)
                                    {
                                        comp.ParentComponent = (IComponent)orderList[index++];
                                    }
                                    // Place the new component on the swap control
                                    Welririx.UI.Web.Controls.CmdSwapAgencyView swapCommand;
                                    res += Welririx.UI.Web.ServerControlUtils.SwapPageExtension(agencyComponents, VContext, GetDecoratedName("uccDetailSwap"), out swapCommand);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                res = new Result(this, 6, ResultSeverity.Error, "Planning application missing from component list");
            }
            return res;
        }

        /// <summary>
        /// Opens popup to edit plan copy information
        /// </summary>
        public Result OnCopyInfo()
        {
            Result res = Result.Success;
            // The popup opens only when the number-of-plans control holds a value above 0.
            if (Converter.CastToInt(GetControlValueContaining("NoOfPlanEditBox")) > 0)
            {
                // Opens the copy page in a 780 by 431 modal window. The following steps run only
                // if opening succeeded.
                res += OpenModalWindow(PagePath + "/" + m_PLANCOPY_POPUPPAGE, 780, 431, WINDOW_TITLE);
                if (res.IsSuccess)
                {
                    AddCurrentPage(m_PLANCOPY_POPUPPAGE);
                    // Clear the copy entity
                    IPlanCopy copy = (IPlanCopy)CompList.GetByID(m_COMPID_PLANCOPY);
                    if (copy != null)
                    {
                        // The single copy entity is cleared so the popup starts without values
                        // from an earlier edit.
                        res += copy.Clear();
                    }
                    // Flag that we are changing copy information
                    SaveStateValue("EditPlanCopyPage", true);
                }
            }
            return res;
        }

        /// <summary>
        /// Adds or delete copies to the collection
        /// </summary>
        public Result OnChangeNumberOfPlanCopies()
        {
            Result res = Result.Success;
            IPlanCopyCollection planCopyCollection = (IPlanCopyCollection)CompList.GetByID(m_COMPID_PLANCOPIES);
            if (planCopyCollection != null)
            {
                IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
                if (planningApplication != null)
                {
                    // The target count comes from the application's NumberOfPlans, and the current
                    // count from the collection. Negative targets change nothing.
                    int iNoOfPlans = planningApplication.NumberOfPlans;//new number
                    int iCurrNoOfPlans = NullDefault.IntDefault;
                    iCurrNoOfPlans = planCopyCollection.Count;
                    // No Of Plans should not be negative value
                    if (iNoOfPlans >= 0)
                    {
                        // If number of plans is empty
                        if (iNoOfPlans == NullDefault.IntDefault)
                        {
                            // An empty target empties the collection and disables the link to the
                            // copy template.
                            res += planCopyCollection.Clear();
                            if (res.IsSuccess)
                            {
                                // Switch the label for the plan slpit into copies
                                res += DisableHyperLink(GetDecoratedName(strPlanCopyTemplateId));
                            }
                        }
                        else if (iCurrNoOfPlans > iNoOfPlans)
                        {
                            // remove copies from the end
                            for (int nIndex = (iCurrNoOfPlans - 1); nIndex >= iNoOfPlans; nIndex--)
                            {
                                res += planCopyCollection.Remove(planCopyCollection[nIndex]);
                                if (res.HasFailed)
                                {
                                    break;
                                }
                            }
                            if (res.IsSuccess)
                            {
                                // Switch the label for the plan slpit into copies
                                res += EnableHyperLink(GetDecoratedName(strPlanCopyTemplateId));
                            }
                        }
                        else
                        {
                            // add copies to the end
                            int index = NullDefault.IntDefault;
                            // Numbering continues from the current count, so new copy numbers
                            // follow the existing ones.
                            if (iCurrNoOfPlans != NullDefault.IntDefault)
                            {
                                index = iCurrNoOfPlans;
                            }
                            else
                            {
                                index = 0;
                            }
                            // Each pass adds one copy and lowers iNoOfPlans until it equals the
                            // current count. With 2 copies and a target of 5, index starts at 2
                            // and copies numbered 3, 4 and 5 are added. An equal target adds
                            // nothing, but the link is still enabled.
                            while (iNoOfPlans > iCurrNoOfPlans)
                            {
                                // Create a new plan copy
                                IPlanCopy planCopy = (IPlanCopy)ServerApplication.NewComponent("Welririx.CDR.Planning.PlanCopy", null, CurrentUser);
                                index++;
                                // Each new copy starts in the Initial status with key 0 and the
                                // current time as its status time.
                                planCopy.CommonPlanCopy.CopyNumber = index;
                                planCopy.CommonPlanCopy.CopyStatus = CopyStatus.Initial;
                                planCopy.CommonPlanCopy.CommonPlanCopyKey = 0;
                                planCopy.CommonPlanCopy.CopyStatusDateTime = DateTime.Now;

                                res += planCopyCollection.Add(planCopy);
                                if (res.HasFailed)
                                {
                                    break;
                                }
                                iNoOfPlans--;
                            }
                            if (res.IsSuccess)
                            {
                                // Switch the label for the plan split into copies
                                res += EnableHyperLink(GetDecoratedName(strPlanCopyTemplateId));
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Handles the closing of the editing of plan copy
        /// </summary>
        public Result OnClosePlanCopy()
        {
            Result res = Result.Success;
            // close it this window
            res += CloseWindow();
            return res;
        }

        /// <summary>
        /// Validate plan copy and returns validation message if validation fails
        /// </summary>
        /// <param name="bValid">Indicates whether is validation is successful</param>
        /// <returns>Returns validation message if validation fails</returns>
        private Result ValidatePlanCopy(out bool bValid)
        {
            // bValid reports the validation outcome. The returned result is that of the location
            // load, or Success when the location checks do not run.
            bValid = true;
            Result res = Result.Success;
            IPlanCopyCollection planCopyCollection = (IPlanCopyCollection)CompList.GetByID(m_COMPID_PLANCOPIES);
            IPlanCopy planCopy = (IPlanCopy)CompList.GetByID(m_COMPID_PLANCOPY);
            if ((planCopyCollection != null) && (planCopy != null))
            {
                // Check if Changed Location 
                if ((bool)GetControlValue("cbLocation"))
                {
                    // if change Location is checked, then the Location date must have value
                    if (planCopy.CommonPlanCopy.CurrentLocationDateTime == NullDefault.DateTimeDefault)
                    {
                        SetValidationMessage(GetDecoratedName("ebLocationDate"), "Required Field");
                        bValid = false;
                    }

                    // The uniqueness rules below apply only when the chosen location loads and is
                    // marked single plan.
                    res = planCopy.CommonPlanCopy.CurrentLocation.LoadByKey();
                    if (res.IsSuccess && !res.IsNoDataFound && (planCopy.CommonPlanCopy.CurrentLocation.IsSinglePlan))
                    {
                        // Cannot change location to one that is already exists and is single plan copy
                        bool bLocationExists = false;
                        // Check if the new location exists on another copy
                        foreach (IPlanCopy copy in planCopyCollection)
                        {
                            // Codes are compared after trimming and upper-casing, so " ab " and
                            // "AB" count as the same location.
                            if (copy.CommonPlanCopy.CurrentLocation.Code.Trim().ToUpper() ==
                                planCopy.CommonPlanCopy.CurrentLocation.Code.Trim().ToUpper())
                            {
                                bLocationExists = true;
                                break;
                            }
                        }

                        GridState gdState = (GridState)GetControlValue("gPlanCopy");
                        if (gdState != null)
                        {
                            // A single-plan location is rejected if another copy already has it,
                            // if more than one grid row is selected, or if the location reports
                            // itself in use. With no grid state, this test is skipped.
                            if ((bLocationExists) || (gdState.SelectedRows.Count > 1) || (planCopy.CommonPlanCopy.IsLocationInUse()))
                            {
                                SetValidationMessage(GetDecoratedName("ebLocation"), "Location is in use");
                                bValid = false;
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// In memory save the selected copy view and closes the window
        /// </summary>
        public Result OnSavePlanCopyClose()
        {
            Result res = Result.Success;
            bool bValid = true;
            // Validation also runs here so the window stays open when it fails. OnSavePlanCopy
            // then validates again before writing.
            res = ValidatePlanCopy(out bValid);
            if (bValid && (ValidatePageControls()))
            {
                // The window closes only after a successful save.
                res = OnSavePlanCopy();
                if (res.IsSuccess)
                {
                    //close it this window
                    res = OnClosePlanCopy();
                }
            }
            return res;
        }
        /// <summary>
        /// In memory save the selected copy view
        /// </summary>
        public Result OnSavePlanCopy()
        {
            Result res = Result.Success;
            bool bValid = true;
            res = ValidatePlanCopy(out bValid);
            if (bValid && (ValidatePageControls()))
            {
                GridState gdState = (GridState)GetControlValue("gPlanCopy");
                if (gdState != null)
                {
                    int nSelectCopyNum;
                    // Every selected row is updated, not just one. The loop stops at the first
                    // failed update, and the grid is refreshed only if all of them succeeded.
                    foreach (GridState.GridRow gRow in gdState.SelectedRows)
                    {
                        // The copy number is read from the grid cell text. A value that is not a
                        // valid integer makes int.Parse throw.
                        nSelectCopyNum = int.Parse(gRow.Cells["CommonPlanCopy.CopyNumber"].Value.ToString());
                        res += FindAndUpdateCopy(nSelectCopyNum);
                        if (res.HasFailed)
                        {
                            break;
                        }
                    }
                    if (res.IsSuccess)
                    {
                        res += gdState.Refresh(true);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// This method will display the Plan Copy values of selected row in Plan Copy fields in the left panel.
        /// Only one plan copy can be edited. 
        /// </summary>
        public Result OnSelectGrid()
        {
            Result res = Result.Success;
            GridState gdState = (GridState)GetControlValue("gPlanCopy");
            if (gdState != null)
            {
                // With exactly one row selected, the five edit boxes show that row's values. With
                // none or several selected, the fields are cleared, so an edit of several rows
                // starts from blank values.
                if (gdState.SelectedRows.Count == 1)
                {
                    SetControlValue("ebCopyId", gdState.SelectedRows[0].Cells["CommonPlanCopy.CopyId"].Value);
                    SetControlValue("ebVersion", gdState.SelectedRows[0].Cells["CommonPlanCopy.Version"].Value);
                    SetControlValue("ebLocation", gdState.SelectedRows[0].Cells["CommonPlanCopy.CurrentLocation"].Value);
                    SetControlValue("ebType", gdState.SelectedRows[0].Cells["CommonPlanCopy.PlanCopyType"].Value);
                    SetControlValue("ebLocationDate", gdState.SelectedRows[0].Cells["CommonPlanCopy.CurrentLocationDateTime"].Value);
                }
                else
                {
                    ClearControlValues();
                }
            }
            return res;
        }
        #endregion
    }
}
