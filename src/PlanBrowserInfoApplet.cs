/*
 * Shows a planning application's status tab in a browser detail pane. InitViewEx reads the key,
 * which is an applicant key when action is "0", loads the application into the stored component
 * and sets PrimaryKey. PageUrl picks the full tab or a blank one using a view-rights result that
 * is cached in state. OnPlanApplViewer opens the full application viewer for the loaded
 * application.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Security.Controls;

namespace Welririx.CDR.Planning
{
	public class PlanBrowserInfoApplet : BrowserDetailApplet
	{
        /// <summary>
        /// Checks the rights for both the application type and its status code, and caches the
        /// result until CleanUpStateSettings. With no application component it returns false
        /// without caching.
        /// </summary>
        protected Boolean ApplViewRights
        {
            get
            {
                if (this.GetStateValue("ApplViewRights") == null)
                {
                    IPlanningApplication applcomp = (IPlanningApplication)CompList.GetByID("PlanningApplication");
                    if (applcomp != null)
                    {
                        Boolean applviewrights = CurrentUser.HaveAccRight(
                            "CDR/Planning/Application Types/" + applcomp.ApplicationType.ApplicationType + "/Application/View Application/View Application",
                            "CDR/Planning/Status Codes/Application/View Application/View/Status/" + applcomp.PlanApplicationStatus.Code);
                        this.SaveStateValue("ApplViewRights", applviewrights);
                        return applviewrights;
                    }
                    return false;
                }
                return (Boolean)this.GetStateValue("ApplViewRights");
            }
        }

		protected override string PageUrl
		{
			get
			{
                if (this.ApplViewRights)
                    return PagePath + "/PlanApplViewerTabStatus.ascx";
                else
                    return PagePath + "/PlanApplViewerTabStatusBlank.ascx";
			}
		}

		private int appKey;

		protected override Result SetDefaultValues()
		{
			Result result = base.SetDefaultValues();

			CompList.Add(NewComponent("Welririx.CDR.Planning.PlanningApplication"), "PlanningApplication");

			return result;
		}

		protected override Result RetrieveStateSettings()
		{
			Result result = base.RetrieveStateSettings();
			return result;
		}

		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings(final);
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
            this.ClearStateValue("ApplViewRights");
		}
		
		/// <summary>
		/// The key may be a string, parsed with Int32.Parse, or an Int32; any other type shows a
		/// message and returns NoDataFound. When action is "0", the key identifies an applicant,
		/// and the application key is taken from that applicant.
		/// </summary>
		public Result InitViewEx(object key, string id, string action)
		{
			Result result = Result.Success;

			if (key != null)
			{
				if (key is string)
				{
					appKey = Int32.Parse((string)key);
				}
				else if (key is Int32)
				{
					appKey = (Int32)key;
				}
				else
				{
					OpenMessageBox("Check the key's type.");
					result = Result.NoDataFound;
					return result;
				}
                IApplicant comp_a2p = (IApplicant)NewComponent("Welririx.CDR.Planning.Applicant", CurrentUser);
                if (action == "0")
                {
                    comp_a2p.ApplicantKey = appKey;
                    result = comp_a2p.LoadByKey();
                }

				// A result code of 100 follows the same path as a failed load, so PrimaryKey
				// becomes 1.
				if (result.IsSuccess && result.Code != 100L)
				{
                    IPlanningApplication comp = (IPlanningApplication)CompList.GetByID("PlanningApplication");
                    result = comp.Clear();
                    if (result.IsSuccess)
                    {
                        if (action == "0")
                        {
                            comp.PlanningApplicationKey = comp_a2p.PlanningApplication.PlanningApplicationKey;
                        }
                        else
                        {
                            comp.PlanningApplicationKey = appKey;
                        }
                        result = comp.LoadByKey();
                    }

					if (result.IsSuccess && result.Code != 100L)
						this.PrimaryKey = appKey;
					else
						this.PrimaryKey = 1;
				}
			}

			// A null key skips loading and goes straight to the base view setup.
			if (result.IsSuccess)
			{
				result = base.InitViewEx(key, id);
			}

			return result;
		}

		/// <summary>
		/// Always succeeds; this pane has nothing to validate.
		/// </summary>
		public override Result OnValidate()
		{
			Result result = Result.Success;
			return result;
		}

		public Result OnPlanApplViewer()
		{
			Result result = Result.Success;
			IPlanningApplication plan = (IPlanningApplication)CompList.GetByID("PlanningApplication");
			// Only keys above 1 open the viewer, and the viewer's result is not passed back.
			if (plan != null && plan.PlanningApplicationKey > 1)
			{
				CallChildApplet("Welririx.CDR.Planning.PlanApplicationViewerApplet", null, plan.PlanningApplicationKey);
			}
			return result;
		}
	}
}
