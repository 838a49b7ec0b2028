/*
 * Handles the tabs of the start-application tab control for a planning application and validates
 * user input before a tab change is allowed. The Rule_swp methods load a tab's user control into
 * the decorated "tpApplInfo" tab page, and some of them cache a client-ID prefix the first time
 * they run. The OnSelect handlers store the current tab in state under m_CurrentTab and use a
 * TabPageState object from state so that each tab's constraint setup runs only once.
 * OnValidateTabPage runs child applet validation, refreshes linked site data when the primary site
 * is an address or asset, and then calls ValidatePageControls to check the application type, work
 * and occupancy types and plan counts, turning the Save button on or off. Helper methods report
 * application-type validity through ref flags and copy site identifiers from an associated
 * application whose key is held in state under "AssocPlanNo".
 */
using Welririx.Core;
using System;
using System.Data;
using Welririx.CDR;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Resources;
using Welririx.Property;
using Welririx.Core.Business;

namespace Welririx.CDR.Planning
{
    public partial class PlanningApplet : Welririx.CDR.CDRStartApplicationAppletBase, ILocationBasedStartProcess
    {
        #region Defining region constants
        /// <summary>
        /// Seven integer error codes, numbered 1 to 7, grouped in a nested struct that holds only
        /// constants, so each one is read as DetailErrors.Name.
        /// </summary>
        private struct DetailErrors
        {
            public const int ParentCastError = 1;
            public const int DetailCastError = 2;

            public const int AgencyCreateError = 3;
            public const int DetailCreateError = 4;
            public const int DetailCollectionCreateError = 5;
            public const int PlanningApplicationMissing = 6;
            public const int PlanCopyOperationFailed = 7;
        };

        #endregion

        #region Rule Handlers

        /// <summary>
        /// Rule to fill Site Tab Page in the Start Tab Control
        /// this rule gets triggered when the User clicks Application info inside the Start Application
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public Result Rule_swpSites(params object[] keys)
        {
            Result result = Result.Success;
            IPlanningApplication planningComp =
                (Welririx.CDR.Planning.IPlanningApplication)this.CompList.GetByID(m_CDRPlanning);

            // Loads StartPlanSiteTab.ascx into the decorated tab page for the tab id in keys[0],
            // so keys must hold at least one string. The result is assigned here, not added, so it
            // replaces the initial Success.
            result = FillTab(GetDecoratedName("tpApplInfo"), (string)keys[0],
                            PagePath + "/" + "StartPlanSiteTab.ascx");

            // The prefix is computed only on the first fill and then reused on later calls.
            if (this.SiteTabDecorator == null)
            {
                UserControlContainer pSwapDismissCtl = (UserControlContainer)FindControl("ctlInfo");

                if (pSwapDismissCtl != null)
                {
                    // Takes everything in the container's ClientID before "ctlInfo". For example,
                    // a ClientID of "main_tab_ctlInfo" gives the prefix "main_tab_".
                    this.SiteTabDecorator = pSwapDismissCtl.ClientID.Substring(0, pSwapDismissCtl.ClientID.IndexOf("ctlInfo"));
                }
            }

            // When an asset exists, an "Asset" entry with value "asset" is appended to the site
            // type dropdown. That value is one of the two primary-site values OnValidateTabPage
            // acts on.
            if (this.HasAsset)
            {
                DropDownBox pDropDownBox = (DropDownBox)FindControl("ddbSiteType");
                DropDownItem pDropDownItem = new DropDownItem();
                if (pDropDownBox != null && pDropDownItem != null)
                {
                    pDropDownItem.ID = "ddiAsset";
                    pDropDownItem.Value = "asset";
                    pDropDownItem.Text = "Asset";
                    pDropDownItem.Image = "";

                    pDropDownBox.AddItem(pDropDownItem);
                }
            }

            // The selection is set after the optional item is added, so a PrimarySite of "asset"
            // can match an existing entry.
            SetControlValue("ddbSiteType", this.PrimarySite);
            return result;
        }//rule_swpSites
        /// <summary>
        /// rule to fill contact Tab Page in the Start Tab Control
        /// this rule gets triggered when the User clicks Applicant tab inside the Start Application
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public Result Rule_swpApplicants(params object[] keys)
        {
            Result result = Result.Success;
            // Unlike the site rule, the FillTab result is combined onto Success with += here.
            result += FillTab(GetDecoratedName("tpApplInfo"), (string)keys[0],
                            this.PagePath + "/" + "StartPlanApplicantsTab.ascx");
            // Uses the same first-time prefix caching as the site tab, but cuts the ClientID at
            // "uccApplicantSwap".
            if (this.ContactTabDecorator == null)
            {
                UserControlContainer ccCtl = (UserControlContainer)FindControl("uccApplicantSwap");

                if (ccCtl != null)
                {
                    this.ContactTabDecorator =
                        ccCtl.ClientID.Substring(0, ccCtl.ClientID.IndexOf("uccApplicantSwap"));
                }
            }
            return result;
        }

