/*
 * Drives PlanApplicationViewerDetail.aspx, which shows and edits one planning application detail
 * record. InitView loads the detail by key, stores it in CompList under the detail id and opens
 * the window; the later handlers fetch it from there. HasAccess combines the detail type's access
 * path with a status-code path. Its result drives the save buttons, the comments control's
 * visibility and whether agency page extensions are loaded into the details tab. Previous and next
 * navigation clears agency children, lets the base load the new keys, refills the window and
 * reapplies these checks. Saving updates the detail, advances the parent application's state and,
 * on Save&Close, asks a viewer parent to reload before the window closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Extensions;
using Welririx.Core.Business;
using Welririx.Core.Data.AgencyPages;
using Welririx.Core.AccessControl;
using Welririx.Core.Conversion;
using Welririx.Core.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Search;
using Welririx.Utilities;


namespace Welririx.CDR.Planning
{
	[Serializable()]
	public class PlanApplicationViewerDetailApplet : InfoViewerApplet
	{
		private const string NavigationBarIdentifier = "nbDetail";
		/// <summary>
		/// Internal button names that DisableSaveButton toggles together.
		/// </summary>
		private const string SaveButtonSessionIdentifier = "btnSave";
		private const string SaveCloseButtonSessionIdentifier = "btnSaveClose";
		/// <summary>
		/// CompList key under which InitView stores the loaded detail and the other methods look it
		/// up.
		/// </summary>
		private const string m_DETAIL_ID ="ApplicationDetail";

		#region Constructor
		public PlanApplicationViewerDetailApplet()
		{
		}
		#endregion
		#region Properties
		/// <summary>
		/// Instance id with "_SOURCE" appended; for example, instance id 12 gives "12_SOURCE".
		/// </summary>
		protected string SessionPopupSource
		{
			get
			{
				return ((Context)VContext).InstanceId + "_SOURCE";
			}
		}
		#endregion

		#region State Management
		protected override Result RetrieveStateSettings()
		{
			Result result = base.RetrieveStateSettings();

			return result;
		}

		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings(final);
		}

		protected override Result SetDefaultValues()
		{
			Result result = base.SetDefaultValues();

			// Deferred validation is set only when the base defaults succeed.
			if (result.IsSuccess)
			{
				PageValidationMode = PageValidationMode.DeferredValidation;
			}
			return result;
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
		}
		#endregion

		#region Rules
		/// <summary>
		/// Queues one command per button so Save and Save &amp; Close are always disabled or
		/// enabled together; both results are accumulated.
		/// </summary>
		private Result DisableSaveButton(bool disable)
		{
			Result res = Result.Success;
			res += Page.AddCommand(new CmdSetInternalButtonDisabled(SaveButtonSessionIdentifier, disable));
			res += Page.AddCommand(new CmdSetInternalButtonDisabled(SaveCloseButtonSessionIdentifier, disable));
			return res;
		}

		/// <summary>
		/// Depth-first search: returns the control itself if it is a NavigationBar, otherwise the
		/// first one found among its descendants in child order, or null.
		/// </summary>
		private NavigationBar findNavBar(Control cont)
		{
			if (cont is NavigationBar)
			{
				return cont as NavigationBar;
			}
			if (cont.HasControls())
			{
				for (int intK = 0; intK < cont.Controls.Count; intK++)
				{
					NavigationBar nbar = findNavBar(cont.Controls[intK]);
					if (nbar != null)
					{
						return nbar;
					}
				}
			}
			return null;			
		}

		/// <summary>
		/// vals must convert to an integer key; Int32.Parse throws otherwise, and the catch shows
		/// an error box instead of propagating the exception.
		/// </summary>
		public override Result InitView(object vals)
		{
			Result res = Result.Success;

			InitInfoViewer(vals /*list of keys*/, m_DETAIL_ID);

			try
			{
				IApplicationDetail appDetl = (IApplicationDetail)NewComponent("Welririx.CDR.Planning.ApplicationDetail");
				if (appDetl != null)
				{
					appDetl.ApplicationDetailKey = Int32.Parse(vals.ToString());
					res = appDetl.LoadByKey();
					// The detail is registered and the window opened only after a successful load,
					// so a failed load returns its result without a window.
					if (res.IsSuccess)
					{
						CompList.Add(appDetl, m_DETAIL_ID);
						OpenWindow(PagePath + "/PlanApplicationViewerDetail.aspx", 685, 536);
					}
				}
			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}

			return res;
		}
        /// <summary>
        /// Sets the save buttons from Update access before the base load; any exception, such as no
        /// detail under the key, shows an error box and the base load still runs.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result res = Result.Success;
            try
            {
                IApplicationDetail appDetl = (IApplicationDetail)CompList.GetByID(m_DETAIL_ID);
                res += DisableSaveButton(!HasAccess("Update", appDetl));
            }

            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            res += base.InitialLoad();

            return res;

        }

        public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
		{
			Result res = Result.Success;

            IApplicationDetail appDetl = (IApplicationDetail)CompList.GetByID(m_DETAIL_ID);
			if (appDetl != null)
			{
				// Agency children are removed only when a target key is given; the window is
				// refilled and the tab, comment and button rules rerun only if ToWindow succeeds.
				if (val != null && val.ToString().Length > 0)
				{
					res += appDetl.RemoveAgencyChildren();
				}

				// Call base InfoPreviousButtonClicked to load list object with new keys
				res += base.InfoPreviousButtonClicked(val, windowClosed);

				if (val != null && val.ToString().Length > 0)
				{
					res += ToWindow(VContext.Data);
					if (res.IsSuccess)
					{
						Rule_swpDetails();
						OnSelectComments();
						res += DisableSaveButton(!HasAccess("Update", appDetl));
					}
				}
			}
			return res;
		}

		public override Result InfoNextButtonClicked(object val, bool windowClosed)
		{
			Result res = Result.Success;

			IApplicationDetail appDetl = (IApplicationDetail)CompList.GetByID(m_DETAIL_ID);
			if (appDetl != null)
			{
				// Same sequence as InfoPreviousButtonClicked, moving to the next record.
				if (val != null && val.ToString().Length > 0)
				{
					res += appDetl.RemoveAgencyChildren();
				}

				// Call base InfoNextButtonClicked to load list object with new keys
				res += base.InfoNextButtonClicked(val, windowClosed);

				if (val != null && val.ToString().Length > 0)
				{
					res += ToWindow(VContext.Data);
					if (res.IsSuccess)
					{
						Rule_swpDetails();
						OnSelectComments();
						res += DisableSaveButton(!HasAccess("Update", appDetl));
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Returns true only when both paths pass; the status path for "Update" and status code
		/// "OPEN" is CDR/Planning/Status Codes/Application Detail/Update/Status/OPEN.
		/// </summary>
		public bool HasAccess(string UpdateView, IApplicationDetail dtl)
		{
			// The Access check needs to be : /CDR/Planning/ApplicationDetailAccessConfigName/Update/PlanApplicationStatus

			bool HasAccess = false;
			IList<string> pathList;
			IList <string> path2 = new List<string>();
			path2.Add("CDR");
			path2.Add("Planning");
			path2.Add("Status Codes");
			path2.Add("Application Detail");
			path2.Add(UpdateView);
			path2.Add("Status");
			path2.Add(dtl.PlanningApplication.PlanApplicationStatus.Code);

			// If the detail type's access path cannot be read, a message box is shown and access
			// is denied.
			Result res = CurrentUser.GetAccessPath(dtl.ApplicationDetailType.AccessItem.AccessId, out pathList);
			if (res.IsSuccess)
			{
				// The last segment is replaced by the requested operation; for example, [...,
				// Detail, View] checked for Update becomes [..., Detail, Update].
				int lastIdx = pathList.Count - 1;
				pathList.RemoveAt(lastIdx);
				pathList.Add(UpdateView);
				if (CurrentUser.HasAccess(pathList) && CurrentUser.HasAccess(path2))
				{
					HasAccess = true;
				}
			}
			else
			{
				OpenMessageBox("There was a problem getting the access id from the application detail type. " + res.Description);
			}

			return HasAccess;
		}

		#region Tab/Page implementation
		/// <summary>
		/// Fills the details tab, then adds agency page extensions only when the detail type has a
		/// class name and the user has View access.
		/// </summary>
		public Result Rule_swpDetails()
		{
			Result				res			= Result.Success;
			string				tabControl	= "tbDetail";

			//draws the grid.
			res += FillTab(GetDecoratedName("tpViewerDetail"), tabControl, PagePath + "/PlanApplicationViewerDetailsTab.ascx");

			if (res.IsSuccess)
			{
				IApplicationDetail	dtl			= (IApplicationDetail)CompList.GetByID(m_DETAIL_ID);

				//After grids area loaded  and data brought in if the class exist then LOAD THE EXTENSION
				if (dtl.ApplicationDetailType.ClassName.Length > 0)
				{
					ArrayList dsNames = new ArrayList();
					dsNames.Add(dtl.ApplicationDetailType.ClassName);

					AgencyPageExtensionColl agencyPageExtColl;
					if (HasAccess("View", dtl))
					{
						// Extensions are looked up by the detail type's class name.
						res = ServerApplication.GetPageExtensionCollection(dsNames, out agencyPageExtColl);
						if (agencyPageExtColl != null)
						{
							Control ctrl = FindControl("UserControlUcc");
							if (ctrl != null)
							{
								UserControlContainer ucc = ctrl as UserControlContainer;
								// The container is bound to this applet instance and moniker
								// before the extensions are added into it.
								ucc.AppletId = ((Context)VContext).InstanceId;
								ucc.AppletMoniker = "Welririx.CDR.Planning.PlanApplicationViewerDetailApplet";
								res += UI.Web.ServerControlUtils.AddPageExtensionCollection(agencyPageExtColl, "PlanApplicationViewerDetail.aspx", ctrl);
							}
						}
					}
				}
			}			
			return res;
		}

		public Result Rule_swpComments()
		{
			Result				res			= Result.Success;
			string				tabControl	= "tbComment";

			//draws the grid.
			res += FillTab(GetDecoratedName("tpViewerDetail"), tabControl, PagePath + "/PlanApplicationViewerDetailCommentsTab.ascx");
			return res;
		}

		/// <summary>
		/// Tries three routes in turn: the control found directly, a visible attribute on its
		/// decorated name, or loading the comments tab and searching again; if the last lookup
		/// fails, nothing changes.
		/// </summary>
		public Result OnSelectComments()
		{
			Result				res	= Result.Success;
			IApplicationDetail	dtl	= (IApplicationDetail)CompList.GetByID(m_DETAIL_ID);
			object ctlObj = FindControl("hcComments");
			HTMLComments hco = ctlObj as HTMLComments;
			if (hco != null)
			{
				hco.Visible = HasAccess("View", dtl);
			}
			else
			{
				string decName = GetDecoratedName("hcComments");
				if (decName != null)
				{
					res += SetControlAttribute(decName, "visible", HasAccess("View", dtl));
				}
				else
				{
					Rule_swpComments();
					hco = FindControl("hcComments") as HTMLComments;
					if (hco != null)
					{
						hco.Visible = HasAccess("View", dtl);
					}
				}
			}
			return res;
		}

		public Result OnClickSaveAndClose()
		{
			Result res = Result.Success;
			res += OnSave("Save&Close");
			return res;
		}

		public Result OnSave(params object[] objValues)
		{
            Result res = Result.Success;

            // Nothing is saved if page validation fails, and res stays Success in that case.
            if (ValidatePageControls())
			{
				IApplicationDetail  dtl    = (IApplicationDetail)CompList.GetByID(m_DETAIL_ID);
                
				if (dtl != null)
				{
					string ClickType = NullDefault.StringDefault;

                    // The first argument, when present, selects the click type;
                    // OnClickSaveAndClose passes "Save&Close".
                    if (objValues != null)
                    {
                        if (objValues.Length > 0)
                        {
                            ClickType = Converter.CastToString(objValues[0]);
                        }
                    }

					res = dtl.Update();
                    if (res.IsSuccess)
                    {
                        // The parent application is loaded on demand before its next state is
                        // processed.
                        if (!dtl.PlanningApplication.IsLoaded)
                        {
                            dtl.PlanningApplication.Load();
                        }

						res += dtl.PlanningApplication.ProcessNextState();
						if (res.IsSuccess)
                        {
							// Call the default save to process switching tabs etc
							res = this.DefaultSaveRule();
                        }
                    }

                    if (res.IsSuccess)
                    {
                        // The applet is marked clean only when every save step succeeded.
                        this.IsClean = true;
                    }


                    if (res.IsSuccess && ClickType.Equals("Save&Close"))
                    {
                        // Only an application viewer parent is asked to reload; the window closes
                        // either way.
                        if ((ParentDelegate != null) && ParentDelegate.Moniker.Equals("Welririx.CDR.Planning.PlanApplicationViewerApplet"))
                        {
                            res += CallParentDelegate("OnApplicationReload", null);
                        }

                        // Close the window
                        res += CloseModalView();
                    }
                }
            }

            return res;
		}

		/// <summary>
		/// Performs the same reload-and-close as Save&amp;Close without saving.
		/// </summary>
		public Result OnClose()
		{
			Result				res	= Result.Success;

			if ((ParentDelegate != null) && ParentDelegate.Moniker.Equals("Welririx.CDR.Planning.PlanApplicationViewerApplet"))
			{
				res += CallParentDelegate("OnApplicationReload", null);
			}

			// Close the window
			res += CloseModalView();
			return res;
		}
		#endregion
		#endregion
    }
}
