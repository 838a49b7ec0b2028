/*
 * Sets up and drives the planning application viewer applet. SetDefaultValues rebuilds the
 * component list: the planning application, its relationships, search components, contacts, the
 * event log and, when billing is licensed, an account. It also sets the page URLs from the
 * planning template setup. InitView(object, bool) turns the key into an application key, loads the
 * application, its primary applicant and its parent and child relationships, then opens the viewer
 * window. The InitialLoad overloads check which page or swapped user control is loading, compute
 * view access from the application type and status rights, and swap in the real header and tab
 * controls or the no-access placeholders. Settings shared between postbacks live in applet state
 * through GetStateValue/SaveStateValue and are cleared in CleanUpStateSettings.
 */
using System;
using System.Collections.Specialized;
using System.Web.UI;
using System.Drawing;


using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.ServerControls;
using Welririx.UI.Web.Controls;
using Welririx.Utility;

using Welririx.Resources;
using Welririx.Property;
using Welririx.Address;
using Welririx.AssetManagement;
using Welririx.CDR;
using Welririx.CDR.Building;
using Welririx.CDR.CodeEnforcement;
using Welririx.CDR.Licensing;
using Welririx.CDR.Planning;
using Welririx.CDR.Address;
using Welririx.CDR.Common;
using Welririx.CDR.Project;
using Welririx.CDR.TradeLicensing;
using Welririx.CDR.Use;

using Welririx.Billing;

namespace Welririx.CDR.Planning
{
    /// <summary>
    /// Summary description for PlanApplicationViewerApplet
    /// </summary>
    public partial class PlanApplicationViewerApplet : ApplicationViewerBaseApplet
    {

        #region Constants
        // Primary Applicant grid columns
        private const string PrimaryApplicantGridColumnId = "gcPrimaryApplicant";
        /// <summary>
        /// Grid column id for the responsible account holder, kept next to the primary applicant
        /// column id.
        /// </summary>
        private const string RespAccountHolderGridColumnId = "gcRespAccountHolder";

        /// <summary>
        /// Saved as "CurrentTab" by SetDefaultValues, so a freshly initialised viewer starts on
        /// this tab until a Rule_swp method replaces it.
        /// </summary>
        private const string m_defaultTabID = "Job Description";
        /// <summary>
        /// State key behind ViewDisabled; CleanUpStateSettings clears it so a later viewer session
        /// starts with the view enabled.
        /// </summary>
        private const string m_STATE_ViewDisabled = "ViewDisabled";
        /// <summary>
        /// Control id of the viewer's navigation bar, which holds the previous and next buttons
        /// named below.
        /// </summary>
        private const string m_CTRLID_NavBarID = "NBApplicationInformationViewer";
        private const string m_CTRLID_Previous = "btnViewPrev";
        private const string m_CTRLID_Next = "btnViewNext";
        /// <summary>
        /// Component id of the planning application collection that SetDefaultValues registers
        /// beside the single search application.
        /// </summary>
        private const string m_COMPID_PLANapp_SearchColl = "PlanningApplicationCollection";
        /// <summary>
        /// Component id of the planning application being viewed; every access check and site
        /// browser choice in this file reads the application stored under this id.
        /// </summary>
        private const string m_APPL = "PlanningApplication";
        private const string m_TMPL = "TemplateSetup";
        private const string m_COMPID_PLANapp_Search = "SearchApplication";
        /// <summary>
        /// State key set to false by SetDefaultValues and cleared in CleanUpStateSettings.
        /// </summary>
        private const string m_KeyFromPopup = "KeyFromPopup";
        private const int m_nActionAdd = 1;
        private const int m_nActionUpd = 2;
        private const string m_Relationship = "ParentChildRelationship";
        /// <summary>
        /// Holds the same string as m_STATE_IsAddNotUpdate, so both names refer to one state entry;
        /// InitialLoad reads it as a bool on the relationship editor pages.
        /// </summary>
        private const string m_IsAddNotUpdate = "IsAddNotUpdate";
        private const string m_BldgPlanApp = "BuildingPlanningApplication";
        private const string m_PlanProjApp = "PlanningProjectApplication";
        /// <summary>
        /// When a control id containing this text goes through InitialLoad(string), access is
        /// re-evaluated and the header and tab pages are swapped in again.
        /// </summary>
        private const string m_UCCID_InformationUCC = "uccInformationSwap";
        private const string m_COMPID_PRIMARYAPPLICANT = "PrimaryApplicant";
        /// <summary>
        /// State key for CurrentlyViewedApplicationIndex; when it is missing the property reads as
        /// 0.
        /// </summary>
        private const string m_STATE_CurrentAppIndex = "CurrentAppIndex";
        /// <summary>
        /// State key for GBInformationID; when it is missing the property falls back to
        /// "GBInformation".
        /// </summary>
        private const string m_STATE_GBInformationID = "GBInformationID";
        public const string m_COMPID_Application = "Application";
        public const string m_COMPID_BondApplication = "BondApplication";
        private const string m_MODELCLOSED = "ModelClosed";
        private const string m_STATE_LINKDELETETYPE = "LinkDeleteType";
        private const string m_STATE_LINKDELETECLOSEVIEWFLAG = "DeleteLinkCloseViewFlag";
        private const string m_COMPID_EventLog = "EventLog";
        private const string m_STATE_IsAddNotUpdate = "IsAddNotUpdate";