        #endregion

        #region OnValidateTabPage Event Handler
        /// <summary>
        /// Event Handler to Validate the Tab Page (triggered when user clicks on any Other Tab Page)
        /// </summary>
        /// <returns></returns>
        public Result OnValidateTabPage(params object[] ids)
        {
            Result result = Result.Success;
            // When no target tab id is passed, nothing is validated and Success is returned.
            if (ids.Length > 0)
            {
                // ValidatePageControls reads "Tab" to skip the work type, occupancy type and
                // plan-count checks unless the current tab is the job description tab.
                this.ValidationType = "Tab";

                this.NextTab = (string)ids[0];
                result = ValidateChildApplets();

                // Warnings stop the tab change as well as errors, and that result is returned
                // before any site refresh.
                if (!result.IsSuccess || result.Severity == ResultSeverity.Warning)
                {
                    return result;
                }

                IPlanningApplication planningComp =
                    (IPlanningApplication)this.CompList.GetByID(m_CDRPlanning);

                if (planningComp != null)
                {
                    // Only an address or asset primary site triggers the linked-location refresh
                    // and the site key bookkeeping. Any other value skips straight to control
                    // validation.
                    if ((this.PrimarySite == "address") || (this.PrimarySite == "asset"))
                    {
                        // The site grids are reloaded only if filling the linked location
                        // succeeded.
                        result = this.FillLinkedLocation(ApplicationSiteOption.PrimarySiteInfoOnly,
                                                    planningComp.Address.AddressKey);
                        if (result.IsSuccess)
                        {
                            result = LoadSitesGrids();
                        }

                        // The key joins the site kind and the address key. For example, "address"
                        // with address key 1234 gives "address_1234". It is built even when the
                        // refresh above failed.
                        this.PrimarySiteKey = this.PrimarySite + "_" + planningComp.Address.AddressKey.ToString();
                        // A change of site resets DATAMINERFLAG so that the next
                        // OnSelectWorkbenchTab runs the data miners again. Updating LastSiteKey
                        // stops a repeat visit with the same site from resetting the flag.
                        if (this.PrimarySiteKey != this.LastSiteKey)
                        {
                            this.SaveStateValue(DATAMINERFLAG, false);
                            this.LastSiteKey = this.PrimarySiteKey;
                        }
                    }
                }
                //Validate each control, but dont put the invalid controls message in the MessageBox
                if (ValidatePageControls())
                {
                    // The tab switches only when the page controls are valid. The result is
                    // combined with +=, so earlier errors stay in the returned Result.
                    result += this.SetCurrentTab("tpApplInfo", (string)ids[0]);
                }
            }
            return result;
        }


