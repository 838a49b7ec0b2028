/*
 * Runs a popup search for planning applications. The InitView overloads pick the
 * PlanApplicationsPopup.ascx page and can start it with a Like filter on application number, taken
 * either from the calling control's value or from an explicit number. PerformSearch then adds
 * conditions for expiry, applicant type, location, parcel, property, asset and status-code rights
 * before passing the query to the base search. Each On...Popup method opens a child lookup; most
 * first save the calling control's id in session under SessionPopupSource, and the matching closed
 * handler reads and removes that key and writes the chosen value back. State values DisplayExpired
 * and HasAsset carry settings between requests, and CleanUpStateSettings clears them together with
 * the session key.
 */
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Search;
using Welririx.CDR;
using Welririx.CDR.Planning;
using Welririx.Property;

namespace Welririx.CDR.Planning
{
    /// <summary>
    /// Search Applet used for selecting a planning application. Acts as a popup search applet.
    /// </summary>
    public class PlanApplicationsPopupApplet : SearchApplet
    {
        private const string m_STATUS = "StatusCode";
        /// <summary>
        /// Licence name passed to HasPurchasedServerLicense when working out HasAsset.
        /// </summary>
        private const string m_Asset = "Asset Management";
        #region Properties
        /// <summary>
        /// Determines if the Asset Info tab is visible
        /// </summary>
        protected bool HasAsset
        {
            // The value is worked out only once and then kept in applet state. The first read,
            // when the state value is null, loads the template setup and stores the result. Later
            // reads return the stored bool until CleanUpStateSettings clears it or the setter
            // overwrites it.
            get
            {
                if (GetStateValue("HasAsset") == null)
                {
                    Result res = Result.Success;
                    ITemplateSetup oSetup = NewComponent<ITemplateSetup>();
                    // The product family is set before LoadByKey, so the planning and development
                    // template setup is the one loaded.
                    oSetup.CDRProductFamily = CDRProductFamily.PlanningAndDevelopment;
                    oSetup.LoadByKey();

                    // Both the template switch and the licence must hold. For example, ShowAsset
                    // true without the Asset Management licence gives false, and InitialLoad then
                    // hides the asset control.
                    bool result = oSetup.ShowAsset && CurrentUser.HasPurchasedServerLicense(m_Asset);
                    SaveStateValue("HasAsset", result);

                    return result;
                }
                else
                    return (bool)GetStateValue("HasAsset");
            }
            // Writing a value here means later reads skip the template lookup, because the getter
            // only computes when the stored value is null.
            set
            {
                SaveStateValue("HasAsset", value);
            }
        }
        /// <summary>
        /// The session key is built from this applet's instance id; for example, instance id abc
        /// gives abc_SOURCE. Applets with different instance ids therefore keep separate caller
        /// ids.
        /// </summary>
        protected string SessionPopupSource
		{
			get
			{ return VContext.InstanceId + "_SOURCE"; }
		}
		#endregion
		#region Constructors
		/// <summary>
		/// Class Constructor for a new instance of PlanApplicationsPopupApplet.
		/// </summary>
        public PlanApplicationsPopupApplet()
        {
            DefaultTitle = "Application Popup";
        }
        #endregion
        /// <summary>
        /// Base loading runs first, then the asset control is hidden when HasAsset is false. The
        /// base result is returned unchanged whether or not the control was hidden.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result oRes = Result.Success;

            oRes = base.InitialLoad();

            if (!HasAsset)
            {
                // FindControl can give null when the page has no assetControl; the null check
                // skips hiding in that case.
                AssetControl assetControl = (AssetControl)FindControl("assetControl");
                if (assetControl != null)
                {
                    assetControl.Visible = false;
                }
            }

            return oRes;
        }
        /// <summary>
        /// Initializes the applet
        /// </summary>
        public override Result InitView()
        {
            // SourceID names the control that opened this popup, and that control's current value
            // becomes the starting filter. A null, empty or single-space id skips the lookup.
            string sourceId = this.VContext.SourceID;/* Determine id of control calling the applet */
            DBOperativeCollection oWhereColl = new DBOperativeCollection();

            /* If value of the calling control exists, build our initial filter
             * query based on the control id. */
            if (sourceId != null && sourceId.Length > 0 && sourceId != " ")
            {
                // Posted control values are scanned for the entry whose key equals the source id.
                // Both paths out of the match break, so at most one entry is used.
                foreach (DictionaryEntry field in VContext.ControlValues)
                {
                    if (field.Key.ToString() == sourceId)
                    {
                        string value = field.Value.ToString();

                        // A blank or whitespace-only value, such as a single space, adds no
                        // filter, and the search page starts without a where collection.
                        if (value.Trim().Length <= 0) // empty
                            break;

                        // The entered text is matched against the application number with a Like
                        // comparison rather than equality.
                        oWhereColl.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.ApplicationNumber", ComparisonOperator.Like, value));
                        break;
                    }
                }
            }

            // The overload without a where collection is used when no filter was built, so an
            // empty collection is never passed to the base.
            if (oWhereColl.Count > 0)
                return base.InitView(true, this.PagePath + "/PlanApplicationsPopup.ascx", oWhereColl);
            else
                return base.InitView(true, this.PagePath + "/PlanApplicationsPopup.ascx");
        }