        // Planning and Project Link Delete confirm dialog Messages
        private const string PlanBldgLinkDeleteConfirmMessageID = "PlanBldgLinkDeleteConfirmDialogTitle";
        /// <summary>
        /// Message id for the confirm dialog that appears when a planning to project link is
        /// deleted.
        /// </summary>
        private const string PlanProjLinkDeleteConfirmMessageID = "PlanProjLinkDeleteConfirmDialogTitle";

        // Parent, Child Link Delete confirm dialog Messages
        private const string ParentLinkDeleteConfirmMessageID = "ParentPlanLinkDeleteConfirmDialogTitle";
        /// <summary>
        /// Message id for the confirm dialog that appears when a child relationship link is
        /// deleted, the counterpart of the parent message above.
        /// </summary>
        private const string ChildLinkDeleteConfirmMessageID = "ChildPlanLinkDeleteConfirmDialogTitle";
        #endregion;

        #region Properties
        /// <summary>
        /// Save the related grid settings for reuse
        /// </summary>
        public RelatedApplications RelatedGridSettings
        {
            // Filled by SetupRelatedApplicationsGrid and cleared in CleanUpStateSettings, so the
            // next viewer session rebuilds the settings from the current rights.
            get { return (RelatedApplications)this.GetStateValue("RelatedGridSettings"); }
            set { this.SaveStateValue("RelatedGridSettings", value); }
        }

        /// <summary>
        /// Sets up the data for the related applications grid
        /// </summary>
        private void SetupRelatedApplicationsGrid()
        {
            // Starts empty, not null, so the block below is skipped only when the application
            // reports a null type name.
            string sPlanningAppType = "";

            // get current planning application
            IPlanningApplication planApp = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planApp != null)
                sPlanningAppType = planApp.ApplicationType.ApplicationType;