        /// <summary>
        /// Overridding Base Validate Page COntrols
        /// </summary>
        /// <returns></returns>
        protected new bool ValidatePageControls()
        {
            //Get the Core Validation first (mandatory fields)
            bool BaseValidationResult = base.ValidatePageControls();
            // Collects the results of the type lookups. Only a failed lookup of the new component
            // affects control flow, through the thrown exception.
            Result result = Result.Success;
            // Starts true, and any failed check below sets it to false. The method returns true
            // only when both the base validation and this flag pass.
            bool apTypeValidated = true;
            // The application is looked up by the literal ID "PlanningApplication", not by
            // m_CDRPlanning as elsewhere in this class.
            IPlanningApplication planningApp =
            (IPlanningApplication)CompList.GetByID("PlanningApplication");
            if (planningApp != null)
            {
                // A fresh ApplicationType component is loaded from the application's type code, so
                // expiry and key are read from stored data rather than from the application's own
                // type object.
                IApplicationType apType =
                    (IApplicationType)ServerApplication.NewComponent("Welririx.CDR.Planning.ApplicationType", null, CurrentUser);
                if (apType != null)
                {
                    apType.ApplicationType = planningApp.ApplicationType.ApplicationType;
                    result += apType.LoadByID();
                    if (result.IsSuccess)
                    {
                        // When no matching type is found, the expiry and access checks are
                        // skipped. The Save button then ends up disabled unless the component
                        // reports itself loaded with a key above 1.
                        if (result.IsNoDataFound == false)
                        {
                            //Check Expiry date
                            DateTime expireDate = apType.ExpireDate;
                            DateTime currentDate = System.DateTime.Now;
                            // Dates are compared by day with the time part dropped, so a type
                            // whose expiry day is today already counts as expired. An empty expiry
                            // date means the type never expires.
                            if (Component.IsEmptyValue(expireDate.Date) == false && currentDate.Date >= expireDate.Date)
                            {
                                string strError = "Expired Application Type";
                                SetValidationMessage(GetDecoratedName("APTypeEditBox"), strError);
                                apTypeValidated = false;
                            }
                            else
                            {
                                //Check user access rights
                                if (!CurrentUser.HasAccess("CDR", "Planning", "Application Types", planningApp.ApplicationType.ApplicationType, "Application", "Start Application", "Start Application"))
                                {
                                    // Starts empty so that LoadLocalString can fill it. The
                                    // message is shown only if the lookup succeeded, but Save is
                                    // disabled either way.
                                    string errorMessage = "";
                                    result += LoadLocalString(ref errorMessage, "NoAccessAPType");

                                    if (result.IsSuccess)
                                    {
                                        result += SetValidationMessage(GetDecoratedName("APTypeEditBox"), errorMessage);
                                    }
                                    result += this.Page.AddCommand(new CmdSetActionButtonAttribute("btnSave", true, "enabled", "false"));
                                    apTypeValidated = false;
                                }
                                else
                                {
                                    // The application's own type object is reloaded only when the
                                    // type is current and the user has access.
                                    result += planningApp.ApplicationType.LoadByID();
                                }
                            }
                        }
                        // Save is enabled only for a loaded type with a key above 1 when no check
                        // so far has failed. In every other case it is disabled.
                        if (apType.IsLoaded && apType.ApplicationTypeKey > 1 && apTypeValidated != false)
                        {
                            result += this.Page.AddCommand(new CmdSetActionButtonAttribute("btnSave", true, "enabled", "true"));
                        }
                        else
                        {
                            result += this.Page.AddCommand(new CmdSetActionButtonAttribute("btnSave", true, "enabled", "false"));
                        }
                    }
                    else throw new Exception(result.Description);
                }
                // The field checks run when ValidationType is neither "Tab" nor "TypeChange", or
                // when the current tab is the job description tab and ValidationType is not
                // "TypeChange". A type change therefore never runs them.
                if ((this.ValidationType != "Tab" && this.ValidationType != "TypeChange") ||
                    ((string)this.GetStateValue(m_CurrentTab) == "tpgApplJobDescription" && this.ValidationType != "TypeChange"))
                {
                    //Validate WorkType, OccupancyType
                    //work type
                    if (planningApp.WorkType.Code.Trim() != "")
                    {
                        // A non-blank work type must be in the filter-code group that pairs it
                        // with the application type.
                        if (!CDRUtils.ValidateFilterCode(CDRProductFamily.Planning,
                            CDRFilterCodeGroupType.ApplicationTypeAndWorkType,
                            planningApp.ApplicationType.ApplicationType, planningApp.WorkType.Code,
                            CurrentUser))
                        {
                            string strError = "Invalid Work Type";
                            SetValidationMessage(GetDecoratedName("WorkTypeEditBox"), strError);
                            apTypeValidated = false;
                        }
                    }
                    //occupancy type
                    if (planningApp.OccupancyType.Code.Trim() != "")
                    {
                        // The occupancy check depends on which codes are filled in. With a work
                        // type and an application type it checks the three-way combination. With a
                        // work type only it checks the work/occupancy pair. With no work type it
                        // checks the application type/occupancy pair.
                        if (planningApp.WorkType.Code.Trim() != "")
                        {
                            if (planningApp.ApplicationType.ApplicationType.Trim() != "")
                            {
                                if (!CDRUtils.ValidateAppTypeWorkTypeOccTypeFilterCode(CDRProductFamily.Planning,
                                    planningApp.ApplicationType.ApplicationType, planningApp.WorkType.Code,
                                    planningApp.OccupancyType.Code, CurrentUser))
                                {
                                    string strError = "Invalid Occupancy Type";
                                    SetValidationMessage(GetDecoratedName("OccupancyTypeEditBox"), strError);
                                    apTypeValidated = false;
                                }
                            }
                            else
                            {
                                // Used when the application type is blank, so only the work type
                                // and occupancy pairing is checked.
                                if (!CDRUtils.ValidateFilterCode(CDRProductFamily.Planning,
                                    CDRFilterCodeGroupType.WorkTypeAndOccupancyType,
                                    planningApp.WorkType.Code, planningApp.OccupancyType.Code,
                                    CurrentUser))
                                {
                                    string strError = "Invalid Occupancy Type";
                                    SetValidationMessage(GetDecoratedName("OccupancyTypeEditBox"), strError);
                                    apTypeValidated = false;
                                }
                            }
                        }
                        else
                        {
                            // Used when the work type is blank.
                            if (!CDRUtils.ValidateFilterCode(CDRProductFamily.Planning,
                                CDRFilterCodeGroupType.AppTypeAndOccupancyType,
                                planningApp.ApplicationType.ApplicationType, planningApp.OccupancyType.Code,
                                CurrentUser))
                            {
                                string strError = "Invalid Occupancy Type";
                                SetValidationMessage(GetDecoratedName("OccupancyTypeEditBox"), strError);
                                apTypeValidated = false;
                            }
                        }
                    }

                    // validate Number of Plans              

                    string strNumberOfPlans = Converter.CastToString(GetControlValueContaining("NoOfPlanEditBox"));
                    string strNumberOfPages = Converter.CastToString(GetControlValueContaining("NoOfPgEditBox"));
                    // The counts are checked as text for a minus sign only. "-3" is rejected here,
                    // while non-numeric text passes this check.
                    if (strNumberOfPlans.Length > 0 &&
                        strNumberOfPlans.Contains("-"))
                    {
                        string strNegativeNumberOfPlans = "NegativePlan";
                        // These messages target the plain control IDs, whereas the messages above
                        // use SetValidationMessage with decorated names.
                        this.Page.AddCommand(new CmdSetValidationMsg("NoOfPlanEditBox", LoadLocalString(strNegativeNumberOfPlans, strNegativeNumberOfPlans)));
                        apTypeValidated = false;
                    }
                    if (strNumberOfPages.Length > 0 &&
                        strNumberOfPages.Contains("-"))
                    {
                        string strNegativeNumberOfPages = "NegativePage";
                        this.Page.AddCommand(new CmdSetValidationMsg("NoOfPgEditBox", LoadLocalString(strNegativeNumberOfPages, strNegativeNumberOfPages)));
                        apTypeValidated = false;
                    }
                }
            }

            // A failed base validation (mandatory fields) always returns false, whatever the
            // checks above found.
            if (BaseValidationResult)
            {
                return apTypeValidated;
            }
            return false;
        }

