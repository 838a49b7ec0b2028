using System;
using System.Collections;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Search;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Controls.SchemaControls;
using Welririx.UI.Web.Events;


namespace Welririx.CDR.Planning
{
    /// <summary>
    /// Planning applet.  Lets you copy conditions from one planning application to many. Selection of multiple applications is done by calling another 
    /// applet.
    /// </summary>
    public class PlanGroupPlanCopyConditionsApplet : ChildVisualApplet
    {
        /// <summary>
        /// Page that hosts this applet; InitView opens it as a modal window.
        /// </summary>
        protected override string PageUrl
        {
            get { return PagePath + "/PlanGroupPlanCopyConditions.aspx"; }
        }

        #region Private constants

        /// <summary>
        /// The page title
        /// </summary>
        private const string PAGETITLE = "Copy Planning Conditions";
        /// <summary>
        /// Moniker for the collection that holds the target applications the conditions are copied
        /// to.
        /// </summary>
        private const string PLANNINGCOLLECTIONMONIKER = "Welririx.CDR.Planning.PlanningApplicationCollection";
        /// <summary>
        /// This is the name under wich the applications are stored in CompList
        /// </summary>
        private const string PLANNINGAPPLICATIONS = "PlanningApplications";

        /// <summary>
        /// Monkier we use to create a component for the  PlanningApplication
        /// </summary>
        private const string COMPONENTMONIKER = "Welririx.CDR.Planning.PlanningApplication";

        /// <summary>
        /// This is the name under wich the application is stored in CompList
        /// </summary>
        private const string BOUNDCOMPONENT = "PlanningApplication";
        /// <summary>
        ///  Monkier we use to create a component for the  PlanningApplication conditions collection
        /// </summary>
        private const string CONDITIONSMONIKER = "Welririx.CDR.Planning.PlanningConditionCollection";
        /// <summary>
        /// This is the name under wich the application's conditions are stored in CompList
        /// </summary>
        private const string CONDITIONSCOMPONENT = "PlanningConditions";

        #endregion


        public PlanGroupPlanCopyConditionsApplet()
        {
        }

        /// <summary>
        /// Session key scoped to this applet instance, so two open instances never read each
        /// other's popup source.
        /// </summary>
        protected string SessionPopupSource
        {
            get { return VContext.InstanceId + "_SOURCE"; }
        }
        #region Applet methods

        /// <summary>
        /// This function initialise the applet value based on the key passed in argument
        /// The launcher must pass an array with the applications that will be part of the collection for which the conditions will be copied
        /// </summary>
        /// <param name="keys">array of application keys, ALL must be integer</param>
        /// <returns>Result to report to calling applet</returns>
        public Result InitView(ArrayList keys)
        {
            Result res = Result.Success;

            try
            {
                // Both start empty. RefreshPage fills them once an application number is entered.
                // If either cannot be created, nothing is registered and no window opens, yet the
                // method still returns Success.
                IPlanningApplication app = (IPlanningApplication)NewComponent(COMPONENTMONIKER);
                IPlanningConditionCollection conds = (IPlanningConditionCollection)NewComponent(CONDITIONSMONIKER);
                if (app != null
                    && conds != null)
                {
                    // Each key is loaded into its own component and added here. Keys with no
                    // matching application are skipped without any message.
                    IPlanningApplicationCollection planningApps = (IPlanningApplicationCollection)
                                                                  NewComponent(PLANNINGCOLLECTIONMONIKER);
                    if (planningApps != null
                        )
                    {
                        foreach (object item in keys)
                        {
                            IPlanningApplication planningApp = (IPlanningApplication)NewComponent(COMPONENTMONIKER);
                            if (planningApp != null)
                            {
                                // Each key must be a boxed int. Any other type throws
                                // InvalidCastException, which is caught below and shown in an
                                // error box, and the window is not opened.
                                planningApp.PlanningApplicationKey = (int)item;
                                // The load result is overwritten by the next key and then by
                                // OpenModalWindow, so a failed load never reaches the caller.
                                res = planningApp.LoadByKey();
                                if (res.IsSuccess
                                        && !res.IsNoDataFound)
                                {
                                    planningApps.Add(planningApp);
                                }
                            }
                        }

                        // These three names are how OnCopyConditions and RefreshPage find the
                        // components later, so they are registered before the window opens.
                        CompList.Add(planningApps, PLANNINGAPPLICATIONS);
                        CompList.Add(app, BOUNDCOMPONENT);
                        CompList.Add(conds, CONDITIONSCOMPONENT);
                        res = OpenModalWindow(PageUrl, 630, 466, PAGETITLE);
                    }
                }
            }
            catch (Exception err)
            {
                OpenErrorBox(err);
            }
            return res;
        }


        protected override Result InitialLoad()
        {
            Result res = Result.Success;

            try
            {
                res = base.InitialLoad();
            }
            catch (Exception err)
            {
                OpenErrorBox(err);
            }

            return res;
        }

        #endregion
        #region Applet events