        /// <summary>
        /// Initializes the applet with a flag to determine if expired results should be displayed
        /// </summary>
        public Result InitView(bool modal, bool bDisplayExpired)
        {
            // Stored before delegating so that PerformSearch can read it on later searches. When
            // it was never stored, PerformSearch shows expired records.
            SaveStateValue("DisplayExpired", bDisplayExpired);
            return InitView(modal);
        }

        /// <summary>
        /// Initializes the applet
        /// </summary>
        /// <param name="modal"></param>
        public Result InitView(bool modal)
        {
            // Same source-value lookup as the parameterless InitView, except that the modal flag
            // is passed on to the base InitView.
            string sourceId = this.VContext.SourceID;/* Determine id of control calling the applet */
            DBOperativeCollection oWhereColl = new DBOperativeCollection();

            /* If value of the calling control exists, build our initial filter
             * query based on the control id. */
            if (sourceId != null && sourceId.Length > 0 && sourceId != " ")
            {
                foreach (DictionaryEntry field in VContext.ControlValues)
                {
                    if (field.Key.ToString() == sourceId)
                    {
                        string value = field.Value.ToString();

                        if (value.Trim().Length <= 0) // empty
                            break;

                        oWhereColl.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.ApplicationNumber", ComparisonOperator.Like, value)); 
                        break;
                    }
                }
            }

            // Picks the base overload by whether a filter was found; the modal flag goes through
            // in both cases.
            if (oWhereColl.Count > 0)
                return base.InitView(modal, true, this.PagePath + "/PlanApplicationsPopup.ascx", oWhereColl);
            else
                return base.InitView(modal, true, this.PagePath + "/PlanApplicationsPopup.ascx");
        }

        /// <summary>
        /// Initializes the Applet using an Application Number as a filter
        /// </summary>
        /// <param name="AppNo">Application number used to filter applet</param>
        /// <param name="bDisplayExpired">determines if expired records should be displayed</param>
        /// <returns>Result indicating success or failure</returns>
        public Result InitView(bool modal, string AppNo, bool bDisplayExpired)
        {
            // The expiry flag is saved first, then this delegates to the AppNo overload, which
            // builds the number filter.
            SaveStateValue("DisplayExpired", bDisplayExpired);
            return InitView(modal, AppNo);
        }

        /// <summary>
        /// Initializes the Applet using an Application Number as a filter
        /// </summary>
        /// <param name="AppNo">Application number used to filter applet</param>
        public Result InitView(bool modal, string AppNo)
        {
            // Unlike the other overloads, there is no source-control lookup here. AppNo is added
            // as given, with no blank check, so the search always starts with a number filter.
            DBOperativeCollection oWhereColl = new DBOperativeCollection();

            oWhereColl.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.ApplicationNumber", ComparisonOperator.Like, AppNo));
            return base.InitView(true, true, this.PagePath + "/PlanApplicationsPopup.ascx", oWhereColl);
            
        } 