            if (sPlanningAppType != null)
            {
                // Store all the application type/status stuff for the grid now, as its faster to do it all

                int i = -1;

                // The grid-level add, update and delete flags are all set to true, and each family
                // entry below narrows them for its product.
                RelatedApplications RAIn = new RelatedApplications();
                RAIn.GridTitle = "Other Applications";
                // The title gains the cases suffix only when Code Enforcement is licensed, because
                // case links are only offered under that license.
                if( CurrentUser.HasLicense("CDR Code Enforcement")) RAIn.GridTitle += " and Cases";
                RAIn.bGridCanAdd = true;
                RAIn.bGridCanUpdate = true;
                RAIn.bGridCanDelete = true;
                // The array has six slots, one per product family, filled in the fixed order BLD,
                // CE, LI, PRJ, TRN, USE. The index i starts at -1 and is increased before each
                // family, so it runs from 0 to 5.
                RAIn.Families = new FamilyStruct[6];

                i++;
                RAIn.Families[i].Family = (int)CDRProductFamily.BLD;
                // Without the product license, all three flags for the family stay false, whatever
                // rights the user holds.
                if (CurrentUser.HasLicense("CDR Building Permits"))
                {
                    // Each right check passes two paths: one scoped by application type and one
                    // ending in the current status code. For example, type Rezoning with status
                    // code OPEN gives a status path ending in ".../Add/Status/OPEN". HaveAccRight
                    // combines the two, and its result is stored as it is.
                    RAIn.Families[i].bCanAdd = CurrentUser.HaveAccRight(
                        "CDR/Planning/Application Types/" + sPlanningAppType + "/Application/View Application/View Related Records/View Linked Applications/View Building Applications/Add", "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Building Applications/Add/Status/" + planApp.PlanApplicationStatus.Code);

                    RAIn.Families[i].bCanDelete = CurrentUser.HaveAccRight(
                        "CDR/Planning/Application Types/" + sPlanningAppType + "/Application/View Application/View Related Records/View Linked Applications/View Building Applications/Delete", "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Building Applications/Delete/Status/" + planApp.PlanApplicationStatus.Code);

                    RAIn.Families[i].bCanEdit = CurrentUser.HaveAccRight(
                        "CDR/Planning/Application Types/" + sPlanningAppType + "/Application/View Application/View Related Records/View Linked Applications/View Building Applications/Update", "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Building Applications/Update/Status/" + planApp.PlanApplicationStatus.Code);
                }
                else
                {
                    RAIn.Families[i].bCanAdd = false;
                    RAIn.Families[i].bCanDelete = false;
                    RAIn.Families[i].bCanEdit = false;
                }

                i++;
                // Code Enforcement entry: the same license gate and add, delete and update checks
                // as Building, with the cases path.
                RAIn.Families[i].Family = (int)CDRProductFamily.CE;
                if (CurrentUser.HasLicense("CDR Code Enforcement"))
                {
                    RAIn.Families[i].bCanAdd = CurrentUser.HaveAccRight(
                        "CDR/Planning/Application Types/" + sPlanningAppType + "/Application/View Application/View Related Records/View Linked Applications/View Cases/Add","CDR/Planning/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Cases/Add/Status/" + planApp.PlanApplicationStatus.Code);

                    RAIn.Families[i].bCanDelete = CurrentUser.HaveAccRight(
                        "CDR/Planning/Application Types/" + sPlanningAppType + "/Application/View Application/View Related Records/View Linked Applications/View Cases/Delete", "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Cases/Delete/Status/" + planApp.PlanApplicationStatus.Code);

                    RAIn.Families[i].bCanEdit = CurrentUser.HaveAccRight(
                        "CDR/Planning/Application Types/" + sPlanningAppType + "/Application/View Application/View Related Records/View Linked Applications/View Cases/Update", "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Cases/Update/Status/" + planApp.PlanApplicationStatus.Code);
                }
                else
                {
                    RAIn.Families[i].bCanAdd = false;
                    RAIn.Families[i].bCanDelete = false;
                    RAIn.Families[i].bCanEdit = false;
                }

                i++;
                // Licensing entry, stored in slot 2.
                RAIn.Families[i].Family = (int)CDRProductFamily.LI;
                if (CurrentUser.HasLicense("CDR Licensing"))
                {
                    RAIn.Families[i].bCanAdd = CurrentUser.HaveAccRight(
                        "CDR/Planning/Application Types/" + sPlanningAppType + "/Application/View Application/View Related Records/View Linked Applications/View Licenses/Add", "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Licenses/Add/Status/" + planApp.PlanApplicationStatus.Code);

                    RAIn.Families[i].bCanDelete = CurrentUser.HaveAccRight(
                        "CDR/Planning/Application Types/" + sPlanningAppType + "/Application/View Application/View Related Records/View Linked Applications/View Licenses/Delete", "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Licenses/Deleted/Status/" + planApp.PlanApplicationStatus.Code);

                    RAIn.Families[i].bCanEdit = CurrentUser.HaveAccRight(
                        "CDR/Planning/Application Types/" + sPlanningAppType + "/Application/View Application/View Related Records/View Linked Applications/View Licenses/Update", "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Licenses/Update/Status/" + planApp.PlanApplicationStatus.Code);
                }
                else
                {
                    RAIn.Families[i].bCanAdd = false;
                    RAIn.Families[i].bCanDelete = false;
                    RAIn.Families[i].bCanEdit = false;
                }

                i++;
                // Project entry, stored in slot 3.
                RAIn.Families[i].Family = (int)CDRProductFamily.PRJ;
                if (CurrentUser.HasLicense("CDR Project"))
                {
                    RAIn.Families[i].bCanAdd = CurrentUser.HaveAccRight(
                        "CDR/Planning/Application Types/" + sPlanningAppType + "/Application/View Application/View Related Records/View Linked Applications/View Projects/Add", "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Projects/Add/Status/" + planApp.PlanApplicationStatus.Code);

                    RAIn.Families[i].bCanDelete = CurrentUser.HaveAccRight(
                        "CDR/Planning/Application Types/" + sPlanningAppType + "/Application/View Application/View Related Records/View Linked Applications/View Projects/Delete", "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Projects/Delete/Status/" + planApp.PlanApplicationStatus.Code);

                    RAIn.Families[i].bCanEdit = CurrentUser.HaveAccRight(
                        "CDR/Planning/Application Types/" + sPlanningAppType + "/Application/View Application/View Related Records/View Linked Applications/View Projects/Update", "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Projects/Update/Status/" + planApp.PlanApplicationStatus.Code);
                }
                else
                {
                    RAIn.Families[i].bCanAdd = false;
                    RAIn.Families[i].bCanDelete = false;
                    RAIn.Families[i].bCanEdit = false;
                }

                i++;
                // Trade Licensing entry, stored in slot 4.
                RAIn.Families[i].Family = (int)CDRProductFamily.TRN;
                if (CurrentUser.HasLicense("CDR Trade Licensing"))
                {
                    RAIn.Families[i].bCanAdd = CurrentUser.HaveAccRight(
                        "CDR/Planning/Application Types/" + sPlanningAppType + "/Application/View Application/View Related Records/View Linked Applications/View Trade Licenses/Add", "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Trade Licenses/Add/Status/" + planApp.PlanApplicationStatus.Code);

                    RAIn.Families[i].bCanDelete = CurrentUser.HaveAccRight(
                        "CDR/Planning/Application Types/" + sPlanningAppType + "/Application/View Application/View Related Records/View Linked Applications/View Trade Licenses/Delete", "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Trade Licenses/Delete/Status/" + planApp.PlanApplicationStatus.Code);

                    RAIn.Families[i].bCanEdit = CurrentUser.HaveAccRight(
                        "CDR/Planning/Application Types/" + sPlanningAppType + "/Application/View Application/View Related Records/View Linked Applications/View Trade Licenses/Update", "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Trade Licenses/Update/Status/" + planApp.PlanApplicationStatus.Code);
                }
                else
                {
                    RAIn.Families[i].bCanAdd = false;
                    RAIn.Families[i].bCanDelete = false;
                    RAIn.Families[i].bCanEdit = false;
                }

                i++;
                // Use entry, stored in the last slot (index 5), which fills the six-element array.
                RAIn.Families[i].Family = (int)CDRProductFamily.USE;
                if (CurrentUser.HasLicense("CDR Use"))
                {
                    RAIn.Families[i].bCanAdd = CurrentUser.HaveAccRight(
                        "CDR/Planning/Application Types/" + sPlanningAppType + "/Application/View Application/View Related Records/View Linked Applications/View Use Applications/Add", "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Use Applications/Add/Status/" + planApp.PlanApplicationStatus.Code);

                    RAIn.Families[i].bCanDelete = CurrentUser.HaveAccRight(
                        "CDR/Planning/Application Types/" + sPlanningAppType + "/Application/View Application/View Related Records/View Linked Applications/View Use Applications/Delete", "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Use Applications/Delete/Status/" + planApp.PlanApplicationStatus.Code);

                    RAIn.Families[i].bCanEdit = CurrentUser.HaveAccRight(
                        "CDR/Planning/Application Types/" + sPlanningAppType + "/Application/View Application/View Related Records/View Linked Applications/View Use Applications/Update", "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Use Applications/Update/Status/" + planApp.PlanApplicationStatus.Code);
                }
                else
                {
                    RAIn.Families[i].bCanAdd = false;
                    RAIn.Families[i].bCanDelete = false;
                    RAIn.Families[i].bCanEdit = false;
                }

                // Assigning the property saves the finished settings into applet state through
                // SaveStateValue.
                RelatedGridSettings = RAIn;
            }
        }

