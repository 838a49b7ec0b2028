using System;
using System.Web;

using Welririx.Core;
using Welririx.Core.UserAdministration;
using Welririx.Core.Business;
using Welririx.Search;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Controls.SchemaControls;
using Welririx.UI.Web.Schema;
using Welririx.UI.Web.Helpers;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Applet showing the meeting and hearing page of a planning application.
	/// </summary>
    public class PlanMeetingHearingApplet : ChildVisualApplet
    {
        /// <summary>
        /// Key provided by calling applet to use
        /// </summary>
        private const string m_PLANNINGAPPLICATION = "PlanningApplication";

        /// <summary>
        /// Session key under which the popup source is stored
        /// </summary>
        protected string SessionPopupSource
        {
            // Prefixing with the instance id gives each applet instance its own session entry.
            get { return VContext.InstanceId + "_SOURCE"; }
        }

        #region State management
        /// <summary>
        /// Clear all state settings that are stored accross postbacks
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // The key name must match the one used by SaveStateValue and GetStateValue elsewhere
            // in this class.
            base.CleanUpStateSettings();

            ClearStateValue("PlanningApplicationKey");
        }
        #endregion State management

        /// <summary>
        /// This function initialise the applet with the planning application key
        /// </summary>
        /// <param name="objKey">Key of the planning application, expected to be an integer
        /// </param>
        /// <returns>Result of the operation</returns>
        public override Result InitView(Object objKey)
        {
            Result result = Result.Success;
            try
            {
                // Unboxing needs a boxed Int32. Null, or any other numeric type such as a boxed
                // long, throws and lands in the catch below.
                Int32 planningAppkey = (Int32)objKey;

                // Save the key for future use
                SaveStateValue("PlanningApplicationKey", planningAppkey);

                // SetDefaultValues registers this component under the same key; a null here means
                // the component list was lost.
                IPlanningApplication planningApp = (IPlanningApplication)CompList.GetByID(m_PLANNINGAPPLICATION);
                if (planningApp == null)
                {
                    // possible session expiry.
                    return HandleSessionExpiration();
                }

                planningApp.PlanningApplicationKey = planningAppkey;

                result = planningApp.LoadByKey();

                // LoadByKey can report success with the NoDataFound code, so the window opens only
                // when a record was actually found.
                if (result.IsSuccess && result.Code != Result.NoDataFound.Code)
                {
                    result = OpenWindow(PagePath + "/" + "PlanMeetingHearing.aspx", 800, 636);
                }
            }
            catch (Exception err)
            {
                OpenErrorBox(err);
            }
            return result;

        }

        /// <summary>
        /// Mandatory function for all applet
        /// </summary>
        /// <returns>Result of the operation</returns>
        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;
            try
            {
                result = base.SetDefaultValues();

                if (CompList != null)
                {
                    result = CompList.Clear();
                }

                // The component is added only when clearing the list succeeded.
                if (result.IsSuccess)
                {
                    // Registered under m_PLANNINGAPPLICATION so InitView can fetch it back with
                    // CompList.GetByID.
                    CompList.Add(NewComponent("Welririx.CDR.Planning.PlanningApplication", Context.CurrentUser), m_PLANNINGAPPLICATION);
                }
            }
            catch (Exception err)
            {
                OpenErrorBox(err);
            }

            return result;
        }

        /// <summary>
        /// Used to initialize the information on the whole applet screen
        /// </summary>
        /// <returns>Result of the operation</returns>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            try
            {
                // Without this label nothing is loaded and Success is returned.
                Welririx.UI.Web.Controls.Label label = (Welririx.UI.Web.Controls.Label)FindControl("lbApplicationNumber");
                if (label != null)
                {
                    // A separate component is created here, so the one held in CompList is left
                    // untouched.
                    IPlanningApplication planningApp = (IPlanningApplication)ServerApplication.NewComponent("Welririx.CDR.Planning.PlanningApplication", null, CurrentUser);

                    if (planningApp != null)
                    {
                        // This relies on InitView having saved the key. If the state value is
                        // missing, the unboxing throws and the catch below handles it.
                        planningApp.PlanningApplicationKey = (int)GetStateValue("PlanningApplicationKey");
                        result = planningApp.LoadByKey();
                        // When no record is found, the label keeps its markup text.
                        if (result.IsSuccess && result.Code != Result.NoDataFound.Code)
                        {
                            // Load app number
                            label.Text = "Application #: " + planningApp.ApplicationNumber;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                OpenErrorBox(err);
            }

            return result;
        }

        /// <summary>
        /// The view is closed only if the message box opened successfully.
        /// </summary>
        protected Result HandleSessionExpiration()
        {
            Result result = OpenMessageBox("Your session has expired. Restart this process.");
            if (result.IsSuccess)
            {
                result = CloseView();
            }
            return result;
        }
    }


}
