/*
 * Sets up the planning start-application applet and keeps its working values in applet state under
 * string keys, read and written through GetStateValue and SaveStateValue. InitView resets that
 * state: the data-miner flag, a fresh TabPageState, and primary and last site keys from the
 * template setup's property option. It then points the view at the start page. InitialLoad
 * branches on the current page name to configure that page's controls. On the start page it picks
 * the opening tab and runs the sweep rules for the other tabs; on the after-save page it gates
 * label zoom and styling by the user's view and pay-fee access paths.
 */
using System;
using System.Collections;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using Welririx.CDR.Planning;
using Welririx.Core.Query;
using Welririx.CDR.SmartFormSchema;
using CDRCommon;

namespace Welririx.CDR.Planning
{
    public partial class PlanningApplet : CDRStartApplicationAppletBase, ILocationBasedStartProcess
    {

        /// <summary>
        /// Reads as false until a value has been saved, so callers need not seed this flag.
        /// </summary>
        protected bool IsDetailTabClicked
        {
            get
            {
                if (GetStateValue("IsDetailTabClicked") == null)
                {
                    return false;
                }
                else
                {
                    return (bool)GetStateValue("IsDetailTabClicked");
                }
            }
            set { SaveStateValue("IsDetailTabClicked", value); }
        }


        /// <summary>
        /// The backing state key is "ValidateType", not the property name, so code reading the raw
        /// key must use that string.
        /// </summary>
        protected string ValidationType
        {
            get
            {
                return (string)GetStateValue("ValidateType");
            }
            set { SaveStateValue("ValidateType", value); }
        }
        private const string RespAcctHolderCBCtrlId = "cbRespAccountHolder";
        private const string PrimaryApplicantGridColumnId = "ColPrimary";
        private const string RespAccountHolderGridColumnId = "ColRespAccountHolder";

        private const string ParentCastErrorMsg = "Could not cast to Parent Component";
        private const string DetailCastErrorMsg = "Could not cast to Detail Component";
        private const string AgencyCreateErrorMsg = "Could not create Agency Component";
        private const string DetailCreateErrorMsg = "Could not create Detail Component";
        private const string DetailCollectionCreateErrorMsg = "Could not create Detail Collection";

        #region constant
        private const string DATAMINERFLAG = "DM_FLAG";
        private const string OptionTitle = "Option";
        private const string CommentsTitle = "Comments";

        /// <summary>
        /// Builds a key unique to this applet instance, for example an InstanceId of "abc" gives
        /// "abc_SOURCE".
        /// </summary>
        protected string SessionPopupSource
        {
            get
            {
                return this.VContext.InstanceId + "_SOURCE";
            }
        }

        protected SiteStruct LastEnteredSite
        {
            get { return (SiteStruct)GetStateValue("LastEnteredSite"); }
            set { this.SaveStateValue("LastEnteredSite", value); }
        }

        protected string SiteTabDecorator  //the applet decorator of one of the site applets
        {
            get { return (string)GetStateValue("SiteTabDecorator"); }
            set { SaveStateValue("SiteTabDecorator", value); }
        }
        protected string ContactTabDecorator //the applet decorator of one of the contact applets
        {
            get { return (string)GetStateValue("ContactTabDecorator"); }
            set { SaveStateValue("ContactTabDecorator", value); }
        }

        /// <summary>
        /// Unboxes the stored value directly, so a value must be saved before the first read; an
        /// unset key makes the cast to bool throw.
        /// </summary>
        protected bool GroupAddPending
        {
            get
            {
                return (bool)GetStateValue("groupAddPending");
            }
            set { SaveStateValue("groupAddPending", value); }
        }
        #endregion

        protected string APType
        {
            get { return (string)GetStateValue("APType"); }
            set { SaveStateValue("APType", value); }
        }

        protected string NextTab
        {
            get { return (string)GetStateValue("NextTab"); }
            set { SaveStateValue("NextTab", value); }
        }