        /// <summary>
        /// Store true if the view page was last time for an app which current user had view access 
        /// </summary>
        public bool WasLastShown
        {
            // The getter casts the state value straight to bool, so it should be read only after
            // InitialLoad or InitialLoad(string) has saved a value.
            get { return (bool)this.GetStateValue("WasLastShown"); }
            set { this.SaveStateValue("WasLastShown", value); }
        }
        #endregion

        #region AM Access

        /// <summary>
        /// Determines if the Asset Management product is licensed
        /// </summary>
        protected bool HasAsset
        {
            get
            {
                // Checks the purchased server license, not a per-user license, so the result is
                // the same for every user on the server.
                return (CurrentUser.HasPurchasedServerLicense("Asset Management")) ? true : false;
            }
        }

        #endregion

        #region UCC HEADER ID

        /// <summary>
        /// routine to decorate header name
        /// </summary>
        protected string uccHeaderDecoratedID
        {
            get
            {
                // Returns an empty string until InitialLoad(string) stores the prefix taken from
                // the decorated "uccHeader" name.
                if (this.GetStateValue("uccHeaderDecoratedID") != null)
                    return (string)GetStateValue("uccHeaderDecoratedID");
                return ("");
            }
            set
            {
                this.SaveStateValue("uccHeaderDecoratedID", value);

            }
        }

        #endregion

        protected bool ViewDisabled
        {
            // Reads as false when the state entry was never saved, so the view is enabled unless
            // something has set it.
            get { return (GetStateValue(m_STATE_ViewDisabled) != null && (bool)GetStateValue(m_STATE_ViewDisabled)); }
            set { SaveStateValue(m_STATE_ViewDisabled, value); }
        }

        protected override string PageUrl
        {
            // The parameterless InitView sets this search page as the view page, before any
            // application is chosen.
            get { return PagePath + "/PlanningInformationViewerSearch.aspx"; }
        }

        protected int CurrentlyViewedApplicationIndex
        {
            get
            {
                // Falls back to 0 when no index has been saved, so navigation starts at the first
                // application.
                if (GetStateValue(m_STATE_CurrentAppIndex) != null)
                    return ((int)GetStateValue(m_STATE_CurrentAppIndex));
                return (0);
            }
            set { SaveStateValue(m_STATE_CurrentAppIndex, value); }
        }

        protected string GBInformationID
        {
            get
            {
                if (GetStateValue(m_STATE_GBInformationID) != null)
                    return ((string)GetStateValue(m_STATE_GBInformationID));
                // Default id used until a different GroupBox id is saved into state.
                return ("GBInformation");
            }
            set { SaveStateValue(m_STATE_GBInformationID, value); }
        }

        protected string PropertyTabURL
        {
            // Set in SetDefaultValues only when the planning template setup loads; before that it
            // holds whatever value the field had.
            get { return m_PropertyTabURL; }
        }

		/// <summary>
		/// the key to save the popup source in session
		/// </summary>
        protected string SessionPopupSource
        {
			// InstanceId for uniqueness
            get { return (((Welririx.Core.Context)VContext).InstanceId + "_SOURCE"); }
        }

        protected string CurrentApType
        {
            // Maps a missing state entry to an empty string, so callers never get null.
            get { return ((this.GetStateValue("CurrentApType") == null) ? "" : (string)this.GetStateValue("CurrentApType")); }
            set { this.SaveStateValue("CurrentApType", value); }
        }

        #region Utility Functions and Rules
        /// <summary>
        /// Makes a TextTemplate hyperlink look like plain text: black fore colour, and the
        /// InfoViewer target and CSS class of its first label cleared. A control that is not found
        /// is skipped, and the method returns Success in both cases.
        /// </summary>
        Result DisableHyperLink(string ctlName)
        {
            Result res = Result.Success;

            TextTemplate ctlHyperLink = (TextTemplate)FindControl(ctlName);
            if (ctlHyperLink != null)
            {
                ctlHyperLink.ForeColor = Color.Black;
                ctlHyperLink.Labels[0].InfoViewer = "";
                ctlHyperLink.Labels[0].CssClass = "";
            }

            return res;
        }

        #endregion

        #region Overriden Applet Functions

        /// <summary>
        /// Shows the search page first; the viewer page itself is opened later by InitView(object,
        /// bool) through OpenWindow.
        /// </summary>
        public override Result InitView()
        {
            Result res = base.SetViewPage(PageUrl);
            return res;
        }

