/*
 * Shows the log entries of one plan copy in a modal window. InitView loads the log collection for
 * the given copy key and opens the window only if that load succeeds. The close handler simply
 * closes the modal view.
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
    public class PlanPlanCopyLogApplet : ChildVisualApplet
    {
        private const String PLANCOPYLOG = "PlanCopyLog";
        private const String WINDOW_TITLE = "Plan Copy Log";
        private const String PLANCOPYLOGCOLLECTIONMONIKER =
            "Welririx.CDR.Planning.PlanCopyLogCollection";

        public PlanPlanCopyLogApplet()
        {
        }

        #region Overridden Methods

        protected override String PageUrl
        {
            get
            {
                return PagePath + "/PlanPlanCopyLog.aspx";
            }
        }
        
        /// <summary>
        /// Adds no state of its own to clear, and only defers to the base cleanup.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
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
            return result;
        }

        /// <summary>
        /// planCopyKey must be a boxed int. Any other type throws InvalidCastException, which is
        /// caught and shown in an error box, and the result returned is still Success.
        /// </summary>
        public override Result InitView(Object planCopyKey)
        {
            Result result = Result.Success;
            try
            {
                IPlanCopyLogCollection loadColl =
                    (IPlanCopyLogCollection)NewComponent(PLANCOPYLOGCOLLECTIONMONIKER);
                loadColl.PlanCopy = (int)planCopyKey;
                // When the load fails, the collection is not registered and no window opens. The
                // failed result is returned to the caller.
                result = loadColl.Load();
                if (result.IsSuccess)
                {
                    CompList.Add(loadColl, PLANCOPYLOG);

                    if (result.IsSuccess)
                        result = OpenModalWindow(PageUrl, 700, 346, WINDOW_TITLE);
                }
            }
            catch (Exception e)
            {
                OpenErrorBox(e);
            }
            return result;
        }

        public Result OnClosePlanCopyLog()
        {
            Result result = Result.Success;
            result = CloseModalView();
            return result;
        }
        #endregion
    }
}