        /// <summary>
        /// Same rule as GroupAddPending: the state value under m_BULKADDGRIDFLAG must be saved
        /// before this is read.
        /// </summary>
        bool BulkAddGridFlag
        {
            get { return (bool)GetStateValue(m_BULKADDGRIDFLAG); }
            set { SaveStateValue(m_BULKADDGRIDFLAG, value); }
        }
        /// <summary>
        /// InitView sets this to one of "address", "parcel", "property" or "asset" according to the
        /// template setup's property option.
        /// </summary>
        protected string PrimarySite
        {
            get { return (string)GetStateValue("PrimarySite"); }
            set { SaveStateValue("PrimarySite", value); }
        }
        /// <summary>
        /// Derived in InitView as PrimarySite plus "_1", for example "parcel_1".
        /// </summary>
        protected string PrimarySiteKey
        {
            get { return (string)GetStateValue("PrimarySiteKey"); }
            set { SaveStateValue("PrimarySiteKey", value); }
        }

        /// <summary>
        /// Starts equal to PrimarySiteKey when InitView runs.
        /// </summary>
        protected string LastSiteKey
        {
            get { return (string)GetStateValue("LastSiteKey"); }
            set { SaveStateValue("LastSiteKey", value); }
        }

        /// <summary>
        /// Computed lazily on first read and cached in state, so the template setup is loaded only
        /// once per applet state. The result is true only when the Asset Management template setup
        /// has ShowAsset set and the current user has a server license for "Asset Management".
        /// </summary>
        protected bool HasAsset
        {
            get
            {
                if (GetStateValue("HasAsset") == null)
                {
                    Result oResult = Result.Success;
                    ITemplateSetup oTemplateSetup;
                    string strAppFamily = "Asset Management";

                    oTemplateSetup = (ITemplateSetup)NewComponent<ITemplateSetup>();
                    oTemplateSetup.CDRProductFamily = CDRProductFamily.AssetManagement;
                    ((IComponent)oTemplateSetup).LoadByKey();

                    bool allowAsset = ((ITemplateSetupBase)oTemplateSetup).ShowAsset && CurrentUser.HasPurchasedServerLicense(strAppFamily);
                    // Caches the answer so later reads take the direct state path below.
                    SaveStateValue("HasAsset", allowAsset);

                    return allowAsset;
                }
                return (bool)GetStateValue("HasAsset");
            }
            set { SaveStateValue("HasAsset", value); }
        }
        /// <summary>
        /// Reads as false when nothing has been stored, so a view opened without InitView(bool)
        /// counts as not a popup.
        /// </summary>
        protected bool IsPopup
        {
            get
            {
                return (GetStateValue("IsPopup") != null && ((bool)GetStateValue("IsPopup")));
            }
            set { SaveStateValue("IsPopup", value); }
        }
        /// <summary>
        /// Returns null when no parameters have been stored.
        /// </summary>
        public object[] Param
        {
            get
            {
                if (GetStateValue("Param") != null)
                    return (object[])GetStateValue("Param");
                else
                    return null;
            }
            set { SaveStateValue("Param", value); }
        }

        /// <summary>
        /// Copies the contact control applet's PrimaryKey into the component property named by that
        /// applet's Bind. This happens only when the Applicant component is in the component list,
        /// the contact applet is found, and Bind is non-empty. It returns Success in every case.
        /// </summary>
        private Result CallContactOnClose()
        {
            Result oResult = Result.Success;
            IApplicant applicant = (IApplicant)CompList.GetByID(m_APPlanAPL);
            if (null != applicant)
            {
                VisualDelegate contactControlApplet = FindChild("Welririx.Resources.ContactControlApplet");
                if (contactControlApplet != null)
                {
                    if (contactControlApplet.Bind != null && contactControlApplet.Bind.Length > 0)
                        SetComponentProperty(contactControlApplet.Bind, GetDelegateProperty(contactControlApplet, "PrimaryKey"));
                }
            }
            return oResult;
        }
        #region Constants