        /// <summary>
        /// Clean up our page and session settings that are no longer needed
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // Base cleanup runs first, then this applet's own state and the pending caller id are
            // removed. A popup opened afterwards recomputes HasAsset and starts with expired
            // records shown.
            base.CleanUpStateSettings();
            ClearStateValue("DisplayExpired");
            ClearStateValue("HasAsset");
            VContext.Session.Remove(SessionPopupSource);
        }

        public override Result ClearForm()
        {
            return base.ClearForm();
        }
        /// <summary>
        /// Opens the system popup search for the parcel ID
        /// </summary>
        public Result OnParcelPopup()
        {
            Result oResult = Result.Success;
            // The caller's id is saved in session so that OnParcelPopupClosed knows which control
            // to fill once the parcel lookup closes.
            VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;

            // Opens the system search over planning applications on the parcel id binding. Closing
            // it calls OnParcelPopupClosed with the lookup's state.
            oResult = base.SystemPopupSearch("Welririx.CDR.Planning.PlanningApplication", "PlanningApplication.Parcel.ParcelID", new EventDelegate(OnParcelPopupClosed));
            return oResult;
        }

        /// <summary>
        /// OnParcel Popup Closed
        /// </summary>
        /// <param name="info">GridState</param>
        public Result OnParcelPopupClosed(params object[] info)
        {
            Result oResult = Result.Success;

            // This needs a GridState as the first argument and a saved caller id. Without either,
            // nothing is written and Success is returned.
            if (info != null && info.Length > 0 && info[0] is GridState && VContext.Session[this.SessionPopupSource] != null)
            {
                string sourceID = this.VContext.Session[this.SessionPopupSource].ToString();
                // The session key is removed before the parcel load, so a failed or empty load
                // still leaves no caller id behind for the next lookup.
                VContext.Session.Remove(this.SessionPopupSource);

                GridState oState = info[0] as GridState;
                if (oState.SelectedKey != null)
                {
                    IParcel parcel = (IParcel)
                        NewComponent("Welririx.Property.Parcel", this.CurrentUser);
                    if (parcel != null)
                    {
                        // The selected key is cast to int and used as the parcel key. A boxed
                        // value of another type makes the cast throw InvalidCastException.
                        parcel.ParcelKey = (int)oState.SelectedKey;
                        oResult = parcel.LoadByKey();
                        // The parcel id is written to the caller only when the load succeeded and
                        // found data. Otherwise the load result is returned as is and the control
                        // keeps its value.
                        if (oResult.IsSuccess && !oResult.IsNoDataFound)
                            oResult = SetControlValue(sourceID, Converter.CastToString(parcel.ParcelID));
                    }
                }
            }

            return oResult;
        }

        public Result OnPropertyPopup()
        {
            Result oResult = Welririx.Core.Result.Success;
            object[] prm = new object[1];
            // The property search child applet gets a one-element parameter array holding true.
            prm[0] = true;
            // Saved before the child applet opens so that PropertyIDPopupClosed can find the
            // control to fill.
            VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
            oResult = CallChildApplet("Welririx.CDR.PropertySearchPopupApplet",

                       new EventDelegate(PropertyIDPopupClosed),
                       prm);
            return oResult;
        }
        /// <summary>
        /// property id popup closed.
        /// </summary>
        /// <param name="info">Grid state object.</param>
        public Result PropertyIDPopupClosed(params object[] info)
        {
            Result oResult = Result.Success;

            // Same guard as the parcel handler: a GridState first argument and a saved caller id
            // are both required.
            if (info != null && info.Length > 0 && info[0] is GridState && VContext.Session[this.SessionPopupSource] != null)
            {
                string sourceID = this.VContext.Session[this.SessionPopupSource].ToString();
                VContext.Session.Remove(this.SessionPopupSource);

                Welririx.UI.Web.Controls.GridState oState = info[0] as Welririx.UI.Web.Controls.GridState;
                if (oState.SelectedKey != null)
                {
                    /* Get the control that launched the search results */
                    Welririx.Property.IPropertyInformation property = (Welririx.Property.IPropertyInformation)
                        NewComponent("Welririx.Property.PropertyInformation", this.CurrentUser);
                    if (property != null)
                    {
                        // The selected key is cast to int and loaded as a PropertyInformation
                        // record. Only a successful load with data copies its PropertyID into the
                        // calling control.
                        property.PropertyKey = (int)oState.SelectedKey;
                        oResult = property.LoadByKey();
                        if (oResult.IsSuccess && !oResult.IsNoDataFound)
                            oResult = SetControlValue(sourceID, Welririx.Core.Converter.CastToString(property.PropertyID));
                    }
                }
            }

            return oResult;
        }
        public Result OnMileStonePopup()
        {
            Result oResult = Result.Success;
            // The milestone popup gets two parameters: true, and the application type key. The key
            // stays null when the ApplicationType component can't be created.
            object[] prm = new object[2];
            prm[0] = true;
            IApplicationType appTypeRec = (IApplicationType)NewComponent("Welririx.CDR.Planning.ApplicationType");
            this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;

            // Reads the application type box on the search form by its full rendered control id.
            string Apptype = (string)GetControlValue("_ctl0_SearchEdit_ebApplType");
            if (appTypeRec != null)
            {
                // A fresh component is loaded by the entered type code. For example, entering a
                // type code loads that row, and its ApplicationTypeKey is what the milestone popup
                // receives.
                if (!appTypeRec.IsLoaded)
                {
                    appTypeRec.ApplicationType = Apptype;
                    appTypeRec.Load();
                }
                prm[1] = appTypeRec.ApplicationTypeKey;
            }
            oResult = CallChildApplet("Welririx.CDR.Planning.PlanProcessStatePopupApplet",
                       new EventDelegate(MileStonePopupClosed),
                       prm);
            return oResult;
        }

        /// <summary>
        /// Applet event handler for when the milestone popup has closed
        /// </summary>
        /// <param name="info"></param>
        public Result MileStonePopupClosed(params object[] info)
        {
            Result oResult = Result.Success;

            // The guard matches the other closed handlers. Unlike the parcel and property
            // handlers, no record is loaded here.
            if (info != null && info.Length > 0 && info[0] is GridState && this.VContext.Session[this.SessionPopupSource] != null)
            {
                string sourceID = (string)this.VContext.Session[this.SessionPopupSource];
                VContext.Session.Remove(this.SessionPopupSource);

                GridState oState = info[0] as GridState;
                // The selected key itself, converted to a string, goes into the calling control;
                // its result is returned directly.
                if (oState != null && oState.SelectedKey != null)
                    return SetControlValue(sourceID, Converter.CastToString(oState.SelectedKey));
            }
            return oResult;
        }

        /// <summary>
        /// Builds the search in two shapes. User terms, expiry and status exclusions go into
        /// oWhere. Location, parcel, property and asset terms are split into parent terms on the
        /// associated properties and child terms on the application's own columns. Without linked
        /// locations the parent terms join oWhere and a single search runs. With them, oWhere and a
        /// second collection are intersected.
        /// </summary>
        protected override Result PerformSearch(DBOperativeCollection oWhere, bool substitute)
        {
            Result res = Result.Success;

            string controlId = null;
            string value = null;

            // Defaults to true, so expired records are shown unless an InitView overload stored
            // false.
            bool displayExpired = true;
            //only display expired records if that flag is not set or if it is true
            if (GetStateValue("DisplayExpired") != null)
                displayExpired = (bool)GetStateValue("DisplayExpired");

            //we need to append a join to by pass dupe records for our self join on contacts table
            UseDistinctSelect = true;
            // Becomes true when any address, parcel, property or asset term is given with the
            // location flag Y. It switches the final search to the two-collection intersection.
            bool isLinkedLocations = false;
            //build our DBOperative collections
            DBOperativeCollection oLocationBoolCol = new DBOperativeCollection();//between column checkbox
            DBOperativeCollection oParentLocCol = new DBOperativeCollection(); // parent table where
            DBOperativeCollection oLocationCol = new DBOperativeCollection(); // child table where
            DBOperativeCollection oParcelBoolCol = new DBOperativeCollection();//between column checkbox
            DBOperativeCollection oParentParcelCol = new DBOperativeCollection(); // parent table where
            DBOperativeCollection oParcelCol = new DBOperativeCollection(); // child table where
            DBOperativeCollection oProjBoolCol = new DBOperativeCollection();//between column checkbox
            DBOperativeCollection oParentProjCol = new DBOperativeCollection(); // parent table where
            DBOperativeCollection oProjCol = new DBOperativeCollection(); // child table where
            DBOperativeCollection oAssetBoolCol = new DBOperativeCollection();//between column checkbox
            DBOperativeCollection oParentAssetCol = new DBOperativeCollection(); // parent table where
            DBOperativeCollection oAssetCol = new DBOperativeCollection(); // child table where
            // Starts empty and later receives a copy of the user terms plus the child-table terms,
            // forming the second half of the intersection.
            DBOperativeCollection oAllCol = new DBOperativeCollection(); // parens where
            //new sqlbuilder needed to run this query without adding inner joins
            SqlBuilder oBuilder = new SqlBuilder(this.Context.CurrentUser.UsersDefaultProvider);

            // A null collection is replaced with an empty one. Otherwise only the first entry is
            // checked, and an empty value there is removed rather than searched on.
            if (oWhere == null)
                oWhere = new DBOperativeCollection();
            // remove the Application No control since we need to add to our join
            else if (oWhere.Count > 0 && oWhere[0].Value != null && oWhere[0].Value.ToString().Length == 0)
                oWhere.RemoveAt(0);

            //Add any user supplied info for any controls
            if (oWhere != null && displayExpired == false)
            {
                // The two ExpireDateTime tests are grouped into one nested term, so the search
                // keeps applications with no expiry date or one later than today.
                DBOperativeCollection expired = new DBOperativeCollection();
                expired.Add(new IDOperativeByCommonID("CDR.Planning","PlanningApplication.ExpireDateTime", ComparisonOperator.IsNull, "null"));
                expired.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.ExpireDateTime", ComparisonOperator.GreaterThan, ServerApplication.GetDateToday()));
                oWhere.Add(new IDOpNestCollection(expired, Concatinator.Or, Concatinator.And));

            }
            //loop through controls looking for our linked locations and linked staff members
            IDictionaryEnumerator it = VContext.ControlValues.GetEnumerator();
            if(it != null){
                while (it.MoveNext())
                {
                    controlId = it.Key.ToString();

                    // The dropdown text is parsed into PlanningApplicantType. A name outside the
                    // enum makes Enum.Parse throw, and a parsed value other than the three listed
                    // adds no condition.
                    if (controlId.EndsWith("ddbApplicantType"))
                    {
                        if (!string.IsNullOrWhiteSpace(it.Value.ToString()))
                        {
                            PlanningApplicantType type = (PlanningApplicantType) Enum.Parse(typeof(PlanningApplicantType), it.Value.ToString());
                            if (type == PlanningApplicantType.AgentApplicant)
                                oWhere.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.Applicants.ApplicantType", ComparisonOperator.Equal, PlanningApplicantType.AgentApplicant));
                            else if (type == PlanningApplicantType.OwnerApplicant)
                                oWhere.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.Applicants.ApplicantType", ComparisonOperator.Equal, PlanningApplicantType.OwnerApplicant));
                            else if (type == PlanningApplicantType.OtherApplicant)
                                oWhere.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.Applicants.ApplicantType", ComparisonOperator.Equal, PlanningApplicantType.OtherApplicant));

                        }
                    }
                    else if (controlId.EndsWith("ddbLocationType"))
                    {
                        //get the value from the dropdown then we can get the child applet
                        value = it.Value.ToString();
                        // This whole branch, including the parcel, property and asset criteria,
                        // runs only when a posted control id ends with ddbLocationType. When the
                        // address search child is missing, del is null and the address terms are
                        // skipped.
                        VisualDelegate del = FindChild("Welririx.Property.AddressSearchApplet");
                        VisualApplet applet = null;
                        int oParentLocCount = 0;

                        if (del != null)
                        {
                            // The count before the child call shows whether the address child
                            // added any terms.
                            oParentLocCount = oParentLocCol.Count;
                            if (res.IsSuccess)
                                res = VisualApplet.GetAppletInstance(out applet, new VisualContext(null, this.Page, null, del.AppletID, del.Moniker, VContext.Data));
                            if (applet != null && res.IsSuccess)
                                res = applet.GetSearchParams(VContext.ControlValues.GetEnumerator(), "CDR.Planning",
                                    "PlanningApplication.AssociatedProperties.Address",
                                    null, oParentLocCol, null, false);

                            // The linked flag is applied only when address terms were added. With
                            // Y, isLinkedLocation=Y is added, the parent terms are nested, and the
                            // same address fields are gathered again against the application's own
                            // address. Any other value adds isLinkedLocation=N.
                            if (oParentLocCol.Count > oParentLocCount)
                            {
                                if (value.CompareTo("Y") == 0)
                                {
                                    isLinkedLocations = true;
                                    oParentLocCol.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.Equal, "Y"));
                                    oLocationBoolCol.Add(new IDOpNestCollection(oParentLocCol, Concatinator.And, Concatinator.Or));
                                    // get our child where collection from the linked project object state
                                    res = applet.GetSearchParams(VContext.ControlValues.GetEnumerator(), "CDR.Planning",
                                        "PlanningApplication.Address", 
                                        null, oLocationCol, null, false);

                                    // The application's own address table is added so that the
                                    // child-table terms have a table to refer to.
                                    oBuilder.AddTableToQuery("CDR.Planning", "PlanningApplication.Address");
                                }
                                else
                                {
                                    oParentLocCol.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.Equal, "N"));
                                }
                                // The associated-properties address table is added in both the Y
                                // and the N case.
                                oBuilder.AddTableToQuery("CDR.Planning", "PlanningApplication.AssociatedProperties.Address");
                            }
                        }
                        //get the value from the location control
                        string Parcel = (string)GetControlValueContaining("ebParcel");
                        if (Parcel != null && Parcel.Length > 0)
                        {
                            // For example, parcel P1 with flag Y gives parent terms ParcelID Like
                            // P1 and isLinkedLocation=Y, plus a child term on the application's
                            // own ParcelID. Flag N gives only the parent terms, with
                            // isLinkedLocation=N.
                            oParentParcelCol.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.AssociatedProperties.Parcel.ParcelID", ComparisonOperator.Like, Parcel));
                            if (value.CompareTo("Y") == 0)
                            {
                                isLinkedLocations = true;
                                oParentParcelCol.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.Equal, "Y")); ;
                                oParcelBoolCol.Add(new IDOpNestCollection(oParentParcelCol, Concatinator.And, Concatinator.Or));
                                oParcelCol.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.Parcel.ParcelID", ComparisonOperator.Like, Parcel));
                                oBuilder.AddTableToQuery("CDR.Planning", "PlanningApplication.Parcel");
                            }
                            else
                                oParentParcelCol.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.Equal, "N"));
                            // The associated parcel table is added whenever a parcel value was
                            // given, whatever the flag.
                            oBuilder.AddTableToQuery("CDR.Planning", "PlanningApplication.AssociatedProperties.Parcel");
                        }
                        //get the value from the property control
                        string Property = (string)GetControlValueContaining("ebProperty");
                        if (Property != null && Property.Length > 0)
                        {

                            // Same pattern as the parcel block, with PropertyID on the associated
                            // properties as the parent term and the application's own PropertyID
                            // as the child term when the flag is Y.
                            oParentProjCol.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.AssociatedProperties.Property.PropertyID", ComparisonOperator.Like, Property));
                            if (value.CompareTo("Y") == 0)
                            {
                                isLinkedLocations = true;
                                oParentProjCol.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.Equal, "Y"));
                                oProjBoolCol.Add(new IDOpNestCollection(oParentProjCol, Concatinator.And, Concatinator.Or));
                                oProjCol.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.Property.PropertyID", ComparisonOperator.Like, Property));
                                oBuilder.AddTableToQuery("CDR.Planning", "PlanningApplication.Property");
                            }
                            else
                                oParentProjCol.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.Equal, "N"));
                            // The associated property table is added whenever a property value was
                            // given.
                            oBuilder.AddTableToQuery("CDR.Planning", "PlanningApplication.AssociatedProperties.Property");
                        }
                    
                    //Now we need to get our asset control's isLinkedLocation Flag
                        string sControlId = "";
                        // When several children have an asset control moniker, the last one in
                        // ChildDelegates is kept. The NULLApplet moniker is never chosen.
                        foreach (VisualDelegate child in this.ChildDelegates)
                        {
                            /* Find our Asset Control which is a ALLASString Control from another CDR module */
                            if (child.Moniker.IndexOf("Welririx.AssetManagement.AssetControl_") > -1 && child.Moniker != "Welririx.AssetManagement.AssetControl_NULLApplet")
                            {
                                sControlId = child.Moniker;
                            }
                        }
                        VisualDelegate del1 = FindChild(sControlId);
                        applet = null;
                        if (del1 != null)
                        {
                            // oParentLocCount is reused here to hold the count of asset parent
                            // terms before the asset child is asked for terms.
                            oParentLocCount = oParentAssetCol.Count;
                            if (res.IsSuccess)
                                res = VisualApplet.GetAppletInstance(out applet, new VisualContext(null, this.Page, null, del1.AppletID, del1.Moniker, VContext.Data));
                            // Unlike the address child, this GetSearchParams call is given no
                            // control-value enumerator for the parent terms.
                            if (applet != null && res.IsSuccess)
                                res = applet.GetSearchParams("CDR.Planning", "PlanningApplication.AssociatedProperties",
                                    null, oParentAssetCol, null, false);
                            if (oParentAssetCol.Count > oParentLocCount)
                            {
                                // With Y, the asset terms get isLinkedLocation=Y, and the child
                                // terms are gathered against PlanningApplication itself. Any other
                                // value adds isLinkedLocation=N.
                                if (value.CompareTo("Y") == 0)
                                {
                                    isLinkedLocations = true;
                                    oParentAssetCol.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.Equal, "Y")); ;
                                    oAssetBoolCol.Add(new IDOpNestCollection(oParentAssetCol, Concatinator.And, Concatinator.Or));
                                    // get our child where collection from the linked project object state
                                    res = applet.GetSearchParams(VContext.ControlValues.GetEnumerator(), "CDR.Planning",
                                        "PlanningApplication",
                                        null, oAssetCol, null, false);
                                    oBuilder.AddTableToQuery("CDR.Planning", "PlanningApplication.Asset");
                                }
                                else
                                    oParentAssetCol.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.AssociatedProperties.isLinkedLocation", ComparisonOperator.Equal, "N"));
                                // The associated asset table is added for both flag values,
                                // followed by the building floor and room tables.
                                oBuilder.AddTableToQuery("CDR.Planning", "PlanningApplication.AssociatedProperties.Asset");
                                //hack to get past unresolved load error
                                oBuilder.AddTableToQuery("CDR.Planning", "PlanningApplication.Asset.AssetType");
                                oBuilder.AddTableToQuery("CDR.Planning", "PlanningApplication.BuildingFloor");
                                oBuilder.AddTableToQuery("CDR.Planning", "PlanningApplication.AssociatedProperties.BuildingFloor");
                                oBuilder.AddTableToQuery("CDR.Planning", "PlanningApplication.BuildingRoom");
                                oBuilder.AddTableToQuery("CDR.Planning", "PlanningApplication.AssociatedProperties.BuildingRoom");
                            }
                        }
                    }
                }
            }
            if (oWhere != null)
            {
                // Status codes the user has no view right for are turned into one NotIn exclusion.
                // When the collection can't be created, no search runs and res holds the last
                // criteria-gathering result.
                IStatusCodeCollection oStatus = (IStatusCodeCollection)ServerApplication.NewComponent("Welririx.CDR.Planning.StatusCodeCollection", null, CurrentUser);
                if (oStatus != null)
                {
                    /* Determine which Status Codes the user doesn't have rights to */
                    ArrayList oExcludeCodeColl = new ArrayList();
                    // Each code is appended to this path to form the right name; for example, code
                    // X is checked as .../View/Status/X.
                    string sAccessString = "CDR/Planning/Status Codes/Application/View Application/View/Status/";
                    // A failed load leaves the exclusion list empty. res is replaced later by the
                    // search result.
                    res = oStatus.Load();
                    if (res.IsSuccess)
                    {
                        foreach (IStatusCode oRow in oStatus)
                        {
                            if (!CurrentUser.HaveAccRight(sAccessString + oRow.Code))
                            {
                                oExcludeCodeColl.Add(oRow.Code);
                            }
                        }
                    }
                    // The NotIn term is added only when at least one code is excluded, so a user
                    // with every right gets no status condition.
                    if (oExcludeCodeColl.Count > 0)
                        oWhere.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.PlanApplicationStatus", ComparisonOperator.NotIn, oExcludeCodeColl)); 

                    /* Add our Table name.  PlanningApplication */
                    oBuilder.AddTableToQuery("CDR.Planning", "PlanningApplication");
                    // Results are ordered by the application key column.
                    oBuilder.AddOrderBy(new IDOperative("CDR.Planning", "PLANAPPL.APPLANKEY"));

                    //rebuild our collection
                    if (isLinkedLocations)
                    {
                        // oAllCol first copies every user term already in oWhere, including expiry
                        // and status exclusions. Then the parent collections go into oWhere and
                        // the child collections into oAllCol.
                        foreach (IDOperative id in oWhere)
                        {
                            oAllCol.Add(id);
                        }
                        if (oParentLocCol.Count > 0)
                            oWhere.Add(oParentLocCol);
                        if (oLocationCol.Count > 0)
                            oAllCol.Add(oLocationCol);
                        if (oParentParcelCol.Count > 0)
                            oWhere.Add(oParentParcelCol);
                        if (oParcelCol.Count > 0)
                            oAllCol.Add(oParcelCol);
                        if (oParentProjCol.Count > 0)
                            oWhere.Add(oParentProjCol);
                        if (oProjCol.Count > 0)
                            oAllCol.Add(oProjCol);
                        if (oParentAssetCol.Count > 0)
                            oWhere.Add(oParentAssetCol);
                        if (oAssetCol.Count > 0)
                            oAllCol.Add(oAssetCol);

                        // The two collections are passed as a list together with
                        // UnionType.Intersection and the builder that holds the added tables.
                        ArrayList ar = new ArrayList();
                        ar.Add(oWhere);
                        ar.Add(oAllCol);

                        res = base.PerformSearch(ar, oBuilder, UnionType.Intersection);
                    }
                    else
                    {
                        // Without linked locations only the parent-table terms are used, and the
                        // child collections built for the Y case are empty and left out.
                        if (oParentLocCol.Count > 0)
                            oWhere.Add(oParentLocCol);
                        if (oParentParcelCol.Count > 0)
                            oWhere.Add(oParentParcelCol);
                        if (oParentProjCol.Count > 0)
                            oWhere.Add(oParentProjCol);
                        if (oParentAssetCol.Count > 0)
                            oWhere.Add(oParentAssetCol);
                        res = base.PerformSearch(oWhere, false, oBuilder);
                    }
                }
            }
            return res;
        }
        public Result OnGroupNamePopup()
        {
            Result oResult = Result.Success;
            string sGroupName = "";
            if (sGroupName != null)
            {
                // Reads the group name box. A single space is sent to the group popup as an empty
                // string.
                sGroupName = GetControlValue(GetDecoratedName("ebGroupName")).ToString();
                if (sGroupName.CompareTo(" ") == 0)
                    sGroupName = "";

            }
            // Unlike the other lookups, this one saves no caller id. OnGroupClosePopup writes to
            // whatever VContext.SourceID is when the popup closes.
            oResult = CallChildApplet("Welririx.CDR.ApplicationGroupPopupApplet", new EventDelegate(OnGroupClosePopup), true, Welririx.CDR.CDRProductFamily.PlanningAndDevelopment, sGroupName);
            return oResult;
        }

        public Result OnGroupClosePopup(params object[] val)
        {
            Result retVal = Result.Success;

            if (val != null && val.Length > 0 && val[0] is GridState)
            {
                GridState state = val[0] as GridState;
                if (state != null && state.SelectedRows.Count > 0)
                {
                    // Every cell of every selected row is scanned. The key column is kept in
                    // state, and the name column fills the source control.
                    foreach (GridState.GridRow row in state.SelectedRows)
                    {
                        foreach (GridState.GridCell cell in row.Cells)
                        {
                            if (cell.Column.ID != null)
                            {
                                if (cell.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupKey") == 0)
                                {
                                    // int.Parse throws on a non-numeric value. Keys of 1 or less
                                    // aren't stored; for example, key 1 leaves any earlier
                                    // ApGroupKey in state.
                                    int key = int.Parse((cell.Value).ToString());
                                    if (key > 1)
                                        SaveStateValue("ApGroupKey", key);
                                }
                                else if (cell.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupName") == 0)
                                {
                                    SetControlValue(VContext.SourceID, cell.Value.ToString());
                                }
                            }
                        }
                    }
                }
            }
            return retVal;
        }
        public Result OnWorkTypePopup()
        {
            Result oResult = Result.Success;

            VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
            // The filter-code popup gets the work type group plus the current application type and
            // work type.
            oResult = CallChildApplet("Welririx.CDR.Planning.PlanFilterCodePopupApplet",
                       new EventDelegate(OnFilterCodePopupClosed), CDRFilterCodeGroupType.WorkType,
                       GetControlValue(GetDecoratedName("ebApplType")),
                       GetControlValue(GetDecoratedName("ebWorkType")));
            return oResult;
        }
        public Result OnOccupancyTypePopup()
        {
            Result oResult = Result.Success;

            VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
            // Same popup as the work type lookup, but with the occupancy group, the current work
            // type and the current occupancy type. Both close into OnFilterCodePopupClosed.
            oResult = CallChildApplet("Welririx.CDR.Planning.PlanFilterCodePopupApplet",
                       new EventDelegate(OnFilterCodePopupClosed), CDRFilterCodeGroupType.OccupancyType,
                       GetControlValue(GetDecoratedName("ebWorkType")),
                       GetControlValue(GetDecoratedName("ebOccupancyType")));
            return oResult;
        }
        public Result OnFilterCodePopupClosed(params object[] info)
        {
            Result oResult = Result.Success;
            // Any non-empty info is accepted without a type check. Its first item's string form is
            // written to the saved caller.
            if (info != null && info.Length > 0)
            {
                string sourceID = (string)VContext.Session[this.SessionPopupSource];
                VContext.Session.Remove(this.SessionPopupSource);

                SetControlValue(sourceID, info[0].ToString());
                // A focus command for the same control is queued after the value is set, and its
                // result becomes the return value.
                oResult = Page.AddCommand(new CmdSetFocus(sourceID));
            }
            return oResult;
        }

        /// <summary>
        /// Applet event handler for when the Application Status popup has closed; sets the selected status code.
        /// </summary>
        /// <param name="info">Grid Meta Data Collection</param>
        public Result OnApplicationStatusPopupClose(params object[] info)
        {
            Result oResult = Result.Success;
            // Needs a GridState first argument and a saved caller id, like the other closed
            // handlers.
            if (info != null && info.Length > 0 && info[0] is GridState && this.VContext.Session[this.SessionPopupSource] != null)
            {
                string sourceID = this.VContext.Session[this.SessionPopupSource].ToString();
                VContext.Session.Remove(this.SessionPopupSource);

                GridState state = info[0] as GridState;
                if (state.SelectedRows.Count > 0)
                {
                    // Only the first selected row is read, and the loop stops at the first cell
                    // bound to either status code column.
                    foreach (GridState.GridCell cell in state.SelectedRows[0].Cells)
                    {
                        if (cell.Column.ID != null)
                        {
                            /* Search through our column properties to determine which is our Status Code selected */
                            if (cell.Column.Bind.CompareTo("StatusCode.Code") == 0 || cell.Column.Bind.CompareTo("StatusCodeLink.StatusCode.Code") == 0)
                            {
                                oResult = SetControlValue(sourceID, cell.Value.ToString());
                                break;
                            }
                        }
                    }
                }
            }
            return oResult;
        }

        /// <summary>
        /// On Application Status Popup call the applet to load up the Status Codes popup.  If no application type is entered then
        /// the Status popup is shown without a filter, otherwise the statuses are filtered by the application type
        /// </summary>
        public Result OnApplicationStatusPopup()
        {
            Result oResult = Result.Success;
            string sApplType = (GetControlValueContaining("ebApplType")).ToString();
            // The caller id is saved before either branch, because both branches close into
            // OnApplicationStatusPopupClose, which needs it.
            VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
            if (sApplType != null && sApplType.Length > 0)
            {
                /* An application type was entered so show only the statuses for that type */
                oResult = CallChildApplet("Welririx.CDR.Planning.PlanStatusCodeAppPopupApplet",
                        new EventDelegate(OnApplicationStatusPopupClose), true, sApplType, true);

            }
            else
            {
                oResult = SystemPopupSearch("Welririx.CDR.Planning.StatusCode", "StatusCode.Code", new EventDelegate(OnApplicationStatusPopupClose));
            }
            return oResult;
        }
	}
}