        /// <summary>
        /// This method is called after DoRule() in OnLoad()
        /// </summary>
        protected override Result InitialLoad()
        {
            // Results from the steps below are combined with +=, except in the SOP branch, where a
            // missing application replaces the result with an error.
            Result res = Result.Success;

            // this checks the entity
            IPlanningApplication app = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (app != null)
            {
                // View access needs the type-scoped "View Application" right and the status-scoped
                // view right for the current status code. WasLastShown records the same outcome.
                HasViewAccess = CurrentUser.HaveAccRight
                    ("CDR/Planning/Application Types/" + app.ApplicationType.ApplicationType + "/Application/View Application/View Application",
                        "CDR/Planning/Status Codes/Application/View Application/View/Status/" + app.PlanApplicationStatus.Code);

                WasLastShown = HasViewAccess;
            }
            else
            {
                // With no application in the component list there is nothing to show, so access
                // and WasLastShown are both false.
                HasViewAccess = false;
                WasLastShown = false;
            }

            // Navigation bar access is set before the page branches below, whatever page is
            // loading.
            SetNavBarButtonAccess().Assert();

            // we need to register search tokens for things on the pg
            RegisterSearchGB();

            // Branches on the view page name: the main viewer, the SOP page, or either
            // relationship editor. Any other page only gets the access and search-token setup
            // above.
            if (Page.ViewPage.IndexOf("PlanApplicationViewer.aspx") != -1)
            {
                // The base load runs before the title is set and before any control is swapped, so
                // the swapped controls see the base state.
                res += base.InitialLoad();
                res += SetViewerTitle(true);

                // dont allow them to view the page if they dont have access
                if (HasViewAccess)
                {
                    // call the function to swap out the identifier
                    res += this.SwapView("uccHeader", PagePath + "/PlanApplicationViewerHeader.ascx");

                    // The tab pages are swapped only for users with view access; others get the
                    // blank control in the else branch.
                    res += this.SwapView("uccTabPages", PagePath + "/PlanApplicationViewerTabPages.ascx");

                    int index;
                    string replaceString = "";

                    // simple get word out of clientId for highlighting purposes on tab
                    Label z = (Label)FindControl(GetDecoratedName("labelAppStat1"));
                    if (z != null)
                    {
                        // Finds the naming prefix of the page's controls. For example, a ClientID
                        // of "ucc_x_labelAppStat1" gives index 6 and prefix "ucc_x_", which
                        // becomes DecoratorTabPane. An index of 0 or -1 leaves DecoratorTabPane
                        // unchanged.
                        index = z.ClientID.IndexOf("labelAppStat1");
                        if (index > 0)
                        {
                            replaceString = z.ClientID.Substring(0, index);
                            DecoratorTabPane = replaceString;
                        }
                    }

                    // this way we do accesses
                    res += SetHeaderAreaText();
                }
                else
                {
                    // Users without view access get the no-access header and a blank tab area, so
                    // no application data is drawn.
                    res += this.SwapView("uccHeader", PagePath + "/PlanApplicationViewerHeaderNo.ascx");
                    res += this.SwapView("uccTabPages", PagePath + "/PlanApplicationBlank.ascx");
                }
            }
            /*  This page should only be seen after selecting the standard opertaing procedures link on the planning application viewer.
             */
            else if (Page.ViewPage.IndexOf("PlanApplViewerSOP") != -1)
            {
                IPlanningApplication planApp = (IPlanningApplication)CompList.GetByID(m_APPL);

                if (planApp != null)
                {
                    // The "as" cast means the procedure text is only set when the page really is a
                    // PlanApplViewerSOP.
                    PlanApplViewerSOP sop = Page as PlanApplViewerSOP;
                    if (sop != null)
                    {
                        // Copies the application type's standard operating procedure into the
                        // page's display control.
                        sop.spbStdOpProc.Inner = planApp.ApplicationType.StandardOperatingProcedure;
                    }
                }
                else
                {
                    // Replaces the whole result with an error, dropping the earlier outcome.
                    res = new Result(this, 1, ResultSeverity.Error, "Planning Application is null in InitialLoad.");
                }
            }
            else if (Page.ViewPage.IndexOf("PlanApplViewerRelationShipEditorParent.aspx") != -1 ||
                     Page.ViewPage.IndexOf("PlanApplViewerRelationShipEditorChild.aspx") != -1)
            {
                // Casts the state value straight to bool, so the relationship editor pages expect
                // IsAddNotUpdate to be saved before they load.
                bool isAddNotUpdate = (bool)GetStateValue(m_IsAddNotUpdate);

                // When updating an existing relationship, the application number field is disabled
                // so the linked application cannot be changed.
                if (!isAddNotUpdate)
                {
                    // disable on the ApplicationNo info viewer field
                    res += this.EnableControl(GetDecoratedName("ebAppNo"), false);

                }
            }

            return (res);
        }

