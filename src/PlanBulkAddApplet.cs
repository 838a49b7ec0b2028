/*
 * Creates many new planning, building or project applications at once from one source planning
 * application. InitView loads the source into the component list and opens the bulk-add page.
 * InitialLoad then shapes that page by license, by product family and by which page is current.
 * The user picks a family, an application type, sites and copy options, which are held in view
 * state and in the CompList under fixed ids. OnCreateApplicationGroup checks them, may first route
 * through an applicant page, and then hands off to a per-family loop that builds, saves, links and
 * groups each copy. CleanUpStateSettings clears the state keys set here.
 */
namespace Welririx.CDR.Planning
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Data;
    using Welririx.AssetManagement.Building;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Core.Collections;
    using Welririx.Core.Data;
    using Welririx.Core.Services;
    using Welririx.Core.Utility;
    using Welririx.Core.Utility.Validations;
    using Welririx.Logging;
    using Welririx.Property;
    using Welririx.Resources;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web.Events;
    using Welririx.Users;

    #endregion


    /// <summary>
    /// This applet is used to group create planning applications
    /// </summary>
    public class PlanBulkAddApplet : BaseApplicationGroupAddApplet
    {
        /// <summary>
        /// License name that HasAsset, HasAssetInBuilding and HasAssetInProject check. Each of them
        /// also needs the template setup of its own family to show assets before asset sites are
        /// allowed.
        /// </summary>
        private const string m_Asset = "Asset Management";
        /// <summary>
        /// CompList id of the source planning application. SetDefaultValues adds an empty component
        /// under this id, and InitView loads it by the key it is given.
        /// </summary>
        private const string m_APPLAN = "PlanningApplication";
        /// <summary>
        /// CompList id of the sites the user enters. Under the EnterPrimarySites option each entry
        /// feeds exactly one new application, taken in collection order by the create loops.
        /// </summary>
        private const string m_NEWPROPS = "NewSiteProperties";
        /// <summary>
        /// CompList id of the collection that holds the source's primary site for the read-only
        /// view. AddSourceProperty fills it with at most one entry.
        /// </summary>
        private const string m_COPYPROP = "CopySiteProperties";
        /// <summary>
        /// State key of the PageValues object that holds the copy-option check box flags.
        /// </summary>
        private const string m_PAGEVALUES = "PageValues";
        private const string m_CurrPage = "CurrentPage";
        /// <summary>
        /// CompList id of the applicant component. Its concrete class follows the chosen family,
        /// because OnSelectCreate swaps it, so casts of this component must match
        /// BulkAddProductFamily.
        /// </summary>
        private const string m_Applicant = "Applicant";
        /// <summary>
        /// CompList id of the application type component. OnSelectCreate replaces it with the
        /// chosen family's type class, and APTypePopupClosed writes the picked type name into it.
        /// </summary>
        private const string AppTypeCompCompListId = "ApplicationTypeComponent";
        /// <summary>
        /// State key, not a CompList id, under which the chosen application type name is kept.
        /// OnApTypeChanged saves it when the type differs from the source's, and the create loops
        /// read it for the default applicant.
        /// </summary>
        private const string AppTypeCompListId = "AppType";
        /// <summary>
        /// Error code wrapped around any exception that APTypePopupClosed catches.
        /// </summary>
        private const int GENERAL_ERROR = -1;
        private const int APP_NOT_FOUND_CODE = -2;
        private const string APP_NOT_FOUND_STRING = "PlanBulkAddApplet_AppNotFound";

        /// <summary>
        /// Copy-option flags. SetDefaultValues stores a fresh PageValues here, SetCheckBoxValue
        /// sets its flags, and the create methods read them through this property.
        /// </summary>
        private PageValues GroupAddSettings
        {
            get { return (PageValues)GetStateValue(m_PAGEVALUES); }
            set { SaveStateValue(m_PAGEVALUES, value); }
        }
        /// <summary>
        /// Number of entered sites, kept equal to the NewSiteProperties count after each add or
        /// delete. The getter casts the state value directly, so SetDefaultValues must have stored
        /// it before the first read.
        /// </summary>
        private int PropertiesCount
        {
            get { return (int)GetStateValue("PropertiesCount"); }
            set { SaveStateValue("PropertiesCount", value); }
        }
        /// <summary>
        /// Which page the applet is serving. InitialLoad builds the applicant page when this is
        /// PlanApplicantEdit.aspx and the main bulk-add page otherwise.
        /// </summary>
        private string CurrentPage
        {
            get { return (string)GetStateValue(m_CurrPage); }
            set { SaveStateValue(m_CurrPage, value); }
        }
        /// <summary>
        /// Set once the applicant page has saved an applicant, and a missing state value reads as
        /// false. While it is true, OnCreateApplicationGroup skips the applicant prompt and each
        /// create loop adds that applicant to every copy.
        /// </summary>
        private bool bIsDefaultApplicantSelected
        {
            get { return (GetStateValue("bIsDefaultApplicantSelected") != null && (bool)GetStateValue("bIsDefaultApplicantSelected")); }
            set { SaveStateValue("bIsDefaultApplicantSelected", value); }
        }

        /// <summary>
        /// Family chosen in OnSelectCreate, read as Planning until a value has been saved.
        /// InitialLoad uses it to pick the applicant class and where the application type name
        /// comes from.
        /// </summary>
        private string BulkAddProductFamily
        {
            get { return (GetStateValue("BulkAddProductFamily") != null) ? (string) GetStateValue("BulkAddProductFamily") : "Planning"; }
            set { SaveStateValue("BulkAddProductFamily", value); }
        }

        /// <summary>
        /// Hands out keys for sites added through OnSitePopupClosed, and advances a counter in
        /// state on every read. The first read seeds the counter one above the largest key already
        /// in NewSiteProperties, or uses 0 when the collection is empty or missing. For example,
        /// keys 3 and 7 give 8, and the next read gives 9.
        /// </summary>
        private int NextKey
        {
            get
            {
                // After the first read, each read saves and returns one more than the stored
                // value, so repeated reads in a session do not hand out the same key twice.
                if (GetStateValue<int?>("NextKey").HasValue)
                {
                    int i = (GetStateValue<int>("NextKey")) + 1;
                    SaveStateValue("NextKey", i);
                    return i;
                }
                
                int first = 0;
                IAssociatedPropertyCollection props = CompList.GetById<IAssociatedPropertyCollection>(m_NEWPROPS);
                if (props != null)
                    foreach (IAssociatedProperty p in props)
                        if (p.AssociatedPropertyKey >= first)
                            first = p.AssociatedPropertyKey + 1;
                SaveStateValue("NextKey", first);
                return first;
            }
        }

        /// <summary>
        /// convenient property to determine if the Asset management module is licensed
        /// </summary>
        protected bool HasAsset
        {
            // Computed once and cached in state under HasAsset. Any stored value, including one
            // written through the setter, is returned without loading the template setup again.
            get
            {
                if (GetStateValue("HasAsset") == null)
                {
                    Result result = Result.Success;

                    ITemplateSetup aTemplateSetup = NewComponent<ITemplateSetup>();
                    aTemplateSetup.CDRProductFamily = CDRProductFamily.Planning;

                    aTemplateSetup.LoadByKey();

                    // Both the planning template's asset display setting and a purchased Asset
                    // Management license are required for this to be true.
                    bool bHasAsset = aTemplateSetup.ShowAsset
                        && CurrentUser.HasPurchasedServerLicense(m_Asset);
                    SaveStateValue("HasAsset", bHasAsset);
                    return bHasAsset;
                }
                
                return (bool)GetStateValue("HasAsset");
            }
            set
            {
                SaveStateValue("HasAsset", value);
            }
        }

        /// <summary>
        /// convenient property to determine if the Asset management module is licensed for building permits
        /// </summary>
        protected bool HasAssetInBuilding
        {
            // Same caching as HasAsset, but based on the building template. ValidateAsset and the
            // building per-site copy read it for building children.
            get
            {
                if (GetStateValue("HasAssetInBuilding") == null)
                {
                    Result result = Result.Success;

                    ITemplateSetup aTemplateSetup = NewComponent<ITemplateSetup>();
                    aTemplateSetup.CDRProductFamily = CDRProductFamily.Building;

                    aTemplateSetup.LoadByKey();

                    bool bHasAsset = aTemplateSetup.ShowAsset
                        && CurrentUser.HasPurchasedServerLicense(m_Asset);
                    SaveStateValue("HasAssetInBuilding", bHasAsset);
                    return bHasAsset;
                }

                return (bool)GetStateValue("HasAssetInBuilding");
            }
            set
            {
                SaveStateValue("HasAssetInBuilding", value);
            }
        }

        /// <summary>
        /// convenient property to determine if the Asset management module is licensed for project permits
        /// </summary>
        protected bool HasAssetInProject
        {
            // Same caching as HasAsset, but based on the project template. ValidateAsset and the
            // project per-site copy read it for project children.
            get
            {
                if (GetStateValue("HasAssetInProject") == null)
                {
                    Result result = Result.Success;

                    ITemplateSetup aTemplateSetup = NewComponent<ITemplateSetup>();
                    aTemplateSetup.CDRProductFamily = CDRProductFamily.Project;

                    aTemplateSetup.LoadByKey();

                    bool bHasAsset = aTemplateSetup.ShowAsset
                        && CurrentUser.HasPurchasedServerLicense(m_Asset);
                    SaveStateValue("HasAssetInProject", bHasAsset);
                    return bHasAsset;
                }

                return (bool)GetStateValue("HasAssetInProject");
            }
            set
            {
                SaveStateValue("HasAssetInProject", value);
            }
        }

		/// <summary>
		/// Method to initialize applet
		///		creates new planning applications
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
        public override Result InitView(object key)
        {
            //Load a Planning App with the key
            Result result = Result.Success;

            // OnCreateApplicationGroup reads the source key back from this state value, and each
            // create loop reloads a fresh copy of the source from it. key must be a boxed int
            // because it is cast below.
            SaveStateValue("SourceBldgKey", key);

            // SetDefaultValues placed this component in the CompList under the same id. Loading it
            // by key makes it the source that InitialLoad, SetAccess and the applicant page read.
            IPlanningApplication SourceApp = (IPlanningApplication)CompList.GetByID(m_APPLAN);
            SourceApp.PlanningApplicationKey = (int)key;
            SourceApp.LoadByKey();
            // The source's type name is kept so that OnApTypeChanged can tell whether the chosen
            // type matches the source.
            SaveStateValue("SourceAppType", SourceApp.ApplicationType.ApplicationType);

            //Add to complist in NewDeriveFromEdit
            if (SourceApp != null)
                AddSourceProperty(SourceApp);

            String sTitle = "Planning Application";
            // Loads the localized title into sTitle. A failure here is added to result, and that
            // keeps the window from opening below.
            result += LoadLocalString(ref sTitle, "BulkAddTitle");
            // Set before the window opens so that InitialLoad builds the main bulk-add layout and
            // not the applicant page.
            CurrentPage = "PlanBulkAdd.aspx";
            if (result.IsSuccess)
                result = OpenWindow(PagePath + "/" + "PlanBulkAdd.aspx", 800, 636);

            // Tells InitialLoad to preselect Planning in the family dropdown on the first load
            // only.
            SaveStateValue("InitLoad", true);

            return result;
        }

        /// <summary>
        /// Method to initialize applet
        ///		created Planning Applications for the given list
		///		navigates to populate the grids on tabs
		/// </summary>
        /// <param name="planKey"></param>
        /// <param name="htPropKeys"></param>
        /// <param name="isGroup"></param>
        /// <returns></returns>
        public Result InitView(int planKey, Hashtable htPropKeys, bool isGroup)
        {
            // Seeds the entered-sites collection from a group selection before running the
            // single-key initialization. htPropKeys maps an ApplicationSiteOption to an ArrayList
            // of int site keys. For example, Parcel with 101 and 102 adds two parcel sites.
            // Nothing is seeded unless isGroup is true and the table is present.
            Result result = Result.Success;

            //Add to complist in NewDeriveFromEdit
			if(isGroup && htPropKeys != null)
			{
				IDictionaryEnumerator dicEnum = htPropKeys.GetEnumerator();
				while(dicEnum.MoveNext())
				{
                    // result is replaced on each pass, so only the last group's outcome is kept
                    // before InitView's result is added to it.
                    result = AddNewProperties((ArrayList)dicEnum.Value, (ApplicationSiteOption)dicEnum.Key);
				}
			}
            // Runs the single-key initialization, which loads the source, records its site and
            // opens the page.
            result += InitView((object)planKey);
            return result;
        }

        /// <summary>
        /// Method to control the access on the applet
        /// </summary>
        /// <returns></returns>
        private Result SetAccess()
        {
            // Enables the map drawer button only when the source is loaded, meaning its key is
            // above 1, and the user holds both permission paths for Group Add > View Map. In every
            // other case, including a missing source, the button is disabled.
            Result result = Result.Success;
            bool bAccess = false;

            IPlanningApplication plan = (IPlanningApplication)CompList.GetByID(m_APPLAN);
            if (plan != null && plan.PlanningApplicationKey > 1)
            {
                // Both checks must pass. The first is scoped by the source's application type and
                // the second by its current status code, so a change of status alone can remove
                // access.
                bAccess = CurrentUser.HasAccess(new string[] { 
                    "CDR", 
                    "Planning", 
                    "Application Types", 
                    plan.ApplicationType.ApplicationType, 
                    "Application", 
                    "View Application", 
                    "Action Menu", 
                    "Group Add", 
                    "View Map"
                })
                && CurrentUser.HasAccess(new string[] {
                    "CDR",
                    "Planning",
                    "Status Codes",
                    "Application",
                    "View Application",
                    "Action Menu",
                    "Group Add",
                    "View Map",
                    "View",
                    "Status",
                    plan.PlanApplicationStatus.Code
                });
            }

            // The command takes a disabled flag, so the access result is negated.
            result += Page.AddCommand(new CmdSetInternalButtonDisabled("btnMapDrawer", !bAccess));

            return result;
        }
        /// <summary>
        /// Method to populate the site grid with the given list
        /// </summary>
        /// <param name="alKeys"></param>
        /// <param name="pType"></param>
        /// <returns></returns>
        private Result AddNewProperties(ArrayList alKeys, ApplicationSiteOption pType)
        {
            // Appends one site of the given kind per key to NewSiteProperties and bumps
            // PropertiesCount for each successful add. Keys are taken from Count + 1, so with two
            // entries already present the next site gets key 3. Kinds other than Parcel, Address
            // and Property get no key or type from the switch.
            Result result = Result.Success;
            IAssociatedPropertyCollection compProp = (IAssociatedPropertyCollection)CompList.GetByID(m_NEWPROPS);
            IAssociatedProperty prop;

            foreach (int key in alKeys)
            {
                prop = (IAssociatedProperty)NewComponent("Welririx.CDR.Planning.AssociatedProperty");
                prop.AssociatedPropertyKey = compProp.Count + 1;
                switch (pType)
                {
                case ApplicationSiteOption.Parcel:
                    prop.Parcel.ParcelKey = key;
                    prop.Type = ApplicationSiteOption.Parcel;
                    break;
                case ApplicationSiteOption.Address:
                    prop.Address.AddressKey = key;
                    prop.Type = ApplicationSiteOption.Address;
                    break;
                case ApplicationSiteOption.Property:
                    prop.Property.PropertyKey = key;
                    prop.Type = ApplicationSiteOption.Property;
                    break;
                }

                // Only the last add's result is returned, while PropertiesCount counts every
                // successful add.
                result = compProp.Add(prop);
                if (result.IsSuccess)
                    this.PropertiesCount++;
            }

            return result;
        }

        /// <summary>
		///  Method Add Primary Site Property to the Primary Site Grid 
        /// </summary>
        /// <param name="SourceApp"></param>
        /// <returns></returns>
        private Result AddSourceProperty(IPlanningApplication SourceApp)
        {
            // Records the source's primary site in CopySiteProperties for the read-only site view.
            // It takes the first kind present in the order address, parcel, property, asset, where
            // a key above 1 counts as present. If no kind is present, nothing is added and Success
            // is returned.
            Result result = Result.Success;

            IAssociatedPropertyCollection compProp = (IAssociatedPropertyCollection)CompList.GetByID(m_COPYPROP);

            IAssociatedProperty prop = (IAssociatedProperty)NewComponent("Welririx.CDR.Planning.AssociatedProperty");
            
            // For example, a source with address key 1 and parcel key 55 falls through to the
            // parcel branch and records parcel 55.
            if(SourceApp.Address.AddressKey > 1)
            {
                prop.Type = ApplicationSiteOption.Address;
                prop.Address.AddressKey = SourceApp.Address.AddressKey;
                result = compProp.Add(prop);
            }
            else if(SourceApp.Parcel.ParcelKey > 1)
            {
                prop.Type = ApplicationSiteOption.Parcel;
                prop.Parcel.ParcelKey = SourceApp.Parcel.ParcelKey;
                result = compProp.Add(prop);
            }
            else if(SourceApp.Property.PropertyKey > 1)
            {
                prop.Type = ApplicationSiteOption.Property;
                prop.Property.PropertyKey = SourceApp.Property.PropertyKey;
                result = compProp.Add(prop);
            }
            else if (SourceApp.Asset.AssetKey > 1)
            {
                // For an asset, the floor, room and linear range are copied as well, because
                // isPropADuplicate treats all of them as part of an asset site's identity.
                prop.Type = ApplicationSiteOption.Asset;
                prop.Asset.AssetKey = SourceApp.Asset.AssetKey;
                prop.BuildingFloor.FloorDetailKey = SourceApp.BuildingFloor.FloorDetailKey;
                prop.BuildingRoom.RoomDetailKey = SourceApp.BuildingRoom.RoomDetailKey;
                prop.LinearFromFeet = SourceApp.LinearFromFeet;
                prop.LinearFromMeters = SourceApp.LinearFromMeters;
                prop.LinearToFeet = SourceApp.LinearToFeet;
                prop.LinearToMeters = SourceApp.LinearToMeters;
                result = compProp.Add(prop);
            }

            return result;
        }

        #region Sites Grid 
        
        /// <summary>
        /// method to load the build controls
        /// </summary>
        /// <returns></returns>
        protected override Result InitialLoad()
        {
            // Builds one of two layouts depending on CurrentPage. The applicant page is used when
            // a billing license requires a primary applicant before creation, and the main
            // bulk-add page is used otherwise.
            Result result = Result.Success;

            // Filled through GetSetPrimaryApplicantCheckBoxProperties from the type's account
            // holder setting. bIsAccountHolder starts true, so the applicant is primary unless
            // that call sets it to false.
            Boolean uccHasAccountHolder = false;
            Boolean bIsAccountHolder = true;

            // The base load runs first and its result is kept in result.
            result += base.InitialLoad();

            if (this.CurrentPage == "PlanApplicantEdit.aspx")
            {
                ICommonApplicationType type = CompList.GetById<ICommonApplicationType>(AppTypeCompCompListId);
                if (type != null)
                {
                    // When no type name has been saved yet and the family is Planning, the
                    // source's own type is used and saved, so the create loops can read it from
                    // state later. Otherwise the saved name is used, which is the type chosen in
                    // OnApTypeChanged.
                    if (string.IsNullOrEmpty(GetStateValue<string>(AppTypeCompListId)) && this.BulkAddProductFamily == "Planning")
                    {
                        IPlanningApplication srcApp = CompList.GetById<IPlanningApplication>(m_APPLAN);
                        if (srcApp != null)
                        {
                            type.ApplicationType = srcApp.ApplicationType.ApplicationType;
                            SaveStateValue(AppTypeCompListId, type.ApplicationType);
                        }
                    }
                    else
                    {
                        type.ApplicationType = GetStateValue<string>(AppTypeCompListId);
                    }
                    
                    // Loading the type provides its RespAccountHolder setting for the check box
                    // call that follows.
                    result += type.LoadByID();
                    result += GetSetPrimaryApplicantCheckBoxProperties(type.RespAccountHolder, "PrimaryApplCheckBox", ref uccHasAccountHolder, ref bIsAccountHolder);
                }

                if (this.BulkAddProductFamily == "Project")
                {
                    // OnSelectCreate swapped the applicant component to the family's class, so the
                    // class cast in each branch must match BulkAddProductFamily.
                    Welririx.CDR.Project.IApplicant PrjApplicant = (Welririx.CDR.Project.IApplicant)CompList.GetByID(m_Applicant);
                    PrjApplicant.ApplicantType = Welririx.CDR.Project.ProjectApplicantType.Applicant;
                    // With a billing license, the primary flag follows the account-holder setting.
                    // Without one, the applicant is always primary.
                    PrjApplicant.IsPrimaryApplicant = (HasCDRBillingLicense) ? bIsAccountHolder : true;
                }
                else if (this.BulkAddProductFamily == "Building")
                {
                    Welririx.CDR.Building.IApplicant BldgApplicant = (Welririx.CDR.Building.IApplicant)CompList.GetByID(m_Applicant);
                    BldgApplicant.ApplicantType = Welririx.CDR.Building.BuildingApplicantType.Applicant;
                    BldgApplicant.IsPrimaryApplicant = (HasCDRBillingLicense) ? bIsAccountHolder : true;
                }
                else
                {
                    IApplicant applicant = (IApplicant)CompList.GetByID(m_Applicant);
                    applicant.ApplicantType = PlanningApplicantType.Applicant;
                    applicant.IsPrimaryApplicant = (HasCDRBillingLicense) ? bIsAccountHolder : true;
                }

                String uccPath = "Welririx.Resources.ContactControlApplet";
                String ctlPath = "Applicant.Contact.ContactKey";
                
                // Hosts the contact editor as a child applet bound to the applicant's contact key,
                // so the contact picked on this page lands in the applicant component that
                // CallContactOnClose later hands on.
                result = AddChildAppletEx(null, 
                    uccPath, 
                    "uccApplicantSwap",
                        ctlPath,
                        new Object[2] { true, false });

                // Removes the "---" placeholder from the applicant type dropdown so that a real
                // type has to be chosen.
                result += Page.AddCommand(new CmdRemoveDropDownSelection(GetDecoratedName("ddbApplicantType"), "---"));
            }
            else
            {
                // Main page: loads the application type component by the source's common type key,
                // so that its account and constraint settings are available to the rest of the
                // page.
                ICommonApplicationType aType = CompList.GetById<ICommonApplicationType>(AppTypeCompCompListId);
                ICommonApplication aplan = CompList.GetById<ICommonApplication>(m_APPLAN);
                if (aType != null && aplan != null)
                {
                    aType.PrimaryKey = aplan.CommonApplicationType.PrimaryKey;
                    result = aType.LoadByKey();
                }

                DropDownBox ddb = (DropDownBox)FindControl("ddbApplicantType");

                // Without the building license, the Building related-link check box is hidden and
                // the Building entry is removed from the family dropdown, so Building cannot be
                // chosen as a target. The same is done for Project below.
                if (!CurrentUser.HasLicense("CDR Building Permits"))
                {
                    CheckBox cb = (CheckBox)FindControl(GetDecoratedName("cbBuilding"));
                    if (cb != null)
                        cb.Visible = false;
                    DropDownItem ddi = (DropDownItem)FindControl(GetDecoratedName("ddBuilding"));
                    if ((ddi != null) && (ddb != null))
                        ddb.Items.Remove(ddi);
                }

                if (!CurrentUser.HasLicense("CDR Project"))
                {
                    CheckBox cb = (CheckBox)FindControl(GetDecoratedName("cbProject"));
                    if (cb != null)
                        cb.Visible = false;
                    DropDownItem ddi = (DropDownItem)FindControl(GetDecoratedName("ddProject"));
                    if ((ddi != null) && (ddb != null))
                        ddb.Items.Remove(ddi);
                }

                // Code Enforcement, Licensing, Use and Trade License only drive related-link check
                // boxes, so for these only the check box is hidden.
                if (!CurrentUser.HasLicense("CDR Code Enforcement"))
                {
                    CheckBox cb = (CheckBox)FindControl(GetDecoratedName("cbCase"));
                    if (cb != null)
                        cb.Visible = false;
                }

                if (!CurrentUser.HasLicense("CDR Licensing"))
                {
                    CheckBox cb = (CheckBox)FindControl(GetDecoratedName("cbLicense"));
                    if (cb != null)
                        cb.Visible = false;
                }

                if (!CurrentUser.HasLicense("CDR Use"))
                {
                    CheckBox cb = (CheckBox)FindControl(GetDecoratedName("cbUse"));
                    if (cb != null)
                        cb.Visible = false;
                }

                if (!CurrentUser.HasLicense("CDR Trade License"))
                {
                    CheckBox cb = (CheckBox)FindControl(GetDecoratedName("cbTradeLicense"));
                    if (cb != null)
                        cb.Visible = false;
                }

                // InitLoad is true only right after InitView. The family dropdown then gets
                // Planning once, and the flag is cleared so that later loads keep the user's
                // choice. A missing value is stored as false.
                if (GetStateValue("InitLoad") != null)
                {
                    if ((bool)GetStateValue("InitLoad"))
                    {
                        SetControlValueContaining("ddbApplicantType", "Planning");

                        SaveStateValue("InitLoad", false);
                    }
                }
                else
                    SaveStateValue("InitLoad", false);

                // Sites already entered, for example from a selection passed to the second
                // InitView, switch the site option to EnterPrimarySites so that the grid shows
                // them.
                IAssociatedPropertyCollection compProp = (IAssociatedPropertyCollection)CompList.GetByID(m_NEWPROPS);
                if (compProp.Count > 0)
                {
                    SetControlValue(GetDecoratedName("ddbSite"), "EnterPrimarySites");
                }

                // Applies the site option to the number box and the site view. Map drawer access
                // is set only if every step so far has succeeded.
                result += OnSelectSiteRule();

                if (result.IsSuccess)
                    result = SetAccess();
            }

            return result;
        }
        #endregion

        /// <summary>
        /// <see cref="Welririx.CDR.BaseApplicationGroupAddApplet.CleanUpStateSettings"/>
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // Clears each state key this applet writes, after the base cleanup. A later session
            // then starts with no leftover source key, sites, NextKey counter, cached license
            // flags, page values or chosen type.
            base.CleanUpStateSettings();
            this.ClearStateValue("SourceBldgKey");
            this.ClearStateValue("ApTypeKey");
            this.ClearStateValue("ApGroupKey");
            this.ClearStateValue("DDValue");
            this.ClearStateValue("PropertiesCount");
            this.ClearStateValue("DuplicateProperty");
            this.ClearStateValue("InitLoad");
            this.ClearStateValue("SourceAppType");
            this.ClearStateValue(m_PAGEVALUES);
            this.ClearStateValue("CurrentSwap");
            this.ClearStateValue(m_CurrPage);
            this.ClearStateValue("bIsDefaultApplicantSelected");
            this.ClearStateValue("BulkAddProductFamily");
            this.ClearStateValue("NextKey");
            this.ClearStateValue("HasAsset");
            this.ClearStateValue("HasAssetInBuilding");
            this.ClearStateValue("HasAssetInProject");
            this.ClearStateValue(AppTypeCompCompListId);
            this.ClearStateValue(AppTypeCompListId);
        }

        /// <summary>
        /// <see cref="Welririx.CDR.BaseApplicationGroupAddApplet.SetDefaultValues"/>
        /// </summary>
        /// <returns></returns>
        protected override Result SetDefaultValues()
        {
            // Registers the empty components the rest of the applet reads by id: the source
            // application, the two site collections, a planning applicant and a planning
            // application type. OnSelectCreate later replaces the applicant and the type with the
            // chosen family's classes.
            Result result = Result.Success;

            result = base.SetDefaultValues();

            if (result.IsSuccess)
            {
                // Zeroed here so that the PropertiesCount getter, which casts the state value
                // directly, always finds a value.
                this.PropertiesCount = 0;

                if (CompList != null)
                {
                    CompList.Add(NewComponent("Welririx.CDR.Planning.PlanningApplication", Context.CurrentUser), m_APPLAN);
                    CompList.Add(NewComponent("Welririx.CDR.Planning.AssociatedPropertyCollection", Context.CurrentUser), m_NEWPROPS);
                    CompList.Add(NewComponent("Welririx.CDR.Planning.AssociatedPropertyCollection", Context.CurrentUser), m_COPYPROP);
                    
                    // This instance only confirms that the applicant class can be created. A
                    // second, separate instance is the one that goes into the CompList.
                    IApplicant applicant = (IApplicant)NewComponent("Welririx.CDR.Planning.Applicant", Context.CurrentUser);

                    if (applicant != null)
                    {
                        SaveStateValue("CurrentSwap", "PlanContractor.ascx");
                        CompList.Add(NewComponent("Welririx.CDR.Planning.Applicant", Context.CurrentUser), m_Applicant);
                    }

                    CompList.Add(NewComponent<IApplicationType>(), AppTypeCompCompListId);
                }
            }

            //default non-serialized vars

            PageValues pg = new PageValues();
            // Stored outside the base-success check, so the flags object exists even when the base
            // defaults fail.
            this.GroupAddSettings = pg;

            return result;
        }

        /// <summary>
        /// if a parent asset is present, child must be of the same product
        /// </summary>
        /// <remarks>
        /// if this applet was opened using a planning app with an asset
        /// then the user is trying to group create the selected app types NOT for the asset planning app type
        /// since we know there is only one source app then:
        ///     firstly; determine if the source product is planning (3) product
        ///     secondly; verify if the child app is valid for the compatible product
        ///     thirdly; determine if the child app is asset controlled
        ///     lastly; ensure that licensed for this given product
        /// </remarks>
        /// <param name="childAppType"></param>
        /// <returns></returns>
        private bool ValidateAsset(IPlanningApplication source, string childAppType, 
            string copySiteMethod, IAssociatedPropertyCollection siteList,
            CDRProductFamily childProdFam)
        {
            // Returns false, after showing SiteNotAllowed, only when the child type is
            // asset-controlled, the sites to be copied carry an asset, and asset support is off
            // for the child family. Example: a building child type that is AssetControlled, option
            // CopyPrimarySite, source asset key 5 and HasAssetInBuilding false gives false.
            // Families other than the three handled here always pass.
            bool result = true;
            Result r = Result.Success;

            bool bCompatibleProduct = false;
            bool bHasAsset = true;

            //check to see if the child is of the same product (planning)
            //  if so then check the constraint to determine if asset is required
            //  if the constraint requires an asset then check the app type specific product
            //          since we force all child apps of asset control app types to have an asset menu setting (required)
            //      ensure the user is licensed for this product

            switch (childProdFam)
            {
            case CDRProductFamily.Planning:
                // Loads the child type to read its asset management constraint. Only
                // AssetControlled types go on to the site check; any other setting returns true.
                IApplicationType appType = this.NewComponent<IApplicationType>();
                appType.ApplicationType = childAppType;
                appType.LoadByID();

                //if the child type is asset controlled then validate asset
                if (appType.GetConstraintSetting(
                    Welririx.CDR.Planning.CDRConstraintControlEnum.UseAssetManagement)
                    == Welririx.CDR.Planning.CDRConstraintsEnum.AssetControlled)
                {
                    bCompatibleProduct = true;
                    bHasAsset = this.HasAsset;
                }
                break;
            case CDRProductFamily.Building:
                Welririx.CDR.Building.IApplicationType bldType = this.NewComponent<Welririx.CDR.Building.IApplicationType>();
                bldType.ApplicationType = childAppType;
                bldType.LoadByID();

                //if the child type is asset controlled then validate asset
                if (bldType.GetConstraintSetting(
                    Welririx.CDR.Building.CDRConstraintControlEnum.UseAssetManagement)
                    == Welririx.CDR.Building.CDRConstraintsEnum.AssetControlled)
                {
                    bCompatibleProduct = true;
                    // bHasAsset starts true, so it only becomes false when the family's cached
                    // asset flag is false.
                    bHasAsset = this.HasAssetInBuilding;
                }
                break;
            case CDRProductFamily.Project:
                Welririx.CDR.Project.IApplicationType prjType = this.NewComponent<Welririx.CDR.Project.IApplicationType>();
                prjType.ApplicationType = childAppType;
                prjType.LoadByID();

                //if the child type is asset controlled then validate asset
                if (prjType.GetConstraintSetting(
                    Welririx.CDR.Project.CDRConstraintControlEnum.UseAssetManagement)
                    == Welririx.CDR.Project.CDRConstraintsEnum.AssetControlled)
                {
                    bCompatibleProduct = true;
                    bHasAsset = this.HasAssetInProject;
                }
                break;
            }

            if (bCompatibleProduct)
            {
                bool bSourceHasAsset = false;

                //if the user wants to copy the planning site then validate the asset

                if(copySiteMethod == "EnterPrimarySites")
                {
                    foreach (IAssociatedProperty site in siteList)
                    {
                        if(site.Asset.AssetKey > 1)
                        {
                            bSourceHasAsset = true;
                            break;
                        }
                    }
                }
                else if(copySiteMethod != "None")
                {
                    if(source.Asset.AssetKey > 1)
                        bSourceHasAsset = true;
                }

                if (bSourceHasAsset && !bHasAsset)
                {
                    result = false;
                    OpenMessageBox(LoadLocalString("SiteNotAllowed"));
                }
            }

            return result;
        }

        /// <summary>
        /// Create Application Group and configure planning details
        /// </summary>
        /// <returns></returns>
        public override Result OnCreateApplicationGroup()
        {
            // Handles the create button, and is called again through CloseModalView once the
            // applicant page saves. It works out how many copies to make, checks the group name,
            // and hands off to the loop for the family chosen in the dropdown.
            Result result = Result.Success;

            // Stored by InitView. The loops reload a fresh copy of the source from this key rather
            // than using the CompList component.
            int iSourceKey = (int)GetStateValue("SourceBldgKey");
            int iCopy = 0;
            string sAppType = (string)GetControlValue("APTypeEditBox");
            string sGroupName = (string)GetControlValue("ebApGroupName");
            string copyChoice = (string)GetControlValue("ddbApplicantType");
            Boolean iGroup = true;

            int key = 1;
            PageValues pg = this.GroupAddSettings;
            ICommonApplication plan = CompList.GetById<ICommonApplication>(m_APPLAN);
            ICommonApplicationType aType = CompList.GetById<ICommonApplicationType>(AppTypeCompCompListId);

            if (ValidatePageControls())
            {
                //check the applicant settings and FORCE them to supply the applicant when there is no account holder for the copied and destition app
                if (base.CurrentUser.HasPurchasedServerLicense("CDR Billing")
                    && ((!pg.bApplicants || this.NeedPrimaryApplicant(plan, aType).Code == 2290980))
                    && !this.bIsDefaultApplicantSelected)
                {
                    this.CurrentPage = "PlanApplicantEdit.aspx";

                    result = OpenModalWindow(PagePath + "/PlanApplicantEdit.aspx", 800, 636, GetEditApplicantWindowTitle());
                    return result;
                }

                IAssociatedPropertyCollection compProp = (IAssociatedPropertyCollection)CompList.GetByID(m_NEWPROPS);
                // With EnterPrimarySites, each entered site yields one copy, so the count is the
                // collection size. With any other option it comes from the number box, which must
                // then hold an int.
                string childSiteOption = (string) GetControlValue("ddbSite");
                if (
                    childSiteOption == "EnterPrimarySites")
                {
                    iCopy = compProp.Count;
                }
                else
                {
                    iCopy = (int)GetControlValue("ebNumberToCreate");
                }

                // A count below 1, for example no sites entered or a count of 0, shows
                // AddressParcelRequired and creates nothing.
                if (iCopy < 1)
                {
                    DisplayMessage("AddressParcelRequired");
                }
                else
                {
                    // Create-as-group needs a group of that name to exist already. A missing group
                    // sets a validation message on the name box and skips creation.
                    if (pg.bCreateAsGroup)
                    {
                        Boolean isGroup = ValidateGroupName(sGroupName, out key);
                        if (isGroup == false)
                        {
                            Page.AddCommand(new CmdSetValidationMsg("ebApGroupName", "Invalid Application Group Name"));
                            iGroup = false;
                        }
                    }
                    if (iGroup == true)
                    {
                        // At most one branch runs. A dropdown value other than the three families
                        // creates nothing.
                        if (copyChoice == "Project")
                            result = OnCreateProject(iSourceKey, iCopy, sGroupName, sAppType, childSiteOption, compProp);
                        if (copyChoice == "Building")
                            result = OnCreateBuilding(iSourceKey, iCopy, sGroupName, sAppType, childSiteOption, compProp);
                        if (copyChoice == "Planning")
                            result = OnCreatePlanning(iSourceKey, iCopy, sGroupName, sAppType, childSiteOption, compProp);
                    }
                }
            }
            result = HandleUserErrors(result);

            // With billing, the chosen applicant is cleared and the flag reset after each attempt,
            // so the next create asks for an applicant again. The early return to the applicant
            // page above skips this step, which keeps the applicant in place for that page.
            if (HasCDRBillingLicense)
            {
                ICommonApplicant applicant = CompList.GetById<ICommonApplicant>(m_Applicant);
                applicant.Clear();
                this.bIsDefaultApplicantSelected = false;
            }

            return result;
        }

        private void HandleCheckBox(
            bool bApplication, 
            bool bAddress, 
            bool bApplicants,
            bool bParentChild,
            bool bDetails, 
            bool bPlanningConditions,
            bool bBldgLinks,
            bool bProjLinks,
            bool bCaseLinks,
            bool bPlanCopies)
        {
            // Sends one enable command per copy-option check box, in parameter order. Planning
            // enables them all. Building enables address, applicants, project links and case
            // links. Project enables address, applicants, building links and case links.
            Page.AddCommand(new CmdSetControlAttribute("cbApData", "enabled", bApplication));
            Page.AddCommand(new CmdSetControlAttribute("cbAddressData", "enabled", bAddress));
            Page.AddCommand(new CmdSetControlAttribute("cbApplicants", "enabled", bApplicants));
            Page.AddCommand(new CmdSetControlAttribute("cbParentChild", "enabled", bParentChild));
            Page.AddCommand(new CmdSetControlAttribute("cbDetails", "enabled", bDetails));
            Page.AddCommand(new CmdSetControlAttribute("cbPlanCond", "enabled", bPlanningConditions));
            Page.AddCommand(new CmdSetControlAttribute("cbBuilding", "enabled", bBldgLinks));
            Page.AddCommand(new CmdSetControlAttribute("cbProject", "enabled", bProjLinks));
            Page.AddCommand(new CmdSetControlAttribute("cbCase", "enabled", bCaseLinks));
            Page.AddCommand(new CmdSetControlAttribute("cbPlanCopies", "enabled", bPlanCopies));
        }

        /// <summary>
        /// Method to set the check boxes and enables the button
        /// </summary>
        /// <returns></returns>
        public Result OnSelectCreate()
        {
            // Runs when the family dropdown changes. It clears the application type box when the
            // family differs from the one remembered in DDValue, then swaps the CompList applicant
            // and type components to the family's classes so that later casts match.
            Result result = Result.Success;
            
            String getValue = (String)GetControlValue("ddbApplicantType");
            String holdValue = (String)GetStateValue("DDValue");
            
            // A first pick, with nothing yet in DDValue, also clears the box. Picking the same
            // family again keeps the typed type.
            if (getValue != null)
            {
                if (holdValue != null)
                {
                    if (holdValue != getValue)
                    {
                        SetControlValue("APTypeEditBox", "");
                        SaveStateValue("DDValue", getValue);
                    }
                }
                else
                {
                    SetControlValue("APTypeEditBox", "");
                    SaveStateValue("DDValue", getValue);
                }
            }

            switch (getValue)
            {
            case "Building":
                HandleCheckBox(false, true, true, false, false, false, false, true, true, false);
                BulkAddProductFamily = "Building";
                // The old component is removed before the add because the id is already taken. The
                // new component starts empty, so any applicant detail entered earlier is dropped.
                if (CompList.GetByID(m_Applicant) != null)
                {
                    CompList.RemoveByID(m_Applicant);
                }
                CompList.Add(NewComponent("Welririx.CDR.Building.Applicant", Context.CurrentUser), m_Applicant);
                if (CompList.GetByID(AppTypeCompCompListId) != null)
                {
                    CompList.RemoveByID(AppTypeCompCompListId);
                }
                CompList.Add(NewComponent<Welririx.CDR.Building.IApplicationType>(), AppTypeCompCompListId);

                break;
            case "Project":
                HandleCheckBox(false, true, true, false, false, false, true, false, true, false);
                BulkAddProductFamily = "Project";
                if (CompList.GetByID(m_Applicant) != null)
                {
                    CompList.RemoveByID(m_Applicant);
                }
                CompList.Add(NewComponent("Welririx.CDR.Project.Applicant", Context.CurrentUser), m_Applicant);
                if (CompList.GetByID(AppTypeCompCompListId) != null)
                {
                    CompList.RemoveByID(AppTypeCompCompListId);
                }
                CompList.Add(NewComponent<Welririx.CDR.Project.IApplicationType>(), AppTypeCompCompListId);

                break;
            case "Planning":
                // Planning enables every copy option, because only the planning loop uses
                // application data, parent-child links, details, conditions and plan copies.
                HandleCheckBox(true, true, true, true, true, true, true, true, true, true);
                BulkAddProductFamily = "Planning";
                if (CompList.GetByID(m_Applicant) != null)
                {
                    CompList.RemoveByID(m_Applicant);
                }
                CompList.Add(NewComponent("Welririx.CDR.Planning.Applicant", Context.CurrentUser), m_Applicant);
                if (CompList.GetByID(AppTypeCompCompListId) != null)
                {
                    CompList.RemoveByID(AppTypeCompCompListId);
                }
                CompList.Add(NewComponent<IApplicationType>(), AppTypeCompCompListId);

                break;
            }

            return result;
        }

        #region Select Site Rule (Page Interaction)
        /// <summary>
        /// Method Refresh Site Grid, Add Valiadation to the Control, 
        ///   refreh controlpanel, change value of the control
        /// </summary>
        /// <returns></returns>
        public Result OnSelectSiteRule()
        {
            // Applies the site option. EnterPrimarySites shows the editable site grid and a
            // disabled, optional number box that mirrors PropertiesCount. CopyPrimarySite shows
            // the source's site read-only and needs a typed count. Any other value, such as None,
            // shows a blank view and also needs a count.
            Result result = Result.Success;
            String value = (String)GetControlValue("ddbSite");
            if (value == "EnterPrimarySites")
            {
                // A count of zero leaves the box blank rather than showing 0.
                if (this.PropertiesCount == 0)
                    result = SetControlValue(GetDecoratedName("ebNumberToCreate"), "");
                else
                    result = SetControlValue(
                        GetDecoratedName("ebNumberToCreate"), 
                        this.PropertiesCount.ToString());

                result += Page.AddCommand(new CmdSetControlAttribute(
                                          GetDecoratedName("ebNumberToCreate"), 
                                          "Required", 
                                          "false"));

                result += Page.AddCommand(new CmdSetControlAttribute(
                                          GetDecoratedName("ebNumberToCreate"),
                                          "enabled",
                                          false));

                CmdSwapView cmdSwap;
                // The editable grid view is swapped in only for EnterPrimarySites; OnSitePropAdd
                // and OnSitePropDelete act on that grid.
                result += SwapView("uccAddressParcel", 
                    String.Concat( this.PagePath, "/PlanBulkAddAddressParcel.ascx" ),
                    out cmdSwap);
            }
            else if (value == "CopyPrimarySite")
            {
                result += Page.AddCommand(new CmdSetControlAttribute(
                          GetDecoratedName("ebNumberToCreate"),
                          "Required",
                          "true"));

                result += Page.AddCommand(new CmdSetControlAttribute(
                                          GetDecoratedName("ebNumberToCreate"), 
                                          "enabled", 
                                          true));

                result += SwapView("uccAddressParcel",
                    String.Concat(this.PagePath, "/PlanBulkAddAddressParcelReadOnly.ascx"));
            }
            else
            {
                result += Page.AddCommand(new CmdSetControlAttribute(
                          GetDecoratedName("ebNumberToCreate"),
                          "Required",
                          "true"));

                result += Page.AddCommand(new CmdSetControlAttribute(
                          GetDecoratedName("ebNumberToCreate"),
                          "enabled",
                          true));

                result += SwapView("uccAddressParcel",
                    String.Concat(this.PagePath, "/PlanApplicationBlank.ascx"));
            }
            return result;
        }
        #endregion
        #region Site Grid Buttons
        /// <summary>
        /// Method to delete the site in the grid
        /// </summary>
        /// <returns></returns>
        public Result OnSitePropDelete()
        {
            // Removes the sites that the grid marks as deleted, matching on AssociatedPropertyKey,
            // then resyncs PropertiesCount and the number box. The grid refresh runs even when the
            // collection or the grid state is missing.
            Result result = Result.Success;

            IAssociatedPropertyCollection compProp = (IAssociatedPropertyCollection)CompList.GetByID(m_NEWPROPS);
            if (compProp != null)
            {
                GridState gridState = (GridState)GetControlValueContaining("grAddressProperties");
                if (gridState != null)
                {
                    foreach (int key in gridState.DeletedKeys)
                        compProp.RemoveByKey(key);

                    // Taken from the collection count rather than decremented, so keys the grid
                    // reports that are not in the collection do not skew it.
                    this.PropertiesCount = compProp.Count;
                    SetControlValue(GetDecoratedName("ebNumberToCreate"), this.PropertiesCount);
                }
                else
                    OpenMessageBox("Could not get GridState.");
            }
            else
                OpenMessageBox("Could not get associated properties collection from CompList.");

            result = RefreshAddressPropGrid();
            return result;
        }

        /// <summary>
        /// Method to swap the controls on the page
        /// </summary>
        /// <returns></returns>
        public Result OnSelectApplicantType()
        {
            // Turns the contact child applet's IsLicensed flag on only when the applicant in the
            // CompList, whatever its family class, is of the Contact type. Any other type turns it
            // off. Nothing changes when either the child applet or the applicant is missing.
            Result result = Result.Success;

            Boolean islicensed = false;
            object oApplicant = this.CompList.GetByID(m_Applicant);
            IApplicant applicant = oApplicant as IApplicant;
            VisualDelegate contactapplet = this.FindChild("Welririx.Resources.ContactControlApplet");

            if(contactapplet != null && oApplicant != null)
            {
                if((applicant != null && applicant.ApplicantType == PlanningApplicantType.Contact)
                    || (oApplicant is Welririx.CDR.Building.IApplicant
                        && ((Welririx.CDR.Building.IApplicant)oApplicant).ApplicantType == Welririx.CDR.Building.BuildingApplicantType.Contact)
                    || (oApplicant is Welririx.CDR.Project.IApplicant
                        && ((Welririx.CDR.Project.IApplicant)oApplicant).ApplicantType == Welririx.CDR.Project.ProjectApplicantType.Contact))
                {
                    islicensed = true;
                }

                this.SetDelegateProperty(contactapplet, "IsLicensed", islicensed);
            }

            return result;
        }

        /// <summary>
        /// Method for on site property add
        /// </summary>
        /// <returns></returns>
        public Result OnSitePropAdd()
        {
            // Opens the site picker for the family in the dropdown, compared without regard to
            // case or surrounding spaces. Any value other than Building or Project means Planning.
            // The dropdown must hold a value, since it is used directly. The picker hands its
            // choice to OnSitePopupClosed.
            Result result = Result.Success;
            CDRProductFamily cdrType = CDRProductFamily.Planning;

            string strType = (string)GetControlValue("ddbApplicantType");
            switch (strType.ToUpper().Trim())
            {
            case "BUILDING":
                cdrType = CDRProductFamily.Building;
                break;
            case "PROJECT":
                cdrType = CDRProductFamily.Project;
                break;
            }

            result = CallChildApplet(
                "Welririx.CDR.Planning.PlanAssociatedPropertySelectApplet",
                new EventDelegate(OnSitePopupClosed),
                new Object[2] { true, cdrType });

            return result;
        }
        #endregion

        /// <summary>
        /// pass to callback when the duplicate is OK'd in the store procedure
        /// </summary>
        /// <remarks>
        /// stored procedure fails if the user tries to enter a duplicate site, but this allows for it
        /// </remarks>
        /// <param name="obj"></param>
        /// <returns></returns>
        public Result AddDuplicateProp(params object[] obj)
        {
            // Callback of the duplicate-site warning. Only an Ok answer adds the property saved
            // under DuplicateProperty, then resyncs the count and refreshes the grid. Any other
            // answer leaves the list unchanged.
            Result result = Result.Success;

            string szResult = (string)obj[0];
            if (szResult == "Ok")
            {
                IAssociatedPropertyCollection compProp = (IAssociatedPropertyCollection)CompList.GetByID("NewSiteProperties");
                if (compProp != null)
                {
                    result = compProp.Add((IAssociatedProperty)GetStateValue("DuplicateProperty"));
                    this.PropertiesCount = compProp.Count;
                    SetControlValue(GetDecoratedName("ebNumberToCreate"), this.PropertiesCount);
                    result += RefreshAddressPropGrid();
                }
            }

            return result;
        }
        #region Site Popup Callback
        /// <summary>
        /// Method called by the popup applet to close the dialog
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public Result OnSitePopupClosed(params object[] obj)
        {
            // Takes the picked site, gives it the next key, and adds it to NewSiteProperties
            // unless it repeats a site already there, in which case a warning asks first. It is
            // also reached from OnGroupSelectFromMapDrawer with a property built from a map
            // component.
            Result result = Result.Success;
            if (obj.Length > 0)
            {
                IAssociatedProperty prop = (IAssociatedProperty)obj[0];
                if (prop != null)
                {
                    prop.AutoLoad = false;
                    // Keys come from NextKey, so each site added this way gets a key different
                    // from the keys handed out before it in the session.
                    prop.AssociatedPropertyKey = this.NextKey;

                    IAssociatedPropertyCollection compProp = CompList.GetById<IAssociatedPropertyCollection>(m_NEWPROPS);

                    // A site is kept only when the key for its own type is above 1. For example,
                    // an Address-type site with address key 1 is dropped with Success and no
                    // message.
                    if (!(
                        ((prop.Type == ApplicationSiteOption.Address)
                        && (prop.Address.AddressKey > 1))
                        || ((prop.Type == ApplicationSiteOption.Asset)
                        && (prop.Asset.AssetKey > 1))
                        || ((prop.Type == ApplicationSiteOption.Parcel)
                        && (prop.Parcel.ParcelKey > 1))
                        || ((prop.Type == ApplicationSiteOption.Property)
                        && (prop.Property.PropertyKey > 1))))
                        return result;

                    // NoDataFound from isPropADuplicate means no match was found, so the site is
                    // added at once.
                    if (isPropADuplicate(prop, compProp).IsNoDataFound)
                    {
                        compProp.Add((IAssociatedProperty)prop);
                    }
                    else
                    {
                        // Kept in state for AddDuplicateProp, which runs only after the user
                        // answers the warning.
                        SaveStateValue("DuplicateProperty", prop);
                        result = OpenMessageBox(LoadLocalString("DuplicateSiteContinue"),
                                                CmdShowMessageBox.MessageBoxType.Warning,
                                                new EventDelegate(AddDuplicateProp),
                                                new CmdShowMessageBox.MessageBoxButton[2] {
                                                        CmdShowMessageBox.MessageBoxButton.OK,
                                                        CmdShowMessageBox.MessageBoxButton.Cancel });
                    }
                    // Runs in both branches. In the warning branch the count stays unchanged until
                    // AddDuplicateProp adds the site.
                    this.PropertiesCount = compProp.Count;
					SetControlValue(GetDecoratedName("ebNumberToCreate"), this.PropertiesCount);
                    // refresh sites grid
                    result = RefreshAddressPropGrid();
                }
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Method to close all the applets
        /// </summary>
		/// <returns>Result of operations</returns>
		public Result OnClose()
        {
			Result result = Result.Success;
			result = CloseView(true, null);
			return result;
        }

		#region Helper Methods: Bulk Add Validations
        /// <summary>
        /// Method to check if the site is already present in the collection
        /// </summary>
        /// <param name="oProp"></param>
        /// <param name="siteProps"></param>
        /// <returns></returns>
        public Result isPropADuplicate(IAssociatedProperty oProp, IAssociatedPropertyCollection siteProps)
        {
            // Returns Success at the first site of the same type with the same identity, and
            // NoDataFound otherwise; an empty collection gives NoDataFound. Address, parcel and
            // property sites match on their single key, and sites of different types never match.
            Result result = Result.NoDataFound;
            foreach (IAssociatedProperty prop in siteProps)
            {
                if (prop.Type == oProp.Type)
                {
                    switch (oProp.Type)
                    {
                    case ApplicationSiteOption.Address:
                        if (oProp.Address.AddressKey == prop.Address.AddressKey)
                            return Result.Success;
                        break;
                    case ApplicationSiteOption.Parcel:
                        if (oProp.Parcel.ParcelKey == prop.Parcel.ParcelKey)
                            return Result.Success;
                        break;
                    case ApplicationSiteOption.Property:
                        if (oProp.Property.PropertyKey == prop.Property.PropertyKey)
                            return Result.Success;
                        break;
                    // we have a new constraint for Use and BulkAddUse that states that it is unique identified by 
                    // these attributes included: asset, floor, room, and linearEndPoints
                    case ApplicationSiteOption.Asset:
                        // Asset sites must match on asset, floor and room keys and on all four
                        // linear measures, each rounded to 4 decimal places first. So 12.34567 and
                        // 12.34571 both become 12.3457 and count as equal.
                        if (oProp.Asset.AssetKey == prop.Asset.AssetKey && 
                            oProp.BuildingFloor.FloorDetailKey == prop.BuildingFloor.FloorDetailKey &&
                            oProp.BuildingRoom.RoomDetailKey == prop.BuildingRoom.RoomDetailKey &&
                            Math.Round(oProp.LinearFromFeet, 4)
                                == Math.Round(prop.LinearFromFeet, 4) &&
                            Math.Round(oProp.LinearFromMeters, 4)
                                == Math.Round(prop.LinearFromMeters, 4) &&
                            Math.Round(oProp.LinearToFeet, 4)
                                == Math.Round(prop.LinearToFeet, 4) &&
                            Math.Round(oProp.LinearToMeters, 4)
                                == Math.Round(prop.LinearToMeters, 4))
                            return Result.Success;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Method to refresh the Sites tab grid
        /// </summary>
        /// <returns></returns>
        public Result RefreshAddressPropGrid()
        {
            // Returns NoDataFound instead of failing when the page holds no grid state for the
            // sites grid.
            Result result = Result.NoDataFound;
            // refresh sites grid
            Object control = GetControlValueContaining("grAddressProperties");
            if (control is GridState)
            {
                ((GridState)control).Refresh(true);
                result = Result.Success;
            }
            return result;
        }
        #endregion

		/// <summary>
		/// APP TYPE pop up
		///		Common method to pop up the respective AppType Popup Applet
		///		To check the product family on the combo box.
		/// </summary>
		/// <returns></returns>
        public Result APTypePopupSearch()
        {
            // Opens the type picker of the dropdown's family, and each picker reports back to
            // APTypePopupClosed. A null value or any other family opens nothing and returns
            // Success.
            Result result = Result.Success;
            String value = (String)GetControlValue("ddbApplicantType");
            if (value != null)
            {
                switch (value)
                {
                case "Building":
                    result = CallChildApplet("Welririx.CDR.Building.BldgApplTypePopupApplet",
                                            new EventDelegate(APTypePopupClosed),
                                            new Object[] { true });
                    break;
                case "Planning":
                    result = CallChildApplet("Welririx.CDR.Planning.PlanApplTypePopupApplet",
                                             new EventDelegate(APTypePopupClosed),
                                             new Object[] { true });
                    break;
                case "Project":
                    result = CallChildApplet("Welririx.CDR.Project.ProjApplTypePopupApplet",
                                             new EventDelegate(APTypePopupClosed),
                                             new Object[] { true });
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// App Type PopClosed
        ///		Method to set the appropriate values in the complist based on the 
        ///		seletion make by user on the popup
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public Result APTypePopupClosed(params object[] val)
        {
            // Puts the picked grid row's key, as a string, into the application type component and
            // then runs OnApTypeChanged to load it. Any exception becomes an error Result carrying
            // GENERAL_ERROR instead of propagating to the page.
            Result result = Result.Success;
            try
            {
                if (val != null && val.Length > 0 && val[0] is GridState)
                {
                    GridState gridState = val[0] as GridState;
                    ICommonApplicationType appType = this.CompList.GetById<ICommonApplicationType>(AppTypeCompCompListId);
                    appType.ApplicationType = Converter.CastToString(gridState.SelectedKey);
                    result = OnApTypeChanged();
                }
            }
            catch (Exception e)
            {
                result = new Result(GENERAL_ERROR, ResultSeverity.Error, e);
            }
            return result;
        }

		/// <summary>
		/// When Application type on the popup changes for appln
		///		- we enable checkbox for Apln.Details 
		///		- set checkbox to false
		/// </summary>
		/// <returns></returns>
        public Result OnApTypeChanged()
        {
            // Loads the chosen type and sets the Details check box. A type that differs from the
            // source's is saved under AppTypeCompListId, and Details is unchecked and disabled.
            // The source's own type enables Details for Planning only.
            Result result = Result.Success;
     
            if (ValidatePageControls())
            {
                String value = (String)GetControlValue("ddbApplicantType");

                ICommonApplicationType appType = this.CompList.GetById<ICommonApplicationType>(AppTypeCompCompListId);
                if (appType != null)
                {
                    result = appType.LoadByID();
                    if(result.IsSuccess && !result.IsNoDataFound)
                    {
                        // Compared with the name InitView saved. For example, source type A and
                        // chosen type B disables Details, because full details are copied only
                        // between equal types in OnCreatePlanning.
                        if (appType.ApplicationType != (String)GetStateValue("SourceAppType"))
                        {
                            SaveStateValue(AppTypeCompListId, appType.ApplicationType);
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("cbDetails"), "checked", false));
                            result = EnableControl("cbDetails", false);
                        }
                        else
                        {
                            if (value == "Planning")
                                result = EnableControl("cbDetails", true);
                            else
                            {
                                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("cbDetails"), "checked", false));
                                result = EnableControl("cbDetails", false);
                            }
                        }
                    }
                }
            }
            return result;
        }

		#region Group Name PopUp
        /// <summary>
        /// Method to open the window to on group Name popup
        /// based on the product family selected by user in the 
        /// combo box
        /// </summary>
        /// <returns></returns>
        public Result OnGroupNamePopup()
        {
            // Opens the group picker filtered by the chosen family and seeded with the typed name.
            // With no family chosen it only sets a validation message on the name box.
            Result result = Result.Success;
            String value = (String)GetControlValue("ddbApplicantType");
            if (value != null)
            {
                String strGroupName ="";
                if (strGroupName != null)
                {
                    // A name made of a single space is passed on as empty. The control value must
                    // be non-null, since ToString is called on it.
                    strGroupName = GetControlValue("ebApGroupName").ToString();
                    if (strGroupName.CompareTo(" ") == 0)
                    {
                        strGroupName = "";
                    }
                }
                switch (value)
                {
                case "Building":
                    result = CallChildApplet("Welririx.CDR.ApplicationGroupPopupApplet",
                        new EventDelegate(OnGroupNamePopupClose),
                        new Object[3] { true, CDRProductFamily.Building, strGroupName});
                    break;
                case "Planning":
                    result = CallChildApplet("Welririx.CDR.ApplicationGroupPopupApplet",
                        new EventDelegate(OnGroupNamePopupClose),
                        new Object[3] { true, CDRProductFamily.Planning, strGroupName});
                    break;
                case "Project":
                    result = CallChildApplet("Welririx.CDR.ApplicationGroupPopupApplet",
                        new EventDelegate(OnGroupNamePopupClose),
                        new Object[3] { true, CDRProductFamily.Project, strGroupName});
                    break;
                default:
                    SetValidationMessage(GetDecoratedName("ebApGroupName"), "Must select application type first");
                    break;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Method to add the group name and application group key to the complist
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public Result OnGroupNamePopupClose(params object[] val)
        {
            // Reads each selected row's cells by their binding. A group key above 1 goes to state
            // under ApGroupKey, and the group name goes into the name box, which ValidateGroupName
            // later resolves to a key again.
            Result result = Result.Success;
            if (val != null && val.Length > 0 && val[0] is GridState)
            {
                GridState gridState = val[0] as GridState;
                if (gridState != null)
                {
                    if (gridState.SelectedRows.Count > 0)
                    {
                        foreach (Welririx.UI.Web.Controls.GridState.GridRow gr in gridState.SelectedRows)
                        {
                            foreach (Welririx.UI.Web.Controls.GridState.GridCell gc in gr.Cells)
                            {

                                if (gc.Column.ID != null)
                                {
                                    if (gc.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupKey") == 0)
                                    {
                                        // The cell value must parse as an int.
                                        int iAppGroupKey = int.Parse(gc.Value.ToString());
                                        if (iAppGroupKey > 1)
                                            SaveStateValue("ApGroupKey", iAppGroupKey);
                                    }
                                    else if (gc.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupName") == 0)
                                    {
                                        SetControlValue("ebApGroupName", gc.Value.ToString());
                                    }   
                                }
                            }
                        }

                    }
                }
            }
            return result;
        }
        #endregion
		#region Helper Methods to Create Building Applications
        private Result OnCreateBuilding(int iSourceKey, int iCopy, string sGroupName, string sAppType, string sSite,IAssociatedPropertyCollection  newSiteProps)
        {
            // Creates iCopy building applications from the source planning application. A fresh
            // copy of the source is loaded here instead of using the CompList one, because the
            // per-site copy step blanks its site fields. Each pass fills one reused application
            // object, saves it, links it and clears it. A failed step leaves result failing, so
            // the remaining passes are skipped.
            Result result = Result.Success;

            PageValues pg = this.GroupAddSettings;
            ICommonApplicationType aType = CompList.GetById<ICommonApplicationType>(AppTypeCompCompListId);
            int key = 1;
            // The first entry names the family, and the key of each saved application is appended
            // after it. The list is handed to CloseView at the end.
            ArrayList badgeList = new ArrayList();
            badgeList.Add("Building");
            IPlanningApplication oPlanningApp = (IPlanningApplication)NewComponent("Welririx.CDR.Planning.PlanningApplication", Context.CurrentUser);
            oPlanningApp.PlanningApplicationKey = iSourceKey;
            result = oPlanningApp.LoadByKey();
            // Added Extra checks for result.IsSuccess
            if (result.IsSuccess && (aType != null))
            {
                Welririx.CDR.Building.IBuildingApplication oNewBldgApplication =
                    (Welririx.CDR.Building.IBuildingApplication)NewComponent("Welririx.CDR.Building.BuildingApplication", Context.CurrentUser);

                // Unlike the planning path, an empty type is not filled in from the source. The
                // user is told and nothing is created.
                if (sAppType == "")
                {
                    string strNoType = null;
                    result += ServerApplication.Strings.LoadLocalString(ref strNoType, this, "NoAppType");
                    OpenMessageBox(strNoType);
                    return result;
                }

                // A type name that does not load as a building type sets a validation message and
                // creates nothing.
                if (!DoesBuildingApplicationTypeExist(sAppType))
                {
                    Page.AddCommand(new CmdSetValidationMsg("APTypeEditBox", "Invalid Application Type"));
                    return result;
                }

                //validate the source aset and the chid app type target
                if (!ValidateAsset(oPlanningApp, sAppType, sSite, newSiteProps, CDRProductFamily.Building))
                {
                    //display proper message to the user
                    return result;
                }

                // With create-as-group, the source itself is linked to the group first, then each
                // copy after it has been saved.
                if (result.IsSuccess && pg.bCreateAsGroup)
                    if (result.IsSuccess)
                        result = CreateGroup(oPlanningApp, sGroupName);

                // The pass number key starts at 1 and also selects newSiteProps[key - 1] under
                // EnterPrimarySites, which is why iCopy equals the site count in that mode.
                for (key = 1; key <= iCopy; key++)
                {
                    if (result.IsSuccess)
                    {
                        oNewBldgApplication.ProcessCollectionsRecursively = true;
                        oNewBldgApplication.Application.ProcessCollectionsRecursively = true;
                        oNewBldgApplication.ApplicationType.ApplicationType = sAppType;

                        result += oNewBldgApplication.ApplicationType.Load();

                        if (pg.bApplicants)
                        {
                            result += CopyBuildingApplicants(ref oNewBldgApplication, oPlanningApp);
                        }

                        // The applicant chosen on the applicant page is copied into a new building
                        // applicant, made account holder under the type's account rule, and then
                        // added to the copy.
                        if (bIsDefaultApplicantSelected)
                        {
                            Welririx.CDR.Building.IApplicant oApplicant = (Welririx.CDR.Building.IApplicant)this.CompList.GetByID(m_Applicant);
                            Welririx.CDR.Building.IApplicant newApplicant = (Welririx.CDR.Building.IApplicant)NewComponent("Welririx.CDR.Building.Applicant", CurrentUser);
                            newApplicant.CopyFrom(oApplicant);
                            newApplicant.BuildingApplication.ApplicationType.ApplicationType = GetStateValue<string>(AppTypeCompListId);
                            newApplicant.BuildingApplication.ApplicationType.LoadByID();
                            newApplicant.IsRespAccountHolder = true;

                            result = Welririx.CDR.CDRUtils.SetRespAccountHolder(
                                oNewBldgApplication, newApplicant, (short)aType.RespAccountHolder);

                            if(result.IsSuccess)
                                result = oNewBldgApplication.Applicants.Add(newApplicant);
                        }

                        if (result.IsSuccess)
                        {
                            // EnterPrimarySites: the nth entered site becomes the nth copy's
                            // primary site, and that site's current owners are filled in.
                            if (sSite == "EnterPrimarySites")
                            {
                                result = CopyBuildingAddressData(ref oNewBldgApplication, newSiteProps[key - 1], oPlanningApp);
                                result += oNewBldgApplication.FillPrimarySiteCurrentOwners();
                            }
                            else if (sSite == "CopyPrimarySite")
                            {
                                // CopyPrimarySite with billing and an Optional account setup stops
                                // when the source has no address, parcel or property key above 1.
                                // Copies saved on earlier passes stay saved.
                                if (CurrentUser.HasPurchasedServerLicense("CDR Billing")
                                    && (oNewBldgApplication.ApplicationType.AccountTypeConfiguration ==
                                        Welririx.CDR.Building.CDRAccountTypeConfiguration.Optional)
                                    && (oPlanningApp.Address.AddressKey <= 1)
                                    && (oPlanningApp.Parcel.ParcelKey <= 1)
                                    && (oPlanningApp.Property.PropertyKey <= 1))
                                {
                                    DisplayMessage("CopyPrimarySiteEmpty");
                                    return result;
                                }
                                else
                                    result = CopyBuildingAddressData(ref oNewBldgApplication, oPlanningApp, false);
                            }
                            else
                            {
                                // None: associated sites are copied only if that box is checked.
                                // With billing and an Optional account setup the run stops on the
                                // first pass, before any copy is saved.
                                if (pg.bCopySites)
                                    result = CopyBuildingAddressData(ref oNewBldgApplication, oPlanningApp, true);

                                if (CurrentUser.HasPurchasedServerLicense("CDR Billing") 
                                    && (oNewBldgApplication.ApplicationType.AccountTypeConfiguration ==
                                        Welririx.CDR.Building.CDRAccountTypeConfiguration.Optional))
                                {
                                    DisplayMessage("NonePrimarySiteRequired");
                                    return result;
                                }
                            }
                        }

                        if (result.IsSuccess)
                            result = CopyStartDetails<Welririx.CDR.Building.IApplicationDetailTypeCollection>(
                                    oNewBldgApplication.ApplicationDetails,
                                    oPlanningApp.ApplicationDetails, false);

                        oNewBldgApplication.Application.Account = 1;
                        
                        if (result.IsSuccess)
                        {
                            if (pg.bAttachments)
                            {
                                result += oNewBldgApplication.Application.GroupAddAttachments(oPlanningApp.Application);
                            }

                            if (pg.bBonds)
                            {
                                result += oNewBldgApplication.Application.GroupAddBonds(oPlanningApp.Application);
                            }
                        }

                        // The copy is saved only after all the in-memory copying has succeeded.
                        if (result.IsSuccess)
                            result += oNewBldgApplication.AddApplication();

                        if (result.IsSuccess)
                        {

                            // If linking is asked for, the copy is tied back to the source through
                            // a building–planning record.
                            if (pg.bLinkToSource)
                            {
                                result = CreateBuildingPlanningLink(oNewBldgApplication.BuildingApplicationKey,
                                                                    oPlanningApp.PlanningApplicationKey);
                            }

                            if (result.IsSuccess)
                            {
                                Welririx.CDR.IApplicationRelatedLinkCollection oAppRelatedLinks =
                                    (Welririx.CDR.IApplicationRelatedLinkCollection)NewComponent("Welririx.CDR.ApplicationRelatedLinkCollection");

                                if (oAppRelatedLinks != null)
                                {
                                    Welririx.Core.Data.DBOperativeCollection collection = new DBOperativeCollection();
                                    Welririx.Core.Data.DBOperativeCollection collection2 = new DBOperativeCollection();

                                    // Loads every related link in which the source is either end:
                                    // Application1 equals its key OR Application2 does.
                                    collection.Add(new IDOperativeByCommonID("CDR", "ApplicationRelatedLink.Application1", ComparisonOperator.Equal, oPlanningApp.Application.ApplicationKey));
                                    collection2.Add(new IDOperativeByCommonID("CDR", "ApplicationRelatedLink.Application2", ComparisonOperator.Equal, oPlanningApp.Application.ApplicationKey));
                                    collection.Add(new IDOpNestCollection(collection2, Welririx.Core.Data.Concatinator.OR, Welririx.Core.Data.Concatinator.OR));

                                    result = oAppRelatedLinks.Load(collection);

                                    if (result.IsSuccess & !result.IsNoDataFound)
                                    {
                                        Welririx.CDR.IApplicationRelatedLink oNewAppRelatedLink;

                                        foreach (Welririx.CDR.IApplicationRelatedLink oAppRelatedLink in oAppRelatedLinks)
                                        {
                                            oNewAppRelatedLink = (Welririx.CDR.IApplicationRelatedLink)NewComponent("Welririx.CDR.ApplicationRelatedLink");

                                            if (oNewAppRelatedLink != null)
                                            {
                                                // The new link always starts at the copy and ends at
                                                // the source's partner. For example, a source with
                                                // key 40 and links (40, 77) and (12, 40) gives (new,
                                                // 77) and (new, 12).
                                                oNewAppRelatedLink.Application1.ApplicationKey = oNewBldgApplication.Application.ApplicationKey; ;

                                                if (oAppRelatedLink.Application1.ApplicationKey == oPlanningApp.Application.ApplicationKey)
                                                    oNewAppRelatedLink.Application2.ApplicationKey = oAppRelatedLink.Application2.ApplicationKey;
                                                else
                                                    oNewAppRelatedLink.Application2.ApplicationKey = oAppRelatedLink.Application1.ApplicationKey;

                                                // Each link is added only if the check box for the
                                                // partner's family is ticked. Partners of other
                                                // families, including building and planning here,
                                                // are not linked.
                                                switch (oNewAppRelatedLink.Application2.CDRProductFamily)
                                                {
                                                case CDRProductFamily.Case:
                                                    if (pg.bCase)
                                                        result += oNewAppRelatedLink.AddLink();
                                                    break;
                                                case CDRProductFamily.Project:
                                                    if (pg.bProject)
                                                        result += oNewAppRelatedLink.AddLink();
                                                    break;
                                                case CDRProductFamily.Use:
                                                    if (pg.bUse)
                                                        result += oNewAppRelatedLink.AddLink();
                                                    break;
                                                case CDRProductFamily.Licensing:
                                                    if (pg.bLicense)
                                                        result += oNewAppRelatedLink.AddLink();
                                                    break;
                                                case CDRProductFamily.TradeLicense:
                                                    if (pg.bTradeLicense)
                                                        result += oNewAppRelatedLink.AddLink();
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The copy joins the group only after it is saved, because the group link
                        // uses its application key.
                        if (pg.bCreateAsGroup && result.IsSuccess)
                            result = CreateGroupBuilding(oNewBldgApplication, sGroupName);

                        if (result.IsSuccess)
                            result = oNewBldgApplication.ProcessNextState();

                        // The key is recorded before Clear resets the reused object for the next
                        // pass.
                        if (result.IsSuccess)
                        {
                            badgeList.Add(oNewBldgApplication.BuildingApplicationKey);
                            result = oNewBldgApplication.Clear();
                        }
                    }
                }
                // The success message reports iCopy, the number of copies requested.
                if (result.IsSuccess)
                {
                    OpenMessageBox("Successfully created " + iCopy + " " + sAppType + " application(s).");
                    result += CloseView(badgeList.ToArray());
                }
            }
            return result;
        }
        private Result CopyBuildingAppliationData(ref Welririx.CDR.Building.IBuildingApplication NewApp,
                                              IPlanningApplication SourceApp, string sAppType)
        {
            // Copies descriptive fields from a planning source to a building application. Work and
            // occupancy codes are copied only where the building filter rules accept them against
            // the type NewApp already carries. sAppType is assigned only at the end, and both
            // dates are reset to DateTime.MinValue.
            Result result = Result.Success;

            NewApp.NumberOfPages = SourceApp.NumberOfPages;
            NewApp.NumberOfPlans = SourceApp.NumberOfPlans;
            NewApp.BuildingArea = SourceApp.BuildingArea;
            NewApp.Priority.Code = SourceApp.Priority.Code;
            if ((SourceApp.WorkType.Code.Trim() != "") &&
                CDRUtils.ValidateFilterCode(CDRProductFamily.Building, CDRFilterCodeGroupType.AppTypeWorkType,
                NewApp.ApplicationType.ApplicationType, SourceApp.WorkType.Code, CurrentUser))
                NewApp.WorkType.Code = SourceApp.WorkType.Code;
            // Occupancy check: with a work type and a type name, the three-way rule applies; with
            // a work type but no type name, the work-type-to-occupancy rule; with no work type,
            // the type-to-occupancy rule.
            if (SourceApp.OccupancyType.Code.Trim() != "")
            {
                if (NewApp.WorkType.Code.Trim() != "")
                {
                    if (NewApp.ApplicationType.ApplicationType.Trim() != "")
                    {
                        if (CDRUtils.ValidateAppTypeWorkTypeOccTypeFilterCode(CDRProductFamily.Building,
                            NewApp.ApplicationType.ApplicationType, NewApp.WorkType.Code,
                            SourceApp.OccupancyType.Code, CurrentUser))
                            NewApp.OccupancyType.Code = SourceApp.OccupancyType.Code;
                    }
                    else if (CDRUtils.ValidateFilterCode(CDRProductFamily.Building, CDRFilterCodeGroupType.WorkTypeOccupancyType,
                        NewApp.WorkType.Code, SourceApp.OccupancyType.Code, CurrentUser))
                        NewApp.OccupancyType.Code = SourceApp.OccupancyType.Code;
                }
                else if (CDRUtils.ValidateFilterCode(CDRProductFamily.Building, CDRFilterCodeGroupType.AppTypeOccupancyType,
                     NewApp.ApplicationType.ApplicationType, SourceApp.OccupancyType.Code, CurrentUser))
                    NewApp.OccupancyType.Code = SourceApp.OccupancyType.Code;
            }

            NewApp.Comments = SourceApp.Comments;

            NewApp.ApplicationType.ApplicationType = sAppType;
            result = NewApp.ApplicationType.Load();
            NewApp.ApplicationDateTime = DateTime.MinValue;
            NewApp.PermitIssuedDateTime = DateTime.MinValue;

            return result;
        }
        private Result CopyBuildingAddressData(ref Welririx.CDR.Building.IBuildingApplication NewApp,
            IPlanningApplication SourceApp, bool bAssociatedPropertiesOnly)
        {
            // Copies the source's location and lets CopySites carry its sites, passing the page's
            // associated-sites flag and bAssociatedPropertiesOnly through. The callers pass false
            // for CopyPrimarySite and true for None.
            Result result = Result.Success;

            PageValues pg = this.GroupAddSettings;
            NewApp.Location = SourceApp.Location;
            result = SourceApp.CopySites(NewApp, CDRProductFamily.Building,
                pg.bCopySites, bAssociatedPropertiesOnly);
            return result;
        }
        private Result CopyBuildingAddressData(ref Welririx.CDR.Building.IBuildingApplication NewApp,
            IAssociatedProperty siteProp, IPlanningApplication oSourceApp)
        {
            // Gives a copy one entered site as its primary site. The source's address, property,
            // parcel and asset keys are set to 1 and its floor, room and linear range cleared
            // before CopySites, so CopySites sees no primary site on the source. This is why the
            // caller works on a freshly loaded source.
            Result result = Result.Success;

            PageValues pg = this.GroupAddSettings;

            oSourceApp.Address.AddressKey = 1;
            oSourceApp.Property.PropertyKey = 1;
            oSourceApp.Parcel.ParcelKey = 1;
            oSourceApp.Asset.AssetKey = 1;
            oSourceApp.BuildingFloor.Clear();
            oSourceApp.BuildingRoom.Clear();
            oSourceApp.LinearFromFeet = 0L;
            oSourceApp.LinearFromMeters = 0L;
            oSourceApp.LinearToFeet = 0L;
            oSourceApp.LinearToMeters = 0L;
            switch (siteProp.Type)
            {
            case ApplicationSiteOption.Address:
                NewApp.Address.AddressKey = siteProp.Address.AddressKey;
                break;
            case ApplicationSiteOption.Property:
                NewApp.Property.PropertyKey = siteProp.Property.PropertyKey;
                break;
            case ApplicationSiteOption.Parcel:
                NewApp.Parcel.ParcelKey = siteProp.Parcel.ParcelKey;
                break;
            case ApplicationSiteOption.Asset:
                // An asset site is applied only when asset support is on for building. Otherwise
                // the copy gets no primary site from it.
                if (HasAssetInBuilding)
                {
                    NewApp.Asset.AssetKey = siteProp.Asset.AssetKey;
                    NewApp.BuildingFloor.FloorDetailKey = siteProp.BuildingFloor.FloorDetailKey;
                    NewApp.BuildingRoom.RoomDetailKey = siteProp.BuildingRoom.RoomDetailKey;
                    NewApp.LinearFromFeet = siteProp.LinearFromFeet;
                    NewApp.LinearFromMeters = siteProp.LinearFromMeters;
                    NewApp.LinearToFeet = siteProp.LinearToFeet;
                    NewApp.LinearToMeters = siteProp.LinearToMeters;
                }
                break;
            }
            NewApp.Location = oSourceApp.Location;
            result = oSourceApp.CopySites(NewApp, CDRProductFamily.Building, pg.bCopySites);

            return result;
        }
        private Result CopyBuildingApplicants(ref Welririx.CDR.Building.IBuildingApplication NewApp,
                                              IPlanningApplication SourceApp)
        {
            // Converts each planning applicant to a building applicant, mapping the Applicant,
            // Contact and Contractor types; any other type keeps the new component's default. A
            // person already on the copy with the same contact key and capacity is not added
            // again.
            Result result = Result.Success;

            if (result.IsSuccess)
            {
                foreach (IApplicant applicant in SourceApp.Applicants)
                {
                    Welririx.CDR.Building.IApplicant copyPerson = (Welririx.CDR.Building.IApplicant)
                        NewComponent("Welririx.CDR.Building.Applicant", Context.CurrentUser);

                    if (copyPerson != null)
                    {
                        copyPerson.IsPrimaryApplicant = applicant.IsPrimaryApplicant;
                        copyPerson.IsRespAccountHolder = applicant.IsRespAccountHolder;
                        copyPerson.Contact.CopyFrom(applicant.Contact);

                        if (applicant.ApplicantType == PlanningApplicantType.Applicant)
                            copyPerson.ApplicantType = Welririx.CDR.Building.BuildingApplicantType.Applicant;
                        else if (applicant.ApplicantType == PlanningApplicantType.Contact)
                            copyPerson.ApplicantType = Welririx.CDR.Building.BuildingApplicantType.Contact;
                        else if (applicant.ApplicantType == PlanningApplicantType.Contractor)
                            copyPerson.ApplicantType = Welririx.CDR.Building.BuildingApplicantType.Contractor;

                        bool ApplicantFound = false;
                        foreach (Welririx.CDR.Building.IApplicant createPerson in NewApp.Applicants)
                        {
                            if (createPerson.Contact.ContactKey == copyPerson.Contact.ContactKey &&
                                createPerson.Capacity == copyPerson.Capacity)
                            {
                                ApplicantFound = true;
                                break;
                            }   
                        }

                        if (!ApplicantFound)
                            NewApp.Applicants.Add(copyPerson);
                    }
                }
            }
            return result;
        }
        private bool DoesBuildingApplicationTypeExist(string sAppType)
        {
            // True only when loading the type by name succeeds with data. A failed component
            // creation also gives false.
            bool retVal = false;
            Result result = Result.Success;
            Welririx.CDR.Building.IApplicationType oBldgAppType =
                (Welririx.CDR.Building.IApplicationType)NewComponent("Welririx.CDR.Building.ApplicationType", CurrentUser);
            if (oBldgAppType != null)
            {
                oBldgAppType.ApplicationType = sAppType;
                result = oBldgAppType.Load();
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    retVal = true;
                }
                else
                {
                    retVal = false;
                }
            }
            return retVal;
        }
        private Result CreateGroupBuilding(Welririx.CDR.Building.IBuildingApplication NewApp, string sGroupName)
        {
            // Links the saved copy to the named group unless that link already exists. An unknown
            // group name leaves result as Success and links nothing.
            Result result = Result.Success;
            int iAppGroupKey = 1;
            if (ValidateGroupName(sGroupName, out iAppGroupKey))
            {
                Welririx.CDR.IApplicationGroupLink oAppGroupLink =
                    (Welririx.CDR.IApplicationGroupLink)NewComponent("Welririx.CDR.ApplicationGroupLink", Context.CurrentUser);
                Welririx.CDR.Building.IBuildingApplication oBldgApp =
                    (Welririx.CDR.Building.IBuildingApplication)NewComponent("Welririx.CDR.Building.BuildingApplication");
                if (oAppGroupLink != null & oBldgApp != null)
                {
                    oAppGroupLink.Application.ApplicationKey = NewApp.Application.ApplicationKey;
                    oAppGroupLink.ApplicationGroup.ApplicationGroupKey = iAppGroupKey;
                    if (oAppGroupLink.CheckForDuplicate() == false)
                    {
                        result = oAppGroupLink.AddApplicationGroupLink();
                    }
                }
            }
            return result;
        }
        #endregion
        #region Helper methods to Create Project Applications
        private Result OnCreateProject(int iSourceKey, int iCopy, string sGroupName, string sAppType, string sSite,IAssociatedPropertyCollection  newSiteProps)
        {
            // Same flow as OnCreateBuilding, but for project applications. The differences are
            // that related links are copied only when the parent-child box is also checked,
            // building partners can be linked and project ones cannot, and the link to the source
            // is a planning–project record.
            Result result = Result.Success;
            PageValues pg = this.GroupAddSettings;
            int key = 1;
            ArrayList badgeList = new ArrayList();
            badgeList.Add("Project");
            ICommonApplicationType aType = CompList.GetById<ICommonApplicationType>(AppTypeCompCompListId);
            IPlanningApplication oPlanningApp = (IPlanningApplication)NewComponent("Welririx.CDR.Planning.PlanningApplication", Context.CurrentUser);
            oPlanningApp.PlanningApplicationKey = iSourceKey;
            result = oPlanningApp.LoadByKey();
            // Added Extra checks for result.IsSuccess
            if (result.IsSuccess && (aType != null))
            {

                Welririx.CDR.Project.IProjectApplication oNewProjApplication =
                    (Welririx.CDR.Project.IProjectApplication)NewComponent("Welririx.CDR.Project.ProjectApplication", Context.CurrentUser);

                // As in the building path, an empty type is reported to the user and nothing is
                // created.
                if (sAppType == "")
                {
                    string strNoType = null;
                    result += ServerApplication.Strings.LoadLocalString(ref strNoType, this, "NoAppType");
                    OpenMessageBox(strNoType);
                    return result;
                }
                if (!DoesProjectApplicationTypeExist(sAppType))
                {
                    Page.AddCommand(new CmdSetValidationMsg("APTypeEditBox", "Invalid Application Type"));
                    return result;
                }

                //validate the source aset and the chid app type target
                if (!ValidateAsset(oPlanningApp, sAppType, sSite, newSiteProps, CDRProductFamily.Project))
                {
                    //display proper message to the user
                    return result;
                }

                if (result.IsSuccess && pg.bCreateAsGroup)
                    if (result.IsSuccess)
                        result = CreateGroup(oPlanningApp, sGroupName);

                // The pass number also selects the entered site newSiteProps[key - 1] under
                // EnterPrimarySites.
                for (key = 1; key <= iCopy; key++)
                {
                    if (result.IsSuccess)
                    {
                        oNewProjApplication.ProcessCollectionsRecursively = true;
                        oNewProjApplication.Application.ProcessCollectionsRecursively = true;
                        oNewProjApplication.ApplicationType.ApplicationType = sAppType;

                        result += oNewProjApplication.ApplicationType.Load();

                        if (pg.bApplicants)
                        {
                            result += CopyProjectApplicants(ref oNewProjApplication, oPlanningApp);
                        }

                        if (bIsDefaultApplicantSelected)
                        {
                            Welririx.CDR.Project.IApplicant oApplicant = (Welririx.CDR.Project.IApplicant)this.CompList.GetByID(m_Applicant);
                            Welririx.CDR.Project.IApplicant newApplicant = (Welririx.CDR.Project.IApplicant)NewComponent("Welririx.CDR.Project.Applicant", CurrentUser);
                            newApplicant.CopyFrom(oApplicant);
                            newApplicant.ProjectApplication.ApplicationType.ApplicationType = GetStateValue<string>(AppTypeCompListId);
                            newApplicant.ProjectApplication.ApplicationType.LoadByID();
                            newApplicant.IsRespAccountHolder = true;

                            result = Welririx.CDR.CDRUtils.SetRespAccountHolder(
                                oNewProjApplication, newApplicant, (short)aType.RespAccountHolder);

                            if(result.IsSuccess)
                                result = oNewProjApplication.Applicants.Add(newApplicant);
                        }

                        if (result.IsSuccess)
                        {
                            if (sSite == "EnterPrimarySites")
                            {
                                result = CopyProjectAddressData(ref oNewProjApplication, newSiteProps[key - 1], oPlanningApp);
                                result += oNewProjApplication.FillPrimarySiteCurrentOwners();
                            }
                            else if (sSite == "CopyPrimarySite")
                            {
                                // Same stop rule as the building path: with billing, an Optional
                                // account setup and no source address, parcel or property key
                                // above 1, the run stops here.
                                if (CurrentUser.HasPurchasedServerLicense("CDR Billing")
                                    && (oNewProjApplication.ApplicationType.AccountTypeConfiguration ==
                                        Welririx.CDR.Project.CDRAccountTypeConfiguration.Optional)
                                    && (oPlanningApp.Address.AddressKey <= 1)
                                    && (oPlanningApp.Parcel.ParcelKey <= 1)
                                    && (oPlanningApp.Property.PropertyKey <= 1))
                                {
                                    DisplayMessage("CopyPrimarySiteEmpty");
                                    return result;
                                }
                                else
                                    result = CopyProjectAddressData(ref oNewProjApplication, oPlanningApp, false);
                            }
                            else
                            {
                                if (pg.bCopySites)
                                    result = CopyProjectAddressData(ref oNewProjApplication, oPlanningApp, true);

                                if (CurrentUser.HasPurchasedServerLicense("CDR Billing") && 
                                    oNewProjApplication.ApplicationType.AccountTypeConfiguration ==
                                        Welririx.CDR.Project.CDRAccountTypeConfiguration.Optional)
                                {
                                    DisplayMessage("NonePrimarySiteRequired");
                                    return result;
                                }
                            }
                        }

                        if (result.IsSuccess)
                            result = CopyStartDetails<Welririx.CDR.Project.IApplicationDetailTypeCollection>(
                                    oNewProjApplication.Details, oPlanningApp.ApplicationDetails, false);

                        oNewProjApplication.Application.Account = 1;

                        if(result.IsSuccess)
                        {
                            if (pg.bAttachments)
                                result += oNewProjApplication.Application.GroupAddAttachments(oPlanningApp.Application);

                            if (pg.bBonds)
                                result += oNewProjApplication.Application.GroupAddBonds(oPlanningApp.Application);
                        }

                        if(result.IsSuccess)
                            result += oNewProjApplication.AddApplication();

                        // The planning–project link is made only after the copy is saved, because
                        // it needs the new project key.
                        if (pg.bLinkToSource && result.IsSuccess)
                        {
                            result = CreateProjectPlanningLink(oNewProjApplication.ProjectApplicationKey,
                                                                oPlanningApp.PlanningApplicationKey);
                        }

                        // Related-link copying here also needs bParentChild, whose check box
                        // HandleCheckBox disables when Project is chosen.
                        if (pg.bParentChild && result.IsSuccess)
                        {
                            if (result.IsSuccess)
                            {
                                Welririx.CDR.IApplicationRelatedLinkCollection oAppRelatedLinks =
                                    (Welririx.CDR.IApplicationRelatedLinkCollection)NewComponent("Welririx.CDR.ApplicationRelatedLinkCollection");

                                if (oAppRelatedLinks != null)
                                {
                                    Welririx.Core.Data.DBOperativeCollection collection = new DBOperativeCollection();
                                    Welririx.Core.Data.DBOperativeCollection collection2 = new DBOperativeCollection();

                                    collection.Add(new IDOperativeByCommonID("CDR", "ApplicationRelatedLink.Application1", ComparisonOperator.Equal, oPlanningApp.Application.ApplicationKey));
                                    collection2.Add(new IDOperativeByCommonID("CDR", "ApplicationRelatedLink.Application2", ComparisonOperator.Equal, oPlanningApp.Application.ApplicationKey));
                                    collection.Add(new IDOpNestCollection(collection2, Welririx.Core.Data.Concatinator.OR, Welririx.Core.Data.Concatinator.OR));

                                    result = oAppRelatedLinks.Load(collection);

                                    if (result.IsSuccess & !result.IsNoDataFound)
                                    {
                                        Welririx.CDR.IApplicationRelatedLink oNewAppRelatedLink;

                                        foreach (Welririx.CDR.IApplicationRelatedLink oAppRelatedLink in oAppRelatedLinks)
                                        {
                                            oNewAppRelatedLink = (Welririx.CDR.IApplicationRelatedLink)NewComponent("Welririx.CDR.ApplicationRelatedLink");

                                            if (oNewAppRelatedLink != null)
                                            {
                                                oNewAppRelatedLink.Application1.ApplicationKey = oNewProjApplication.Application.ApplicationKey; ;

                                                if (oAppRelatedLink.Application1.ApplicationKey == oPlanningApp.Application.ApplicationKey)
                                                    oNewAppRelatedLink.Application2.ApplicationKey = oAppRelatedLink.Application2.ApplicationKey;
                                                else
                                                    oNewAppRelatedLink.Application2.ApplicationKey = oAppRelatedLink.Application1.ApplicationKey;

                                                switch (oNewAppRelatedLink.Application2.CDRProductFamily)
                                                {
                                                case CDRProductFamily.Building:
                                                    if (pg.bBuilding)
                                                        result += oNewAppRelatedLink.AddLink();
                                                    break;
                                                case CDRProductFamily.Case:
                                                    if (pg.bCase)
                                                        result += oNewAppRelatedLink.AddLink();
                                                    break;
                                                case CDRProductFamily.Use:
                                                    if (pg.bUse)
                                                        result += oNewAppRelatedLink.AddLink();
                                                    break;
                                                case CDRProductFamily.Licensing:
                                                    if (pg.bLicense)
                                                        result += oNewAppRelatedLink.AddLink();
                                                    break;
                                                case CDRProductFamily.TradeLicense:
                                                    if (pg.bTradeLicense)
                                                        result += oNewAppRelatedLink.AddLink();
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (pg.bCreateAsGroup && result.IsSuccess)
                            result = CreateGroupProject(oNewProjApplication, sGroupName);

                        if(result.IsSuccess)
                            result = oNewProjApplication.ProcessNextState();

                        if (result.IsSuccess)
                        {
                            // The key is recorded before Clear resets the reused object for the
                            // next pass.
                            badgeList.Add(oNewProjApplication.ProjectApplicationKey);
                            result = oNewProjApplication.Clear();
                        }
                    }
                }
                if (result.IsSuccess)
                {
                    OpenMessageBox("Successfully created " + iCopy + " " + sAppType + " application(s).");
                    result += CloseView(badgeList.ToArray());
                }
            }
            return result;
        }
        private Result CopyProjectApplicationData(ref Welririx.CDR.Project.IProjectApplication NewApp,
                                              IPlanningApplication SourceApp, string sAppType)
        {
            // Project counterpart of the building data copy. It has no plan count, and it also
            // resets the certificate and finalized dates. The filter checks use the type NewApp
            // already carries, and sAppType is assigned last.
            Result result = Result.Success;

            NewApp.NumberOfPages = SourceApp.NumberOfPages;
            NewApp.BuildingArea = SourceApp.BuildingArea;
            NewApp.Priority.Code = SourceApp.Priority.Code;
            if ((SourceApp.WorkType.Code.Trim() != "") &&
                CDRUtils.ValidateFilterCode(CDRProductFamily.Project, CDRFilterCodeGroupType.AppTypeWorkType,
                NewApp.ApplicationType.ApplicationType, SourceApp.WorkType.Code, CurrentUser))
                NewApp.WorkType.Code = SourceApp.WorkType.Code;
            if (SourceApp.OccupancyType.Code.Trim() != "")
            {
                if (NewApp.WorkType.Code.Trim() != "")
                {
                    if (NewApp.ApplicationType.ApplicationType.Trim() != "")
                    {
                        if (CDRUtils.ValidateAppTypeWorkTypeOccTypeFilterCode(CDRProductFamily.Project,
                            NewApp.ApplicationType.ApplicationType, NewApp.WorkType.Code,
                            SourceApp.OccupancyType.Code, CurrentUser))
                            NewApp.OccupancyType.Code = SourceApp.OccupancyType.Code;
                    }
                    else if (CDRUtils.ValidateFilterCode(CDRProductFamily.Project, CDRFilterCodeGroupType.WorkTypeOccupancyType,
                        NewApp.WorkType.Code, SourceApp.OccupancyType.Code, CurrentUser))
                        NewApp.OccupancyType.Code = SourceApp.OccupancyType.Code;
                }
                else if (CDRUtils.ValidateFilterCode(CDRProductFamily.Project, CDRFilterCodeGroupType.AppTypeOccupancyType,
                     NewApp.ApplicationType.ApplicationType, SourceApp.OccupancyType.Code, CurrentUser))
                    NewApp.OccupancyType.Code = SourceApp.OccupancyType.Code;
            }
            NewApp.Comments = SourceApp.Comments;
            NewApp.ApplicationDateTime = DateTime.MinValue;
            NewApp.COOIssuedDateTime = DateTime.MinValue;
            NewApp.FinalizedDateTime = DateTime.MinValue;
            NewApp.ApplicationType.ApplicationType = sAppType;
            result = NewApp.ApplicationType.Load();

            return result;
        }
        private Result CopyProjectAddressData(ref Welririx.CDR.Project.IProjectApplication NewApp,
            IPlanningApplication SourceApp, bool bAssociatedPropertiesOnly)
        {
            // Project counterpart of the building site copy, with the same arguments passed
            // through to CopySites.
            Result result = Result.Success;

            PageValues pg = this.GroupAddSettings;
            NewApp.Location = SourceApp.Location;
            result = SourceApp.CopySites(NewApp, CDRProductFamily.Project,
                pg.bCopySites, bAssociatedPropertiesOnly);
            return result;
        }
        private Result CopyProjectAddressData(ref Welririx.CDR.Project.IProjectApplication NewApp,
            IAssociatedProperty siteProp, IPlanningApplication oSourceApp)
        {
            // Project counterpart of the per-site copy. The source's site fields are blanked
            // first, and asset sites need HasAssetInProject.
            Result result = Result.Success;

            PageValues pg = this.GroupAddSettings;

            oSourceApp.Address.AddressKey = 1;
            oSourceApp.Property.PropertyKey = 1;
            oSourceApp.Parcel.ParcelKey = 1;
            oSourceApp.Asset.AssetKey = 1;
            oSourceApp.BuildingFloor.Clear();
            oSourceApp.BuildingRoom.Clear();
            oSourceApp.LinearFromFeet = 0L;
            oSourceApp.LinearFromMeters = 0L;
            oSourceApp.LinearToFeet = 0L;
            oSourceApp.LinearToMeters = 0L;
            switch (siteProp.Type)
            {
                case ApplicationSiteOption.Address:
                    NewApp.Address.AddressKey = siteProp.Address.AddressKey;
                    break;
                case ApplicationSiteOption.Property:
                    NewApp.Property.PropertyKey = siteProp.Property.PropertyKey;
                    break;
                case ApplicationSiteOption.Parcel:
                    NewApp.Parcel.ParcelKey = siteProp.Parcel.ParcelKey;
                    break;
                case ApplicationSiteOption.Asset:
                    if (HasAssetInProject)
                    {
                        NewApp.Asset.AssetKey = siteProp.Asset.AssetKey;
                        NewApp.BuildingFloor.FloorDetailKey = siteProp.BuildingFloor.FloorDetailKey;
                        NewApp.BuildingRoom.RoomDetailKey = siteProp.BuildingRoom.RoomDetailKey;
                        NewApp.LinearFromFeet = siteProp.LinearFromFeet;
                        NewApp.LinearFromMeters = siteProp.LinearFromMeters;
                        NewApp.LinearToFeet = siteProp.LinearToFeet;
                        NewApp.LinearToMeters = siteProp.LinearToMeters;
                    }
                    break;
            }
            NewApp.Location = oSourceApp.Location;
            result = oSourceApp.CopySites(NewApp, CDRProductFamily.Project, pg.bCopySites);

            return result;
        }
        private Result CopyProjectApplicants(ref Welririx.CDR.Project.IProjectApplication NewApp,
                                              IPlanningApplication SourceApp)
        {
            // Same conversion as the building version, but it also maps the Design type.
            Result result = Result.Success;

            if (result.IsSuccess)
            {
                foreach (IApplicant applicant in SourceApp.Applicants)
                {
                    Welririx.CDR.Project.IApplicant copyPerson = (Welririx.CDR.Project.IApplicant)
                        NewComponent("Welririx.CDR.Project.Applicant", Context.CurrentUser);

                    if (copyPerson != null)
                    {
                        copyPerson.IsPrimaryApplicant = applicant.IsPrimaryApplicant;
                        copyPerson.IsRespAccountHolder = applicant.IsRespAccountHolder;
                        copyPerson.Contact.CopyFrom(applicant.Contact);

                        if (applicant.ApplicantType == PlanningApplicantType.Applicant)
                            copyPerson.ApplicantType = Welririx.CDR.Project.ProjectApplicantType.Applicant;
                        else if (applicant.ApplicantType == PlanningApplicantType.Contact)
                            copyPerson.ApplicantType = Welririx.CDR.Project.ProjectApplicantType.Contact;
                        else if (applicant.ApplicantType == PlanningApplicantType.Contractor)
                            copyPerson.ApplicantType = Welririx.CDR.Project.ProjectApplicantType.Contractor;
                        else if (applicant.ApplicantType == PlanningApplicantType.Design)
                            copyPerson.ApplicantType = Welririx.CDR.Project.ProjectApplicantType.Design;

                        bool ApplicantFound = false;
                        foreach (Welririx.CDR.Project.IApplicant createPerson in NewApp.Applicants)
                        {
                            if (createPerson.Contact.ContactKey == copyPerson.Contact.ContactKey &&
                                createPerson.Capacity == copyPerson.Capacity)
                            {
                                ApplicantFound = true;
                                break;
                            }
                        }

                        if (!ApplicantFound)
                            NewApp.Applicants.Add(copyPerson);
                    }
                }
            }
            return result;
        }
        private bool DoesProjectApplicationTypeExist(string sAppType)
        {
            // True only when the project type loads by name with data.
            bool retVal = false;
            Result result = Result.Success;
            Welririx.CDR.Project.IApplicationType oProjAppType =
                (Welririx.CDR.Project.IApplicationType)NewComponent("Welririx.CDR.Project.ApplicationType", CurrentUser);
            if (oProjAppType != null)
            {
                oProjAppType.ApplicationType = sAppType;
                result = oProjAppType.Load();
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    retVal = true;
                }
                else
                {
                    retVal = false;
                }
            }
            return retVal;
        }
        private Result CreateGroupProject(Welririx.CDR.Project.IProjectApplication NewApp, string sGroupName)
        {
            // Links the saved project copy to the named group unless that link already exists.
            Result result = Result.Success;
            int iAppGroupKey = 1;
            if (ValidateGroupName(sGroupName, out iAppGroupKey))
            {
                Welririx.CDR.IApplicationGroupLink oAppGroupLink =
                    (Welririx.CDR.IApplicationGroupLink)NewComponent("Welririx.CDR.ApplicationGroupLink", Context.CurrentUser);
                Welririx.CDR.Project.IProjectApplication oProjApp =
                    (Welririx.CDR.Project.IProjectApplication)NewComponent("Welririx.CDR.Project.ProjectApplication");
                if (oAppGroupLink != null & oProjApp != null)
                {
                    oAppGroupLink.Application.ApplicationKey = NewApp.Application.ApplicationKey;
                    oAppGroupLink.ApplicationGroup.ApplicationGroupKey = iAppGroupKey;
                    if (oAppGroupLink.CheckForDuplicate() == false)
                    {
                        result = oAppGroupLink.AddApplicationGroupLink();
                    }
                }
            }
            return result;
        }
        private Result CreateProjectPlanningLink(int iProjectKey, int iPlanningKey)
        {
            // Builds a planning–project record between the copy and the source. A copy of it is
            // loaded by key as an existence test, and only NoDataFound leads to the add and then
            // to ProcessNextState on the reloaded source.
            Result result = Result.Success;
            IPlanningProjectApplication oPlanProApp =
                (IPlanningProjectApplication)NewComponent("Welririx.CDR.Planning.PlanningProjectApplication");
            Welririx.CDR.Project.IProjectApplication oProjectApp =
                (Welririx.CDR.Project.IProjectApplication)NewComponent("Welririx.CDR.Project.ProjectApplication");
            IPlanningApplication oPlanningApp =
                (IPlanningApplication)NewComponent("Welririx.CDR.Planning.PlanningApplication");

            if (oPlanningApp != null)
            {
                oPlanningApp.PlanningApplicationKey = iPlanningKey;
                result = oPlanningApp.LoadByKey();
                if (result.IsSuccess)
                {
                    oPlanProApp.PlanningApplication.PlanningApplicationKey = oPlanningApp.PlanningApplicationKey;
                }

                if (oPlanProApp != null & oProjectApp != null)
                {
                    oPlanProApp.ProjectApplication.ProjectApplicationKey = iProjectKey;
                    IPlanningProjectApplication oExistingTestApp =
                        (IPlanningProjectApplication)NewComponent("Welririx.CDR.Planning.PlanningProjectApplication");

                    if (oExistingTestApp != null)
                    {
                        oExistingTestApp.CopyFrom(oPlanProApp);
                        result = oExistingTestApp.LoadByKey();
                        if (result.IsNoDataFound)
                        {
                            result = oPlanProApp.AddPlanningProjectApplication();
                            if (result.IsSuccess)
                            {
                                result = oPlanningApp.ProcessNextState();
                            }
                        }
                    }
                }
            }
            return result;
        }
        #endregion
        /// <summary>
        /// Method to display the message based on the msgID
        /// </summary>
        /// <param name="sMsgID"></param>
        private Result DisplayMessage(string sMsgID)
        {
            //OpenMessageBox is used to display Messages
            string sMsg = LoadLocalString(sMsgID);

            // Shows the localized text for sMsgID. An id with no text shows nothing and returns
            // NoDataFound.
            if (!String.IsNullOrEmpty(sMsg))
            {
                OpenMessageBox(sMsg);
                return Result.Success;
            }

            return Result.NoDataFound;
        }
        #region Helper Methods to create Planning Applications
        /// <summary>
        /// method to create new planning applications
        /// </summary>
        /// <param name="iSourceKey"></param>
        /// <param name="iCopy"></param>
        /// <param name="sGroupName"></param>
        /// <param name="sAppType"></param>
        /// <param name="sSite"></param>
        /// <param name="newSiteProps"></param>
        /// <returns></returns>
        private Result OnCreatePlanning(int iSourceKey, int iCopy, string sGroupName, string sAppType, string sSite, IAssociatedPropertyCollection newSiteProps)
        {
            // Creates iCopy planning applications from the source. Unlike the other families, a
            // blank type falls back to the source's type, agency data and planning conditions are
            // copied, parent and child links can be reproduced, and full details are copied after
            // the save when the type keys match.
            Result result = Result.Success;

            int key = 0;
            PageValues pg = this.GroupAddSettings;
            ICommonApplicationType aType = CompList.GetById<ICommonApplicationType>(AppTypeCompCompListId);

            ArrayList badgeList = new ArrayList();
            badgeList.Add("Planning");

            //variables for parent child relationship
            
            IPlanningApplication oPlanningApp = (IPlanningApplication)NewComponent("Welririx.CDR.Planning.PlanningApplication", Context.CurrentUser);
            oPlanningApp.PlanningApplicationKey = iSourceKey;
            result = oPlanningApp.LoadByKey();
            // Added Extra checks for result.IsSuccess
			if (result.IsSuccess && pg != null && (aType != null))
			{
				IPlanningApplication oNewPlanningApp = (IPlanningApplication)NewComponent("Welririx.CDR.Planning.PlanningApplication", Context.CurrentUser);
                // For a blank type the source's type is used, and ValidateAsset then checks
                // against that type.
                if (sAppType == "")
                {
                    sAppType = oPlanningApp.ApplicationType.ApplicationType;
                    oNewPlanningApp.ApplicationType.ApplicationType = sAppType;
                    oNewPlanningApp.ApplicationType.Load();
                }
                else
                {
                    if (!DoesPlanningApplicationTypeExist(sAppType))
                    {
                        Page.AddCommand(new CmdSetValidationMsg("APTypeEditBox", "Invalid Application Type"));
                        return result;
                    }

                    oNewPlanningApp.ApplicationType.ApplicationType = sAppType;
                    oNewPlanningApp.ApplicationType.Load();
                }

                //validate the source aset and the chid app type target
                if (!ValidateAsset(oPlanningApp, sAppType, sSite, newSiteProps, CDRProductFamily.Planning))
                {
                    //display proper message to the user
                    return result;
                }

                if (result.IsSuccess && pg.bCreateAsGroup)
					result = CreateGroup(oPlanningApp, sGroupName);

                // The source's parent and child keys are collected once, before the loop, and
                // reused for every copy.
                ArrayList alPlanningAppKeys = new ArrayList();
                foreach (IParentChildRelationship PChildRel in oPlanningApp.ChildRelationships)
                {
                    alPlanningAppKeys.Add(PChildRel.ChildApplication.PlanningApplicationKey);
                }

                ArrayList alParentPlanningAppKeys = new ArrayList();
                foreach (IParentChildRelationship PChildRel in oPlanningApp.ParentRelationships)
                {
                    alParentPlanningAppKeys.Add(PChildRel.ParentApplication.PlanningApplicationKey);
                }

                for (key = 1; key <= iCopy; key++)
				{
					if (result.IsSuccess)
					{
						oNewPlanningApp.ProcessCollectionsRecursively = true;
						oNewPlanningApp.Application.ProcessCollectionsRecursively = true;

						if (pg.bApplicationData)
						{
							// Also sets and loads sAppType on the copy, so the filter checks
							// inside run against the type the copy already carried.
							result = CopyPlanningApplicationData(ref oNewPlanningApp, oPlanningApp, sAppType);
						}

						if (result.IsSuccess)
						{
							result += base.CreateAgencyApplicationData(oNewPlanningApp, oPlanningApp, pg.bApplicationData);
						}

						if (pg.bApplicants)
						{
							// Applicants are copied as a whole collection with CopyFrom.
							oNewPlanningApp.Applicants.CopyFrom(oPlanningApp.Applicants, false);
						}

						if (bIsDefaultApplicantSelected)
						{
							IApplicant oApplicant = (IApplicant)this.CompList.GetByID(m_Applicant);
							IApplicant newApplicant = (IApplicant)NewComponent("Welririx.CDR.Planning.Applicant", CurrentUser);
							newApplicant.CopyFrom(oApplicant);

							newApplicant.PlanningApplication.ApplicationType.ApplicationType = GetStateValue<string>(AppTypeCompListId);
							newApplicant.PlanningApplication.ApplicationType.LoadByID();
							newApplicant.IsRespAccountHolder = true;

							result = Welririx.CDR.CDRUtils.SetRespAccountHolder(
								oNewPlanningApp, newApplicant, (short)aType.RespAccountHolder);

							if(result.IsSuccess)
								result = oNewPlanningApp.Applicants.Add(newApplicant);
						}

						if (result.IsSuccess)
						{
							if (sSite == "EnterPrimarySites")
							{
                                // The pass number selects the entered site newSiteProps[key - 1],
                                // so copy 1 gets the first entered site.
                                result += CopyPlanningAddressData(ref oNewPlanningApp, newSiteProps[key - 1], oPlanningApp);
								result += oNewPlanningApp.FillPrimarySiteCurrentOwners();
							}
							else if (sSite == "CopyPrimarySite")
							{
								if (CurrentUser.HasPurchasedServerLicense("CDR Billing") 
									&& (oNewPlanningApp.ApplicationType.AccountTypeConfiguration ==
										CDRAccountTypeConfiguration.Optional)
									&& (oPlanningApp.Address.AddressKey <= 1)
									&& (oPlanningApp.Parcel.ParcelKey <= 1)
									&& (oPlanningApp.Property.PropertyKey <= 1))
								{
									DisplayMessage("CopyPrimarySiteEmpty");
									return result;
								}
								else
									result += CopyPlanningAddressData(ref oNewPlanningApp, oPlanningApp, false);
							}
							else
							{
								if (pg.bCopySites)
									result += CopyPlanningAddressData(ref oNewPlanningApp, oPlanningApp, true);
                            
								if (CurrentUser.HasPurchasedServerLicense("CDR Billing") && 
									oNewPlanningApp.ApplicationType.AccountTypeConfiguration ==
										CDRAccountTypeConfiguration.Optional)
								{
									DisplayMessage("NonePrimarySiteRequired");
									return result;
								}
							}
						}

						if (pg.bPlanningConditions)
						{
							result += oNewPlanningApp.GroupAppPlanningConditions(oPlanningApp);
						}

						if (result.IsSuccess)
						{
							// The type is set again on every pass because the same object is
							// reused and cleared after each save.
							oNewPlanningApp.ApplicationType.ApplicationType = sAppType;
							result += oNewPlanningApp.ApplicationType.Load();
						}
                    
						// The page's details flag is passed through to the start detail copy.
						if (result.IsSuccess)
							result = CopyStartDetails<IApplicationDetailTypeCollection>(
							oNewPlanningApp.ApplicationDetails,
							oPlanningApp.ApplicationDetails, pg.bDetails);

						oNewPlanningApp.Application.Account = 1;

						if(result.IsSuccess)
						{
							if (pg.bAttachments)
							{
								result += oNewPlanningApp.Application.GroupAddAttachments(oPlanningApp.Application);
							}

							if (pg.bBonds)
							{
								result += oNewPlanningApp.Application.GroupAddBonds(oPlanningApp.Application);
							}

							if (pg.bPlanCopies)
							{
								result += oNewPlanningApp.GroupAddPlanCopies(oPlanningApp);
							}
						}

						result += oNewPlanningApp.AddApplication();

						// Full details need the saved copy, so they follow AddApplication, and
						// they are copied only when the copy has exactly the source's type key.
						if (result.IsSuccess && (pg.bDetails) && 
							oNewPlanningApp.ApplicationType.ApplicationTypeKey == 
							oPlanningApp.ApplicationType.ApplicationTypeKey)
							result = CopyDetails(oNewPlanningApp.ApplicationDetails, oPlanningApp.ApplicationDetails);

						if (result.IsSuccess)
						{
							// The copy becomes a child of the source, with the capacity typed in
							// ebCapacity.
							if (pg.bLinkToSource)
							{
								result = CopyPlanningLink(ref oNewPlanningApp, oPlanningApp);
							}

							if (pg.bParentChild && result.IsSuccess)
							{
								// Reproduces the source's own parent and child links on the copy,
								// from the keys collected before the loop.
								result = oNewPlanningApp.GroupAddParentChildLinks(alParentPlanningAppKeys, alPlanningAppKeys);
							}
							if (result.IsSuccess)
							{
								Welririx.CDR.IApplicationRelatedLinkCollection oAppRelatedLinks =
									(Welririx.CDR.IApplicationRelatedLinkCollection)NewComponent("Welririx.CDR.ApplicationRelatedLinkCollection");

								if (oAppRelatedLinks != null)
								{
									Welririx.Core.Data.DBOperativeCollection collection = new DBOperativeCollection();
									Welririx.Core.Data.DBOperativeCollection collection2 = new DBOperativeCollection();

									collection.Add(new IDOperativeByCommonID("CDR", "ApplicationRelatedLink.Application1", ComparisonOperator.Equal, oPlanningApp.Application.ApplicationKey));
									collection2.Add(new IDOperativeByCommonID("CDR", "ApplicationRelatedLink.Application2", ComparisonOperator.Equal, oPlanningApp.Application.ApplicationKey));
									collection.Add(new IDOpNestCollection(collection2, Welririx.Core.Data.Concatinator.OR, Welririx.Core.Data.Concatinator.OR));

									result = oAppRelatedLinks.Load(collection);

									if (result.IsSuccess & !result.IsNoDataFound)
									{
										Welririx.CDR.IApplicationRelatedLink oNewAppRelatedLink;

										foreach (Welririx.CDR.IApplicationRelatedLink oAppRelatedLink in oAppRelatedLinks)
										{
											oNewAppRelatedLink = (Welririx.CDR.IApplicationRelatedLink)NewComponent("Welririx.CDR.ApplicationRelatedLink");

											if (oNewAppRelatedLink != null)
											{
												oNewAppRelatedLink.Application1.ApplicationKey = oNewPlanningApp.Application.ApplicationKey; ;

												if (oAppRelatedLink.Application1.ApplicationKey == oPlanningApp.Application.ApplicationKey)
													oNewAppRelatedLink.Application2.ApplicationKey = oAppRelatedLink.Application2.ApplicationKey;
												else
													oNewAppRelatedLink.Application2.ApplicationKey = oAppRelatedLink.Application1.ApplicationKey;

												// Planning partners are not linkable here, while
												// building and project partners are.
												switch (oNewAppRelatedLink.Application2.CDRProductFamily)
												{
												case CDRProductFamily.Building:
													if (pg.bBuilding)
														result += oNewAppRelatedLink.AddLink();
													break;
												case CDRProductFamily.Case:
													if (pg.bCase)
														result += oNewAppRelatedLink.AddLink();
													break;
												case CDRProductFamily.Project:
													if (pg.bProject)
														result += oNewAppRelatedLink.AddLink();
													break;
												case CDRProductFamily.Use:
													if (pg.bUse)
														result += oNewAppRelatedLink.AddLink();
													break;
												case CDRProductFamily.Licensing:
													if (pg.bLicense)
														result += oNewAppRelatedLink.AddLink();
													break;
												case CDRProductFamily.TradeLicense:
													if (pg.bTradeLicense)
														result += oNewAppRelatedLink.AddLink();
													break;
												}
											}
										}
									}
								}
							}
						}
						if (pg.bCreateAsGroup && result.IsSuccess)
							result = CreateGroupPlanning(oNewPlanningApp, sGroupName);

						if (result.IsSuccess)
							result = oNewPlanningApp.ProcessNextState();

						if (result.IsSuccess)
						{
							// The key is recorded before the clears reset the reused object for
							// the next pass.
							badgeList.Add(oNewPlanningApp.PlanningApplicationKey);
							result = oNewPlanningApp.Clear();
							if (result.IsSuccess)
								result += oNewPlanningApp.ClearAgencyChildren();
						}
					}
				}
				if (result.IsSuccess)
				{
					OpenMessageBox("Successfully created " + iCopy + " " + sAppType + " application(s).");
					result += CloseView(badgeList.ToArray());
				}
			}
            return result;
        }
        /// <summary>
        /// Method to copy the planning application data
        /// </summary>
        /// <param name="NewApp"></param>
        /// <param name="SourceApp"></param>
        /// <param name="sAppType"></param>
        /// <returns></returns>
        private Result CopyPlanningApplicationData(ref IPlanningApplication NewApp,
                                              IPlanningApplication SourceApp, string sAppType)
        {
            // Planning counterpart of the data copy. It resets ApplicationDateTime and
            // COOIssuedDateTime, checks codes against the copy's current type, and assigns
            // sAppType last.
            Result result = Result.Success;

            NewApp.NumberOfPages = SourceApp.NumberOfPages;
            NewApp.NumberOfPlans = SourceApp.NumberOfPlans;
            NewApp.BuildingArea = SourceApp.BuildingArea;
            NewApp.Priority.Code = SourceApp.Priority.Code;
            if ((SourceApp.WorkType.Code.Trim() != "") &&
                Welririx.CDR.CDRUtils.ValidateFilterCode(CDRProductFamily.Planning, CDRFilterCodeGroupType.AppTypeWorkType,
                NewApp.ApplicationType.ApplicationType, SourceApp.WorkType.Code, CurrentUser))
                NewApp.WorkType.Code = SourceApp.WorkType.Code;
            if (SourceApp.OccupancyType.Code.Trim() != "")
            {
                if (NewApp.WorkType.Code.Trim() != "")
                {
                    if (NewApp.ApplicationType.ApplicationType.Trim() != "")
                    {
                        if (Welririx.CDR.CDRUtils.ValidateAppTypeWorkTypeOccTypeFilterCode(CDRProductFamily.Planning,
                            NewApp.ApplicationType.ApplicationType, NewApp.WorkType.Code,
                            SourceApp.OccupancyType.Code, CurrentUser))
                            NewApp.OccupancyType.Code = SourceApp.OccupancyType.Code;
                    }
                    else if (Welririx.CDR.CDRUtils.ValidateFilterCode(CDRProductFamily.Planning, CDRFilterCodeGroupType.WorkTypeOccupancyType,
                        NewApp.WorkType.Code, SourceApp.OccupancyType.Code, CurrentUser))
                        NewApp.OccupancyType.Code = SourceApp.OccupancyType.Code;
                }
                else if (Welririx.CDR.CDRUtils.ValidateFilterCode(CDRProductFamily.Planning, CDRFilterCodeGroupType.AppTypeOccupancyType,
                     NewApp.ApplicationType.ApplicationType, SourceApp.OccupancyType.Code, CurrentUser))
                    NewApp.OccupancyType.Code = SourceApp.OccupancyType.Code;
            }
            NewApp.Comments = SourceApp.Comments;
            NewApp.ApplicationDateTime = DateTime.MinValue;
            NewApp.COOIssuedDateTime = DateTime.MinValue;
            NewApp.ApplicationType.ApplicationType = sAppType;
            result = NewApp.ApplicationType.Load();

            return result;
        }
        /// <summary>
        /// Method to copy the address data from the original to the new one
        /// </summary>
        /// <param name="NewApp"></param>
        /// <param name="SourceApp"></param>
        /// <param name="bAssociatedPropertiesOnly"></param>
        /// <returns></returns>
        private Result CopyPlanningAddressData(ref IPlanningApplication NewApp,
            IPlanningApplication SourceApp, bool bAssociatedPropertiesOnly)
        {
            // Copies the source's location and lets CopySites carry its sites, with the page flag
            // and bAssociatedPropertiesOnly passed through.
            Result result = Result.Success;

            PageValues pg = this.GroupAddSettings;
            NewApp.Location = SourceApp.Location;
            result = SourceApp.CopySites(NewApp, CDRProductFamily.Planning, 
                pg.bCopySites, bAssociatedPropertiesOnly);
            return result;
        }
        private Result CopyPlanningAddressData(ref IPlanningApplication NewApp,
        IAssociatedProperty siteProp, IPlanningApplication oSourceApp)
        {
            // Planning per-site copy. The source's site fields are blanked before CopySites, and
            // asset sites need HasAsset.
            Result result = Result.Success;

            PageValues pg = this.GroupAddSettings;

            oSourceApp.Address.AddressKey = 1;
            oSourceApp.Property.PropertyKey = 1;
            oSourceApp.Parcel.ParcelKey = 1;
            oSourceApp.Asset.AssetKey = 1;
            oSourceApp.BuildingFloor.Clear();
            oSourceApp.BuildingRoom.Clear();
            oSourceApp.LinearFromFeet = 0L;
            oSourceApp.LinearFromMeters = 0L;
            oSourceApp.LinearToFeet = 0L;
            oSourceApp.LinearToMeters = 0L;
            switch (siteProp.Type)
            {
            case ApplicationSiteOption.Address:
                NewApp.Address.AddressKey = siteProp.Address.AddressKey;
                break;
            case ApplicationSiteOption.Property:
                NewApp.Property.PropertyKey = siteProp.Property.PropertyKey;
                break;
            case ApplicationSiteOption.Parcel:
                NewApp.Parcel.ParcelKey = siteProp.Parcel.ParcelKey;
                break;
            case ApplicationSiteOption.Asset:
                if (HasAsset)
                {
                    NewApp.Asset.AssetKey = siteProp.Asset.AssetKey;
                    NewApp.BuildingFloor.FloorDetailKey = siteProp.BuildingFloor.FloorDetailKey;
                    NewApp.BuildingRoom.RoomDetailKey = siteProp.BuildingRoom.RoomDetailKey;
                    NewApp.LinearFromFeet = siteProp.LinearFromFeet;
                    NewApp.LinearFromMeters = siteProp.LinearFromMeters;
                    NewApp.LinearToFeet = siteProp.LinearToFeet;
                    NewApp.LinearToMeters = siteProp.LinearToMeters;
                }
                break;
            }
            NewApp.Location = oSourceApp.Location;
            result = oSourceApp.CopySites(NewApp, CDRProductFamily.Planning, pg.bCopySites);

            return result;
        }
        /// <summary>
        /// Method to copy the applicant data
        /// </summary>
        /// <param name="NewApp"></param>
        /// <param name="SourceApp"></param>
        /// <returns></returns>
        private Result CopyPlanningApplicants(ref IPlanningApplication NewApp,
                                              IPlanningApplication SourceApp)
        {
            // Copies each source applicant with CopyFrom and skips any whose contact key and
            // capacity match one already on the new application. For example, the same contact
            // listed twice in one capacity is added once.
            Result result = Result.Success;

            if (result.IsSuccess)
            {
                foreach (IApplicant applicant in SourceApp.Applicants)
                {
                    IApplicant copyPerson = (IApplicant)NewComponent("Welririx.CDR.Planning.Applicant", Context.CurrentUser);

                    if (copyPerson != null)
                    {
                        copyPerson.CopyFrom(applicant, false);

                        bool ApplicantFound = false;
                        foreach (IApplicant createPerson in NewApp.Applicants)
                        {
                            if (createPerson.Contact.ContactKey == copyPerson.Contact.ContactKey &&
                                createPerson.Capacity == copyPerson.Capacity)
                            {
                                ApplicantFound = true;
                                break;
                            }
                        }

                        if (!ApplicantFound)
                            NewApp.Applicants.Add(copyPerson);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Method to copy the planning parent child link between the two applications
        /// </summary>
        /// <param name="NewApp"></param>
        /// <param name="SourceApp"></param>
        /// <returns></returns>
        private Result CopyPlanningLink(ref IPlanningApplication NewApp,
                                              IPlanningApplication SourceApp)
        {
            // Creates a parent-child record with the source as parent and the copy as child. The
            // capacity code comes from ebCapacity, which OnSelectCheckBox enables only while
            // linking is checked.
            Result result = Result.Success;

            IParentChildRelationship oLink = (IParentChildRelationship)NewComponent("Welririx.CDR.Planning.ParentChildRelationship");
            if (oLink != null)
            {
                oLink.ParentApplication.PlanningApplicationKey = SourceApp.PlanningApplicationKey;
                oLink.ChildApplication.PlanningApplicationKey = NewApp.PlanningApplicationKey;
                oLink.Capacity.Code = (string)GetControlValue("ebCapacity");

                oLink.Capacity.Load();
                result = oLink.AddParentChildRelationship();
            }
            return result;
        }
        /// <summary>
        /// Method to add the group name and group link to the new app creaated
        /// </summary>
        /// <param name="NewApp"></param>
        /// <param name="sGroupName"></param>
        /// <returns></returns>
        private Result CreateGroupPlanning(IPlanningApplication NewApp, string sGroupName)
        {
            // Links the saved planning copy to the named group unless that link already exists.
            Result result = Result.Success;
            int iAppGroupKey = 1;
            if (ValidateGroupName(sGroupName, out iAppGroupKey))
            {
                Welririx.CDR.IApplicationGroupLink oAppGroupLink =
                    (Welririx.CDR.IApplicationGroupLink)NewComponent("Welririx.CDR.ApplicationGroupLink", Context.CurrentUser);
                IPlanningApplication oPlanningApp =
                    (IPlanningApplication)NewComponent("Welririx.CDR.Planning.PlanningApplication");
                if (oAppGroupLink != null & oPlanningApp != null)
                {
                    oAppGroupLink.Application.ApplicationKey = NewApp.Application.ApplicationKey;
                    oAppGroupLink.ApplicationGroup.ApplicationGroupKey = iAppGroupKey;
                    if (oAppGroupLink.CheckForDuplicate() == false)
                    {
                        result = oAppGroupLink.AddApplicationGroupLink();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Method to check if the application type on the combo box nd text box matches
        /// </summary>
        /// <param name="sAppType"></param>
        /// <returns></returns>
        private bool DoesPlanningApplicationTypeExist(string sAppType)
        {
            // True only when the planning type loads by name with data.
            bool retVal = false;
            Result result = Result.Success;
            IApplicationType oPlanAppType =
                (IApplicationType)NewComponent("Welririx.CDR.Planning.ApplicationType", CurrentUser);
            if (oPlanAppType != null)
            {
                oPlanAppType.ApplicationType = sAppType;
                result = oPlanAppType.Load();
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    retVal = true;
                }
                else
                {
                    retVal = false;
                }
            }
            return retVal;
        }
        #region Helper Methods to Create Links between diffrent modules
        /// <summary>
        /// Method to create a link between the building and planning applications
        /// </summary>
        /// <param name="iBuildingKey"></param>
        /// <param name="iPlanningKey"></param>
        /// <returns></returns>
        private Result CreateBuildingPlanningLink(int iBuildingKey, int iPlanningKey)
        {
            // Adds a building–planning record unless an existing one loads by ID, then runs
            // ProcessNextState on the source. Unlike the project version, that step also runs when
            // the record already existed.
            Result result = Result.Success;
            Welririx.CDR.Building.IBuildingPlanningApplication oBldgPlanApp =
                (Welririx.CDR.Building.IBuildingPlanningApplication)NewComponent("Welririx.CDR.Building.BuildingPlanningApplication");
            Welririx.CDR.Building.IBuildingApplication oBldgApp =
                (Welririx.CDR.Building.IBuildingApplication)NewComponent("Welririx.CDR.Building.BuildingApplication");
            IPlanningApplication oPlanningApp =
                (IPlanningApplication)NewComponent("Welririx.CDR.Planning.PlanningApplication");

            if (oPlanningApp != null)
            {
                oPlanningApp.PlanningApplicationKey = iPlanningKey;
                result = oPlanningApp.LoadByKey();
                if (result.IsSuccess)
                {
                    oBldgPlanApp.PlanningApplication.PlanningApplicationKey = oPlanningApp.PlanningApplicationKey;
                }
            }

            if (oBldgPlanApp != null & oBldgApp != null)
            {
                oBldgPlanApp.BuildingApplication.BuildingApplicationKey = iBuildingKey;
                Welririx.CDR.Building.IBuildingPlanningApplication oExistingTestApp =
                    (Welririx.CDR.Building.IBuildingPlanningApplication)NewComponent("Welririx.CDR.Building.BuildingPlanningApplication");

                if (oExistingTestApp != null)
                {
                    oExistingTestApp.CopyFrom(oBldgPlanApp);
                    result = oExistingTestApp.LoadByID();
                    if (result.IsNoDataFound)
                    {
                        result = oBldgPlanApp.AddBuildingPlanningApplication();
                    }
                    if (result.IsSuccess)
                    {
                        result = oPlanningApp.ProcessNextState();
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Method to add the group name to the new app created
        /// </summary>
        /// <param name="NewApp"></param>
        /// <param name="sGroupName"></param>
        /// <returns></returns>
        private Result CreateGroup(IPlanningApplication NewApp, string sGroupName)
        {
            // Used for the source before the loops start. It looks the group up again and adds the
            // link only when it is not already present.
            Result result = Result.Success;
            int iAppGroupKey = 1;
            if (ValidateGroupName(sGroupName, out iAppGroupKey))
            {
                Welririx.CDR.IApplicationGroupLink oAppGroupLink =
                    (Welririx.CDR.IApplicationGroupLink)NewComponent("Welririx.CDR.ApplicationGroupLink", Context.CurrentUser);
                if (oAppGroupLink != null)
                {
                    oAppGroupLink.Application.ApplicationKey = NewApp.Application.ApplicationKey;
                    oAppGroupLink.ApplicationGroup.ApplicationGroupKey = iAppGroupKey;
                    if (oAppGroupLink.CheckForDuplicate() == false)
                    {
                        result += oAppGroupLink.AddApplicationGroupLink();
                    }
                }
            }
            return result;
        }

        private Result CreateGroup(int iApplicationKey, string sGroupName)
        {
            // Same lookup and duplicate check, keyed by a raw application key.
            Result result = Result.Success;
            int iAppGroupKey = 1;
            if (ValidateGroupName(sGroupName, out iAppGroupKey))
            {
                Welririx.CDR.IApplicationGroupLink oAppGroupLink =
                    (Welririx.CDR.IApplicationGroupLink)NewComponent("Welririx.CDR.ApplicationGroupLink", Context.CurrentUser);
                Welririx.CDR.Building.IBuildingApplication oBldgApp =
                        (Welririx.CDR.Building.IBuildingApplication)NewComponent("Welririx.CDR.Building.BuildingApplication");
                if (oAppGroupLink != null)
                {
                    oAppGroupLink.Application.ApplicationKey = iApplicationKey;
                    oAppGroupLink.ApplicationGroup.ApplicationGroupKey = iAppGroupKey;
                    if (oAppGroupLink.CheckForDuplicate() == false)
                    {
                        result = oAppGroupLink.AddApplicationGroupLink();
                    }
                }
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Method to validate the group name/ check if its existing in the database
        /// </summary>
        /// <param name="sGroupName"></param>
        /// <param name="iAppGroupKey"></param>
        /// <returns></returns>
        private bool ValidateGroupName(string sGroupName, out int iAppGroupKey)
        {
            // Looks the group up by name within the dropdown's family. If found, it returns true
            // with the group's key; if not found, false with key 0. A family outside the three
            // leaves the group's family at its default.
            Result result = Result.Success;
            String value = (String)GetControlValue("ddbApplicantType");
            bool retVal = false;
            Welririx.CDR.IApplicationGroup oAppGroup =
                (Welririx.CDR.IApplicationGroup)NewComponent("Welririx.CDR.ApplicationGroup", Context.CurrentUser);
            iAppGroupKey = 0;
            if (oAppGroup != null)
            {
                oAppGroup.ApplicationGroupName = sGroupName;
                switch (value)
                {
                case "Building":
                    oAppGroup.CDRProductFamily = CDRProductFamily.Building;
                    break;
                case "Planning":
                    oAppGroup.CDRProductFamily = CDRProductFamily.Planning;
                    break;
                case "Project":
                    oAppGroup.CDRProductFamily = CDRProductFamily.Project;
                    break;
                }
                result = oAppGroup.Load();
                if (result.IsNoDataFound)
                {
                    retVal = false;
                }
                else
                {
                    iAppGroupKey = oAppGroup.ApplicationGroupKey;
                    retVal = true;
                }
            }
            return retVal;
        }
        #endregion
		#region Group Add From the MapDrawer
        public Result OnGroupSelectFromMapDrawer(ComponentList complist)
        {
            // Turns each component picked on the map into an associated property by its runtime
            // type: address, parcel, property information or asset. It switches the page to
            // EnterPrimarySites if needed and adds the property through OnSitePopupClosed, which
            // assigns its key and handles duplicates.
            Result result = Result.Success;
            IDictionaryEnumerator listEnum = (IDictionaryEnumerator)complist.GetEnumerator();
            if (listEnum != null)
            {
                while (listEnum.MoveNext())
                {
                    object[] obj = new object[1];
                    IComponent oComp = listEnum.Value as IComponent;
                    IAssociatedProperty prop = NewComponent<IAssociatedProperty>();
                    if (oComp != null)
                    {
                        if (oComp is Welririx.Property.IAddress)
                        {
                            prop.Address.AddressKey = ((Welririx.Property.IAddress)oComp).AddressKey;
                            prop.Type = Welririx.CDR.ApplicationSiteOption.Address;
                        }
                        else if (oComp is Welririx.Property.IParcel)
                        {
                            prop.Parcel.ParcelKey = ((Welririx.Property.IParcel)oComp).ParcelKey;
                            prop.Type = Welririx.CDR.ApplicationSiteOption.Parcel;
                        }
                        else if (oComp is Welririx.Property.IPropertyInformation)
                        {
                            prop.Property.PropertyKey = ((Welririx.Property.IPropertyInformation)oComp).PropertyKey;
                            prop.Type = Welririx.CDR.ApplicationSiteOption.Property;
                        }
                        else if (oComp is Welririx.AssetManagement.IBaseAsset)
                        {
                            prop.Asset.AssetKey = ((Welririx.AssetManagement.IBaseAsset)oComp).AssetKey;
                            prop.Type = Welririx.CDR.ApplicationSiteOption.Asset;
                        }
                        obj[0] = prop;
                        if (complist.Count > 0)
                        {
                            // Switching the option first makes the editable grid visible before
                            // the site is added, so the grid refresh has something to refresh.
                            string SiteOption = GetControlValContaining<String>(GetDecoratedName("ddbSite"));
                            if (SiteOption != "EnterPrimarySites")
                            {
                                result += SetControlValue(GetDecoratedName("ddbSite"), "EnterPrimarySites");
                                result += OnSelectSiteRule();
                            }
                        }
                        OnSitePopupClosed(obj);
                    }
                    else
                    {
                        OpenMessageBox("Unable to get Component from the CompList.");
                    }
                }
            }
            return result;
        }
        public Result OnGroupRemoveFromMapDrawer(ComponentList complist)
        {
            // Removes from NewSiteProperties each site that matches a component passed from the
            // map, compared by type and key.
            Result result = Result.Success;
            IAssociatedPropertyCollection compProp = (IAssociatedPropertyCollection)CompList.GetByID("NewSiteProperties");
            IDictionaryEnumerator listEnum = (IDictionaryEnumerator)complist.GetEnumerator();
            IAssociatedPropertyCollection tempProp = (IAssociatedPropertyCollection)NewComponent("Welririx.CDR.Planning.AssociatedPropertyCollection");
            if (listEnum != null)
            {
                while (listEnum.MoveNext())
                {
                    IComponent oComp = listEnum.Value as IComponent;
                    if (oComp != null)
                    {
                        foreach (IAssociatedProperty associatedProp in compProp)
                        {
                            switch (associatedProp.Type)
                            {
                            case Welririx.CDR.ApplicationSiteOption.Address:
                                if (oComp is Welririx.Property.IAddress)
                                {
                                    if (associatedProp.Address.AddressKey == ((Welririx.Property.IAddress)oComp).AddressKey)
                                    {
                                        tempProp.Add(associatedProp);
                                    }
                                }
                                break;
                            case Welririx.CDR.ApplicationSiteOption.Parcel:
                                if (oComp is Welririx.Property.IParcel)
                                {
                                    if (associatedProp.Parcel.ParcelKey == ((Welririx.Property.IParcel)oComp).ParcelKey)
                                    {
                                        tempProp.Add(associatedProp);
                                    }
                                }
                                break;
                            case Welririx.CDR.ApplicationSiteOption.Property:
                                if (oComp is Welririx.Property.IPropertyInformation)
                                {
                                    if (associatedProp.Property.PropertyKey == ((Welririx.Property.IPropertyInformation)oComp).PropertyKey)
                                    {
                                        tempProp.Add(associatedProp);
                                    }
                                }
                                break;
                            case Welririx.CDR.ApplicationSiteOption.Asset:
                                if (oComp is Welririx.AssetManagement.IBaseAsset)
                                {
                                    if (associatedProp.Asset.AssetKey == ((Welririx.AssetManagement.IBaseAsset)oComp).AssetKey)
                                    {
                                        tempProp.Add(associatedProp);
                                    }
                                }
                                break;
                            }
                        }
                    }
                    else
                    {
                        OpenMessageBox("Unable to get PlanningApplication from the CompList.");
                    }

                    // Matches are collected in tempProp and removed after the scan, so compProp is
                    // not changed while it is being enumerated.
                    foreach (IAssociatedProperty prop in tempProp)
                    {
                        compProp.Remove(prop);
                    }

                    result = RefreshAddressPropGrid();
                }
            }
            return result;
        }
		#endregion
		#region Save and Continue

		/// <summary>
		/// Get the list of contactid for an address oject
		///		will use primary owner if no attached contacts
		/// </summary>
		/// <param name="iAddressKey"></param>
		/// <param name="alContacts"></param>
		/// <param name="nPrimaryOwner"></param>
		/// <returns></returns>
		private Result GetAddressContactList(int iAddressKey, out ArrayList alContacts, out int nPrimaryOwner)
		{ 
			// Collects the current owner contacts of an address. If the address has none, each
			// linked parcel with key above 1 is asked instead, and the smallest parcel primary
			// owner key above 1 is returned. For example, 58 and 23 give 23 after sorting. When
			// the address itself has owners, nPrimaryOwner stays 0.
			Result result = Result.Success;

			alContacts = new ArrayList();

			ArrayList alPrimaryOwners = new ArrayList();

			IAddressContactLinkCollection oAddressContactLinks;
			oAddressContactLinks = (IAddressContactLinkCollection)ServerApplication.NewComponent("Welririx.Property.AddressContactLinkCollection", null, CurrentUser.UserInfo);
			nPrimaryOwner = 0;

			if (oAddressContactLinks != null)
				oAddressContactLinks.GetCurrentOwners(alContacts, iAddressKey);

			//if no address contacts, try the parcels
			if (alContacts.Count == 0)
			{
				Welririx.Property.IAddress oAddress = (Welririx.Property.IAddress)ServerApplication.NewComponent("Welririx.Property.Address", null, CurrentUser.UserInfo);
				oAddress.AddressKey = iAddressKey;

				oAddress.LoadByKey();

				IParcelContactLinkCollection oParcelContactLinks;

				foreach (IAddressParcelLink oAddressParcelLink in oAddress.AddressParcelLinks)
				{
					if (oAddressParcelLink.Parcel.ParcelKey > 1)
					{
						oParcelContactLinks = (IParcelContactLinkCollection)ServerApplication.NewComponent("Welririx.Property.ParcelContactLinkCollection", null, CurrentUser.UserInfo);
						if (oParcelContactLinks != null)
						{
							nPrimaryOwner = 0;
							oParcelContactLinks.GetCurrentOwners(alContacts, oAddressParcelLink.Parcel.ParcelKey, ref nPrimaryOwner);
							if (nPrimaryOwner > 1)
							{
								alPrimaryOwners.Add(nPrimaryOwner);
							}
						}
					}
				}
			}

			// Reset so the value left by the last parcel call does not leak out; only the sorted
			// list decides the primary owner.
			nPrimaryOwner = 0;
			if (alPrimaryOwners.Count > 0)
			{
				alPrimaryOwners.Sort();
				nPrimaryOwner = (int)alPrimaryOwners[0];
			}

			return result;
		}

		private Result GetParcelContactList(int iParcelKey, out ArrayList alContacts, out int nPrimaryOwner)
		{ 
			// Owners of a parcel, together with its primary owner. If the parcel has none, owners
			// of its linked addresses with key above 1 are added, and the primary owner stays
			// whatever the parcel call set.
			Result result = Result.Success;

			alContacts = new ArrayList();

			nPrimaryOwner = 0;
			IParcelContactLinkCollection oParcelContactLinks;
			oParcelContactLinks = (IParcelContactLinkCollection)ServerApplication.NewComponent("Welririx.Property.ParcelContactLinkCollection", null, CurrentUser.UserInfo);

			if (oParcelContactLinks != null)
				oParcelContactLinks.GetCurrentOwners(alContacts, iParcelKey, ref nPrimaryOwner);

			//if no parcel contacts, try the addresses
			if (alContacts.Count == 0)
			{
				Welririx.Property.IParcel oParcel;

				oParcel = (Welririx.Property.IParcel)ServerApplication.NewComponent("Welririx.Property.Parcel", null, CurrentUser.UserInfo);
				oParcel.ParcelKey = iParcelKey;

				oParcel.LoadByKey();

				IAddressContactLinkCollection oAddressContactLinks;

				foreach (IAddressParcelLink parcelAddressLink in oParcel.AddressParcelLinks)
				{
					if (parcelAddressLink.Address.AddressKey > 1)
					{
						oAddressContactLinks = (IAddressContactLinkCollection)ServerApplication.NewComponent("Welririx.Property.AddressContactLinkCollection", null, CurrentUser.UserInfo);
						if (oAddressContactLinks != null)
							oAddressContactLinks.GetCurrentOwners(alContacts, parcelAddressLink.Address.AddressKey);
					}
				}
			}

			return result;
		}

		private Result GetPropertyContactList(int iProperyKey, out ArrayList alContacts, out int nPrimaryOwner)
		{ 
			// Property owners only, with no fallback to parcels or addresses.
			Result result = Result.Success;

			alContacts = new ArrayList();

			nPrimaryOwner = 0;
			IPropertyInformationContactCollection oPropInfoContactLinks;
			oPropInfoContactLinks = (IPropertyInformationContactCollection)ServerApplication.NewComponent("Welririx.Property.PropertyInformationContactCollection", null, CurrentUser.UserInfo);

			if (oPropInfoContactLinks != null)
				oPropInfoContactLinks.GetCurrentOwners(alContacts, iProperyKey, ref nPrimaryOwner);

			return result;
		}
		private Result GetContactList(Welririx.CDR.Building.IBuildingApplication oNewBldgApp, out ArrayList alContacts, out int nPrimaryOwner)
		{
			// Chooses the application's first site kind with a key above 1, in the order address,
			// parcel, property. With none, alContacts stays null and nPrimaryOwner stays 0.
			Result result = Result.Success;

			alContacts = null;
			nPrimaryOwner = 0;

			if (oNewBldgApp.Address.AddressKey > 1)
			{
				result += GetAddressContactList(oNewBldgApp.Address.AddressKey, out  alContacts, out nPrimaryOwner);
			}
			else if (oNewBldgApp.Parcel.ParcelKey > 1)
			{
				result += GetParcelContactList(oNewBldgApp.Parcel.ParcelKey, out  alContacts, out nPrimaryOwner);
			}
			else if (oNewBldgApp.Property.PropertyKey > 1)
			{
				result += GetPropertyContactList(oNewBldgApp.Property.PropertyKey, out  alContacts, out nPrimaryOwner);
			}
			return result;
		}
		private Result GetContactList(Welririx.CDR.Project.IProjectApplication oNewProjApp, out ArrayList alContacts, out int nPrimaryOwner)
		{
			// Project counterpart, with the same order of site kinds.
			Result result = Result.Success;

			alContacts = null;
			nPrimaryOwner = 0;

			if (oNewProjApp.Address.AddressKey > 1)
			{
				result += GetAddressContactList(oNewProjApp.Address.AddressKey, out  alContacts, out nPrimaryOwner);
			}
			else if (oNewProjApp.Parcel.ParcelKey > 1)
			{
				result += GetParcelContactList(oNewProjApp.Parcel.ParcelKey, out  alContacts, out nPrimaryOwner);
			}
			else if (oNewProjApp.Property.PropertyKey > 1)
			{
				result += GetPropertyContactList(oNewProjApp.Property.PropertyKey, out  alContacts, out nPrimaryOwner);
			}
			return result;
		}
		private Result GetContactList(IPlanningApplication oNewPlanApp, out ArrayList alContacts, out int nPrimaryOwner)
		{
			// Planning counterpart, with the same order of site kinds.
			Result result = Result.Success;

			alContacts = null;
			nPrimaryOwner = 0;

			if (oNewPlanApp.Address.AddressKey > 1)
			{
				result += GetAddressContactList(oNewPlanApp.Address.AddressKey, out  alContacts, out nPrimaryOwner);
			}
			else if (oNewPlanApp.Parcel.ParcelKey > 1)
			{
				result += GetParcelContactList(oNewPlanApp.Parcel.ParcelKey, out  alContacts, out nPrimaryOwner);
			}
			else if (oNewPlanApp.Property.PropertyKey > 1)
			{
				result += GetPropertyContactList(oNewPlanApp.Property.PropertyKey, out  alContacts, out nPrimaryOwner);
			}
			return result;
		}

		#endregion
		#region CheckBox Methods
        /// <summary>
        /// Generic Method to set all check box
        /// 
        /// </summary>
        /// <param name="srcId"></param>
        /// <param name="bChecked"></param>
        private void SetCheckBoxValue(string srcId, bool bChecked)
        {
            // Maps a check box id to its PageValues flag. Unknown ids and a missing PageValues
            // change nothing. cbAssociated sets bCopySites and cbCreateLink sets bLinkToSource.
            PageValues pg = GroupAddSettings;
            if (pg != null)
            {
                switch (srcId)
                {
                case "cbCreateAsGroup":
                    pg.bCreateAsGroup = bChecked;
                    break;
                case "cbCreateLink":
                    pg.bLinkToSource = bChecked;
                    break;
                case "cbApData":
                    pg.bApplicationData = bChecked;
                    break;
                case "cbApplicants":
                    pg.bApplicants = bChecked;
                    break;
                case "cbAttachments":
                    pg.bAttachments = bChecked;
                    break;
                case "cbBonds":
                    pg.bBonds = bChecked;
                    break;
                case "cbDetails":
                    pg.bDetails = bChecked;
                    break;
                case "cbPlanCond":
                    pg.bPlanningConditions = bChecked;
                    break;
                case "cbParentChild":
                    pg.bParentChild = bChecked;
                    break;
                case "cbBuilding":
                    pg.bBuilding = bChecked;
                    break;
                case "cbProject":
                    pg.bProject = bChecked;
                    break;
                case "cbCase":
                    pg.bCase = bChecked;
                    break;
                case "cbPlanCopies":
                    pg.bPlanCopies = bChecked;
                    break;
                case "cbAssociated":
                    pg.bCopySites = bChecked;
                    break;
                case "cbLicense":
                    pg.bLicense = bChecked;
                    break;
                case "cbUse":
                    pg.bUse = bChecked;
                    break;
                case "cbTradeLicense":
                    pg.bTradeLicense = bChecked;
                    break;
                }
            }
        }
        /// <summary>
        /// Method to enable or disble the control based on the check box selection
        /// </summary>
        /// <returns>Result for the Method</returns>
        public Result OnSelectCheckBox()
        {
            // VContext.SourceID names the check box that raised the event. Ticking Create Link
            // also enables the capacity box that CopyPlanningLink reads.
            Result result = Result.Success;
            SetCheckBoxValue(VContext.SourceID, true);

            if (VContext.SourceID == "cbCreateLink")
            {
                result += Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetControlAttribute("ebCapacity", "enabled", true));
            }

            return result;
        }

        /// <summary>
        /// Method to enable or disble the control based on the check box selection
        /// </summary>
        /// <returns>Result for the Method</returns>
        public Result OnDeSelectCheckBox()
        {
            // Unticking Create Link disables and empties the capacity box, so a later tick starts
            // from an empty capacity.
            Result result = Result.Success;
            SetCheckBoxValue(VContext.SourceID, false);

            if (VContext.SourceID == "cbCreateLink")
            {
                result += Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetControlAttribute("ebCapacity", "enabled", false));
                this.SetControlValue("ebCapacity", "");
            }

            return result;
        }
        #endregion

        #region Create New Applicant, Page Load Methods
        /// <summary>
        /// Empty constructor; the content is populated in the initial load
        /// </summary>
        public PlanBulkAddApplet()
        {
        }
        #endregion

        #region Call Back methods
        /// <summary>
        /// Method to close the modal dialog on the Applicant page
        /// </summary>
        /// <returns></returns>
        public Result OnApplicantModalClose()
        {
            // Leaves the applicant page for the main page without setting
            // bIsDefaultApplicantSelected, so the next create prompts for an applicant again.
            this.CurrentPage = "PlanBulkAdd.aspx";
            this.SaveStateValue("CurrentSwap", "PlanContractor.ascx");

            return this.CloseView(false);
        }
        #endregion
        
        /// <summary>
        /// Method to check if to save anything before closing
        /// </summary>
        /// <returns></returns>
        protected override Result CheckContinue()
        {
            // Routes the base continue step to the applicant save.
            Result result = Result.Success;

            result = this.OnPlanApplicantEditSave();

            return result;
        }

        #region Applicant Pop up save and Continue
        /// <summary>
        /// Method to save the Applicant data to the copmlist
        /// </summary>
        /// <returns></returns>
        public Result OnPlanApplicantEditSave()
        {
            // Saves the applicant chosen on the modal page. A warning from the contact step counts
            // as not done. On success the flag is set and CloseModalView calls
            // OnCreateApplicationGroup again, which now skips the prompt.
            Result result = Result.Success;
            if (ValidatePageControls())
            {
                result = CallContactOnClose();

                if (result.IsSuccess && result.Severity != ResultSeverity.Warning)
                {
                    bIsDefaultApplicantSelected = true;
                    this.CurrentPage = "PlanBulkAdd.aspx";
                    result = CloseModalView("OnCreateApplicationGroup");
                }
            }

            return result;
        }

        /// <summary>
        /// method to call the child contact on close to set and validate the 
        /// email data
        /// </summary>
        /// <returns></returns>
        private Result CallContactOnClose()
        {
            // Checks the child applets, puts the applicant back under its CompList id, and has the
            // contact control load the applicant's contact by key. Nothing is reloaded when the
            // applicant or the contact control is missing.
            Result result = Result.Success;
            ICommonApplicant applicant = CompList.GetById<ICommonApplicant>(m_Applicant);

            result = ValidateChildApplets();

            if (applicant != null && result.IsSuccess)
            {
                VisualDelegate contactControlApplet = FindChild("Welririx.Resources.ContactControlApplet");

                if (contactControlApplet != null)
                {
                    CompList.RemoveByID(m_Applicant);
                    CompList.Add(applicant, m_Applicant);

                    result = CallChildApplet(contactControlApplet, "LoadContact", applicant.Contact.ContactKey);
                }
            }

            return result;
        }
        #endregion
    }
}
