/*
 * Handles changes to a planning application's associated sites and sets what the current user may
 * see and do in each area of the viewer. The two popup callbacks take an edited or newly chosen
 * site, validate it with ValidateAssociatedSite and save it. Saving an edit copies each field onto
 * a freshly loaded record and updates it; a new site is added. Either path then calls
 * ProcessNextState when the application has exactly one associated site, and reloads. Each
 * SetAccessOn method looks up the current application in CompList by m_APPL and reads its
 * application type and status code. It then usually needs both a type-based and a status-based
 * permission to set a grid's add, edit or delete flags, show or hide its outer wrapper, or set or
 * clear a control's InfoViewer handler.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.CDR;
using Welririx.UI;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Viewer applet for a planning application.
	/// </summary>
	public partial class PlanApplicationViewerApplet : ApplicationViewerBaseApplet
	{
		#region EventHandler for Associated Property Area

        /// <summary>
        /// Handle whenever  Onchanged event is executed
        /// </summary>
        public Result OnAssocChangeClosed(params object[] obj)
        {
            // Starting at Success means a call with no arguments, a non-site argument, no
            // application or a failed validation returns Success and changes nothing.
            Result result = Result.Success;
            if (obj.Length > 0)
            {
                // The popup passes the edited site as its first argument. Because of `as`, an
                // argument of any other type gives null, and the call is ignored.
                IAssociatedProperty assocProp = obj[0] as IAssociatedProperty;
                if (assocProp != null)
                {
                    // m_APPL is the ID under which the current application is held in CompList.
                    // Every method here fetches the application the same way.
                    IPlanningApplication app = CompList.GetByID(m_APPL) as IPlanningApplication;
                    if (app != null && this.ValidateAssociatedSite(assocProp))
                    {
                        // The stored record is loaded by key into a new component, and each
                        // editable field is copied onto it. The update is therefore written
                        // through a component that was loaded from storage, not through the
                        // popup's object.
                        IAssociatedProperty oldAssocProp = NewComponent<IAssociatedProperty>();
                        oldAssocProp.AssociatedPropertyKey = assocProp.AssociatedPropertyKey;
                        // LoadByKey can succeed yet report no data. Both checks are needed so an
                        // unknown key skips the update, and that load result is what gets
                        // returned.
                        result = oldAssocProp.LoadByKey();
                        if (result.IsSuccess && !result.IsNoDataFound)
                        {
                            oldAssocProp.Type = assocProp.Type;
                            oldAssocProp.SiteRelationship = assocProp.SiteRelationship;
                            oldAssocProp.SiteStatus = assocProp.SiteStatus;
                            oldAssocProp.StartDateTime = assocProp.StartDateTime;
                            oldAssocProp.EndDateTime = assocProp.EndDateTime;
                            oldAssocProp.Comments = assocProp.Comments;
                            // Only the keys of the linked address, asset, property and parcel are
                            // copied across, not the other fields of those linked objects.
                            oldAssocProp.Address.AddressKey = assocProp.Address.AddressKey;
                            oldAssocProp.Asset.AssetKey = assocProp.Asset.AssetKey;
                            oldAssocProp.Property.PropertyKey = assocProp.Property.PropertyKey;
                            oldAssocProp.Parcel.ParcelKey = assocProp.Parcel.ParcelKey;
                            oldAssocProp.BuildingFloor = assocProp.BuildingFloor;
                            oldAssocProp.BuildingRoom = assocProp.BuildingRoom;
                            oldAssocProp.LinearFromFeet = assocProp.LinearFromFeet;
                            oldAssocProp.LinearToFeet = assocProp.LinearToFeet;
                            oldAssocProp.LinearFromMeters = assocProp.LinearFromMeters;
                            oldAssocProp.LinearToMeters = assocProp.LinearToMeters;
                            // The update result replaces the load result. A failed update is
                            // returned as is, and state processing and the reload are skipped.
                            result = oldAssocProp.Update();
                            if (result.IsSuccess)
                            {
                                //To invoke state
                                if (app.AssociatedSites.Count == 1)
                                    result = app.ProcessNextState();
                                // If the application has exactly one associated site,
                                // ProcessNextState has just run and its result decides whether the
                                // reload happens. With any other count, the successful update
                                // result lets the reload run.
                                if (result.IsSuccess)
                                    result = ReloadApplication();
                            }
                        }
                    }
                }
            }

            // The caller gets the first failing step's result, or Success when every step passed
            // or was skipped.
            return result;
        }

        /// <summary>
        /// Opens the Add Associated Property Popup
        /// </summary>
        /// <returns>
        /// Returns a Success result if no errors are encountered. 
        /// Otherwise, it returns a Failed result with the list of errors. 
        /// </returns>
        public Result OnAssocPropAdd()
        {
            // The initial Success is overwritten by the CallChildApplet result on the next step.
            Result result = Result.Success;

            // Opens the site selection popup and registers OnAssocPopupClosed to run when it
            // closes. The result only says whether the popup opened, not whether a site was added.
            result = CallChildApplet("Welririx.CDR.Planning.PlanAssociatedPropertySelectApplet", new Welririx.UI.Web.Events.EventDelegate(OnAssocPopupClosed), null);

            return result;
        }

        /// <summary>
        /// Adds the selected associated site to the application
        /// </summary>
        /// <returns></returns>
        public Result OnAssocPopupClosed(params object[] obj)
        {
            // As in OnAssocChangeClosed, inputs that are skipped leave Success as the result.
            Result result = Result.Success;
            if (obj.Length > 0)
            {
                // The popup's selected site comes in as the first argument. Anything that is not
                // an IAssociatedProperty is ignored.
                IAssociatedProperty assocProp = obj[0] as IAssociatedProperty;
                if (assocProp != null)
                {
                    // The key that matches the site's Type must be greater than 1. For example,
                    // type Address with AddressKey 1 is rejected and AddressKey 2 is accepted. A
                    // Parcel-type site that only has an address key set is rejected.
                    if ((assocProp.Type == ApplicationSiteOption.Address && assocProp.Address.AddressKey > 1) ||
                        (assocProp.Type == ApplicationSiteOption.Asset && assocProp.Asset.AssetKey > 1) ||
                        (assocProp.Type == ApplicationSiteOption.Parcel && assocProp.Parcel.ParcelKey > 1) ||
                        (assocProp.Type == ApplicationSiteOption.Property && assocProp.Property.PropertyKey > 1))
                    {
                        // Without a current application there is nothing to attach the site to, so
                        // the method returns Success without adding.
                        IPlanningApplication app = CompList.GetByID(m_APPL) as IPlanningApplication;
                        if (app != null)
                        {
                            // The site is linked to the application before validation, so
                            // ValidateAssociatedSite sees which application the site belongs to.
                            assocProp.PlanningApplication.PlanningApplicationKey = app.PlanningApplicationKey;
                            // Sites added through this popup are always stored with
                            // isLinkedLocation set to false.
                            assocProp.isLinkedLocation = false;

                            if (this.ValidateAssociatedSite(assocProp))
                            {
                                // Add persists the new site. Its result gates state processing and
                                // the reload below.
                                result = assocProp.Add();
                                if (result.IsSuccess)
                                {
                                    //To invoke state
                                    if (app.AssociatedSites.Count == 1)
                                        result = app.ProcessNextState();
                                    // The application has just gained a site. A count of exactly 1
                                    // triggers ProcessNextState, and its failure skips the reload.
                                    if (result.IsSuccess)
                                        result = ReloadApplication();
                                }
                            }
                        }
                    }
                }
            }

            // Returns the first failure among Add, ProcessNextState and the reload, or Success.
            return result;
        }

		#endregion

		/// <summary>
		/// Sets the view, delete and add access IDs on the attachments control from the user's
		/// rights for the current application type and status.
		/// </summary>
		private Result SetAccessOnAttachmentArea()
		{
			// No step in this method assigns result, so it always returns Success.
			Result result = Result.Success;

			// All three flags start as false, but they are only written to the control when the
			// type and status code are both present.
			bool hasViewAccess = false;
			bool hasDeleteAccess = false;
			bool hasAddAccess = false;

			// These start empty so that a null type or status code leaves an empty string. The
			// Trim calls below therefore never see null.
			string strCompIdAppType = "";
			string strCompIdStatusCode = "";

            // If the application is missing, both strings stay empty and the control is left
            // unchanged.
            IPlanningApplication myApp = CompList.GetByID(m_APPL) as IPlanningApplication;
            if (myApp != null)
            {
                // The null checks keep a missing type or code from being assigned, which would
                // make Trim throw later.
                if (myApp.ApplicationType.ApplicationType != null)
                {
                    strCompIdAppType = myApp.ApplicationType.ApplicationType;
                }

                // The status code is needed for the status-based half of every permission check
                // below.
                if (myApp.PlanApplicationStatus.Code != null)
                {
                    strCompIdStatusCode = myApp.PlanApplicationStatus.Code;
                }
            }

			// A whitespace-only type or code counts as missing. In that case the control keeps
			// whatever access IDs it already had.
			if (!String.IsNullOrEmpty(strCompIdAppType.Trim()) &&
			    !String.IsNullOrEmpty(strCompIdStatusCode.Trim()))
			{
				// The control is found by its decorated name, which ties it to this applet
				// instance's naming prefix.
				AttachmentsCtl attachments
					= (AttachmentsCtl)FindControl(GetDecoratedName("AttachmentsCtl1"));

				// If the attachments control is not on the page, no access is set.
				if (attachments != null)
				{
					// Each right needs the application-type permission and the status-code
					// permission together. For example, a user who may view attachments for the
					// type but not in the current status gets hasViewAccess false.
					hasViewAccess = CurrentUser.HasAccess("CDR", "Planning", "Application Types", strCompIdAppType, m_COMPID_Application, "View Application", "View Attachments", "View Attachments")
						            && CurrentUser.HasAccess("CDR", "Planning", "Status Codes", m_COMPID_Application, "View Application", "View Attachments", "View", "Status", strCompIdStatusCode);
					// Delete follows the same two-part rule, using the "Delete" action in both
					// paths.
					hasDeleteAccess = CurrentUser.HasAccess("CDR", "Planning", "Application Types", strCompIdAppType, m_COMPID_Application, "View Application", "View Attachments", "Delete")
						              && CurrentUser.HasAccess("CDR", "Planning", "Status Codes", m_COMPID_Application, "View Application", "View Attachments", "Delete", "Status", strCompIdStatusCode);
					// Add follows the same two-part rule, using the "Add" action in both paths.
					hasAddAccess = CurrentUser.HasAccess("CDR", "Planning", "Application Types", strCompIdAppType, m_COMPID_Application, "View Application", "View Attachments", "Add")
                                       && CurrentUser.HasAccess("CDR", "Planning", "Status Codes", m_COMPID_Application, "View Application", "View Attachments", "Add", "Status", strCompIdStatusCode);

					// Each granted right becomes access ID 0 and each denied right becomes -1.
					attachments.ViewAccessId = (hasViewAccess)? 0 : -1;
					// Delete access is mapped the same way: 0 when granted, -1 when denied.
					attachments.DeleteAccessId = (hasDeleteAccess)? 0 : -1;
					// Add access is mapped the same way: 0 when granted, -1 when denied.
					attachments.AddAccessId = (hasAddAccess) ? 0 : -1;
				}
			}

			// Always Success; a denied permission changes control settings, not the result.
			return result;
		}

		/// <summary>
		/// Runs the access rules of every tab and sets the current tab
		/// </summary>
		/// <returns></returns>
		private Result SetAccessOnNextPrevious()
		{
			// result is overwritten by each tab rule and then combined with the tab command below.
			Result result = Result.Success;

			// The fees subtab value is captured only when a decorated name exists for the fees
			// tab.
			string tabName = GetDecoratedName("tpApplicationFees");
			if (tabName != null)
			{
				// CurrentFeesSubtab is read before the tab rules run, so the rules can use the
				// subtab that was showing.
				CurrentFeesSubtab = GetControlValContaining<string>(GetDecoratedName("tpApplicationFees"));
			}

			// Each TabIds value is a TabStruct holding a client ID and a rule name. The rule runs
			// through CallEventProc with the client ID as its only event argument.
			foreach (DictionaryEntry entry in TabIds)
			{
				object[] evtInfo = new object[1] { ((TabStruct)entry.Value).ClientId };
				// Assignment rather than += means only the last tab rule's result is kept.
				result = VisualApplet.CallEventProc(VContext, ((TabStruct)entry.Value).Rule, null, evtInfo);
			}

			// By default, the tab stays on the one posted back in the tpApplInfo control's value.
			string defaultTab = GetControlValue<string>(TabDecorator + "tpApplInfo");
			// When UseDefaultTab is set, m_defaultTabID replaces the posted tab.
			if (UseDefaultTab)
			{
				defaultTab = m_defaultTabID;
			}
			// The result of queuing the set-current-tab command is added to the last tab rule's
			// result.
			result += Page.AddCommand(new CmdSetCurrentTab(TabDecorator + "tpApplInfo", defaultTab));

			return result;
		}

		#region - Access Method for Application Details Area

		/// <summary>
		/// After Detail Zoom handler
		/// </summary>
		public Result AfterDetailZoom()
		{
			// Stays Success when no current application is found.
			Result result = Result.Success;

            // This handler is attached by name as the Description column's ZoomDelegate in
            // SetAccessOnApplicationDetailsArea. After a detail zoom, it reloads the application
            // and redisplays it.
            IPlanningApplication myApp = CompList.GetByID(m_APPL) as IPlanningApplication;
            if (myApp != null)
            {
                // The flag is set before LoadByKey, so the reload runs with recursive collection
                // processing enabled.
                myApp.ProcessCollectionsRecursively = true;
                result = myApp.LoadByKey();
                // DisplayInfo runs whether or not LoadByKey succeeded. The load result is the one
                // returned.
                DisplayInfo();
            }

			return result;
		}


		/// <summary>
		/// Set the access on Application details area
		/// </summary>
		/// <returns></returns>
		private Result SetAccessOnApplicationDetailsArea()
		{
			// Only ShowControl adds to result; the permission checks never change it.
			Result result = Result.Success;

			// strCompIdAppType is only used when both the application and its type are present.
			string strCompIdAppType = "";

            IPlanningApplication myApp = CompList.GetByID(m_APPL) as IPlanningApplication;

            if (myApp != null)
            {
                // The type can be null here. The check below then skips the whole area.
                strCompIdAppType = myApp.ApplicationType.ApplicationType;
            }

			if (myApp != null && strCompIdAppType != null)
			{
                // The grid is found by its decorated name, like the other controls in this applet.
                Grid gridApplicationDetail = (Grid)FindControl(GetDecoratedName("gridApplicationDetails"));

                if (gridApplicationDetail != null)
                {
                    // Finds the column whose ID is "Description" and points its zoom at
                    // AfterDetailZoom by method name. Any other column is left alone.
                    for (int i = 0; i < gridApplicationDetail.Columns.Count; i++)
                    {
                        if (gridApplicationDetail.Columns[i].ID == "Description")
                        {
                            gridApplicationDetail.Columns[i].ZoomDelegate = "AfterDetailZoom";
                        }
                    }
                    // Adding needs both the type permission and the status permission for "View
                    // Application Details/Add".
                    gridApplicationDetail.CanAdd = (CurrentUser.HasAccess("CDR", "Planning", "Application Types", strCompIdAppType, m_COMPID_Application, "View Application", "View Application Details", "Add") &&
                                                    CurrentUser.HasAccess("CDR", "Planning", "Status Codes", m_COMPID_Application, "View Application", "View Application Details", "Add", "Status", myApp.PlanApplicationStatus.Code));

                    // Deleting uses the same two-part rule with the "Delete" action.
                    gridApplicationDetail.CanDelete = (CurrentUser.HasAccess("CDR", "Planning", "Application Types", strCompIdAppType, m_COMPID_Application, "View Application", "View Application Details", "Delete") &&
                                                       CurrentUser.HasAccess("CDR", "Planning", "Status Codes", m_COMPID_Application, "View Application", "View Application Details", "Delete", "Status", myApp.PlanApplicationStatus.Code));

                    // Visibility is set on the grid's "_Outer" wrapper, not on the grid itself.
                    // The wrapper is shown only when both view permissions hold.
                    result +=ShowControl(GetDecoratedName("gridApplicationDetails") + "_Outer"
                            , CurrentUser.HasAccess("CDR", "Planning", "Application Types", strCompIdAppType, m_COMPID_Application, "View Application", "View Application Details", "View Application Details") &&
                              CurrentUser.HasAccess("CDR", "Planning", "Status Codes", m_COMPID_Application, "View Application", "View Application Details", "View", "Status", myApp.PlanApplicationStatus.Code));
                }
            }

			return result;
		}
		#endregion

		#region - Access Method for Reviews Area

        /// <summary>
        /// Sets the plan copy hyperlinks, the review results link and the reviews grid from the
        /// user's rights for the current application type and status.
        /// </summary>
        private Result SetAccessOnReviewsArea()
        {
            Result result = Result.Success;

            // Starts empty; a null type from the application skips all checks below.
            string strCompIdAppType = "";

            IPlanningApplication myApp = CompList.GetByID(m_APPL) as IPlanningApplication;
            if (myApp != null)
            {
                
                strCompIdAppType = myApp.ApplicationType.ApplicationType;
            }

            // Both the application and its type must be present, because the type and status are
            // built into every permission path.
            if (myApp != null && strCompIdAppType != null)
            {
                
                // HaveAccRight takes slash-separated right paths. The first is type-based and
                // contains strCompIdAppType; the second is status-based and ends with the status
                // code. For type T and status S, the paths are "CDR/Planning/Application
                // Types/T/…/Applicant Check In" and "…/Applicant Check In/Status/S".
                bool AccissAppType
                    = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + strCompIdAppType + "/Application/View Application/View Plan Copy/Applicant Check In/Applicant Check In"
                                               , "CDR/Planning/Status Codes/Application/View Application/View Plan Copy/Applicant Check In/Status/" + myApp.PlanApplicationStatus.Code);
                // Links are only ever disabled here, never re-enabled when a right is granted.
                if (!AccissAppType)
                {
                    DisableHyperLink("ttApplicantCheckIn");
                }

                // AccissAppType is reused for each link; each check fully replaces the previous
                // value.
                AccissAppType
                    = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + strCompIdAppType + "/Application/View Application/View Plan Copy/Applicant Check Out/Applicant Check Out"
                                               , "CDR/Planning/Status Codes/Application/View Application/View Plan Copy/Applicant Check Out/Status/" + myApp.PlanApplicationStatus.Code);
                if (!AccissAppType)
                {
                    DisableHyperLink("ttApplicantCheckOut");
                }

                // Outsource check in follows the same pattern for the ttOutsourceCheckIn link.
                AccissAppType
                    = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + strCompIdAppType + "/Application/View Application/View Plan Copy/Outsource Check In/Outsource Check In"
                                               , "CDR/Planning/Status Codes/Application/View Application/View Plan Copy/Outsource Check In/Status/" + myApp.PlanApplicationStatus.Code);
                if (!AccissAppType)
                {
                    DisableHyperLink("ttOutsourceCheckIn");
                }

                // Outsource check out follows the same pattern for the ttOutsourceCheckOut link.
                AccissAppType
                    = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + strCompIdAppType + "/Application/View Application/View Plan Copy/Outsource Check Out/Outsource Check Out"
                                               , "CDR/Planning/Status Codes/Application/View Application/View Plan Copy/Outsource Check Out/Status/" + myApp.PlanApplicationStatus.Code);
                if (!AccissAppType)
                {
                    DisableHyperLink("ttOutsourceCheckOut");
                }

                // Changing copy information follows the same pattern for the ttChangeCopyInfo
                // link.
                AccissAppType
                    = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + strCompIdAppType + "/Application/View Application/View Plan Copy/Change Copy Information/Change Copy Information"
                                               , "CDR/Planning/Status Codes/Application/View Application/View Plan Copy/Change Copy Information/Status/" + myApp.PlanApplicationStatus.Code);
                if (!AccissAppType)
                {
                    DisableHyperLink("ttChangeCopyInfo");
                }

                // The copy status link uses "Status/Plan Copy/Plan Copy" in the type path and
                // "Status/Status/" plus the code in the status path.
                AccissAppType
                    = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + strCompIdAppType + "/Application/View Application/View Plan Copy/Status/Plan Copy/Plan Copy"
                                               , "CDR/Planning/Status Codes/Application/View Application/View Plan Copy/Status/Status/" + myApp.PlanApplicationStatus.Code);
                if (!AccissAppType)
                {
                    DisableHyperLink("ttCopyStatus");
                }

                // Recording review results uses the segmented HasAccess form instead of a right
                // path, again requiring both the type and the status permission.
                AccissAppType
                    = CurrentUser.HasAccess("CDR", "Planning", "Application Types", strCompIdAppType, m_COMPID_Application, "View Application", "View Reviews", "Record Results")
                    && CurrentUser.HasAccess("CDR", "Planning", "Status Codes", m_COMPID_Application, "View Application", "View Reviews", "Record Results", "Status", myApp.PlanApplicationStatus.Code);
                // The InfoViewer attribute names the handler the link invokes. An empty value is
                // set when access is denied, so the attribute always reflects the current rights.
                if (AccissAppType)
                {
                    SetControlAttribute(GetDecoratedName("lbRecordReviewResults"), "InfoViewer", "OnRecordReviewResults");
                }
                else
                {
                    SetControlAttribute(GetDecoratedName("lbRecordReviewResults"), "InfoViewer", "");
                }

                // If the reviews grid is not on the page, its add and visibility settings are
                // skipped.
                Grid gReviewsnApps = (Grid)FindControl(GetDecoratedName("gReviews"));
                if (gReviewsnApps != null)
                {
                    // The add right for the reviews grid uses the path form with both the type and
                    // the status paths.
                    gReviewsnApps.CanAdd = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + strCompIdAppType + "/Application/View Application/View Reviews/Add"
                                                                    , "CDR/Planning/Status Codes/Application/View Application/View Reviews/Add/Status/" + myApp.PlanApplicationStatus.Code);
                    // The "_Outer" wrapper is shown only when the user has the "View Reviews"
                    // right for the type and the "View" right for the status.
                    result += ShowControl(GetDecoratedName("gReviews") + "_Outer"
                                          , CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + strCompIdAppType + "/Application/View Application/View Reviews/View Reviews"
                                                                     , "CDR/Planning/Status Codes/Application/View Application/View Reviews/View/Status/" + myApp.PlanApplicationStatus.Code));
                }
            }

            // Returns the ShowControl result, or Success when the grid was not found.
            return result;
        }

		#endregion

		#region - Access Method for Inspections Area

		/// <summary>
		/// Sets the inspection results link and the inspections grid from the user's rights for the
		/// current application type and status.
		/// </summary>
		private Result SetAccessOnInspectionsArea()
		{
			Result result = Result.Success;

			string strCompIdAppType = "";

            IPlanningApplication myApp = CompList.GetByID(m_APPL) as IPlanningApplication;
            if (myApp != null)
            {
            
            strCompIdAppType = myApp.ApplicationType.ApplicationType;
        }

			// Only the type is checked here before use. The status code is read from myApp inside
			// the checks.
			if (strCompIdAppType != null)
			{
                // Recording inspection results needs both the type and the status permission.
                bool AccissAppType
                    = CurrentUser.HasAccess("CDR", "Planning", "Application Types", strCompIdAppType, m_COMPID_Application, "View Application", "View Inspections", "Record Results")
                    && CurrentUser.HasAccess("CDR", "Planning", "Status Codes", m_COMPID_Application, "View Application", "View Inspections", "Record Results", "Status", myApp.PlanApplicationStatus.Code);
                    
                // The link's InfoViewer is set to OnRecordInspectionResults when allowed, and
                // cleared otherwise.
                if (AccissAppType)
                {
                    SetControlAttribute(GetDecoratedName("lbRecordInspectionResults"), "InfoViewer", "OnRecordInspectionResults");
                }
                else
                {
                    SetControlAttribute(GetDecoratedName("lbRecordInspectionResults"), "InfoViewer", "");
                }

                // The inspections grid is optional; without it only the results link is set.
                Grid gInspectionsnApps = (Grid)FindControl(GetDecoratedName("gInspections"));
                if (gInspectionsnApps != null)
                {
                    // The add right combines the type path and the status path for "View
                    // Inspections/Add".
                    gInspectionsnApps.CanAdd = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + strCompIdAppType + "/Application/View Application/View Inspections/Add"
                                                                        , "CDR/Planning/Status Codes/Application/View Application/View Inspections/Add/Status/" + myApp.PlanApplicationStatus.Code); ;

                    // The wrapper's visibility follows the inspections view right and adds its
                    // result to the return value.
                    result += ShowControl(GetDecoratedName("gInspections") + "_Outer", CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + strCompIdAppType + "/Application/View Application/View Inspections/View Inspections"
                                                                                   , "CDR/Planning/Status Codes/Application/View Application/View Inspections/View/Status/" + myApp.PlanApplicationStatus.Code));
                }
            }

			return result;
		}

		#endregion

		#region - Access Method for Hearings Area

		/// <summary>
		/// Sets the hearings grid's add flag and visibility from the user's rights for the current
		/// application type and status.
		/// </summary>
		private Result SetAccessOnHearingsArea()
		{
			Result result = Result.Success;

			string strCompIdAppType = "";

            IPlanningApplication myApp = CompList.GetByID(m_APPL) as IPlanningApplication;
            if (myApp != null)
            {
            
            strCompIdAppType = myApp.ApplicationType.ApplicationType;
        }

			if (strCompIdAppType != null)
			{
				// Only the grid is affected; there is no results link for hearings.
				Grid gHearingnApps = (Grid)FindControl(GetDecoratedName("gdPlanHearing"));
				if (gHearingnApps != null)
				{
                    // The type path uses "View Hearings" and the status path uses "View Hearing";
                    // both must be granted.
                    gHearingnApps.CanAdd = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + strCompIdAppType + "/Application/View Application/View Hearings/Add"
                                                                        , "CDR/Planning/Status Codes/Application/View Application/View Hearing/Add/Status/" + myApp.PlanApplicationStatus.Code);
                    // The outer wrapper is shown only when both hearing view rights hold.
                    result += ShowControl(GetDecoratedName("gdPlanHearing") + "_Outer", CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + strCompIdAppType + "/Application/View Application/View Hearings/View Hearings"
                                                                                   , "CDR/Planning/Status Codes/Application/View Application/View Hearing/View/Status/" + myApp.PlanApplicationStatus.Code));
				}
			}

			return result;
		}

		#endregion

		#region - Access Method for Conditions Area

		/// <summary>
		/// Sets access on the conditions grid, the approve label, the planning conditions status
		/// label and the planning conditions grid.
		/// </summary>
		private Result SetAccessOnConditionsArea()
		{
			Result result = Result.Success;

			// lbApprvReadOnly ends up holding the conditions view right. It stays false if the
			// conditions grid is not found.
			bool lbApprvReadOnly = false;
			// gpPlancondReadOnly first holds the bulk status change right and is later replaced by
			// the planning conditions view right.
			bool gpPlancondReadOnly = false;

			string strCompIdAppType = "";

            IPlanningApplication myApp = CompList.GetByID(m_APPL) as IPlanningApplication;
            if (myApp != null)
            {
            
            strCompIdAppType = myApp.ApplicationType.ApplicationType;
        }

			if (myApp != null && strCompIdAppType != null)
			{
				// The label is only checked for presence; its attribute is set by decorated name
				// below.
				Welririx.UI.Web.Controls.Label lbApprove = (Welririx.UI.Web.Controls.Label)FindControl(GetDecoratedName("lbApprove"));

				// gcondsnApps first refers to the conditions grid and is reused later for the
				// planning conditions grid.
				Grid gcondsnApps = (Grid)FindControl(GetDecoratedName("gConditions"));
				if (gcondsnApps != null)
				{
                    // Adding conditions needs both the type and the status right for "View
                    // Conditions/View Conditions/Add".
                    gcondsnApps.CanAdd = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + strCompIdAppType + "/Application/View Application/View Conditions/View Conditions/Add"
                                                                        , "CDR/Planning/Status Codes/Application/View Application/View Conditions/View Conditions/Add/Status/" + myApp.PlanApplicationStatus.Code);
                    // CanEdit is set before the approve label is wired, because the label's
                    // handler depends on it.
                    gcondsnApps.CanEdit = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + strCompIdAppType + "/Application/View Application/View Conditions/View Conditions/Update"
                                                                        , "CDR/Planning/Status Codes/Application/View Application/View Conditions/View Conditions/Update/Status/" + myApp.PlanApplicationStatus.Code);
					if (lbApprove != null)
					{
						// Approving conditions is offered only when the user can edit conditions.
						// Otherwise the label's InfoViewer is cleared.
						if (!gcondsnApps.CanEdit)
						{
							SetControlAttribute(GetDecoratedName("lbApprove"), "InfoViewer", "");
						}
						else
						{
							SetControlAttribute(GetDecoratedName("lbApprove"), "InfoViewer", "OnMultiCondApprv");
						}
					}
                    // Deleting conditions uses the same two-part right with the "Delete" action.
                    gcondsnApps.CanDelete = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + strCompIdAppType + "/Application/View Application/View Conditions/View Conditions/Delete"
                                                                        , "CDR/Planning/Status Codes/Application/View Application/View Conditions/View Conditions/Delete/Status/" + myApp.PlanApplicationStatus.Code);
                    // The view right both hides the grid and controls the repositioning of the
                    // planning conditions grid below.
                    lbApprvReadOnly = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + strCompIdAppType + "/Application/View Application/View Conditions/View Conditions/View Conditions"
                                                               , "CDR/Planning/Status Codes/Application/View Application/View Conditions/View Conditions/View/Status/" + myApp.PlanApplicationStatus.Code);
                    gcondsnApps.Visible = lbApprvReadOnly;
				}

                // The bulk status change right is checked by its type path alone, without a status
                // path.
                gpPlancondReadOnly = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + strCompIdAppType + "/Application/View Application/View Conditions/View Planning Conditions/Bulk Status Change");
				string tPlCondDecorator
				    = GetDecoratedName("gPlanConds");
                if (tPlCondDecorator != null)
				{
					// Keeps everything up to and including the last underscore as a prefix. For
					// example, "x_y_gPlanConds" gives "x_y_". With no underscore, LastIndexOf
					// returns -1, so the prefix is empty.
					tPlCondDecorator = tPlCondDecorator.Substring(0, tPlCondDecorator.LastIndexOf("_") + 1);
					// The status label's InfoViewer is cleared without the bulk right and set to
					// ChangePlCondStatus with it.
					if (!gpPlancondReadOnly)
					{
						SetControlAttribute(tPlCondDecorator + "lbPlCondStatus", "InfoViewer", "");
					}
					else
					{
						SetControlAttribute(tPlCondDecorator + "lbPlCondStatus", "InfoViewer", "ChangePlCondStatus");
					}
				}
				// The same variable now refers to the planning conditions grid; the conditions
				// grid's settings are already applied.
				gcondsnApps = (Grid)FindControl(GetDecoratedName("gPlanConds"));
				if (gcondsnApps != null)
				{
                    // The planning conditions add, update and delete rights each need both the
                    // type and the status path.
                    gcondsnApps.CanAdd = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + strCompIdAppType + "/Application/View Application/View Conditions/View Planning Conditions/Add"
                                                                        , "CDR/Planning/Status Codes/Application/View Application/View Conditions/View Planning Conditions/Add/Status/" + myApp.PlanApplicationStatus.Code);
                    gcondsnApps.CanEdit = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + strCompIdAppType + "/Application/View Application/View Conditions/View Planning Conditions/Update"
                                                                        , "CDR/Planning/Status Codes/Application/View Application/View Conditions/View Planning Conditions/Update/Status/" + myApp.PlanApplicationStatus.Code); ;
                    gcondsnApps.CanDelete = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + strCompIdAppType + "/Application/View Application/View Conditions/View Planning Conditions/Delete"
                                                                        , "CDR/Planning/Status Codes/Application/View Application/View Conditions/View Planning Conditions/Delete/Status/" + myApp.PlanApplicationStatus.Code);
                    // This replaces the bulk status change value, which was already applied to the
                    // status label above.
                    gpPlancondReadOnly = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + strCompIdAppType + "/Application/View Application/View Conditions/View Planning Conditions/View Planning Conditions"
                                                               , "CDR/Planning/Status Codes/Application/View Application/View Conditions/View Planning Conditions/View/Status/" + myApp.PlanApplicationStatus.Code);
                    // The planning conditions grid is hidden unless the user has both planning
                    // conditions view rights.
                    gcondsnApps.Visible = gpPlancondReadOnly;
				}

				// When the conditions grid is not viewable, or was not found, the planning
				// conditions grid is positioned absolutely at left 0px, top 35px.
				if (!lbApprvReadOnly)
				{
					gcondsnApps = (Grid)FindControl(GetDecoratedName("gPlanConds"));
					gcondsnApps.Attributes.Add("style", "LEFT: 0px; TOP: 35px; POSITION: absolute;");
				}

			}

			// Always Success; this method only changes control settings.
			return result;
		}

		#endregion

	}


}