        /// <summary>
        /// Component IDs looked up through CompList.GetByID; m_PLANCOPY_POPUPPAGE also serves as a
        /// page-name case in InitialLoad.
        /// </summary>
        private const string m_CDRPlanning = "PlanningApplication";
        private const string m_COMPID_PLANCOPIES = "PlanCopies";
        private const string m_COMPID_PLANCOPY = "PlanCopy";
        private const string m_PLANCOPY_POPUPPAGE = "PlanPlanCopyEdit.aspx";
        private const string strPlanCopyTemplateId = "lChangeCopyInfo";
        private const string WINDOW_TITLE = "Edit Plan Copy Information";
        private const string m_APPlanAPL = "Applicant";
        private const string m_COMPID_PRIMARYAPPLICANT = "PrimaryApplicant";
        private const string m_COMPID_TEMPAPPLICANTS = "TempApplicants";
        private const string m_PAGENAV = "PageNav";
        private const string m_Asset = "Asset Management";
        private const string m_GROUPPlanCOLL = "GroupAddPlanApplications";
        private const string m_BULKADDGRIDFLAG = "BulkAddGridFlag";
        private const string m_LINKEDAPPS = "LinkedApplications";
        private const string m_CurrentTab = "CurrentTabSelect";
        private const string m_TEMPLATESETUP = "TemplateSetup";

        #endregion
        /// <summary>
        /// Runs the base load first, then queues a page command that removes the "---" entry from
        /// the applicant type drop-down. Each result is added to the returned Result.
        /// </summary>
        protected override Result InitialLoad(string id)
        {
            Result functionResult = Result.Success;
            functionResult = base.InitialLoad(id);
            functionResult += this.Page.AddCommand(new CmdRemoveDropDownSelection(GetDecoratedName("ddbApplicantType"), "---"));
            return functionResult;
        }

        /// <summary>
        /// Chooses which of two access IDs a label's zoom is tied to, treating an ID of 0 as no
        /// access. When both IDs are granted or both are denied, it returns accessID1. When exactly
        /// one is granted, it returns the denied one. For example, 10 granted and 20 denied gives
        /// 20, and 10 denied and 20 granted gives 10.
        /// </summary>
        private int setZoomAccessID(int accessID1, int accessID2)
        {
            int accessID;
            bool hasAccess1, hasAccess2;

            hasAccess1 = this.CurrentUser.HasAccess(accessID1);

            if (accessID1 == 0)
            {
                hasAccess1 = false;
            }

            hasAccess2 = this.CurrentUser.HasAccess(accessID2);

            if (accessID2 == 0)
            {
                hasAccess2 = false;
            }

            if ((hasAccess1 == true && hasAccess2 == true) || (hasAccess1 == false && hasAccess2 == false))
            {
                accessID = accessID1;
            }
            else if (hasAccess1 == true)
            {
                accessID = accessID2;
            }
            else
            {
                accessID = accessID1;
            }

            return accessID;
        }