        /// <summary>
        /// rule to Fill Description Tab Page
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public Result Rule_swpJobDescription(params object[] keys)
        {
            Result result = Result.Success;
            // Fills the job description tab. It has no prefix caching or reload.
            result += FillTab(GetDecoratedName("tpApplInfo"), (string)keys[0],
                this.PagePath + "/" + "StartPlanJobDescriptionTab.ascx");

            return result;
        }

        /// <summary>
        /// rule to Fill Details Tab Page
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public Result Rule_swpDetails(params object[] keys)
        {
            Result result = Result.Success;
            result = FillTab(GetDecoratedName("tpApplInfo"), (string)keys[0],
                PagePath + "/" + "StartPlanDetailsTab.ascx");

            IPlanningApplication planningApp =
                (IPlanningApplication)this.CompList.GetByID(m_CDRPlanning);

            if (planningApp != null)
            {
                // Passes true when the tab is filled. The workbench handler passes false when it
                // is selected.
                result = ReloadAgencyDetailRecords(true);
            }

            return result;
        }

        /// <summary>
        /// This method triggers whenever Sites tab inside the Start Application tab is selected.
        /// </summary>
        /// <returns></returns>
        public Result OnSelectSitesTab()
        {
            Result result = Result.Success;
            // The current tab is recorded before anything else, so validation can tell which tab
            // the user is leaving.
            SaveStateValue(m_CurrentTab, "tpgApplSites");
            TabPageState tabPage = (TabPageState)GetStateValue("TabPageState");

            if (tabPage != null)
            {
                // Clearing this flag makes the next visit to the applicant tab apply its
                // constraints again.
                tabPage.ApplicantIsLoaded = false;
                // Site constraints are applied only on the first visit. If no TabPageState exists
                // in state, they are applied on every visit.
                if (tabPage.SiteIsLoaded)
                {
                    return result;
                }
                tabPage.SiteIsLoaded = true;
            }
            result = this.ApplyConstraintOnSiteTab();
            return result;
        }

