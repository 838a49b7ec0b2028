/*
 * Each test starts the planning application viewer in a Host for a saved application and posts an
 * action that opens another screen on top. It then completes or closes that screen and checks that
 * the viewer is back on top and shows the result. Host.Top finds the screen just opened, so it is
 * read straight after the opening post.
 */
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	/// <summary>The viewer after the screens it opens have done their work.</summary>
	public class ViewerSeamsTests
	{
		[Fact]
		public void TheViewerShowsTheNewPrimaryApplicantWhenChangeApplicantsFinishes()
		{
			Host host = new Host();
			PlanningApplication app = ChangeApplicantsTests.Saved("Lee", "Moss");
			VisualApplet viewer = host.Start("Welririx.CDR.Planning.PlanApplicationViewerApplet", app.ApplicationNumber);
			Host.Post(viewer, "OnChangeApplicants");
			VisualApplet change = host.Top;
			AppletHost.DisplayValue(change, "gApplicants");
			// Row "1" must be the applicant Moss, because the final assertion expects Moss as the
			// primary applicant.
			AppletHost.Post(change, null, "OnUpdateApplicant", "gApplicants", "1");
			Host.Post(change, "OnPlanApplicantEditSave", "PrimaryApplCheckBox", "true");
			// Answers yes to the primary-applicant check before the screen is finished.
			Host.Post(change, "OnPrimaryCheckYesClick");
			Result fin = Host.Post(change, "OnPlanChangeApplicantsFinish");
			Assert.True(fin.IsSuccess, fin.Description + fin.Exception);
			Assert.Same(viewer, host.Top);
			Assert.Equal("Moss", AppletHost.DisplayValue(viewer, "lblPrimaryAppl"));
		}

		[Fact]
		public void AnAddressAddedAsAnAssociatedSiteFromTheViewerIsShownThere()
		{
			Host host = new Host();
			PlanningApplication app = ChangeApplicantsTests.Saved("Lee");
			VisualApplet viewer = host.Start("Welririx.CDR.Planning.PlanApplicationViewerApplet", app.ApplicationNumber);
			// Switches the viewer to its property tab before adding an associated site.
			AppletHost.Post(viewer, null, "Rule_swpProperty", "tpApplInfo", "tabRule_swpProperty");
			Host.Post(viewer, "OnAssocPropAdd");
			VisualApplet select = host.Top;
			// The address is typed into the address child of the site selection screen, not into
			// the selection screen itself.
			Host.Post(select.FindChild("Welririx.Property.AddressFullApplet").Target, null, "ebHouseNumber", "40", "ebStreetName", "Mill Lane");
			Host.Post(select, "OnSiteSelect");
			Assert.Same(viewer, host.Top);
			GridState sites = (GridState)AppletHost.DisplayValue(viewer, "grAssocProp");
			Assert.Equal(new object[] { "40 Mill Lane, Welby" }, sites.Rows.Select(r => r["gcAssocAddress"].Value));
		}

		[Fact]
		public void TheHearingsAndTransactionsPagesOpenFromTheViewerAndCloseBackToIt()
		{
			Host host = new Host();
			PlanningApplication app = ChangeApplicantsTests.Saved("Lee");
			// Exactly one hearing is saved, so the hearings grid must show one row.
			new PlanningHearing { PlanningApplicationKey = app.PlanningApplicationKey, HearingType = "Hearing" }.Save();
			VisualApplet viewer = host.Start("Welririx.CDR.Planning.PlanApplicationViewerApplet", app.ApplicationNumber);
			foreach (string action in new[] { "OnMeetingsHearings", "OnViewTransactions" })
			{
				Host.Post(viewer, action);
				Assert.NotSame(viewer, host.Top);
				// Only the hearings page has a grid to check.
				if (action == "OnMeetingsHearings") Assert.Single(((GridState)AppletHost.DisplayValue(host.Top, "gdHearings")).Rows);
				Host.Post(host.Top, "OnNavigationClose");
				Assert.Same(viewer, host.Top);
			}
		}
	}
}