        /// <summary>
        /// Prepares the page shown after a save. It marks the applet clean, then sets the group-add
        /// prompt, the title label and the static and finish labels from the saved
        /// PlanningApplication and the user's access. Any exception is caught and returned as an
        /// error Result with code -1 rather than thrown.
        /// </summary>
        private Result InitLoadDisplayAfterSave()
        {
            Result functionResult = Result.Success;
            try
            {
                IPlanningApplication oPlanningApplication;
                TextTemplate oTemplate, oStaticTemplate, oTemplateFinish, oTemplateFee, oTemplateTitle;
                Label oLabel;
                string sParamKey;
                int intNumberPrimary, intNumberPending, intNumOfTotalPendingLoc;

                // Marks the applet as having no unsaved changes now that the save has completed.
                this.IsClean = true;

                oPlanningApplication = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
                if (oPlanningApplication != null)
                {
                    oTemplate = (TextTemplate)FindControl("ttGroupAdd");
                    if (oTemplate != null)
                    {
                        oLabel = null;
                        Result accessIdRes;
                        int intAccessGroupAdd;

                        // The out Result from this lookup is not checked; only HasAccess on the
                        // returned ID decides the label's behaviour.
                        intAccessGroupAdd = this.CurrentUser.GetAccessId("CDR/Planning/Application/Group Add/Create Group Applications", out accessIdRes);

                        oLabel = oTemplate.Labels[0];
                        if ((oLabel != null) && (!this.CurrentUser.HasAccess(intAccessGroupAdd)))
                        {
                            // Removing the InfoViewer leaves the group-add label as plain text for
                            // users without Create Group Applications access.
                            oLabel.InfoViewer = null;
                        }

                        // Unboxes "isGroup" directly, so that state value must have been saved
                        // before this page loads.
                        if ((bool)this.GetStateValue("isGroup"))
                        {
                            intNumOfTotalPendingLoc = 0;
                            Hashtable htPropKeys = (Hashtable)this.GetStateValue("htPropKeys");

                            if (htPropKeys != null)
                            {
                                // Each of the four site-option entries must hold an ArrayList,
                                // because each is cast and counted without a null check. For
                                // example, 2 parcels, 1 address, 0 properties and 0 assets give 3.
                                intNumOfTotalPendingLoc = ((ArrayList)htPropKeys[ApplicationSiteOption.Parcel]).Count + ((ArrayList)htPropKeys[ApplicationSiteOption.Address]).Count + ((ArrayList)htPropKeys[ApplicationSiteOption.Property]).Count + ((ArrayList)htPropKeys[ApplicationSiteOption.Asset]).Count;
                            }

                            if (intNumOfTotalPendingLoc > 0)
                            {
                                // With 3 pending locations this shows "(3 location(s) pending.
                                // Click Group Add to Create one permit per location)".
                                oTemplate.Labels[1].Text = string.Format("({0} location(s) pending. Click Group Add to Create one permit per location)", intNumOfTotalPendingLoc.ToString());
                            }
                        }
                    }

                    Label oLabelToModify = null;
                    oTemplateTitle = (TextTemplate)FindControl("ttTitle");
                    oStaticTemplate = (TextTemplate)FindControl("Texttemplate4");
                    oTemplateFinish = (TextTemplate)FindControl("Texttemplate3");
                    Button oGoPendingStatusButton = (Button)FindControl("btCheckStatus");

                    Result viewAppAccessFound;
                    Result viewStatusAccessFound;
                    Result payFeesAccessFound;
                    Result payFeesStatusAccessFound;

                    // Access paths are built from the application type name and the current status
                    // code, so each type and each status has its own entries.
                    int intViewApplicationAccessId = CurrentUser.GetAccessId("CDR/Planning/Application Types/" + oPlanningApplication.ApplicationType.ApplicationType + "/Application/View Application/View Application", out viewAppAccessFound);
                    int intViewApplicationstatusCodeAccessId = CurrentUser.GetAccessId("CDR/Planning/Status Codes/Application/View Application/View/Status/" + oPlanningApplication.PlanApplicationStatus.Code, out viewStatusAccessFound);

                    int intPayFeesAccessId = CurrentUser.GetAccessId("CDR/Planning/Application Types/" + oPlanningApplication.ApplicationType.ApplicationType + "/Application/Start Application/Pay Fees", out payFeesAccessFound);
                    int intPayFeesstatusCodeAccessId = CurrentUser.GetAccessId("CDR/Planning/Status Codes/Application/Start Application/Pay Fees/Status/" + oPlanningApplication.PlanApplicationStatus.Code, out payFeesStatusAccessFound);

                    bool hasAccess = CurrentUser.HasAccess(intViewApplicationAccessId);

                    // A path that cannot be found denies access even if HasAccess would have
                    // returned true for the returned ID.
                    if (!viewAppAccessFound.IsSuccess) { hasAccess = false; }

                    bool hasAccess1 = CurrentUser.HasAccess(intViewApplicationstatusCodeAccessId);

                    if (!viewStatusAccessFound.IsSuccess) { hasAccess1 = false; }

                    // Combined view access requires both the application-type path and the
                    // status-code path.
                    bool hasAccess2 = false;
                    if (hasAccess == true)
                    {
                        if (hasAccess1 == true)
                        {
                            hasAccess2 = true;
                        }
                    }

                    if (null != oTemplateTitle)
                    {
                        // Labels[1] of the title template holds the application number.
                        oLabelToModify = (Label)oTemplateTitle.Labels[1];
                    }
                    if (null != oLabelToModify)
                    {
                        oLabelToModify.Text = oPlanningApplication.ApplicationNumber;

                        // The zoom is tied to whichever of the two view IDs setZoomAccessID picks.
                        oLabelToModify.ZoomAccessId = setZoomAccessID(intViewApplicationAccessId, intViewApplicationstatusCodeAccessId);

                        // A missing access path takes priority: it shows a message, removes the
                        // drill-in and emphasizes the label. Lacking combined access only
                        // emphasizes the label.
                        if ((!viewAppAccessFound.IsSuccess) || (!viewStatusAccessFound.IsSuccess))
                        {
                            this.OpenMessageBox("Unable to find access path on View Application.");
                            oLabelToModify.InfoViewer = null;
                            oLabelToModify.CssClass = "LabelEmphasized";
                        }
                        else if (hasAccess2 == false)
                        {
                            oLabelToModify.CssClass = "LabelEmphasized";
                        }
                    }
                    else
                    {
                        //to avoid labelToModify.Text = ... reference set to an instance of an object
                        this.OpenMessageBox("Unable to find label control.");
                    }

                    if (null != oStaticTemplate)
                    {
                        foreach (Label lab2 in oStaticTemplate.Labels)
                        {
                            // Every static label gets the same view-access zoom, and loses its
                            // drill-in when either view path is missing.
                            lab2.ZoomAccessId = setZoomAccessID(intViewApplicationAccessId, intViewApplicationstatusCodeAccessId);
                            if ((!viewAppAccessFound.IsSuccess) || (!viewStatusAccessFound.IsSuccess))
                            {
                                lab2.InfoViewer = null;
                            }
                        }
                    }

                    // The status button is disabled whenever combined view access is absent,
                    // including when a path was not found.
                    if ((oGoPendingStatusButton != null) && (hasAccess2 == false))
                    {
                        oGoPendingStatusButton.Enabled = false;
                    }

                    if (null != oTemplateFinish)
                    {
                        foreach (Label lab3 in oTemplateFinish.Labels)
                        {
                            // Finish labels are gated by the Pay Fees pair of paths instead of the
                            // view pair.
                            lab3.ZoomAccessId = setZoomAccessID(intPayFeesAccessId, intPayFeesstatusCodeAccessId);

                            if ((!payFeesAccessFound.IsSuccess) || (!payFeesStatusAccessFound.IsSuccess))
                            {
                                // The message is raised once per label, so a missing path can open
                                // it several times.
                                this.OpenMessageBox("Unable to find access path on Pay Fees.");
                                lab3.InfoViewer = null;
                            }
                        }
                    }
                    else
                    {
                        this.OpenMessageBox("Unable to find label control.");
                    }
                }
                else
                {
                    this.OpenMessageBox("Unable to load PlanningApplication component.");
                }
            }
            catch (Exception e)
            {
                functionResult = new Result(-1L, ResultSeverity.Error, e);
            }
            return functionResult;
        }