        /// <summary>
        /// Sets the ProjectApplicant from form to Model
        /// </summary>
        /// <returns>Result</returns>
        private Result SetPrimaryApplicant()
        {
            Result result = Result.Success;
            Object pObject = null;
            IPlanningApplication planningApp = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
            IApplicant applicant = (IApplicant)CompList.GetByID(m_COMPID_PRIMARYAPPLICANT);
            UI.Web.VisualDelegate contactControlApplet = FindChild("Welririx.Resources.ContactControlApplet");

            if (contactControlApplet != null && applicant != null && planningApp != null)
            {
                // The contact control's PrimaryKey may come back as an integer contact key or as a
                // whole IContact. Any other type produces an error result, and nothing is changed.
                pObject = GetDelegateProperty(contactControlApplet, "PrimaryKey");

                if (pObject != null)
                {
                    if (pObject is int)
                    {
                        applicant.Contact.ContactKey = (int)pObject;
                    }
                    else if (pObject is IContact)
                    {
                        applicant.Contact = (IContact)pObject;
                    }
                    else
                    {
                        result = new Result(0, ResultSeverity.Error, "Contact information is not found.");
                    }

                    if (result.IsSuccess)
                    {
                        // Only the first applicant marked primary is replaced.
                        IApplicant applicantToReplace = null;
                        foreach (IApplicant app in planningApp.Applicants)
                        {
                            if (app.IsPrimaryApplicant)
                            {
                                applicantToReplace = app;
                                break;
                            }
                        }
                        // A contact key above 1 counts as a real contact. In that case the old
                        // primary is swapped for the new applicant, which inherits the old one's
                        // IsAutoPopulated flag.
                        if (applicant.Contact.ContactKey > 1)
                        {
                            if (applicantToReplace != null)
                            {//Maintaning the constraint
                                applicant.IsAutoPopulated = applicantToReplace.IsAutoPopulated;
                                //Remove the applicant currently marked as primary
                                planningApp.Applicants.Remove(applicantToReplace);
                            }
                            //Set IsPrimaryApplicant True
                            applicant.IsPrimaryApplicant = true;
                            //Add the new applicant
                            result = planningApp.Applicants.Add(applicant);
                        }
                        else
                        {
                            // Without a real contact, the old primary is only removed, so the
                            // application is left with no primary applicant.
                            if (applicantToReplace != null)
                            {
                                planningApp.Applicants.Remove(applicantToReplace);
                            }
                        }
                    }
                }
            }

            // Returns Success without changes when the contact control, applicant or application
            // is missing, or when PrimaryKey is null.
            return result;
        }