        protected override Result InitialLoad(string id)
        {
            // Runs the base load for the control first; the special handling below runs only when
            // that succeeds and an id is given.
            Result res = Result.Success;
            res += base.InitialLoad(id);

            // the original for our swapview
            if (res.IsSuccess && id != null)
            {
                // now do initial load for those special things
                if (id.IndexOf("uccHeader") != -1 && HasViewAccess)
                {
                    // The header branch runs only for users with view access, because the header
                    // was swapped in only for them.
                    IPlanningApplication app = (IPlanningApplication)CompList.GetByID(m_APPL);

                    // Find w/ primary site address key and substitute correct browser
                    if (app != null)
                    {
                        // Picks the primary site browser in priority order: parcel, then property,
                        // then asset (only with Asset Management licensed), then address. Keys
                        // above 1 count as set. For example, parcel key 0 and property key 57
                        // select the property browser.
                        if (app.Parcel.ParcelKey > 1)
                            res += this.SwapView(GetDecoratedName("uccPrimarySiteBrowser"), PagePath + "/PlanApplicationViewerParcelBrowser.ascx");
                        else if (app.Property.PropertyKey > 1)
                            res += this.SwapView(GetDecoratedName("uccPrimarySiteBrowser"), PagePath + "/PlanApplicationViewerPropertyBrowser.ascx");
                        else if (app.Asset.AssetKey > 1 && this.HasAsset)
                            res += this.SwapView(GetDecoratedName("uccPrimarySiteBrowser"), PagePath + "/PlanAssetBrowser.ascx");
                        else
                            res += this.SwapView(GetDecoratedName("uccPrimarySiteBrowser"), PagePath + "/PlanApplicationViewerAddressBrowser.ascx");
                    }
                    else
                    {
                        // Replaces the result with an error, but the constraint check and applet
                        // reloads below still run.
                        res = new Result(this, 1, ResultSeverity.Error, "Planning Application is null in InitialLoad.");
                    }

                    // Applies the header's constraint checks after the site browser is chosen.
                    res += InitialLoadCheckConstraints("PlanApplicationViewerHeader");

                    // need to reload the CDR12213_PropertySiteData_En for address when initial load is called
                    res += ReloadAddressApplets();
                    // The address and applicant applets are reloaded on every header load, so
                    // their data matches the application now in the component list.
                    res += ReloadApplicantsApplets();

                }

                if (id.IndexOf("uccTabPages") != -1 && HasViewAccess)
                {
                    // simple get word out of clientId for highlighting purposes on tab
                    TabPane y = (TabPane)FindControl(GetDecoratedName("tpApplInfo"));
                    if (y != null)
                    {
                        // Same prefix extraction as for the status label. A prefix is found only
                        // when "tpApplInfo" appears after position 0; then the registered tab ids
                        // are cleared before the new decorator is stored.
                        int index = y.ClientID.IndexOf("tpApplInfo");
                        if (index > 0)
                        {
                            TabIds.Clear();
                            TabDecorator = y.ClientID.Substring(0, index);
                        }
                        else
                        {
                            // With no prefix found, the decorator is reset to empty, so tab pane
                            // ids are used without a prefix.
                            TabDecorator = "";
                        }

                        // Applies the tab access rules for the application type to the located tab
                        // pane.
                        SetAccessFromApType(y);
                    }

                }

                // Runs for the information swap control, whether or not the user had access
                // before, because access is re-checked against the application now in the
                // component list.
                if (id.IndexOf(m_UCCID_InformationUCC) != -1)
                {
                    // set the entity
                    IPlanningApplication app = (IPlanningApplication)CompList.GetByID(m_APPL);
                    if (app != null)
                    {
                        HasViewAccess = CurrentUser.HaveAccRight
                            ("CDR/Planning/Application Types/" + app.ApplicationType.ApplicationType + "/Application/View Application/View Application",
                                "CDR/Planning/Status Codes/Application/View Application/View/Status/" + app.PlanApplicationStatus.Code);

                        WasLastShown = HasViewAccess;
                        // The action button result replaces res, dropping the result of the base
                        // load above.
                        res = SetAccessActionButtonItems();
                    }
                    else
                    {
                        // Without an application, access is off and the header and tab swaps below
                        // are skipped.
                        HasViewAccess = false;
                        WasLastShown = false;
                    }

                    // set access
                    SetNavBarButtonAccess().Assert();

                    // set the title when viewer swaps
                    res += SetViewerTitle(true);

                    // dont bother doing anything if the person doesnt have access to view
                    if (HasViewAccess)
                    {
                        // call the function to swap out the identifier
                        res += this.SwapView(GetDecoratedName("uccHeader"), PagePath + "/PlanApplicationViewerHeader.ascx");

                        // Both controls are swapped again under their decorated names, so they
                        // pick up the current application.
                        res += this.SwapView(GetDecoratedName("uccTabPages"), PagePath + "/PlanApplicationViewerTabPages.ascx");

                        // Keeps the decorated prefix of "uccHeader". For example, "p_q_uccHeader"
                        // gives "p_q_". If the name does not contain "uccHeader", IndexOf returns
                        // -1 and Substring throws ArgumentOutOfRangeException.
                        uccHeaderDecoratedID = GetDecoratedName("uccHeader").Substring(0, GetDecoratedName("uccHeader").IndexOf("uccHeader"));

                        int index;
                        string replaceString = "";

                        // simple get word out of clientId for highlighting purposes on tab
                        Label z = (Label)FindControl(GetDecoratedName("labelAppStat1"));
                        if (z != null)
                        {
                            // Same status label prefix extraction as in InitialLoad(), repeated
                            // for the swapped-in header.
                            index = z.ClientID.IndexOf("labelAppStat1");
                            if (index > 0)
                            {
                                replaceString = z.ClientID.Substring(0, index);
                                DecoratorTabPane = replaceString;
                            }
                        }

                        // this way we do accesses
                        res += SetHeaderAreaText();
                    }
                }
            }

            return (res);
        }
        #endregion

        #region Actual Initializiation Methods