        /// <summary>
        /// Returns true at the first detail type of the application's type that meets three
        /// conditions. It must be shown in start application, have an initial or blank add-on
        /// process state, and be effective. An empty application type name skips the search and
        /// returns false.
        /// </summary>
        private bool HasStartDetails(IPlanningApplication oApp)
        {
            bool bResult = false;
            if (oApp.ApplicationType.ApplicationType.Length > 0)
            {
                foreach (IApplicationDetailType detailType in oApp.ApplicationType.ApplicationDetailTypes)
                {
                    if (detailType.IsShownInStartApplication)
                    {
                        if (detailType.AddOnProcessState.IsInitialProcessState || detailType.AddOnProcessState.Code.Trim() == String.Empty)
                        {
                            if (detailType.IsEffective == true)
                            {
                                bResult = true;
                                break;
                            }
                        }
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        /// Selects the tab to open from the template setup's StartTab and runs the sweep rule and
        /// constraint for the other tabs. Without a template setup no rules run and the sites tab
        /// is used.
        /// </summary>
        private Result SetInitialTabPage(TabPane tp, IPlanningApplication oPlan)
        {
            Result functionResult = Result.Success;
            TabPage tabToSelect = null;
            string str = "tpgApplSites";
            ITemplateSetup templateSetup = (ITemplateSetup)CompList.GetByID(m_TEMPLATESETUP);
            if (templateSetup != null)
            {
                var evParamJobDes = new object[] { "tpgApplJobDescription" };
                var evParamApp = new object[] { "tpgApplApplicants" };
                var evParamSite = new object[] { "tpgApplSites" };

                switch (templateSetup.StartTab)
                {
                    // Application opens the applicants tab and sweeps the sites and
                    // job-description tabs.
                    case CDRStartTab.Application:
                        str = "tpgApplApplicants";

                        functionResult += Welririx.UI.Web.VisualApplet.CallEventProc(VContext, "Rule_swpSites", null, evParamSite);
                        ApplyConstraintOnSiteTab();

                        functionResult += Welririx.UI.Web.VisualApplet.CallEventProc(VContext, "Rule_swpJobDescription", null, evParamJobDes);
                        ApplyConstraintOnJobDecsriptionTab();
                        break;
                    // Location opens the job-description tab and sweeps the applicants and sites
                    // tabs.
                    case CDRStartTab.Location:
                        str = "tpgApplJobDescription";

                        functionResult += Welririx.UI.Web.VisualApplet.CallEventProc(VContext, "Rule_swpApplicants", null, evParamApp);
                        ApplyConstraintOnApplicantTab(false);

                        functionResult += Welririx.UI.Web.VisualApplet.CallEventProc(VContext, "Rule_swpSites", null, evParamSite);
                        ApplyConstraintOnSiteTab();
                        break;
                    // StartInfo opens details when HasStartDetails finds a start detail type,
                    // otherwise sites. It sweeps all three of applicants, job description and
                    // sites.
                    case CDRStartTab.StartInfo:
                        if (HasStartDetails(oPlan) == true)
                        {
                            str = "tpgApplDetails";
                        }
                        else
                        {
                            str = "tpgApplSites";
                        }

                        functionResult += Welririx.UI.Web.VisualApplet.CallEventProc(VContext, "Rule_swpApplicants", null, evParamApp);
                        ApplyConstraintOnApplicantTab(false);

                        functionResult += Welririx.UI.Web.VisualApplet.CallEventProc(VContext, "Rule_swpJobDescription", null, evParamJobDes);
                        ApplyConstraintOnJobDecsriptionTab();

                        functionResult += Welririx.UI.Web.VisualApplet.CallEventProc(VContext, "Rule_swpSites", null, evParamSite);
                        ApplyConstraintOnSiteTab();
                        break;
                    // ApplicationTypeSelection and any unlisted value open the sites tab and sweep
                    // the applicants and job-description tabs.
                    case CDRStartTab.ApplicationTypeSelection:
                    default:
                        str = "tpgApplSites";

                        functionResult += Welririx.UI.Web.VisualApplet.CallEventProc(VContext, "Rule_swpApplicants", null, evParamApp);
                        ApplyConstraintOnApplicantTab(false);

                        functionResult += Welririx.UI.Web.VisualApplet.CallEventProc(VContext, "Rule_swpJobDescription", null, evParamJobDes);
                        ApplyConstraintOnJobDecsriptionTab();
                        break;
                }
            }
            // Matches by page ID; if no page has that ID, the pane's current tab is left
            // unchanged.
            foreach (TabPage page in tp.Pages)
            {
                if (page.ID == str)
                {
                    tabToSelect = page;
                    break;
                }
            }
            if (tabToSelect != null)
            {
                tp.Current = tabToSelect;
            }
            return functionResult;
        }

        /// <summary>
        /// Sets the view title, runs the base load, and then configures controls for whichever page
        /// is current. Pages not listed in the switch get only the base load.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result functionResult = Result.Success;
            string strPageName = this.GetCurrentPage();

            this.SetViewTabTitle("Start Application");

            functionResult = base.InitialLoad();

            switch (strPageName)
            {
                case "StartPlanningApplication.aspx":
                    IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
                    TabPane tpApplInfo = ((TabPane)FindControl("tpApplInfo"));
                    if ((tpApplInfo != null) && (oPlan != null))
                    {
                        // The Result from SetInitialTabPage is not added to functionResult.
                        this.SetInitialTabPage(tpApplInfo, oPlan);
                        // Shows the Details tab only when the application type has a detail type
                        // qualifying for start application.
                        functionResult += this.Page.AddCommand(new CmdShowTab(this.GetDecoratedName("tpApplInfo"), "Details", this.HasStartDetails(oPlan)));

                        if (oPlan.ApplicationType.ApplicationTypeKey > 1)  //to avoid the ApplicationType is set to -1 and Addon=>PlanType is set to 0
                        {
                            bool isStandardOperatingProceduresTextEmpty = true;
                            string strStandardOperatingProcedures = oPlan.ApplicationType.StandardOperatingProcedure;

                            if ((strStandardOperatingProcedures != null) && (strStandardOperatingProcedures.Trim() != String.Empty))
                            {
                                isStandardOperatingProceduresTextEmpty = false;
                            }

                            // The start-info button is disabled when the standard operating
                            // procedure text is null, empty or whitespace only. Save is enabled in
                            // the same step.
                            functionResult += this.Page.AddCommand(new CmdSetInternalButtonDisabled("btnStartInfo", isStandardOperatingProceduresTextEmpty));
                            functionResult += this.Page.AddCommand(new CmdSetActionButtonAttribute("btnSave", true, "enabled", "true"));
                        }
                    }
                    break;
                // In the plan-copy popup, rows cannot be added and the copy-number box is hidden.
                case m_PLANCOPY_POPUPPAGE:
                    Grid grid = (Grid)FindControl(GetDecoratedName("gPlanCopy"));
                    if (grid != null)
                    {
                        grid.CanAdd = false;
                    }
                    EditBox oEditBox = (EditBox)FindControl(GetDecoratedName("ebCopyNo"));
                    if (oEditBox != null)
                    {
                        oEditBox.Visible = false;
                    }
                    break;
                case "PlanStdOperatingProcedures.aspx":
                    IPlanningApplication oPlanningApplication;
                    oPlanningApplication = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);

                    if (oPlanningApplication != null)
                    {
                        // The spbStdOpProc control is only reachable through the concrete page
                        // type, so the step is skipped when the page is of another type.
                        PlanStdOperatingProcedures optionalPlanStdoptionalPlanStdOperatingProcedures = Page as PlanStdOperatingProcedures;
                        if (optionalPlanStdoptionalPlanStdOperatingProcedures != null)
                        {
                            optionalPlanStdoptionalPlanStdOperatingProcedures.spbStdOpProc.Inner = oPlanningApplication.ApplicationType.StandardOperatingProcedure;
                        }
                    }

                    break;
                // The after-save page's display is set by InitLoadDisplayAfterSave, and its Result
                // is merged in.
                case "PlanApplicationAfterSave.aspx":

                    functionResult += this.InitLoadDisplayAfterSave();
                    break;
                default:
                    break;
            }

            return functionResult;
        }

        /// <summary>
        /// Resets the start view's state before showing the start page. The data-miner flag becomes
        /// false, a new TabPageState replaces any previous one, and the site keys are rebuilt. For
        /// example, a Parcel property option yields PrimarySite "parcel" and both site keys
        /// "parcel_1".
        /// </summary>
        public override Result InitView()
        {
            Result functionResult = Result.Success;
            this.SaveStateValue(DATAMINERFLAG, false);

            TabPageState tabPageState = new TabPageState();
            this.SaveStateValue("TabPageState", tabPageState);

            // Defaults to "address" so the keys below are valid even without a template setup.
            PrimarySite = "address";
            ITemplateSetup pTemplateSetup = (ITemplateSetup)CompList.GetByID(m_TEMPLATESETUP);
            if (pTemplateSetup != null)
            {
                switch (pTemplateSetup.PropertyOption)
                {
                    case ApplicationSiteOption.Parcel:
                        PrimarySite = "parcel";
                        break;
                    case ApplicationSiteOption.Property:
                        PrimarySite = "property";
                        break;
                    case ApplicationSiteOption.Asset:
                        PrimarySite = "asset";
                        break;
                    default:
                        PrimarySite = "address";
                        break;
                }
            }
            PrimarySiteKey = PrimarySite + "_1";
            LastSiteKey = PrimarySiteKey;

            // The page is recorded as current before the view page is set, so InitialLoad's switch
            // sees "StartPlanningApplication.aspx".
            this.AddCurrentPage("StartPlanningApplication.aspx");
            functionResult = this.SetViewPage(PagePath + "/StartPlanningApplication.aspx");

            return functionResult;
        }

        /// <summary>
        /// Stores the popup flag before InitView runs; InitView does not reset IsPopup, so the
        /// value survives.
        /// </summary>
        public Result InitView(bool isPopup)
        {
            this.IsPopup = isPopup;
            return this.InitView();
        }

        /// <summary>
        /// Forwards to the three-argument overload with false as the last argument.
        /// </summary>
        public Result InitView(ComponentList propList, bool createMultiple)
        {
            return InitView(propList, createMultiple, false);
        }
    }
}
