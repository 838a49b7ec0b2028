/*
 * Runs a planning application search screen. It turns the posted control values into database
 * filter collections, runs them through the base search applet, and handles the actions on
 * selected grid rows, most of which open child applets or popups. All popups share one session
 * slot, keyed by the view instance, that holds the id of the control that opened the popup so the
 * close handler can write the chosen value back to it. Per-view state values hold the current page
 * marker, the key waiting to be deleted, a chosen group key and a cached asset flag, and
 * CleanUpStateSettings clears every one of them. Deleting takes two steps: OnDeleteApplication
 * stores the key and opens a confirm page, and DeletePlanApplication reads that key back once
 * OnDeleteConfirmOK closes the modal view.
 */
using System;
using System.Text;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.Property;
using Welririx.CDR;
using Welririx.Search;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Welririx.CDR.Planning
{
    /// <summary>
    /// Several actions come in two forms that end in one shared method. One form reads the selected
    /// rows of the control whose key ends in gdSearch. The other, named FromGIS, takes planning
    /// application components that are already loaded and turns them into the same list of boxed
    /// int keys.
    /// </summary>
    public class SearchPlanApplicationsApplet : SearchApplet
    {
        #region private
        /// <summary>
        /// Root path given to the asset control's GetSearchParams when the asset filter must apply
        /// to the application's own asset rather than to its associated properties.
        /// </summary>
        private const string m_PlanApp = "PlanningApplication";
        /// <summary>
        /// Suffix of the location-type dropdown's control key. PerformSearch compares its value
        /// with "Y" to decide whether the application's own location is searched as well as its
        /// associated properties. Clearing the form puts it back to "Y".
        /// </summary>
        private const string m_SEARCHFORCONTROLID = "ddbLocationType";
        /// <summary>
        /// Suffix of the applicant-type dropdown's control key. PerformSearch parses its value as a
        /// PlanningApplicantType, and clearing the form sets it to the integer text of
        /// PlanningApplicantType.NULL.
        /// </summary>
        private const string m_APPLICANTCONTROLID = "ddbApplicantType";
        /// <summary>
        /// Licence name passed to HasPurchasedServerLicense. It is half of the test that decides
        /// whether the asset control stays visible.
        /// </summary>
        private const string m_Asset = "Asset Management";

        /// <summary>
        /// Shown by every grid action that needs at least one selected row when there is none. The
        /// text is loaded from the local string resources.
        /// </summary>
        private void OpenSelectGridEntryMessageBox()
        {
            string sMsg = "";
            sMsg = LoadLocalString("GridEntryMustBeSelected");
            OpenMessageBox(sMsg);
        }

        /// <summary>
        /// Cached in the view state. The first read loads the planning template setup and stores
        /// its ShowAsset flag ANDed with the asset licence check. Later reads unbox the stored bool
        /// until CleanUpStateSettings clears it. The setter overwrites the cache, so a value set
        /// here wins over the template until cleanup.
        /// </summary>
        protected bool HasAsset 
        {
            get
            {
                // A null state value means the flag was never computed for this view or was
                // cleared by CleanUpStateSettings.
                if (GetStateValue("HasAsset") == null)
                {
                    ITemplateSetup oTemplateSetup = NewComponent<ITemplateSetup>();
                    oTemplateSetup.CDRProductFamily = CDRProductFamily.PLANNING;
                    oTemplateSetup.LoadByKey();
                    // Both conditions must hold. A template that shows assets still gives false
                    // when the current user lacks the server licence.
                    bool hasAsset = oTemplateSetup.ShowAsset && this.CurrentUser.HasPurchasedServerLicense(m_Asset);
                    // Stored so that later reads skip the template load.
                    this.SaveStateValue("HasAsset", hasAsset);
                    return hasAsset;
                }
                else 
                {
                    return (bool)GetStateValue("HasAsset");
                }
            }
            set 
            {
                this.SaveStateValue("HasAsset", value);
            }
        }

        #endregion

        #region Public

        #region Applet Initialization
        //The Constructor
        public SearchPlanApplicationsApplet() : base()
		{}
		#endregion 

        /// <summary>
        /// Runs the base cleanup first and then removes every value this applet keeps between
        /// requests. Without this, a later instance could find a stale pending delete key, page
        /// marker or popup target.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            this.ClearStateValue("CurrentPage");
            this.ClearStateValue("DeletedKey");
            this.ClearStateValue("ApGroupKey");
            this.ClearStateValue("HasAsset");
            // The session slot lives outside the applet state, so it has to be removed on its own.
            VContext.Session.Remove(this.SessionPopupSource);
        }

        /// <summary>
        /// Unique key for storing applet event source in VContext.Session
        /// </summary>
        protected string SessionPopupSource
        {
            // Adding the view instance id to the key gives two instances of this applet in one
            // session separate popup targets.
            get
            {
                return VContext.InstanceId + "_SOURCE";
            }
        }


        /// <summary>
        /// Sets the page marker before init. InitialLoad reads this marker, and OnDeleteApplication
        /// later overwrites it with the confirm page name.
        /// </summary>
        public override Result InitView()
        {
            SaveStateValue("CurrentPage", "SearchPlanApplications.ascx");
            return base.InitView(false, PagePath + "/SearchPlanApplications.ascx");
        }

        /// <summary>
        /// After a successful base load it does two extra steps. When the page marker names the
        /// delete confirm page, it loads the pending application and writes a question with its
        /// application number into the confirm label. When HasAsset is false, it hides the asset
        /// control. Any exception opens an error box, and the last result is returned.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result oResult = Result.Success;
            try
            {
                oResult = base.InitialLoad();
                if (oResult.IsSuccess)
                {
                    string sCurrentPage = (string)GetStateValue("CurrentPage");
                    // Only the confirm page that OnDeleteApplication stores turns on the label
                    // filling. The normal search page skips it.
                    if (sCurrentPage.CompareTo("PlanApplicationDeleteConfirm.aspx") == 0)
                    {//coming from popup
                        int nDeletedKey = (int)GetStateValue("DeletedKey");
                        TextButton oConfirmLabel = (TextButton)FindControl("tbPlanDeleteConfirm");
                        // Keys of 1 or less, and a page without the confirm label, leave the label
                        // as it is.
                        if (oConfirmLabel != null && nDeletedKey > 1)
                        {
                            IPlanningApplication oPlanAp = (IPlanningApplication)ServerApplication.NewComponent("Welririx.CDR.Planning.PlanningApplication", null, CurrentUser);
                            if (oPlanAp != null)
                            {
                                oPlanAp.PlanningApplicationKey = nDeletedKey;
                                // A failed load is passed back as the InitialLoad result and the
                                // label keeps its markup text.
                                oResult = oPlanAp.LoadByKey();
                                if (oResult.IsSuccess)
                                {
                                    string sText = "  Delete A/P # " + oPlanAp.ApplicationNumber + "?";
                                    oConfirmLabel.Text = sText;
                                    oConfirmLabel.Font.Underline = true;
                                }
                            }
                        }
                    }
                    // Reading HasAsset here may be the first read, which loads the template setup
                    // and caches the flag.
                    if (!HasAsset) 
                    {
                        // A page without an asset control is skipped.
                        AssetControl oAssetControl = (AssetControl)FindControl("assetControl");
                        if (oAssetControl != null) 
                        {
                            oAssetControl.Visible = false;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // The error is shown instead of thrown. The result returned is whatever was set
                // before the exception, which may still be Result.Success.
                OpenErrorBox(err);
            }

            return oResult;
        }
        #endregion

        #region Parcel Popup 
        /// <summary>
        /// This method allows users to open up PARCEL POPUP form found in parcel Applet.
        /// </summary>
        /// <returns></returns>
        public Result OnParcelPopup()
        {
            Result oResult = Result.Success;
            // Remembers which control raised the event so OnParcelPopupClosed can put the ParcelID
            // back into it. The close handler removes the slot.
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            // Opens the system search popup for the planning application component on the parcel
            // id field, with OnParcelPopupClosed as the callback.
            oResult = SystemPopupSearch("Welririx.CDR.Planning.PlanningApplication", "PlanningApplication.Parcel.ParcelID", new EventDelegate(OnParcelPopupClosed));
            return oResult;
        }

        /// <summary>
        /// This method receives notification from the Parcel Popup if a parcel has been successfully selected
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public Result OnParcelPopupClosed(params object[] info)
        {
            // The popup returns a GridState whose SelectedKey is a parcel key. The parcel is
            // loaded and its ParcelID text, not the key, is written into the remembered control.
            // Nothing changes if info holds no GridState, the session slot is empty, or no row is
            // selected.
            Result oResult = Result.Success;
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                if (VContext.Session[SessionPopupSource] != null)
                {
                    string sSourceId = VContext.Session[SessionPopupSource].ToString();
                    // The slot is removed before the parcel is loaded, so a failed load does not
                    // leave a target behind for the next popup.
                    VContext.Session.Remove(this.SessionPopupSource);
                    GridState oGrid = info[0] as GridState;
                    if (oGrid.SelectedKey != null)
                    {
                        IParcel comp = (IParcel)NewComponent("Welririx.Property.Parcel", CurrentUser);
                        if (comp != null)
                        {
                            // SelectedKey is unboxed as an int, so the popup grid must key its
                            // rows by int.
                            comp.ParcelKey = (int)oGrid.SelectedKey;
                            oResult = comp.LoadByKey();
                            // A load that succeeds but finds no data leaves the control untouched
                            // and returns that result.
                            if (oResult.IsSuccess && !oResult.IsNoDataFound)
                            {
                                oResult = SetControlValue(sSourceId, Converter.CastToString(comp.ParcelID));
                            }
                        }
                    }
                }
            }
            return oResult;
        }
        #endregion

        #region Property Popup
        public Result OnPropertyPopup()
        {
            // Follows the same pattern as the parcel popup but uses the property search child
            // applet. That applet gets one argument, true. PropertyIDPopupClosed turns the
            // selected property key into its PropertyID.
            Result oResult = Result.Success;
            Object[] arParams = new object[1] { true };
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            oResult = CallChildApplet("Welririx.CDR.PropertySearchPopupApplet", new EventDelegate(PropertyIDPopupClosed), arParams);
            return oResult;
        }

        /// <summary>
        /// Works like OnParcelPopupClosed, but for properties. It reads and removes the session
        /// slot, unboxes SelectedKey as a property key, and writes PropertyID into the remembered
        /// control only when the load finds data.
        /// </summary>
        public Result PropertyIDPopupClosed(params object[] info)
        {
            Result oResult = Result.Success;
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                if (VContext.Session[SessionPopupSource] != null)
                {
                    string sSourceId = VContext.Session[SessionPopupSource].ToString();
                    VContext.Session.Remove(SessionPopupSource);
                    GridState oGrid = info[0] as GridState;
                    if (oGrid.SelectedKey != null)
                    {
                        IPropertyInformation comp = (IPropertyInformation)NewComponent("Welririx.Property.PropertyInformation", CurrentUser);
                        if (comp != null)
                        {
                            comp.PropertyKey = (int)oGrid.SelectedKey;
                            oResult = comp.LoadByKey();
                            if (oResult.IsSuccess && !oResult.IsNoDataFound)
                            {
                                oResult = SetControlValue(sSourceId, Converter.CastToString(comp.PropertyID));
                            }
                        }
                    }
                }
            }
            return oResult;
        }
        #endregion

        #region Work Type Popup
        public Result OnWorkTypePopup()
        {
            // Opens the filter-code popup for work types. It passes the current text of the
            // application type box and the work type box, and the chosen code comes back through
            // OnFilterCodePopupClosed.
            Result oResult = Result.Success;
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            oResult = CallChildApplet("Welririx.CDR.Planning.PlanFilterCodePopupApplet",
                    new EventDelegate(this.OnFilterCodePopupClosed),
                    CDRFilterCodeGroupType.WORK_TYPE,
                    (string)GetControlValue(GetDecoratedName("ebApplType")),
                    (string)GetControlValue(GetDecoratedName("ebWorkType")));
            return oResult;
        }
        #endregion

        #region Occupancy Type Popup
        public Result OnOccupancyTypePopup()
        {
            // Same popup as OnWorkTypePopup but for occupancy types. Here the work type box value
            // goes where the application type went, and the occupancy box value follows it.
            Result oResult = Result.Success;
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            oResult = CallChildApplet("Welririx.CDR.Planning.PlanFilterCodePopupApplet",
                    new EventDelegate(this.OnFilterCodePopupClosed),
                    CDRFilterCodeGroupType.OCCUPANCY_TYPE,
                    (string)GetControlValue(GetDecoratedName("ebWorkType")),
                    (string)GetControlValue(GetDecoratedName("ebOccupancyType")));
            return oResult;
        }
        #endregion

        #region Filter Code Popup
        public Result OnFilterCodePopupClosed(params object[] info)
        {
            // Shared by both filter-code popups. Unlike the other close handlers it does not need
            // a GridState: info[0] is written as text into the remembered control, and then a
            // focus command moves the cursor to that control. The result of SetControlValue is
            // dropped, so only the focus command's result comes back.
            Result oResult = Result.Success;
            if (info != null && info.Length > 0)
            {
                string targetControl = (string)VContext.Session[SessionPopupSource];
                // The slot is removed at once so the second filter-code popup cannot reuse this
                // target.
                VContext.Session.Remove(this.SessionPopupSource);

                SetControlValue(targetControl, info[0].ToString());
                oResult = Page.AddCommand(new CmdSetFocus(targetControl));
            }
            return oResult;
        }
        #endregion

        #region Search
        public override Result PerformSearch()
        {
            // Builds a main filter set over applicants and associated properties. When the
            // location type is "Y" and any address, parcel, property or asset filter was entered,
            // it also builds a direct filter set over the application's own location and runs both
            // as a distinct union. Status codes the user may not view are left out of both
            // queries. Exceptions open an error box.
            Result oResult = Result.Success;
            string sKey = null;
            string sValue = null;
            // The joins to applicants and associated properties can return an application once for
            // each matching child row. Distinct select reduces these to one row per application.
            UseDistinctSelect = true;
            bool bAddressSearched = false;
            // Join collections hold filters on associated properties. The collections without
            // "Join" hold the same filters on the application's own parcel, property, address and
            // asset, which are used only in the union branch. oLocTypeDbOp holds the
            // linked-location flag filter.
            DBOperativeCollection oParcelJoinDbOp = new DBOperativeCollection();
            DBOperativeCollection oParcelDbOp = new DBOperativeCollection();
            DBOperativeCollection oAddrJoinDbOp = new DBOperativeCollection();
            DBOperativeCollection oAddrDbOp = new DBOperativeCollection();
            DBOperativeCollection oAssetDbOp = new DBOperativeCollection();
            DBOperativeCollection oAppAssetDbOp = new DBOperativeCollection();
            DBOperativeCollection oLocTypeDbOp = new DBOperativeCollection();
            try
            {
                SqlBuilder oSql = new SqlBuilder(Context.CurrentUser.UsersDefaultProvider);
                DBOperativeCollection oSearchDbOp = new DBOperativeCollection();
                DBOperativeCollection oDirectDbOp = new DBOperativeCollection();
                // Each posted key is matched by its suffix, so decorated names from any container
                // match. The order of the branches below does not matter because each key ends
                // with at most one of the suffixes.
                IDictionaryEnumerator oControls = VContext.ControlValues.GetEnumerator();
                if (oControls != null)
                {
                    while (oControls.MoveNext())
                    {
                        sKey = oControls.Key.ToString();
                        if (sKey.EndsWith(m_APPLICANTCONTROLID))
                        {
                            // An empty or whitespace value means no applicant-type filter.
                            if (!String.IsNullOrWhiteSpace(oControls.Value.ToString()))
                            {
                                // Enum.Parse accepts a member name or a number. Text that is
                                // neither throws, and the catch below turns that into an error
                                // box.
                                PlanningApplicantType nTypeEnum = (PlanningApplicantType)Enum.Parse(typeof(PlanningApplicantType), oControls.Value.ToString());
                                // Only APPLICANT, APPLICATION_AGENT and OWNER add a filter. For
                                // example, after a clear the value is the integer text of NULL,
                                // which parses to NULL and adds nothing.
                                if (nTypeEnum == PlanningApplicantType.APPLICANT)
                                {
                                    oSearchDbOp.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.Applicants.ApplicantType", ComparisonOperator.Equal, PlanningApplicantType.APPLICANT));
                                }
                                else if (nTypeEnum == PlanningApplicantType.APPLICATION_AGENT)
                                {
                                    oSearchDbOp.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.Applicants.ApplicantType", ComparisonOperator.Equal, PlanningApplicantType.APPLICATION_AGENT));
                                }
                                else if (nTypeEnum == PlanningApplicantType.OWNER)
                                {
                                    oSearchDbOp.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.Applicants.ApplicantType", ComparisonOperator.Equal, PlanningApplicantType.OWNER));
                                }
                            }
                        }
                        else if (sKey.EndsWith(m_SEARCHFORCONTROLID))
                        {
                            // sValue keeps the location flag for the "Y" checks that follow in
                            // this branch. The primary-only branch reuses the variable later.
                            sValue = oControls.Value.ToString();
                            // The linked-location filter is collected here but only joins the main
                            // search when a parcel, property or asset join filter exists. An
                            // address join filter alone does not bring it in.
                            oLocTypeDbOp.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.Equal, sValue));
                            // A second applet instance is built over the same page and data from
                            // the address search child's delegate, so its GetSearchParams can turn
                            // the posted address boxes into filters.
                            VisualDelegate oAddrDelegate = FindChild("Welririx.Property.AddressSearchApplet");
                            VisualApplet oAddrSearchApplet = null;
                            if (oAddrDelegate != null)
                            {
                                // Comparing the count before and after GetSearchParams shows
                                // whether any address filter was added. Only then are the address
                                // tables joined.
                                int nSearchCount = oAddrJoinDbOp.Count;
                                if (oResult.IsSuccess)
                                {
                                    // The instance is built only while earlier steps have
                                    // succeeded. After a failure, oAddrSearchApplet stays null and
                                    // the address step is skipped.
                                    oResult = VisualApplet.GetAppletInstance(out oAddrSearchApplet, new VisualContext(null, Page, null, oAddrDelegate.AppletID, oAddrDelegate.Moniker, VContext.Data));
                                }
                                if (oAddrSearchApplet != null && oResult.IsSuccess)
                                {
                                    oResult = oAddrSearchApplet.GetSearchParams(VContext.ControlValues.GetEnumerator(), "CDR.Planning", "PlanningApplication.AssociatedProperties.Address", null, oAddrJoinDbOp, null, false);
                                }
                                // For example, a count of 0 before and 2 after means two address
                                // filters on associated properties, so that address table is added
                                // to the query.
                                if (oAddrJoinDbOp.Count > nSearchCount)
                                {
                                    if (sValue.CompareTo("Y") == 0)
                                    {
                                        bAddressSearched = true;
                                        // With the flag "Y", the same posted address values are
                                        // turned into filters on the application's own address
                                        // path. These go into oAddrDbOp, and bAddressSearched
                                        // selects the union branch.
                                        oResult = oAddrSearchApplet.GetSearchParams(VContext.ControlValues.GetEnumerator(), "CDR.Planning", "PlanningApplication.Address", null, oAddrDbOp, null, false);
                                        oSql.AddTableToQuery("CDR.Planning", "PlanningApplication.Address");
                                    }
                                    // Always Join the PlanningApplication.AssociatedProperties.Address to the query
                                    oSql.AddTableToQuery("CDR.Planning", "PlanningApplication.AssociatedProperties.Address");
                                }
                            }
                            // The parcel box is found by a name that contains "ebParcel".
                            // StartsWith means a value of 12 matches every ParcelID that begins
                            // with 12.
                            string sParcel = (string)GetControlValueContaining("ebParcel");
                            if ((sParcel != null) && (sParcel.Length > 0))
                            {
                                // The associated-property parcel filter and its table are added
                                // whatever the location flag is. Only the direct parcel filter
                                // needs "Y".
                                oParcelJoinDbOp.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.AssociatedProperties.Parcel.ParcelID", ComparisonOperator.StartsWith, sParcel));
                                if (sValue.CompareTo("Y") == 0)
                                {
                                    bAddressSearched = true;
                                    oParcelDbOp.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.Parcel.ParcelID", ComparisonOperator.StartsWith, sParcel));
                                    oSql.AddTableToQuery("CDR.Planning", "PlanningApplication.Parcel");
                                }
                                oSql.AddTableToQuery("CDR.Planning", "PlanningApplication.AssociatedProperties.Parcel");
                            }

                            // Search Property ID
                            string sProperty = (string)GetControlValueContaining("ebProperty");
                            // Property ids follow the parcel pattern: a prefix match on associated
                            // properties always, and on the application's own property only when
                            // the flag is "Y".
                            if ((sProperty != null) && (sProperty.Length > 0))
                            {
                                oParcelJoinDbOp.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.AssociatedProperties.Property.PropertyID", ComparisonOperator.StartsWith, sProperty));
                                if (sValue.CompareTo("Y") == 0)
                                {
                                    bAddressSearched = true;
                                    oParcelDbOp.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.Property.PropertyID", ComparisonOperator.StartsWith, sProperty));
                                    oSql.AddTableToQuery("CDR.Planning", "PlanningApplication.Property");
                                }
                                oSql.AddTableToQuery("CDR.Planning", "PlanningApplication.AssociatedProperties.Property");
                            }
                            // Search Asset
                            string monikerAsset = string.Empty;
                            // Finds a child whose moniker contains the asset control prefix but is
                            // not the NULL placeholder. If several match, the last one in
                            // ChildDelegates wins.
                            foreach (VisualDelegate oDeLe in this.ChildDelegates)
                            {
                                if (oDeLe.Moniker.IndexOf("Welririx.AssetManagement.AssetControl_") > -1 && oDeLe.Moniker != "Welririx.AssetManagement.AssetControl_NULLApplet")
                                {
                                    monikerAsset = oDeLe.Moniker;
                                }
                            }
                            VisualDelegate oAssetControlDelegate = FindChild(monikerAsset);
                            // The same variable now holds the asset control instance, not the
                            // address applet.
                            oAddrSearchApplet = null;
                            if (oAssetControlDelegate != null)
                            {
                                int nSearchCount = oAssetDbOp.Count;
                                if (oResult.IsSuccess)
                                {
                                    oResult = VisualApplet.GetAppletInstance(out oAddrSearchApplet, new VisualContext(null, Page, null, oAssetControlDelegate.AppletID, oAssetControlDelegate.Moniker, VContext.Data));
                                }
                                if (oAddrSearchApplet != null && oResult.IsSuccess)
                                {
                                    // This overload takes no control enumerator and builds asset
                                    // filters on the associated properties path into oAssetDbOp.
                                    oResult = oAddrSearchApplet.GetSearchParams("CDR.Planning", "PlanningApplication.AssociatedProperties", null, oAssetDbOp, null, false);
                                }
                                // The table joins below happen only when the asset control
                                // actually produced filters.
                                if (oAssetDbOp.Count > nSearchCount)
                                {
                                    if (sValue.CompareTo("Y") == 0)
                                    {
                                        bAddressSearched = true;
                                        oResult = oAddrSearchApplet.GetSearchParams(VContext.ControlValues.GetEnumerator(), "CDR.Planning", m_PlanApp, null, oAppAssetDbOp, null, false);
                                        // The application's own asset filters are wrapped as one
                                        // nested group, using the two concatenators given, before
                                        // being added to the direct parcel list.
                                        oParcelDbOp.Add(new IDOpNestCollection(oAppAssetDbOp, Concatinator.AND, Concatinator.OR));
                                        oSql.AddTableToQuery("CDR.Planning", "PlanningApplication.Asset");
                                    }
                                    // Asset filters on associated properties become one nested
                                    // entry in the parcel join list. That entry counts toward the
                                    // linked-location and nesting decisions below.
                                    oParcelJoinDbOp.Add(new IDOpNestCollection(oAssetDbOp, Concatinator.AND, Concatinator.OR));
                                    oSql.AddTableToQuery("CDR.Planning", "PlanningApplication.AssociatedProperties.Asset");
                                    // The asset type, building floor and building room tables are
                                    // joined on both paths whenever asset filters exist, even when
                                    // the flag is not "Y".
                                    oSql.AddTableToQuery("CDR.Planning", "PlanningApplication.Asset.AssetType");
                                    oSql.AddTableToQuery("CDR.Planning", "PlanningApplication.BuildingFloor");
                                    oSql.AddTableToQuery("CDR.Planning", "PlanningApplication.AssociatedProperties.BuildingFloor");
                                    oSql.AddTableToQuery("CDR.Planning", "PlanningApplication.BuildingRoom");
                                    oSql.AddTableToQuery("CDR.Planning", "PlanningApplication.AssociatedProperties.BuildingRoom");
                                }
                            }
                        }
                        else if (sKey.EndsWith("cbPrimaryOnly"))
                        {
                            sValue = oControls.Value.ToString();
                            // Only the exact text "True" adds the primary-applicant filter with
                            // "Y". Any other value, "False" included, adds nothing.
                            if (sValue.CompareTo("True") == 0)
                            {
                                oSearchDbOp.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.Applicants.IsPrimaryApplicant", ComparisonOperator.Equal, "Y"));
                            }
                        }
                    }
                }

                // Every planning status code is tested against the view right for that code. For
                // example, with codes A, B and C where only B is denied, the search gets a filter
                // of status NotIn (B). If the list fails to load, no exclusion is added and the
                // search still runs.
                IStatusCodeCollection oStatusCodeList = (IStatusCodeCollection)ServerApplication.NewComponent("Welririx.CDR.Planning.StatusCodeCollection", null, CurrentUser);
                if (oStatusCodeList != null)
                {
                    ArrayList oNoAccessStatus = new ArrayList();
                    string sMenuItem = "CDR/Planning/Status Codes/Application/View Application/View/Status/";

                    oResult = oStatusCodeList.Load();
                    if (oResult.IsSuccess)
                    {
                        foreach (IStatusCode comp in oStatusCodeList)
                        {
                            if (!this.CurrentUser.HaveAccRight(sMenuItem + comp.Code))
                            {
                                oNoAccessStatus.Add(comp.Code);
                            }
                        }
                        if (oNoAccessStatus.Count > 0)
                        {
                            oSearchDbOp.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.PlanApplicationStatus", ComparisonOperator.NotIn, oNoAccessStatus));
                        }
                    }
                }
                // The root application table is always part of the query, whichever filters were
                // entered.
                oSql.AddTableToQuery("CDR.Planning", "PlanningApplication");

                if (bAddressSearched)
                {
                    // The general filters are copied into the direct query before any join filter
                    // is added. The direct query therefore gets the applicant, primary-only and
                    // status filters but none of the associated-property filters.
                    foreach (IDOperative appOneOp in oSearchDbOp)
                    {
                        oDirectDbOp.Add(appOneOp);
                    }
                    if (oAddrJoinDbOp.Count > 0)
                    {
                        oSearchDbOp.Add(oAddrJoinDbOp);
                    }
                    if (oAddrDbOp.Count > 0)
                    {
                        oDirectDbOp.Add(oAddrDbOp);
                    }
                    // With both parcel and property entered, the direct list holds two filters, so
                    // they are wrapped in one nested group built with OR. With only one, it is
                    // added on its own.
                    if (oParcelDbOp.Count > 1)
                    {
                        oDirectDbOp.Add(new IDOpNestCollection(oParcelDbOp, Concatinator.OR, Concatinator.OR));
                    }
                    else
                    {
                        foreach (IDOperative parOneOp in oParcelDbOp)
                        {
                            oDirectDbOp.Add(parOneOp);
                        }
                    }
                    // The join list is treated the same way. For example, parcel plus an asset
                    // group makes a count of 2, so both are nested together.
                    if (oParcelJoinDbOp.Count > 1)
                    {
                        oSearchDbOp.Add(new IDOpNestCollection(oParcelJoinDbOp, Concatinator.OR, Concatinator.OR));
                    }
                    else
                    {
                        foreach (IDOperative oneOp in oParcelJoinDbOp)
                        {
                            oSearchDbOp.Add(oneOp);
                        }
                    }
                    // The linked-location filter goes in only when parcel, property or asset join
                    // filters exist.
                    if (oParcelJoinDbOp.Count > 0)
                    {
                        oSearchDbOp.Add(oLocTypeDbOp);
                    }
                    // The base search gets the main query first and the direct query second and
                    // combines them as a distinct union.
                    ArrayList oSearchParams = new ArrayList();
                    oSearchParams.Add(oSearchDbOp);
                    oSearchParams.Add(oDirectDbOp);
                    oResult = base.PerformSearch(oSearchParams, oSql, UnionType.Distinct);
                }
                else
                {
                    // Without a direct location search, the main query is assembled as in the
                    // union branch and run on its own.
                    if (oAddrJoinDbOp.Count > 0)
                    {
                        oSearchDbOp.Add(oAddrJoinDbOp);
                    }
                    if (oParcelJoinDbOp.Count > 1)
                    {
                        oSearchDbOp.Add(new IDOpNestCollection(oParcelJoinDbOp, Concatinator.OR, Concatinator.OR));
                    }
                    else
                    {
                        foreach (IDOperative parOneOp in oParcelJoinDbOp)
                        {
                            oSearchDbOp.Add(parOneOp);
                        }
                    }
                    if (oParcelJoinDbOp.Count > 0)
                    {
                        oSearchDbOp.Add(oLocTypeDbOp);
                    }
                    oResult = base.PerformSearch(oSearchDbOp, false, oSql);
                }
                // Override Task Pane
                if (Page != null)
                {
                    // Switches the search tab pane to its List tab after every search, including
                    // searches started by refresh callbacks.
                    Page.AddCommand(new CmdSetCurrentTab("_ctl0_gdSearchTabPane", "List"));
                }
            }
            catch (Exception err)
            {
                // Exceptions from parsing, loading or searching are shown in an error box. The
                // result returned is the last one assigned before the exception.
                OpenErrorBox(err);
            }

            return oResult;

        }

        #region Change Job Description
        public Result OnChangeJobDescriptionFromGIS(ComponentList cl)
        {
            // Each component is cast to IPlanningApplication and its key is boxed into an
            // ArrayList, the same shape GetSelectedApplications returns, because ChangeAPInfo
            // unboxes the items as int. An empty list does nothing.
            Result oResult = Result.Success;
            if (cl.Count > 0)
            {
                IEnumerable<int> x = cl.Select(oComp => ((IPlanningApplication)oComp).PlanningApplicationKey);
                ArrayList oArray = new ArrayList(x.ToList<int>());
                oResult += ChangeAPInfo(oArray);
            }
            return oResult;
        }

        public Result OnChangeAPInfo()
        {
            // The type outputs of GetSelectedApplications are not used by this action.
            Result oResult = Result.Success;
            int sKey = 0;
            bool bSameType = true;
            ArrayList oSelectedAp = new ArrayList();
            oSelectedAp = GetSelectedApplications(out bSameType, out sKey);
            oResult += ChangeAPInfo(oSelectedAp);
            return oResult;
        }

        public Result ChangeAPInfo(ArrayList oSelectedAp)
        {
            // Behaviour depends on the number of keys. With several, CheckApTypeAccess must pass
            // for every application before the child applet gets the whole list. With one, that
            // application's type and status rights are checked and the child gets the single key.
            // An empty list does nothing. OnCallApplicationStatus is the callback in both cases.
            Result oResult = Result.Success;
            int sKey = 0;
            if (oSelectedAp.Count > 1)
            {
                bool bAccess = CheckApTypeAccess(oSelectedAp, "Action Menu/Change Job Description", "Action Menu/Change Job Description", "Change Job Description");
                if (bAccess)
                {
                    oResult = CallChildApplet("Welririx.CDR.Planning.PlanChangeAPInfoApplet", new EventDelegate(this.OnCallApplicationStatus), oSelectedAp);
                }
            }
            else if (oSelectedAp.Count == 1)
            {
                // Items are unboxed as int, and a key of 0 or less opens nothing.
                sKey = (int)oSelectedAp[0];
                if (sKey > 0)
                {
                    IPlanningApplication oPlanningApp = (IPlanningApplication)ServerApplication.NewComponent("Welririx.CDR.Planning.PlanningApplication", null, this.CurrentUser);
                    if (oPlanningApp != null)
                    {
                        oPlanningApp.PlanningApplicationKey = sKey;
                        oPlanningApp.LoadByKey();

                        // Both rights are built from the loaded application: one under its
                        // application type name and one under its current status code, each naming
                        // the action menu item.
                        bool bAccess = this.CurrentUser.HaveAccRight(
                             "CDR/Planning/Application Types/" + oPlanningApp.ApplicationType.ApplicationType + "/Application/View Application/Action Menu/Change Job Description",
                             "CDR/Planning/Status Codes/Application/View Application/Action Menu/Change Job Description/Status/" + oPlanningApp.PlanApplicationStatus.Code);
                        if (bAccess)
                        {
                            oResult = CallChildApplet("Welririx.CDR.Planning.PlanChangeAPInfoApplet", new EventDelegate(this.OnCallApplicationStatus), sKey);
                        }
                        else
                        {
                            this.OpenMessageBox("User has insufficent access to Change Job Description.");
                        }
                    }
                }
            }
            return oResult;
        }
        #endregion

        #region Change Site / Property Info
        public Result OnChangeSiteFromGIS(IPlanningApplication comp)
        {
            // The component must already carry its key. The shared method reloads the application
            // from that key.
            return ChangeSitePropertyInfo(comp.PlanningApplicationKey);
        }

        public Result OnChangeSitePropertyInfo()
        {
            // GetPlanningApplicationKey returns 0 when no row or more than one row is selected,
            // after showing a message, and ChangeSitePropertyInfo then does nothing.
            int sKey = GetPlanningApplicationKey();
            return ChangeSitePropertyInfo(sKey);
        }

        public Result ChangeSitePropertyInfo(int nSelectedKey)
        {
            // Takes a single key only. A load with no data shows "Invalid record selected", and a
            // failed load is returned as the result. The child applet is opened without storing
            // its result, so success is returned once access passes.
            Result oResult = Result.Success;
            if (nSelectedKey > 0)
            {
                IPlanningApplication oPlanningApp =
                    (IPlanningApplication)ServerApplication.NewComponent("Welririx.CDR.Planning.PlanningApplication", null, this.CurrentUser);
                if (oPlanningApp != null)
                {
                    oPlanningApp.PlanningApplicationKey = nSelectedKey;
                    oResult = oPlanningApp.LoadByKey();
                    if (oResult.IsSuccess && !oResult.IsNoDataFound)
                    {
                        // Both rights must be held: the Change Sites item under the application
                        // type and the matching view item under the current status code.
                        bool bAccess = this.CurrentUser.HaveAccRight(
                            "CDR/Planning/Application Types/" + oPlanningApp.ApplicationType.ApplicationType + "/Application/View Application/Action Menu/Change Sites/Change Sites",
                            "CDR/Planning/Status Codes/Application/View Application/Action Menu/Change Sites/View/Status/" + oPlanningApp.PlanApplicationStatus.Code);
                        if (bAccess)
                        {
                            this.CallChildApplet("Welririx.CDR.Planning.PlanChangeSitePropertyApplet", new EventDelegate(OnCallApplicationStatus), nSelectedKey);
                        }
                        else
                        {
                            this.OpenMessageBox("User has insufficent access to Change Application Type and Property.");
                        }
                    }
                    else if (oResult.IsNoDataFound)
                    {
                        this.OpenMessageBox("Invalid record selected");
                    }
                }
            }
            return oResult;
        }
        #endregion

        #region Change Applicants

        public Result OnChangeApplicantsFromGIS(ComponentList cl)
        {
            // Builds boxed int keys from the components in the same way as the job description
            // path, so ChangeApplicants can unbox them.
            Result oResult = Result.Success;
            if (cl.Count > 0)
            {
                IEnumerable<int> x = cl.Select(oComp => ((IPlanningApplication)oComp).PlanningApplicationKey);
                ArrayList oArray = new ArrayList(x.ToList<int>());
                oResult += ChangeApplicants(oArray);
            }
            return oResult;
        }

        public Result OnChangeApplicants()
        {
            Result oResult = Result.Success;
            int sKey = 0;
            bool bSameType = true;
            ArrayList oSelectedAp = new ArrayList();
            oSelectedAp = GetSelectedApplications(out bSameType, out sKey);
            oResult += ChangeApplicants(oSelectedAp);
            return oResult;
        }

        public Result ChangeApplicants(ArrayList oSelectedAp)
        {
            // Several keys get the bulk access check and the child applet with the whole list and
            // OnCallApplicationStatus as callback. One key also goes through the milestone
            // constraint check described below. An empty list does nothing.
            int sKey = 0;
            Result oResult = Result.Success;
            if (oSelectedAp.Count > 1)
            {
                bool bAccess = CheckApTypeAccess(oSelectedAp, "Action Menu/Change Applicants/Change Applicants", "Action Menu/Change Applicants/View", "Change Applicants");
                if (bAccess)
                {
                    oResult = CallChildApplet("Welririx.CDR.Planning.PlanChangeApplicantsApplet", new EventDelegate(this.OnCallApplicationStatus), oSelectedAp);
                }
            }
            else if (oSelectedAp.Count == 1)
            {
                sKey = (int)oSelectedAp[0];
                if (sKey > 0)
                {
                    IPlanningApplication oPlanningApp =
                        (IPlanningApplication)ServerApplication.NewComponent("Welririx.CDR.Planning.PlanningApplication", null, CurrentUser);
                    if (oPlanningApp != null)
                    {
                        oPlanningApp.PlanningApplicationKey = sKey;
                        oPlanningApp.LoadByKey();
                        bool bAccess = this.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + oPlanningApp.ApplicationType.ApplicationType + "/Application/View Application/Action Menu/Change Applicants/Change Applicants",
                            "CDR/Planning/Status Codes/Application/View Application/Action Menu/Change Applicants/View/Status/" + oPlanningApp.PlanApplicationStatus.Code);
                        if (bAccess)
                        {
                            IConstraint oConstraint = (IConstraint)ServerApplication.NewComponent("Welririx.CDR.Planning.Constraint", null, CurrentUser);
                            // The constraint lookup runs only when the application's process state
                            // key is above 1. Otherwise the child applet opens right after the
                            // access check.
                            if (oConstraint != null && oPlanningApp.ProcessState.ProcessStateKey > 1)
                            {
                                DBOperativeCollection oSearchCol = new DBOperativeCollection();
                                // Looks up the change-applicant constraint for the milestone the
                                // application is currently in.
                                oSearchCol.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType"
                                                , ComparisonOperator.Equal, CDRConstraintControlEnum.PLANNINGCHANGEAPPLICANT));
                                oSearchCol.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.Milestone.ProcessStateKey"
                                                , ComparisonOperator.Equal, oPlanningApp.ProcessState.ProcessStateKey));
                                oResult = oConstraint.Load(oSearchCol);
                                // When no constraint row is found, or the load fails, neither the
                                // child applet nor a message is opened.
                                if (oResult.IsSuccess && !oResult.IsNoDataFound)
                                {
                                    // Only the ERROR, WARNING and OK settings let the change go
                                    // ahead. Any other setting shows the restriction message.
                                    if (oConstraint.Setting != CDRConstraintsEnum.ERROR && oConstraint.Setting != CDRConstraintsEnum.WARNING && oConstraint.Setting != CDRConstraintsEnum.OK)
                                    {
                                        OpenMessageBox("User has restricted constraint to Change Applicant.");
                                    }
                                    else
                                    {
                                        // No callback is registered, so OnCallApplicationStatus
                                        // does not run afterwards. The key is followed by a
                                        // literal caller tag.
                                        oResult = CallChildApplet("Welririx.CDR.Planning.PlanChangeApplicantsApplet", null, sKey, "SEARCHBLDGAPPLICATIONS");
                                    }
                                }
                            }
                            else
                            {
                                oResult = CallChildApplet("Welririx.CDR.Planning.PlanChangeApplicantsApplet", null, sKey, "SEARCHBLDGAPPLICATIONS");
                            }
                        }
                        else
                        {
                            this.OpenMessageBox("User has insufficent access to Change Applicants.");
                        }
                    }
                }
            }
            return oResult;
        }
        #endregion

        #region Change Status State
        public Result OnChangeMilestoneFromGIS(ComponentList cl)
        {
            // The first component's type key is the reference value. bSameType is true only if
            // every component shares it. For example, types 5, 5 and 7 give false, and
            // ChangeStatusState then rejects the selection.
            Result oResult = Result.Success;
            if (cl.Count > 0)
            {
                var oFirst = cl.First();
                int type = ((IPlanningApplication)oFirst).ApplicationType.ApplicationTypeKey;
                bool bSameType = cl.All(oComp => ((IPlanningApplication)oComp).ApplicationType.ApplicationTypeKey == type);
                IEnumerable<int> y = cl.Select(oComp => ((IPlanningApplication)oComp).PlanningApplicationKey);
                ArrayList oArray = new ArrayList(y.ToList<int>());
                oResult += ChangeStatusState(oArray, bSameType, type);
            }
            return oResult;
        }

        public Result OnChangeStatusState()
        {
            Result oResult = Result.Success;
            int nAPTypeKey = 0;
            bool bSameType = true;
            ArrayList oSelectedAp = new ArrayList();
            // nAPTypeKey comes back as 0 whenever the selected rows have mixed types.
            oSelectedAp = GetSelectedApplications(out bSameType, out nAPTypeKey);
            oResult += ChangeStatusState(oSelectedAp, bSameType, nAPTypeKey);
            return oResult;
        }

        public Result ChangeStatusState(ArrayList oSelectedAp, bool bSameType, int nAPTypeKey)
        {
            // Several keys of one type get the bulk access check and the child applet with the
            // list, the same-type flag and the type key. Several keys of mixed types return an
            // error result and show its text. One key gets the usual single-application rights
            // check.
            int sKey = 0;
            Result oResult = Result.Success;
            if (oSelectedAp.Count > 1 && bSameType != false)
            {
                bool bAccess = CheckApTypeAccess(oSelectedAp, "Action Menu/Change Appl Status and State", "Action Menu/Change Appl Status and State", "Change Application Status/Milestone");
                if (bAccess)
                {
                    oResult = CallChildApplet("Welririx.CDR.Planning.PlanChangeStatusStateApplet", new EventDelegate(this.OnCallApplicationStatus), oSelectedAp, bSameType, nAPTypeKey);
                }
            }
            else if (oSelectedAp.Count > 1)
            {
                string sText = "Milestone and Application Status cannot be changed for selected applications " +
                                "with different application types";
                // The error result carries the same text that the message box shows, so callers
                // see the rejection as well as the user.
                oResult = new Result(this, 337674182288359L, ResultSeverity.Error, sText);
                OpenMessageBox(sText);
            }
            else if (oSelectedAp.Count == 1)
            {
                sKey = (int)oSelectedAp[0];
                if (sKey > 0)
                {
                    IPlanningApplication oPlanningApp =
                        (IPlanningApplication)ServerApplication.NewComponent("Welririx.CDR.Planning.PlanningApplication", null, CurrentUser);
                    if (oPlanningApp != null)
                    {
                        // With one key the same-type flag and type key are not passed on. The
                        // child applet gets only the key.
                        oPlanningApp.PlanningApplicationKey = sKey;
                        oPlanningApp.LoadByKey();

                        bool bAccess = this.CurrentUser.HaveAccRight(
                            "CDR/Planning/Application Types/" + oPlanningApp.ApplicationType.ApplicationType + "/Application/View Application/Action Menu/Change Appl Status and State",
                            "CDR/Planning/Status Codes/Application/View Application/Action Menu/Change Appl Status and State/Status/" + oPlanningApp.PlanApplicationStatus.Code);
                        if (bAccess)
                        {
                            oResult = CallChildApplet("Welririx.CDR.Planning.PlanChangeStatusStateApplet", new EventDelegate(this.OnCallApplicationStatus), sKey);
                        }
                        else
                        {
                            this.OpenMessageBox("User has insufficent access to Change Application Status/Milestone.");
                        }
                    }
                }
            }
            return oResult;
        }
        #endregion

        #region Change Planning Conditons
        public Result OnChangePlanningConditionStatusFromGIS(ComponentList cl)
        {
            // The components' keys go straight to the condition status child applet together with
            // the product family and true. Unlike the other GIS paths there is no access check and
            // no callback.
            Result oResult = Result.Success;
            if (cl.Count > 0)
            {
                IEnumerable<int> x = cl.Select(oComp => ((IPlanningApplication)oComp).PlanningApplicationKey);
                ArrayList oArray = new ArrayList(x.ToList<int>());
                oResult = CallChildApplet("Welririx.CDR.Planning.PlanConditionStatusChangeApplet", null, CDRProductFamily.PLANNING, oArray, true);
            }
            return oResult;
        }

        public Result OnChangePlanningConditions()
        {
            Result oResult = Result.Success;
            int sKey = 0;
            bool bSameType = true;
            ArrayList oSelectedAp = new ArrayList();
            if (oSelectedAp != null)
            {
                // Any number of selected rows, one included, is passed on with no access check.
                // OnCallApplicationStatus refreshes the results afterwards.
                oSelectedAp = GetSelectedApplications(out bSameType, out sKey);
                if (oSelectedAp != null && oSelectedAp.Count > 0)
                {
                    oResult = CallChildApplet("Welririx.CDR.Planning.PlanConditionStatusChangeApplet", new EventDelegate(this.OnCallApplicationStatus), CDRProductFamily.PLANNING, oSelectedAp, true);
                }
            }
            return oResult;
        }
        #endregion

        public Result OnClickClear()
        {
            // The base ForcedClearForm clears the form. The override below handles certain
            // controls in its own way.
            Result oResult = Result.Success;
            oResult += ForcedClearForm();
            return oResult;
        }

        /// <summary>
        /// override method to clear asset
        /// </summary>
        /// <param name="sControlID"></param>
        /// <param name="objCurrentValue"></param>
        /// <returns></returns>
        protected override bool OnClearingControlValue(string sControlID, object objCurrentValue)
        {
            // Substring tests run first, so an ID containing "_lbl" is handled as a label even if
            // it also ends with a dropdown suffix. Labels, the grid name box, the map and the tab
            // pane keep their values. The asset dropdown gets the NULL placeholder moniker, the
            // applicant dropdown gets NULL, and the location dropdown gets "Y". Every other
            // control returns false.
            bool bResult = false;
            if (sControlID.IndexOf("_lbl") > -1)
            {
                bResult = true;
            }
            else if (sControlID.IndexOf("_ddl") > -1)
            {
                SetControlValue(sControlID, "Welririx.AssetManagement.AssetControl_NULLApplet ");
                bResult = true;
            }
            else if (sControlID.IndexOf("searchEditBoxGridName") > -1 || sControlID.IndexOf("gdSearchMap") > -1 || sControlID.IndexOf("gdSearchTabPane") > -1)
            {
                bResult = true;
            }
            else if (sControlID.EndsWith(m_APPLICANTCONTROLID))
            {
                // The integer text of NULL parses back to NULL in PerformSearch, so a cleared form
                // adds no applicant filter.
                SetControlValueContaining(sControlID, Convert.ToInt32(PlanningApplicantType.NULL).ToString());
                bResult = true;
            }
            else if (sControlID.EndsWith(m_SEARCHFORCONTROLID))
            {
                // The suffix constant is passed in place of the full ID, and the value is set on
                // the control whose name contains it.
                SetControlValueContaining(m_SEARCHFORCONTROLID, "Y");
                bResult = true;
            }
            else
            {
                bResult = false;
            }
            return bResult;
        }
        #endregion

        #region Delete Planning Application
        public Result OnDeleteApplication()
        {
            // Only a single selected row gives a key above 0. The key and the confirm page marker
            // are stored first, so that InitialLoad of the 350 by 161 confirm window can fill in
            // its label and DeletePlanApplication can read the key.
            Result oResult = Result.Success;
            int sKey = 0;
            sKey = GetPlanningApplicationKey();
            if (sKey > 0)
            {
                SaveStateValue("DeletedKey", sKey);
                SaveStateValue("CurrentPage", "PlanApplicationDeleteConfirm.aspx");
                oResult = OpenModalWindow(PagePath + "/PlanApplicationDeleteConfirm.aspx", 350, 161, "Planning Application Delete Confirm");
            }
            return oResult;
        }
        #endregion

        #region Remove From Group
        public Result OnRemoveFromGroupFromGIS(IPlanningApplication comp)
        {
            // Opens the remove-from-group child with the component's key and no callback, so the
            // results are not refreshed.
            return CallChildApplet("Welririx.CDR.Planning.PlanRemoveFromGroupApplet", null, comp.PlanningApplicationKey);
        }

        public void OnRemoveFromGroup()
        {
            // Nothing happens when no control's name contains "gdSearch".
            GridState oGrid = (GridState)GetControlValueContaining("gdSearch");
            if (oGrid != null)
            {
                int sKey = GetPlanningApplicationKey();
                // Keys of 1 or less, including the 0 returned for no row or several rows, open
                // nothing. The callback reruns the search once the child closes.
                if (sKey > 1)
                {
                    CallChildApplet("Welririx.CDR.Planning.PlanRemoveFromGroupApplet", new EventDelegate(OnRemoveApplcationGroupLink), sKey);
                }
            }
        }

        public Result OnRemoveApplcationGroupLink(params object[] val)
        {
            // The values from the child are ignored. The grid is searched again if it exists, and
            // the search result is not returned.
            Result oResult = Result.Success;
            GridState oGrid = (GridState)GetControlValueContaining("gdSearch");
            if (oGrid != null)
            {
                // Refresh the GridState after returning from the AddToList Dialog
                PerformSearch();
            }
            return oResult;
        }
        #endregion

        #region Create Review Applet
        public void OnCreateReview()
        {
            // Create review uses the application number rather than the key. It is null when no
            // row or more than one row is selected.
            string val = null;
            val = GetPlanningApplicationNumber();
            if(val != null)
            {
                CallChildApplet("Welririx.CDR.Planning.CreatePlanReviewApplet", new EventDelegate(this.OnCallApplicationStatus), val);
            }
        }
        #endregion

        #region Create Hearing Applet
        public Result OnCreateHearing()
        {
            // The hearing child gets the key-type enum as its integer value, then the application
            // key. Only a single selected row gives a key above 0.
            Result oResult = Result.Success;
            int nAppKey = 0;
            nAppKey = GetPlanningApplicationKey();
            if (nAppKey > 0)
            {
                oResult = CallChildApplet("Welririx.CDR.Planning.CreateHearingApplet",
                        new EventDelegate(OnCallApplicationStatus),
                        new object[] { (int)HearingKeyType.APPLICATIONKEY, nAppKey });
            }
            return oResult;
        }
        #endregion

        #region Add and Remove from Group

        public void OnAddToGroup()
        {
            GridState oGrid = (GridState)GetControlValueContaining("gdSearch");
            if (oGrid != null)
            {
                // Only opens the group popup. OnGroupNamePopupClose then adds the selected
                // applications to the chosen group.
                if (oGrid.SelectedRows.Count > 0)
                {
                    CallChildApplet("Welririx.CDR.ApplicationGroupPopupApplet", new EventDelegate(OnGroupNamePopupClose), true, CDRProductFamily.PLANNING);
                }
                else
                {
                    OpenSelectGridEntryMessageBox();
                }
            }
        }

        public Result OnGroupNamePopupClose(params object[] val)
        {
            // For every group row chosen in the popup with a key above 1, it rereads this grid's
            // selected rows into an array of application keys. nGroupKey keeps the last key parsed
            // and nSelected the last array built. Each application is then loaded to get its
            // application key, and a group link is added unless CheckForDuplicate reports one. The
            // result of the last link added is returned.
            Result oResult = Result.Success;
            int[] nSelected = null;
            int nGroupKey = 0;

            if (val != null && val.Length > 0 && val[0] is GridState)
            {
                GridState gstate = val[0] as GridState;

                if (gstate != null && gstate.SelectedRows.Count > 0)
                {
                    foreach (GridState.GridRow oRow in gstate.SelectedRows)
                    {
                        foreach (GridState.GridCell oCell in oRow.Cells)
                        {
                            if (oCell.Column.ID != null)
                            {
                                if (oCell.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupKey") == 0)
                                {
                                    // int.Parse throws on text that is not a number, and this
                                    // handler has no catch.
                                    nGroupKey = int.Parse(oCell.Value.ToString());
                                    if (nGroupKey > 1)
                                    {
                                        GridState oGrid = (GridState)GetControlValueContaining("gdSearch");
                                        if (oGrid != null)
                                        {
                                            // The array has one slot per selected row. For
                                            // example, with three rows where the second has no key
                                            // column, the array is [k1, 0, k3].
                                            nSelected = new int[oGrid.SelectedRows.Count];
                                            int nInsertKey = 0;
                                            foreach (GridState.GridRow row in oGrid.SelectedRows)
                                            {
                                                foreach (GridState.GridCell nAPCell in row.Cells)
                                                {
                                                    if (nAPCell.Column.ID != null)
                                                    {
                                                        if (nAPCell.Column.Bind.CompareTo("PlanningApplication.PlanningApplicationKey") == 0)
                                                        {
                                                            nSelected[nInsertKey] = int.Parse(nAPCell.Value.ToString());
                                                        }
                                                    }
                                                }
                                                // The index moves on for every row, even one with no
                                                // key cell, so positions stay lined up with the grid
                                                // rows.
                                                nInsertKey++;
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (nSelected != null && nSelected.Length > 0)
            {
                foreach (int nKey in nSelected)
                {
                    IPlanningApplication oPlanningApp =
                        (IPlanningApplication)ServerApplication.NewComponent("Welririx.CDR.Planning.PlanningApplication", null, CurrentUser);
                    IApplicationGroupLink oApGroupLink =
                        (IApplicationGroupLink)NewComponent("Welririx.CDR.ApplicationGroupLink", Context.CurrentUser);
                    if (oApGroupLink != null && oPlanningApp != null)
                    {
                        oPlanningApp.Clear();
                        oPlanningApp.PlanningApplicationKey = nKey;
                        oPlanningApp.LoadByKey();
                        // The link uses the shared application key of the loaded planning
                        // application, not the planning key taken from the grid.
                        oApGroupLink.Application.ApplicationKey = oPlanningApp.Application.ApplicationKey;
                        oApGroupLink.ApplicationGroup.ApplicationGroupKey = nGroupKey;
                        // Duplicates are skipped without a message, and the result keeps its
                        // earlier value.
                        if (!oApGroupLink.CheckForDuplicate())
                        {
                            oResult = oApGroupLink.AddApplicationGroupLink();
                        }
                    }
                }
            }
            return oResult;
        }

        public Result OnGroupNamePopup()
        {
            // The group name box text is passed to the popup. A single space counts as empty.
            Result oResult = Result.Success;
            string sGroupName = "";
            if (sGroupName != null)
            {
                sGroupName = GetControlValue(GetDecoratedName("ebGroupName")).ToString();
                if (sGroupName.CompareTo(" ") == 0)
                {
                    sGroupName = "";
                }
            }
            // OnGroupClosePopup is the callback. It stores the chosen group and fills the name
            // box.
            oResult = CallChildApplet("Welririx.CDR.ApplicationGroupPopupApplet", new EventDelegate(this.OnGroupClosePopup), true, CDRProductFamily.PLANNING, sGroupName);
            return oResult;
        }

        public Result OnGroupClosePopup(params object[] val)
        {
            // For each selected popup row, a group key above 1 is stored in ApGroupKey and the
            // group name is written into the control that raised the close event. Unlike the other
            // popups, the target here comes from VContext.SourceID at close time, not from the
            // session slot.
            Result oResult = Result.Success;
            if (val != null && val.Length > 0 && val[0] is GridState)
            {
                GridState gstate = val[0] as GridState;

                if (gstate != null && gstate.SelectedRows.Count > 0)
                {
                    foreach (GridState.GridRow oRow in gstate.SelectedRows)
                    {
                        foreach (GridState.GridCell oCell in oRow.Cells)
                        {
                            if (oCell.Column.ID != null)
                            {
                                if (oCell.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupKey") == 0)
                                {
                                    int nGroupKey = int.Parse(oCell.Value.ToString());
                                    if (nGroupKey > 1)
                                    {
                                        SaveStateValue("ApGroupKey", nGroupKey);
                                    }
                                }
                                else if (oCell.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupName") == 0)
                                {
                                    SetControlValue(this.VContext.SourceID, oCell.Value.ToString());
                                }
                            }
                        }
                    }
                }
            }

            return oResult;
        }

        #endregion

        #region Inspection Creation

        public void OnCreateInspection()
        {
            string sappNo = null;

            // Get grid entry, also validates that only one is selected
            sappNo = GetPlanningApplicationNumber();

            // The number is null when no row or more than one row is selected. The helper has
            // already shown a message in both cases.
            if (sappNo != null)
            {
                CallChildApplet("Welririx.CDR.Planning.CreatePlanInspectionApplet", new EventDelegate(this.OnCallApplicationStatus), sappNo);
            }
        }

        #endregion

        #region Delete Planning Application Method
        public Result OnDeleteConfirmCancel()
        {
            // Closes the confirm view, passing false. DeletedKey stays in state until
            // CleanUpStateSettings runs.
            return CloseView(false);
        }
        public Result OnDeleteConfirmOK()
        {
            // Closes the modal view and names DeletePlanApplication, the method that carries out
            // the stored delete.
            return CloseModalView("DeletePlanApplication");
        }
        public Result DeletePlanApplication()
        {
            Result oResult = Result.Success;
            try
            {
                // With no stored key, unboxing the null state value throws, and the catch shows
                // the error box.
                int nDeletedKey = (int)GetStateValue("DeletedKey");
                // Keys of 1 or less are ignored, the same test InitialLoad uses for the confirm
                // label.
                if (nDeletedKey > 1)
                {
                    oResult = DoPlanDelete(nDeletedKey);
                }
            }
            catch (Exception err)
            {
                OpenErrorBox(err);
            }
            return oResult;
        }
        #endregion

        #region Application Status

        public Result OnCallApplicationStatus(params object[] keys)
        {
            // Shared callback for most child applets. With more than two items it opens the status
            // applet with items 2 to 9. With exactly two it shows the update message and reruns
            // the search. With zero or one it does nothing.
            Result oResult = Result.Success;
            if (keys.Length > 2)
            {
                oResult = this.CallChildApplet("Welririx.CDR.Planning.PlanningApplicationStatusApplet", null, keys[2], keys[3], keys[4], keys[5], keys[6], keys[7], keys[8], keys[9]);
            }
            else if (keys.Length > 1)
            {
                string sText = "";
                this.LoadLocalString(ref sText, "UpdateSuccessful");
                this.OpenMessageBox(sText);
                // The search result is not merged into the returned result.
                this.PerformSearch();
            }
            return oResult;
        }
        #endregion

        #region Milestone Popup

        public Result OnMileStonePopup()
        {
            Result oResult = Result.Success;
            // The popup gets true and the application type key. The key stays null if the type
            // component cannot be created.
            object[] arParams = new object[2] {true, null};
            IApplicationType comp = (IApplicationType)NewComponent("Welririx.CDR.Planning.ApplicationType");
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            // The application type is read by the full decorated ID of the edit box, not by a
            // suffix search.
            string apType = (string)GetControlValue("_ctl0_SearchEdit_ebApplType");
            if (comp != null)
            {
                // Load runs only for a component that is not yet loaded, and looks the type up by
                // the name from the box.
                if (!comp.IsLoaded)
                {
                    comp.ApplicationType = apType;
                    comp.Load();
                }
                arParams[1] = comp.ApplicationTypeKey;
            }
            oResult = CallChildApplet("Welririx.CDR.Planning.PlanProcessStatePopupApplet", new EventDelegate(this.MileStonePopupClosed), arParams);
            return oResult;
        }

        public Result MileStonePopupClosed(params object[] info)
        {
            // The selected key is written into the remembered control as text, with no lookup of
            // the record it points to. The early return passes SetControlValue's result straight
            // through.
            Result oResult = Result.Success;
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                if (VContext.Session[SessionPopupSource] != null)
                {
                    string sSourceId = (string) VContext.Session[this.SessionPopupSource];
                    VContext.Session.Remove(this.SessionPopupSource);
                    GridState oGrid = info[0] as GridState;
                    if (oGrid != null && oGrid.SelectedKey != null)
                    {
                        return SetControlValue(sSourceId, Converter.CastToString(oGrid.SelectedKey));
                    }
                }
            }

            return oResult;
        }

        #endregion

        #region Set Parent Relationship

        public Result OnSetParent()
        {
            // Takes every selected row's key above 1, read by column bind name, and passes the
            // list to the parent-relationship child with no callback. With no rows selected it
            // shows the select-a-row message.
            Result oResult = Result.Success;
            GridState oGrid = (GridState)GetControlValueContaining("gdSearch");
            if (oGrid != null)
            {
                if (oGrid.SelectedRows.Count > 0)
                {
                    ArrayList oSelectedApplications = new ArrayList();

                    foreach (GridState.GridRow oRow in oGrid.SelectedRows)
                    {
                        // int.Parse throws on text that is not a number, and there is no catch
                        // here.
                        if (int.Parse(oRow.Cells["PlanningApplication.PlanningApplicationKey"].Value.ToString()) > 1)
                        {
                            oSelectedApplications.Add(int.Parse(oRow.Cells["PlanningApplication.PlanningApplicationKey"].Value.ToString()));
                        }
                    }
                    if (oSelectedApplications.Count > 0)
                    {
                        oResult = CallChildApplet("Welririx.CDR.Planning.PlanGroupParentRelationshipApplet",
                            null, // No Callback necessary
                            oSelectedApplications);
                    }
                }
                else
                {
                    OpenSelectGridEntryMessageBox();
                }
            }
            return oResult;
        }
        #endregion

        public Result OnCopyPlanningConditions()
        {
            // Works like OnSetParent but opens the copy-conditions child applet with the list of
            // keys above 1.
            Result oResult = Result.Success;
            GridState oGrid = (GridState)GetControlValueContaining("gdSearch");
            if (oGrid != null)
            {
                if (oGrid.SelectedRows.Count > 0)
                {
                    ArrayList oSelectedApplications = new ArrayList();

                    foreach (GridState.GridRow oRow in oGrid.SelectedRows)
                    {
                        if (int.Parse(oRow.Cells["PlanningApplication.PlanningApplicationKey"].Value.ToString()) > 1)
                        {
                            oSelectedApplications.Add(int.Parse(oRow.Cells["PlanningApplication.PlanningApplicationKey"].Value.ToString()));
                        }
                    }
                    if (oSelectedApplications.Count > 0)
                    {
                        oResult = CallChildApplet("Welririx.CDR.Planning.PlanGroupPlanCopyConditionsApplet",
                            null, // No Callback necessary
                            oSelectedApplications);
                    }
                }
                else
                {
                    OpenSelectGridEntryMessageBox();
                }
            }
            return oResult;
        }

        #region Application Status Popup

        public Result OnApplicationStatusPopupClose(params object[] info)
        {
            // Takes only the first selected row. The first cell bound to either status code column
            // is written into the remembered control, because the two status popups return
            // different bind paths.
            Result oResult = Result.Success;
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                if (VContext.Session[this.SessionPopupSource] != null)
                {
                    string sSourceId = VContext.Session[SessionPopupSource].ToString();
                    VContext.Session.Remove(this.SessionPopupSource);
                    GridState oGrid = info[0] as GridState;
                    // When no row is selected the slot is still removed, so a second close cannot
                    // write anywhere.
                    if (oGrid.SelectedRows.Count > 0)
                    {
                        // Get the current row
                        foreach (GridState.GridCell oCell in oGrid.SelectedRows[0].Cells)
                        {
                            if (oCell.Column.ID != null)
                            {
                                if (oCell.Column.Bind.CompareTo("StatusCode.Code") == 0 || oCell.Column.Bind.CompareTo("StatusCodeLink.StatusCode.Code") == 0)
                                {
                                    oResult = this.SetControlValue(sSourceId, oCell.Value.ToString());
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return oResult;
        }

        public Result OnApplicationStatusPopup()
        {
            Result oResult = Result.Success;
            // The slot is set before the popup is chosen, so both popups share
            // OnApplicationStatusPopupClose.
            string sApType = GetControlValueContaining("ebApplType").ToString();
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            // With an application type entered, the type-specific status popup opens. Without one,
            // the system search over all status codes opens.
            if (sApType != null && sApType.Length > 0)
            {
                oResult = CallChildApplet("Welririx.CDR.Planning.PlanStatusCodeAppPopupApplet",
                    new EventDelegate(OnApplicationStatusPopupClose),
                    true, sApType, true);
            }
            else
            {
                oResult = SystemPopupSearch("Welririx.CDR.Planning.StatusCode", "StatusCode.Code", new EventDelegate(OnApplicationStatusPopupClose));
            }

            return oResult;
        }

        private int GetPlanningApplicationKey()
        {
            // Uses the first control whose key ends in "gdSearch". Each selected row adds one to
            // the count when its key cell is found. No selection shows the select message and
            // returns 0. For example, two selected rows give a count of 2, so the warning shows
            // and 0 is returned.
            int sKey = 0;
            int iSelectedRecords = 0;

            string sEditGridControlId = "";

            foreach (System.Collections.DictionaryEntry oControlValue in VContext.ControlValues)
            {
                if (oControlValue.Key.ToString().EndsWith("gdSearch"))
                {
                    sEditGridControlId = oControlValue.Key.ToString();
                    break;
                }
            }

            if (sEditGridControlId != null)
            {
                GridState oEditDetGrid = GetControlValue(sEditGridControlId) as GridState;
                if (oEditDetGrid != null)
                {
                    if (oEditDetGrid.SelectedRows.Count > 0)
                    {
                        foreach (GridState.GridRow oRow in oEditDetGrid.SelectedRows)
                        {
                            foreach (GridState.GridCell oCell in oRow.Cells)
                            {
                                if (oCell.Column.ID != null)
                                {
                                    if (oCell.Column.Bind.CompareTo("PlanningApplication.PlanningApplicationKey") == 0)
                                    {
                                        sKey = int.Parse(oCell.Value.ToString());
                                        iSelectedRecords = iSelectedRecords + 1;
                                        // Stopping at the first matching cell makes each row count
                                        // once.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        OpenSelectGridEntryMessageBox();
                    }
                }
            }

            if (iSelectedRecords > 1)
            {
                string sMessage = "";
                sMessage = LoadLocalString("MultipleSelectWarning");
                OpenMessageBox(sMessage);
                // Returning 0 makes every single-key caller skip its action.
                sKey = 0;
            }
            return sKey;
        }

        private string GetPlanningApplicationNumber()
        {
            // Works like GetPlanningApplicationKey but reads the application number column and
            // returns null when no row or more than one row is selected.
            string sAppNo = null;
            int iSelectedRecords = 0;

            string sEditGridControlId = "";

            foreach (System.Collections.DictionaryEntry oControlValue in VContext.ControlValues)
            {
                if (oControlValue.Key.ToString().EndsWith("gdSearch"))
                {
                    sEditGridControlId = oControlValue.Key.ToString();
                    break;
                }
            }

            if (sEditGridControlId != null)
            {
                GridState oEditDetGrid = GetControlValue(sEditGridControlId) as GridState;
                if (oEditDetGrid != null)
                {
                    if (oEditDetGrid.SelectedRows.Count > 0)
                    {
                        foreach (GridState.GridRow oRow in oEditDetGrid.SelectedRows)
                        {
                            foreach (GridState.GridCell oCell in oRow.Cells)
                            {
                                if (oCell.Column.ID != null)
                                {
                                    if (oCell.Column.Bind.CompareTo("PlanningApplication.ApplicationNumber") == 0)
                                    {
                                        sAppNo = oCell.Value.ToString();

                                        iSelectedRecords = iSelectedRecords + 1;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        OpenSelectGridEntryMessageBox();
                    }
                }
            }

            if (iSelectedRecords > 1)
            {
                string sMessage = "";
                sMessage = LoadLocalString("MultipleSelectWarning");
                OpenMessageBox(sMessage);
                sAppNo = null;
            }
            return sAppNo;
        }

        private ArrayList GetSelectedApplications(out bool bSameType, out int nAPTypeKey)
        {
            // Returns every selected key. bSameType becomes false when a row's type differs from
            // the type of the row before it, a check made only when that earlier type is above 1.
            // For example, types 4, 4 and 9 make the third row compare 9 with 4, so bSameType is
            // false and nAPTypeKey is reset to 0. With no rows it shows the select message and
            // returns an empty list.
            ArrayList oSelectedAp = new ArrayList();
            string sEditGridControlId = "";
            bSameType = true;
            nAPTypeKey = 0;

            foreach (System.Collections.DictionaryEntry oControlValue in VContext.ControlValues)
            {
                if (oControlValue.Key.ToString().EndsWith("gdSearch"))
                {
                    sEditGridControlId = oControlValue.Key.ToString();
                    break;
                }
            }

            if (sEditGridControlId != null)
            {
                GridState oEditDetGrid = GetControlValue(sEditGridControlId) as GridState;
                if (oEditDetGrid != null)
                {
                    if (oEditDetGrid.SelectedRows.Count > 0)
                    {
                        int nAPTypeKeyTmp = 0;
                        int nTmpVar = 0;
                        oSelectedAp = new ArrayList(oEditDetGrid.SelectedRows.Count);
                        foreach (GridState.GridRow oRow in oEditDetGrid.SelectedRows)
                        {
                            // nTmpVar holds the type seen on the row before, so the comparison
                            // below is between neighbouring rows.
                            nTmpVar = nAPTypeKeyTmp;
                            foreach (GridState.GridCell oCell in oRow.Cells)
                            {
                                if (oCell.Column.ID != null)
                                {
                                    if (oCell.Column.Bind.CompareTo("PlanningApplication.PlanningApplicationKey") == 0)
                                    {
                                        oSelectedAp.Add(int.Parse(oCell.Value.ToString()));
                                    }
                                    else if (oCell.Column.Bind.CompareTo("PlanningApplication.ApplicationType.ApplicationTypeKey") == 0)
                                    {
                                        nAPTypeKeyTmp = int.Parse(oCell.Value.ToString());
                                        // nAPTypeKey keeps the last type read and is only reset to
                                        // 0 when the types are mixed.
                                        nAPTypeKey = nAPTypeKeyTmp;
                                        if (nTmpVar > 1 && nAPTypeKeyTmp != nTmpVar)
                                        {
                                            bSameType = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        OpenSelectGridEntryMessageBox();
                    }
                }
            }
            if (bSameType == false)
            {
                nAPTypeKey = 0;
            }
            return oSelectedAp;
        }

        private bool CheckApTypeAccess(ArrayList oSelectedAp, string typeMenuItem, string statusMenuItem, string msg)
        {
            // A single component is reused: Clear, set the key and load for each application. For
            // type "X" with status code S, the rights checked are "CDR/Planning/Application
            // Types/X/Application/View Application/" plus typeMenuItem, and the status codes path
            // plus statusMenuItem plus "/Status/S". Each application that fails is added to one
            // message, and the result is false.
            int nSelApp = 0;
            string sNoAccess = "";
            bool bErrorAccess = true;
            IPlanningApplication oPlanningApp =
                (IPlanningApplication)ServerApplication.NewComponent("Welririx.CDR.Planning.PlanningApplication", null, this.CurrentUser);
            if (oPlanningApp != null)
            {
                for (int i = 0; i < oSelectedAp.Count; i++)
                {
                    nSelApp = (int)oSelectedAp[i];
                    oPlanningApp.Clear();
                    oPlanningApp.PlanningApplicationKey = nSelApp;
                    oPlanningApp.LoadByKey();

                    bool bAccess = this.CurrentUser.HaveAccRight(
                        "CDR/Planning/Application Types/" + oPlanningApp.ApplicationType.ApplicationType + "/Application/View Application/" + typeMenuItem,
                        "CDR/Planning/Status Codes/Application/View Application/" + statusMenuItem + "/Status/" + oPlanningApp.PlanApplicationStatus.Code);
                    if (!bAccess)
                    {
                        // The commas separate the application numbers. For example, with the
                        // second and third applications denied the message ends "for Applications
                        // N2, N3".
                        if (sNoAccess.Length > 0)
                        {
                            sNoAccess += ", ";
                        }
                        sNoAccess += oPlanningApp.ApplicationNumber;
                    }
                }
                if (sNoAccess.Length > 0)
                {
                    bErrorAccess = false;
                    this.OpenMessageBox("User has insufficent access to " + msg + " for Applications " + sNoAccess);
                }
            }

            return bErrorAccess;
        }

        #region Delete Planning Application
        private Result DoPlanDelete(int nSelectedKey)
        {
            // Keeps the application number before deleting so the error message can name it. After
            // a successful delete it loads the application's fees: with any fee the
            // record-marked-as-deleted message shows, otherwise the application-deleted message
            // shows. Either way the results are refreshed. Result code 6012 instead shows the
            // cannot-delete message.
            Result oResult = Result.Success;
            IPlanningApplication oPlanningApp = (IPlanningApplication)ServerApplication.NewComponent("Welririx.CDR.Planning.PlanningApplication", null, CurrentUser);
            if (oPlanningApp != null)
            {
                oPlanningApp.PlanningApplicationKey = nSelectedKey;
                oResult = oPlanningApp.LoadByKey();

                if (oResult.IsSuccess)
                {
                    string Appnum = oPlanningApp.ApplicationNumber;

                    oResult = oPlanningApp.DeleteApplication();
                    if (oResult.IsSuccess)
                    {
                        string sText = null;
                        IFeeCollection oFeeCol = (IFeeCollection)ServerApplication.NewComponent("Welririx.CDR.FeeCollection", null, CurrentUser);
                        oFeeCol.Application = oPlanningApp.Application.ApplicationKey;
                        oResult = oFeeCol.Load();
                        // The fee count only picks which message key is loaded. Both messages are
                        // followed by the same refresh.
                        if (oFeeCol.Count >= 1)
                        {
                            oResult += base.LoadLocalString(ref sText, "RecordMarkedAsDeleted");
                            OpenMessageBox(sText);
                            PerformSearch();
                        }
                        else
                        {
                            oResult += base.LoadLocalString(ref sText, "ApplicationDeleted");
                            OpenMessageBox(sText);
                            PerformSearch();
                        }
                    }
                    else if (oResult.Code == 6012L)
                    {
                        string sMsg = null;
                        oResult += LoadLocalString(ref sMsg, "CannotDeleteAP");
                        if (sMsg != null && sMsg.Length > 0)
                        {
                            // The loaded text is used as a format string, with the application
                            // number as argument 0.
                            sMsg = string.Format(sMsg, Appnum);
                            StringBuilder oSB = new StringBuilder();
                            oSB.Append(sMsg);
                            // The failure description is added after two br tags and an "Error
                            // Message:" label.
                            oSB.Append("<br><br>Error Message:" + oResult.Description);
                            OpenMessageBox(oSB.ToString());
                            // Once the message has been shown, the failure is turned into success.
                            // If the local string comes back empty, no message shows and the
                            // failure result is returned.
                            oResult = Result.Success;
                        }
                    }
                }
            }
            return oResult;
        }
        #endregion
        #endregion
    }
}