        /// <summary>
        /// This method triggers whenever Applicants tab inside the Start Application tab is selected.
        /// </summary>
        public Result OnSelectApplicantsTab()
        {
            Result result = Result.Success;
            SaveStateValue(m_CurrentTab, "tpgApplApplicants");
            TabPageState tabPage = (TabPageState)GetStateValue("TabPageState");
            if (tabPage != null)
            {
                // Constraints are applied once per load. Selecting the sites tab clears the flag
                // again.
                if (tabPage.ApplicantIsLoaded)
                {
                    return result;
                }
                tabPage.ApplicantIsLoaded = true;
            }
            try
            {
                result += ApplyConstraintOnApplicantTab(false);
            }
            catch (Exception errorMessage)
            {
                // Any exception from applying the constraints is turned into an error Result with
                // code -1, so it does not escape the event handler.
                result = new Result(-1, ResultSeverity.Error, errorMessage);
            }
            return result;
        }

        /// <summary>
        /// This method triggers whenever Job Description tab inside the Start Application tab is selected.
        /// </summary>
        public Result OnSelectJobDescriptionTab()
        {
            Result result = Result.Success;
            SaveStateValue(m_CurrentTab, "tpgApplJobDescription");
            TabPageState tabPage = (TabPageState)GetStateValue("TabPageState");
            if (tabPage != null)
            {
                if (tabPage.DescriptionIsLoaded)
                {
                    return result;
                }
                tabPage.DescriptionIsLoaded = true;
            }
            // Applies the job description constraints on the first visit only.
            result = ApplyConstraintOnJobDecsriptionTab();
            IPlanCopyCollection Plancopy =
                  (IPlanCopyCollection)CompList.GetByID(m_COMPID_PLANCOPIES);
            // The plan copy count is recalculated only when a plan copy collection is registered
            // in the component list. Its result is added to the constraint result.
            if (Plancopy != null)
            {
                result += this.OnChangeNumberOfPlanCopies();
            }
            return result;
        }

        /// <summary>
        /// This method triggers whenever Workbench tab inside the Start Application tab is selected.
        /// </summary>
        /// <returns></returns>
        public Result OnSelectWorkbenchTab()
        {
            // Set before the reload and the data-miner run.
            this.IsDetailTabClicked = true;
            Result result = Result.Success;
            SaveStateValue(m_CurrentTab, "tpgApplDetails");
            // Agency detail records are reloaded on every selection, unlike the once-only
            // constraints on the other tabs.
            result += ReloadAgencyDetailRecords(false);

            // The data miners run once per site. The flag is set to true before running, so a
            // failure is not retried until OnValidateTabPage sees a different site key and resets
            // it.
            if ((bool)GetStateValue(DATAMINERFLAG) == false)
            {
                IPlanningApplication planningApp =
                    (IPlanningApplication)this.CompList.GetByID(m_CDRPlanning);
                if (planningApp != null)
                {
                    this.SaveStateValue(DATAMINERFLAG, true);
                    Result findResult = planningApp.ProcessesDataMiners("Welririx.CDR.Planning.PlanningApplet:BeforeWorkbench", "GIS");
                    if (!findResult.IsSuccess)
                    {
                        // Data-miner failures are shown in an error box and are not added to the
                        // returned result.
                        OpenErrorBox(findResult);
                    }
                }
            }

            TabPageState tabPage = (TabPageState)GetStateValue("TabPageState");
            if (tabPage != null)
            {
                if (tabPage.DetailsIsLoaded)
                {
                    return result;
                }
                // Records that the details tab has been visited.
                tabPage.DetailsIsLoaded = true;
            }
            return result;
        }


        /// <summary>
        /// This method checks whether the Planning Application has Application Details 
        /// to display in the Start Tab
        /// </summary>
        /// <returns></returns>
        private bool HasStartDetails()
        {
            IPlanningApplication pPlanningApp =
                (IPlanningApplication)this.CompList.GetByID(m_CDRPlanning);

            bool bHasApplDetail = false;

            if (pPlanningApp != null)
            {
                // Returns true at the first detail type that is shown in the start application, is
                // in its initial process state or has a blank add-on state code, and is effective.
                // It returns false when the application is missing or no type matches.
                foreach (IApplicationDetailType appDetail in pPlanningApp.ApplicationType.ApplicationDetailTypes)
                {
                    if (appDetail.IsShownInStartApplication)
                    {
                        if (appDetail.AddOnProcessState.IsInitialProcessState ||
                            appDetail.AddOnProcessState.Code.Trim() == "")
                        {
                            if (appDetail.IsEffective == true)
                            {
                                bHasApplDetail = true;
                                break;
                            }
                        }
                    }
                }
            }
            return bHasApplDetail;
        }