        // Initially called by doRule.Open()
        public Result InitView(object objKey, bool bInitInfoViewer)
        {
            // Called with bInitInfoViewer true from the one-argument InitView; the key may arrive
            // wrapped in an array, as a string number, or as an int.
            Result res = Result.Success;

            // this is a util function
            objKey = UnwrapArray(objKey);

            // A string key is treated as an application number and converted to its numeric key
            // before use.
            if (objKey is string)
            {
                objKey = PlanningApplication.KeyOfNumber(objKey as string);
            }

            // view encompasses a search clause, so always init
            if (bInitInfoViewer)
            {
                // Set up the info viewer before the application loads, using the same key and the
                // planning application component.
                this.InitInfoViewer(objKey, m_APPL);
            }

            // load up our planning application with the key we gave
            int intAppKey = (int)objKey;
            IPlanningApplication aPlanningApplication = (IPlanningApplication)this.CompList.GetByID(m_APPL);
            // The cast below expects objKey to hold an int by now; any other type throws
            // InvalidCastException.
            aPlanningApplication.PlanningApplicationKey = intAppKey;
            // The load result replaces res; the primary applicant result is added to it, and the
            // relationship loads below do not change it.
            res = ((IComponent)aPlanningApplication).LoadByKey();

            // return the primary applicant
            res += this.SetPrimaryApplicant();

            // load up related apps since they could be used later, we always want them
            ((IComponent)aPlanningApplication.ParentRelationships).LoadByID();
            ((IComponent)aPlanningApplication.ChildRelationships).LoadByID();

            // The billing flag is set only when the load succeeded, as is the window opening
            // below.
            if (res.IsSuccess)
                this.UseCDRBilling = this.CurrentUser.HasPurchasedServerLicense("CDR Billing");

            // Open up a new applet
            if (res.IsSuccess)
                res = OpenWindow(m_PageURL, 820, 786);

            // Stores the page URL from its first "/" onward. For example,
            // "App/Planning/PlanApplicationViewer.aspx" gives
            // "/Planning/PlanApplicationViewer.aspx". This runs even when the load failed, and
            // CleanUpStateSettings clears it.
            this.SaveStateValue("CurrentPage", m_PageURL.Substring(m_PageURL.IndexOf("/")));

            return res;
        }

        /// <summary>
        /// This is the original initialize applet view
        /// </summary>
        public override Result InitView(object objKey)
        {
            // default to true
            return this.InitView(objKey, true);
        }

        /// <summary>
        /// This is the default values for our NEW PlanningApplication.  It will default new app with RECORD_DATE as tidays date.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            // Everything below runs only when the base defaults succeed, and the returned result
            // can be replaced by the template setup load.
            Result res = base.SetDefaultValues();

            if (res.IsSuccess)
            {
                // Validation is silent while the viewer is initialising.
                PageValidationMode = PageValidationMode.Silent;

                SaveStateValue("CurrentTab", m_defaultTabID);

                SaveStateValue(m_KeyFromPopup, false);

                if (CompList != null)
                {
                    // The component list is cleared first, so repeated initialisation does not
                    // stack duplicate component ids.
                    this.CompList.Clear();
                }
                TabIds = new HybridDictionary();

                // setup a basic data source -- nothing will be saved to this comp list
                // the data source is added so we can access the application status, description, and app group (app codetables)
                CompList.Add("Welririx.Resources.Contact", m_COMPID_PRIMARYAPPLICANT);
                // The main planning application that InitView loads by key and that every access
                // check reads.
                CompList.Add("Welririx.CDR.Planning.PlanningApplication", m_APPL);
                CompList.Add("Welririx.CDR.Planning.ParentChildRelationship", m_Relationship);

                // building planning application to save the building content on the applications info viewer
                CompList.Add("Welririx.CDR.Building.BuildingPlanningApplication", m_BldgPlanApp);

                // planning project to save the projects content on the projects info viewer
                CompList.Add("Welririx.CDR.Planning.PlanningProjectApplication", m_PlanProjApp);

                // a planning application
                CompList.Add("Welririx.CDR.Planning.PlanningApplication", m_COMPID_PLANapp_Search);
                // The search application and its collection share the planning application type,
                // but use separate ids from the viewed application.
                CompList.Add("Welririx.CDR.Planning.PlanningApplicationCollection", m_COMPID_PLANapp_SearchColl);

                // Loads the planning template setup for the PLN family; the page URLs are set only
                // when this load succeeds.
                ITemplateSetup aTemplateSetup = (ITemplateSetup)base.NewComponent("Welririx.CDR.TemplateSetup", Context.CurrentUser);
                if (aTemplateSetup != null)
                {
                    aTemplateSetup.PrimaryKey = CDRProductFamily.PLN;
                    res = aTemplateSetup.LoadByKey();
                    if (res.IsSuccess)
                    {
                        // m_PageURL is later opened by InitView and trimmed into "CurrentPage".
                        m_PageURL = PagePath + "/PlanApplicationViewer.aspx";
                        m_PropertyTabURL = PagePath + "/PlanApplViewerTabProperty.ascx";
                    }
                }

                // These components are added whatever the template load returned.
                CompList.Add("Welririx.CDR.Application", m_COMPID_Application);
                CompList.Add("Welririx.CDR.BondApplication", m_COMPID_BondApplication);
                // The "Info" component is created with NewComponent rather than added by type
                // name.
                CompList.Add(NewComponent("Welririx.Resources.Contact"), "Info");
                CompList.Add("Welririx.CDR.Planning.Log", m_COMPID_EventLog);

                // The billing account component exists only when the CDR Billing server license is
                // purchased, matching the UseCDRBilling flag set in InitView.
                if (this.CurrentUser.HasPurchasedServerLicense("CDR Billing"))
                    CompList.Add("Welririx.Billing.Account", "Account");
            }