        /// <summary>
        /// This event copy the selected conditions to all the selected applications
        /// </summary>
        /// <returns></returns>
        public Result OnCopyConditions()
        {
            Result res = Result.Success;
            // A new collection is built on every click, so conditions selected on an earlier click
            // are not carried over.
            IPlanningConditionCollection toSave = (IPlanningConditionCollection)NewComponent(CONDITIONSMONIKER);
            IPlanningConditionCollection selectedConditions =
                (IPlanningConditionCollection)CompList.GetByID(CONDITIONSCOMPONENT);
            IPlanningApplicationCollection selectedApps = (IPlanningApplicationCollection)CompList.GetByID(PLANNINGAPPLICATIONS);
            try
            {
                GridState grid = (GridState)GetControlValueContaining("gPlanConds");
                if (grid != null
                    && toSave != null
                    && selectedConditions != null
                    && selectedApps != null
                    )
                {
                    // Find witch conditions where selected
                    foreach (GridState.GridRow row in grid.SelectedRows)
                    {
                        // Linear search by key. Each grid row adds at most one condition, and a
                        // row whose key is not in the loaded conditions adds nothing. A
                        // non-numeric gcKey throws FormatException, which is caught below.
                        foreach (IPlanningCondition cond in selectedConditions)
                        {
                            if (cond.PlanningConditionKey
                                == Int32.Parse(row.Cells["gcKey"].Value.ToString()))
                            {
                                res = toSave.Add(cond);
                                break;
                            }
                        }
                    }
                    // Add those condition to the selected applications.
                    foreach (IPlanningApplication app in selectedApps)
                    {
                        // Stops at the first application that fails. Applications earlier in the
                        // list keep the conditions already added to them, and the window stays
                        // open. With no rows selected, an empty collection is passed to every
                        // application.
                        res = app.AddNewPlanningConditions(toSave);
                        if (!res.IsSuccess)
                        {
                            break;
                        }
                    }

                    // The window closes only when every application accepted the conditions.
                    if (res.IsSuccess)
                    {
                        // this operation cant fail, if error it will simply lock up the ui
                        res = CloseModalView(true);
                    }
                }
            }
            catch (Exception err)
            {
                OpenErrorBox(err);
            }
            return res;
        }

        public Result OnCopyConditionsClose()
        {
            Result res = Result.Success;

            // this operation cant fail, if error it will simply lock up the ui
            res = CloseModalView(true);
            return res;
        }

        /// <summary>
        /// This event handle the normal close of a popup
        /// </summary>
        /// <returns></returns>
        public Result PopupClosed(params object[] info)
        {
            Result res = Result.Success;

            // Only a GridState payload is acted on. Any other close leaves the session entry in
            // place.
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                // The id of the control that launched the popup, stored by PlanApplicationsPopup.
                // It is removed right after reading so a later popup cannot reuse it.
                string ctrlID = (string)VContext.Session[SessionPopupSource];
                VContext.Session.Remove(SessionPopupSource);

                GridState state = info[0] as GridState;
                if (state != null)
                {
                    // The chosen key goes into the launching control, then the page is refreshed
                    // so the conditions for that application are shown.
                    res = SetControlValue(ctrlID, Converter.CastToString(state.SelectedKey));
                    if (res.IsSuccess)
                    {
                        res = RefreshPage();
                    }

                }
            }

            return res;
        }

        public Result OnApplicationChanged()
        {
            Result res = Result.Success;
            res = RefreshPage();
            return res;
        }


        /// <summary>
        /// This function refresh the conditions on the page after a new application has been selected.
        /// </summary>
        public Result RefreshPage()
        {
            Result res = Result.Success;
            IPlanningApplication app = (IPlanningApplication)CompList.GetByID(BOUNDCOMPONENT);
            IPlanningConditionCollection conds = (IPlanningConditionCollection)CompList.GetByID(CONDITIONSCOMPONENT);
            if (app != null
                && conds != null)
            {
                // Clear The condition
                res = conds.Clear();
                if (res.IsSuccess)
                {
                    // Find an application to pull the conditions from
                    app.ApplicationNumber = (string)GetControlValueContaining("ebAppNo");
                    res = app.LoadByID();
                    if (res.IsSuccess
                        && !res.IsNoDataFound)
                    {
                        // FInd the conditions from this applications
                        res = app.LoadNewPlanningConditions(ref conds);
                        GridState state = (GridState)GetControlValueContaining("gPlanConds");
                        if (state != null
                            )
                        {
                            res = state.Refresh(true);
                        }
                    }
                }
            }
            return res;
        }


        /// <summary>
        /// This event open the application popup to find selected applications
        /// </summary>
        /// <returns></returns>
        public Result PlanApplicationsPopup()
        {
            Result res = Result.Success;
            object[] param = new object[1];
            param[0] = true;

            // Save response value in session object
            VContext.Session[SessionPopupSource] = VContext.SourceID;

            res = CallChildApplet("Welririx.CDR.Planning.PlanApplicationsPopupApplet", new EventDelegate(PopupClosed), param);
            return res;
        }

        #endregion

        /// <summary>
        ///     Clean up the session stuff use by the popup
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
        }
    }
}