        #endregion

        #region ApplicationType
        /// <summary>
        /// Results come back through the ref parameters: the three flags and a user message. The
        /// returned Result stays the Success set at the start.
        /// </summary>
        private Result GetAPTypeValidationFlags(
            string sApType, ref bool bIsValid, ref bool bIsExpired, ref bool bIsEmpty, ref string sMessage)
        {
            Result result = Result.Success;
            Result errorResult = Result.Success;
            bool bHasAccess = false;

            bIsValid = false;
            bIsExpired = false;
            bIsEmpty = false;
            sMessage = "";


            // A null, empty or single-space type is treated as blank, and no access check is made
            // for it.
            if (sApType != null && sApType.Length > 0 && sApType != " ")
            {
                bHasAccess =
                    this.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + sApType + "/Application/Start Application/Start Application");
            }
            // Passes false so that the application's type key is left unchanged.
            this.ValidateApplicationType(false, ref bIsValid, ref bIsExpired, ref bIsEmpty);

            // Empty and okay doesnt matter (its not a validation issue)
            if (bIsEmpty == false && bIsExpired == false && bIsValid != false && bHasAccess == false)
            {
                errorResult = LoadLocalString(ref sMessage, "NoAccessAPType");
                if (errorResult.IsNoDataFound)
                {
                    // Built-in English text is used when no localized string exists for the key.
                    sMessage = "User does not have access rights to this application type.";
                }
            }
            else if (bIsEmpty == false && bIsExpired != false && bIsValid != false)
            {
                errorResult = LoadLocalString(ref sMessage, "ExpiredApplType");
                if (errorResult.IsNoDataFound)
                {
                    sMessage = "Application type has expired";
                }
            }
            else if (bIsValid == false)
            {
                errorResult = LoadLocalString(ref sMessage, "InvalidApplType");
                if (errorResult.IsNoDataFound)
                {
                    sMessage = "Invalid application type";
                }
            }
            return result;
        }

        /// <summary>
        /// Outcome rules: a missing application leaves the type invalid and empty. A blank type is
        /// valid and empty. A non-blank type is valid only if it loads with data and a key above 1.
        /// Expiry is flagged only for a valid type.
        /// </summary>
        private Result ValidateApplicationType(bool bUpdateTypeKey,
            ref bool bIsValid, ref bool bIsExpired, ref bool bIsEmpty)
        {
            Result result = Result.Success;
            IPlanningApplication pPlanningApp = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
            bIsExpired = false;
            bIsValid = false;
            bIsEmpty = true;
            if (pPlanningApp != null)
            {
                // A single space counts as blank here too, matching GetAPTypeValidationFlags.
                if (pPlanningApp.ApplicationType.ApplicationType.Length == 0 ||
                    pPlanningApp.ApplicationType.ApplicationType == " ")
                {
                    bIsValid = true;
                }
                else
                {
                    bIsEmpty = false;
                    IApplicationType pAppType =
                        (IApplicationType)ServerApplication.NewComponent("Welririx.CDR.Planning.ApplicationType", null, CurrentUser);

                    if (pAppType != null)
                    {
                        pAppType.ApplicationType = pPlanningApp.ApplicationType.ApplicationType;

                        result = pAppType.LoadByID();

                        // Requires a successful load that found data and a key above 1. Otherwise
                        // all flags keep their defaults apart from bIsEmpty, which is false.
                        if (result.HasFailed == false && result.IsSuccess && result.Code != Result.NoDataFound.Code &&
                            pAppType.ApplicationTypeKey > 1)
                        {
                            //Application type is valid
                            DateTime expireDate = pAppType.ExpireDate;
                            DateTime currentDate = System.DateTime.Now;
                            if (Component.IsEmptyValue(expireDate.Date) == false && currentDate.Date >= expireDate.Date)
                            {//Expired
                                bIsExpired = true;
                            }
                            // When bUpdateTypeKey is true, the application's type object receives
                            // the key of the type that was found.
                            if (bUpdateTypeKey)
                            {
                                //Update Application type primary key
                                pPlanningApp.ApplicationType.ApplicationTypeKey = pAppType.ApplicationTypeKey;
                            }
                            bIsValid = true;
                        }
                    }
                }
            }
            return result;
        }



