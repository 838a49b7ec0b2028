/*
 * Checks in outsourced plan copies from a modal window. InitView builds a collection holding only
 * the application's copies whose status is OutSource, and stores it under PLANCOPIES for the grid.
 * On save, each selected row receives the location, status date and comments entered on the page
 * and goes through CheckInCopy. OnSelectGrid fills the location box when a single row is selected.
 */
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Welririx.CDR.Planning
{
    public class PlanPlanCopyOutsourceCheckInApplet : ChildVisualApplet
    {
        private const String PLANCOPIES = "PlanCopies";
        private const String WINDOW_TITLE = "Outsource Check In Plan Copy";
        private const String PLANCOPY = "PlanCopy";
        private const String PLANCOPYMONIKER = "Welririx.CDR.Planning.PlanCopy";
        private const String PLANCOPIESMONIKER = "Welririx.CDR.Planning.PlanCopyCollection";

        public PlanPlanCopyOutsourceCheckInApplet()
        {
        }

        #region Overridden Methods

        protected override String PageUrl
        {
            get
            {
                return PagePath + "/PlanPlanCopyOutsourceCheckIn.aspx";
            }
        }

        /// <summary>
        /// The state key is unique per view instance, and CleanUpStateSettings clears it.
        /// </summary>
        protected String SessionPopupSource
        {
            get
            {
                return VContext.InstanceId + "_SOURCE";
            }
        }

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            ClearStateValue(SessionPopupSource);
        }

        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;
            try
            {
                result = base.SetDefaultValues();
            }
            catch (Exception e)
            {
                OpenErrorBox(e);
            }
            return result;
        }

        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            result = base.InitialLoad();
            IPlanCopy planCopy = (IPlanCopy)CompList.GetByID(PLANCOPY);
            if (null != planCopy)
            {
                planCopy.CurrentLocationDateTime = System.DateTime.Now;
                planCopy.CopyStatusDateTime = System.DateTime.Now;
            }
            return result;
        }

        /// <summary>
        /// The argument must be an IPlanningApplication. A cast failure is caught and shown in an
        /// error box. Only copies whose status is OutSource enter the new collection, so the grid
        /// lists just those.
        /// </summary>
        public override Result InitView(Object planApplication)
        {
            Result result = Result.Success;
            try
            {
                IPlanCopy oPlanCopy = (IPlanCopy)NewComponent(PLANCOPYMONIKER);
                if (null != oPlanCopy)
                    CompList.Add(oPlanCopy, PLANCOPY);

                IPlanCopyCollection oPlanCopyColl = (IPlanCopyCollection)NewComponent(PLANCOPIESMONIKER);
                if (null != oPlanCopyColl)
                {
                    foreach (IPlanCopy copy in ((IPlanningApplication)planApplication).PlanCopies)
                    {
                        CopyStatus status = copy.CopyStatus;
                        if (status == CopyStatus.OutSource)
                            oPlanCopyColl.Add(copy);
                    }
                }
                CompList.Add(oPlanCopyColl, PLANCOPIES);

                if (result.IsSuccess)
                    result = OpenModalWindow(PageUrl, 720, 511, WINDOW_TITLE);
            }
            catch (Exception e)
            {
                OpenErrorBox(e);
            }
            return result;
        }

        /// <summary>
        /// Updates every copy in the filtered collection whose key matches. A key that is not in
        /// the collection changes nothing and returns Success.
        /// </summary>
        private Result FindAndUpdateCopy(int CopyKey)
        {
            Result result = Result.Success;
            IPlanCopyCollection oPlanCopies = (IPlanCopyCollection)CompList.GetByID(PLANCOPIES);

            if (null != oPlanCopies)
            {
                String oldCode = NullDefault.StringDefault;
                foreach (IPlanCopy oPlanCopy in oPlanCopies)
                {
                    if (oPlanCopy.PlanCopyKey == CopyKey)
                    {
                        oldCode = oPlanCopy.CurrentLocation.Code;
                        oPlanCopy.CurrentLocation.Code = GetControlValue("ebLocation").ToString();
                        // A real code, meaning one that is neither the default nor a single space,
                        // stamps the current time only if the code changed. Any other code resets
                        // the time to the default.
                        if (oPlanCopy.CurrentLocation.Code != NullDefault.StringDefault && oPlanCopy.CurrentLocation.Code.CompareTo(" ") != 0)
                        {
                            if (!oldCode.Equals(oPlanCopy.CurrentLocation.Code))
                                oPlanCopy.CurrentLocationDateTime = System.DateTime.Now;
                        }
                        else
                            oPlanCopy.CurrentLocationDateTime = NullDefault.DateTimeDefault;

                        // DateTime.Parse throws on text it cannot read. OnSavePlanCopy catches the
                        // exception for that row, shows it in an error box, and moves on to the
                        // next row.
                        oPlanCopy.CopyStatusDateTime = System.DateTime.Parse(GetControlValue("ebStatusDate").ToString());
                        oPlanCopy.LogComments = GetControlValue("htmlComments").ToString();
                        result += oPlanCopy.CheckInCopy();
                    }
                }
            }
            return result;
        }

        public Result OnSavePlanCopy()
        {
            Result result = Result.Success;

            // Rows are processed only after the page controls pass validation. Rows whose
            // PlanCopyKey is 1 or lower are skipped.
            if (ValidatePageControls())
            {
                GridState grdPlanCopy = (GridState)GetControlValue("gPlanCopy");
                if (null != grdPlanCopy)
                    foreach (GridState.GridRow planCopy in grdPlanCopy.SelectedRows)
                    {
                        try
                        {
                            Int32 CopyKey = Int32.Parse(planCopy.Cells["PlanCopyKey"].Value.ToString());
                            if (CopyKey > 1)
                            {
                                result += FindAndUpdateCopy(CopyKey);
                                if (result != Result.Success)
                                    break;
                                result = CloseModalView();
                            }
                        }
                        catch (Exception theException)
                        {
                            OpenErrorBox(theException);
                        }
                    }
            }
            return result;
        }

        /// <summary>
        /// With several rows selected, or none, the location box is cleared, and a location typed
        /// then is applied to every selected copy on save.
        /// </summary>
        public Result OnSelectGrid()
        {
            Result result = Result.Success;
            GridState grdPlanCopy = (GridState)GetControlValue("gPlanCopy");

            if (null != grdPlanCopy)
                if (grdPlanCopy.SelectedRows.Count == 1)
                {
                    SetControlValue("ebLocation", grdPlanCopy.SelectedRows[0].Cells["CurrentLocation"].Value);
                }
                else
                {
                        SetControlValue("ebLocation", NullDefault.StringDefault);
                }

            return result;
        }

        public Result OnClosePlanCopy()
        {
            Result result = Result.Success;
            result = CloseModalView();
            return result;
        }
        #endregion
    }
}