            return res;
        }

        protected override void CleanUpStateSettings()
        {
            // Base settings are cleared first, then this viewer's own keys.
            base.CleanUpStateSettings();

            this.ClearStateValue(m_KeyFromPopup);
            this.ClearStateValue("CurrentApType");
            // Clears the page saved by InitView(object, bool).
            this.ClearStateValue("CurrentPage"); // this is globa4l throughout cdrbasepage for cancelling out of view app

            this.ClearStateValue(m_IsAddNotUpdate);
            this.ClearStateValue(m_STATE_CurrentAppIndex);
            this.ClearStateValue(m_STATE_GBInformationID);
            this.ClearStateValue("SourceId");
            this.ClearStateValue(m_STATE_LINKDELETETYPE);
            this.ClearStateValue(m_STATE_LINKDELETECLOSEVIEWFLAG);
            this.ClearStateValue("TabDecorator");
            this.ClearStateValue("HasViewAccess");
            this.ClearStateValue("WasLastShown");

            // Once cleared, ViewDisabled reads as false again.
            this.ClearStateValue(m_STATE_ViewDisabled);

            // Same key string as m_IsAddNotUpdate, cleared once more here.
            this.ClearStateValue("IsAddNotUpdate");

            // reset for next time
            this.ClearStateValue("RelatedGridSettings");

            // The header prefix is reset, so the property reads as empty until a header is loaded
            // again.
            this.ClearStateValue("uccHeaderDecoratedID");

            // The popup source is kept in session, not applet state, under a key that includes the
            // context InstanceId, so it is removed separately.
            VContext.Session.Remove(SessionPopupSource);

            this.ClearStateValue("PrevSource");
        }

        #endregion

        #region Rule Functions for Handling Tabs

        /// <summary>
        /// This is the method that will be used to swap in the Applicants View
        /// </summary>
        public Result Rule_swpApplicants(params object[] keys)
        {
            // Each tab rule clears the parent-tab flag, records the current tab, fills the shared
            // tab pane with its control and then applies that tab's access rules.
            Result res = Result.Success;

            // Now we have clicked button to go to different tab so we are not on parent tab anymore.
            ClearStateValue("BoolOnParentTab");
            // Saved before the tab is filled, so the current tab is recorded even when FillTab
            // fails.
            SaveStateValue("CurrentTab", "Applicants");

            // keys[0] is cast to string and used as the tab id, so the rule needs at least one
            // key.
            res = FillTab(TabDecorator + "tpApplInfo", (string)keys[0], PagePath + "/PlanApplViewerTabApplicants.ascx");
           // Registers the tab name, its id and the rule that fills it.
           AddTabId("Applicants", (string)keys[0], "Rule_swpApplicants");

            // Access Check
            if (res.IsSuccess)
                res = SetAccessOnApplicantsArea();

            return res;
        }
        
        /// <summary>
        /// This is the method that will be used to swap in the Review View
        /// </summary>
        public Result Rule_swpReviews(params object[] keys)
        {
            // Unlike the Applicants rule, the access step here runs whether or not the fill
            // succeeded, and its result is added to the fill result.
            Result res = Result.Success;

            // Now we have clicked button to go to different tab so we are not on parent tab anymore.
            ClearStateValue("BoolOnParentTab");
            // Recorded before the fill, like the Applicants tab.
            SaveStateValue("CurrentTab", "Reviews");

            // Fills the shared "tpApplInfo" pane, prefixed by TabDecorator, with the reviews
            // control.
            res = FillTab(TabDecorator + "tpApplInfo", (string)keys[0], PagePath + "/PlanApplViewerTabReviews.ascx");
            AddTabId("Reviews", (string)keys[0], "Rule_swpReviews");

            // this will set the access on the stuff based on based up model info
            res += SetAccessOnReviewsArea();

            return res;
        }

        /// <summary>
        /// This is the method that will be used to swap in the Inspections View
        /// </summary>
        public Result Rule_swpInspections(params object[] keys)
        {
            // The access check runs whatever the fill returned, and both results are combined.
            Result res = Result.Success;

            // Now we have clicked button to go to different tab so we are not on parent tab anymore.
            ClearStateValue("BoolOnParentTab");

            // Here the current tab is saved after the fill, unlike the other tab rules.
            res = FillTab(TabDecorator + "tpApplInfo", (string)keys[0], PagePath + "/PlanApplViewerTabInspections.ascx");
            SaveStateValue("CurrentTab", "Inspections");
            // Registers the inspections tab under the id passed in keys[0].
            AddTabId("Inspections", (string)keys[0], "Rule_swpInspections");

            // Access Check
            res += SetAccessOnInspectionsArea();

            return res;
        }

        /// <summary>
        /// This is the method that will be used to swap in the Conditions View
        /// </summary>
        public Result Rule_swpConditions(params object[] keys)
        {
            // The conditions rule follows the Reviews pattern: save the tab, fill, register, then
            // add the access result.
            Result res = Result.Success;

            // Now we have clicked button to go to different tab so we are not on parent tab anymore.
            ClearStateValue("BoolOnParentTab");
            SaveStateValue("CurrentTab", "Conditions");

            // Uses the same pane id and decorator as the other tabs, so only one tab control is
            // shown at a time.
            res = FillTab(TabDecorator + "tpApplInfo", (string)keys[0], PagePath + "/PlanApplViewerTabConditions.ascx");
            AddTabId("Conditions", (string)keys[0], "Rule_swpConditions");

            // this will set the access on the stuff based on based up model info
            res += SetAccessOnConditionsArea();

            return res;
        }

        #endregion
    }
}