        #endregion

        #region OnPlanSaveYesNoSelect
        /// <summary>
        /// Handler for the plan save prompt; no action is taken.
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public Result OnPlanSaveYesNoSelect(params object[] args)
        {
            Result result = Result.Success;
            return result;
        }
        #endregion

        #region Constraints

        private Result LoadSiteRule()
        {
            Result result = Result.Success;
            IPlanningApplication pPlanningApp = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
            if (pPlanningApp != null)
            {
                // Copies only happen when the application has no address (key 1 or less), no
                // parcel ID and no property ID. Blank or single-space IDs count as missing.
                if (pPlanningApp.Address.AddressKey <= 1)
                {
                    if (pPlanningApp.Parcel.ParcelID.Length == 0 || pPlanningApp.Parcel.ParcelID == " ")
                    {
                        if (pPlanningApp.Property.PropertyID.Length == 0 || pPlanningApp.Property.PropertyID == " ")
                        {
                            // The associated application key is read from state and must be an
                            // integer above 1.
                            if (GetStateValue("AssocPlanNo") != null && (int)GetStateValue("AssocPlanNo") > 1)
                            {
                                IPlanningApplication pPlanningAppAsscoiated = (IPlanningApplication)NewComponent("Welririx.CDR.Planning.PlanningApplication");
                                if (pPlanningAppAsscoiated != null)
                                {
                                    pPlanningAppAsscoiated.PlanningApplicationKey = (int)GetStateValue("AssocPlanNo");
                                    // The copy uses whatever values LoadByKey leaves in the
                                    // associated component.
                                    pPlanningAppAsscoiated.LoadByKey();
                                    pPlanningApp.Address.AddressKey = pPlanningAppAsscoiated.Address.AddressKey;
                                    pPlanningApp.Parcel.ParcelID = pPlanningAppAsscoiated.Parcel.ParcelID;
                                    pPlanningApp.Property.PropertyID = pPlanningAppAsscoiated.Property.PropertyID;
                                }   // if (pPlanningAppAsscoiated != null)
                            } // if (AssocPlanNo != null)
                        }
                    }
                }
                //Dependant Swap
                if (pPlanningApp.Address.AddressKey <= 1)
                {
                    if (pPlanningApp.Parcel.ParcelID.Length == 0 || pPlanningApp.Parcel.ParcelID == " ")
                    {
                        if (pPlanningApp.Property.PropertyID.Length == 0 || pPlanningApp.Property.PropertyID == " ")
                        {
                            if (GetStateValue("AssocPlanNo") != null && (int)GetStateValue("AssocPlanNo") > 1)
                            {
                                IPlanningApplication pPlanningAppAsscoiated = (IPlanningApplication)NewComponent("Welririx.CDR.Planning.PlanningApplication");
                                if (pPlanningAppAsscoiated != null)
                                {
                                    pPlanningAppAsscoiated.PlanningApplicationKey = (int)GetStateValue("AssocPlanNo");
                                    pPlanningAppAsscoiated.LoadByKey();
                                    pPlanningApp.Address.AddressKey = pPlanningAppAsscoiated.Address.AddressKey;
                                    pPlanningApp.Parcel.ParcelID = pPlanningAppAsscoiated.Parcel.ParcelID;
                                    pPlanningApp.Property.PropertyID = pPlanningAppAsscoiated.Property.PropertyID;
                                }   // if (pPlanningAppAsscoiated != null)
                            } // if (AssocPlanNo != null)
                        }
                    }
                }
                // The swap flag is stored whenever the application exists, whether or not any site
                // values were copied.
                this.SaveStateValue("PlanPlanSwapSite", true);
            }
            return result;
        }

        #endregion


        #region CheckApplicantIsValid
        private static bool IsResponsibleAccountHolder(IApplicant applicant)
        {
            // Reads the applicant's responsible-account-holder flag, so the applicant must not be
            // null.
            return applicant.IsRespAccountHolder;
        }


        #endregion
    }
}
