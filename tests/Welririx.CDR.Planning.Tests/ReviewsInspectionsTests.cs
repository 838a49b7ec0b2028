/*
 * Tests reviews and inspections from the planning screens. Applications are put at REVIEW or saved
 * through the start screen, and activities are created from the viewer or from a search row. Each
 * is then checked on the viewer's grids, the Check Status screen and the stored process state.
 * Result screens open from selected grid rows, and a freshly started viewer reads values back
 * after a save.
 */
using System;
using System.Linq;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	/// <summary>Reviews and inspections created, listed on the viewer's tabs, their results recorded, opened from Check Status.</summary>
	public class ReviewsInspectionsTests
	{
		/// <summary>
		/// Starts the viewer by number and posts the reviews tab rule, then the inspections tab
		/// rule, so one viewer serves both grids.
		/// </summary>
		private static VisualApplet Viewer(Host host, string number)
		{
			VisualApplet viewer = host.Start("Welririx.CDR.Planning.PlanApplicationViewerApplet", number);
			AppletHost.Post(viewer, null, "Rule_swpReviews", "tpApplInfo", "tabReviews");
			AppletHost.Post(viewer, null, "Rule_swpInspections", "tpApplInfo", "tabInspections");
			return viewer;
		}

		/// <summary>A column of the grid as the page shows it.</summary>
		private static string[] Listed(VisualApplet applet, string grid, string column)
		{
			// DisplayValue's return value is dropped; it runs before Column reads the grid's cell
			// values.
			AppletHost.DisplayValue(applet, grid);
			return ProcessFixture.Column(applet, grid, column);
		}

		/// <summary>An application at the REVIEW milestone, which its reviews and inspections without a result hold.</summary>
		private static PlanningApplication AtReview(string number)
		{
			PlanningApplication app = ProcessFixture.Saved(number);
			// The code is set and stored through UpdateProcessState, not reached through
			// ProcessNextState.
			app.ProcessState.Code = "REVIEW";
			app.UpdateProcessState(new StatusLog());
			return app;
		}

		[Fact]
		public void ReviewsFromTheViewerAreListedOpenOnesHoldTheApplicationAndTheirResultsAreRecorded()
		{
			Host host = new Host();
			PlanningApplication app = AtReview("PL-1");
			VisualApplet viewer = Viewer(host, app.ApplicationNumber);
			// Types are entered in either case and listed in upper case, fire as FIRE, in creation
			// order.
			foreach (string[] typed in new[] { new[] { "fire", "Hydrants" }, new[] { "ENG", "Drainage" } })
			{
				Host.Post(viewer, "OnCreateReview");
				Host.Post(host.Top, "OnCreateSave", "ebTypeCode", typed[0], "hcComments", typed[1]);
			}
			Assert.Same(viewer, host.Top);
			Assert.Equal(new[] { "FIRE", "ENG" }, Listed(viewer, "gReviews", "gcReviewType"));

			Host.Post(viewer, "OnCheckStatus");
			VisualApplet status = host.Top;
			// Both open reviews show as one Failed status row, with each review's comments as a
			// sub row in creation order; z1 zooms the second, Drainage.
			GridState reviews = (GridState)status.GetControlValue("grevStatus");
			Assert.Equal("Failed", reviews.Rows.Single()["gcStatusR"].Value);
			Assert.Equal(new object[] { "Hydrants", "Drainage" }, reviews.SubDataSource.Rows.Cast<System.Data.DataRow>().Select(r => r["gcItemDescriptionR"]));
			AppletHost.Post(status, null, "OnSubRowZoom", "grevStatus", "z1");
			Assert.Equal("Welririx.CDR.Planning.PlanReviewViewerApplet", host.Top.Moniker);
			Assert.Equal("Drainage", AppletHost.DisplayValue(host.Top, "hcComments"));
			Host.Post(host.Top, "OnActivityClose");
			Host.Post(status, "OnNavigationClose");

			// With no row selected only the message is added. One row opens the single result
			// screen and two rows open the group screen.
			Host.Post(viewer, "OnRecordReviewResults");
			Assert.Contains(viewer.Messages, m => m.Value == "Select at least one row of the grid.");
			Host.Post(viewer, "OnRecordReviewResults", "gReviews", "0");
			Assert.Equal("Welririx.CDR.Planning.PlanReviewRecordResultApplet", host.Top.Moniker);
			Host.Post(host.Top, "OnRecordResultSave", "ebResultCode", "revise");
			// revise is stored as REVISE on row 0 only; the second review has no result, which
			// Column returns as null.
			Assert.Equal(new[] { "REVISE", null }, Listed(viewer, "gReviews", "gcReviewResult"));
			Host.Post(viewer, "OnRecordReviewResults", "gReviews", "0,1");
			Assert.Equal("Welririx.CDR.Planning.PlanReviewRecordResultGroupApplet", host.Top.Moniker);
			Host.Post(host.Top, "OnRecordResultSave", "ebResultCode", "APPROVED");

			// A newly started viewer reads the reviews again, so both results saved by the group
			// screen show.
			Assert.Equal(new[] { "APPROVED", "APPROVED" }, Listed(Viewer(host, app.ApplicationNumber), "gReviews", "gcReviewResult"));
		}

		[Fact]
		public void AnInspectionFromASearchRowIsListedByTheViewerAndItsResultRecorded()
		{
			Host host = new Host();
			string number = SearchPlanApplicationsTests.SaveThroughTheStart(host, 0, "Oak Street", "Smith");
			VisualApplet search = host.Start("Welririx.CDR.Planning.SearchPlanApplicationsApplet");
			Host.Post(search, "OnSearch");
			Host.Post(search, "OnCreateInspection", "gdSearch", "0");
			Assert.Equal("/CDR/Planning/CreatePlanActivity.aspx", host.Top.ViewPage);
			// BLDG is refused with a message; SITE with a scheduled date saves and returns to the
			// search.
			Host.Post(host.Top, "OnCreateSave", "ebTypeCode", "BLDG");
			Assert.Contains(host.Top.Messages, m => m.Value == "\"BLDG\" is not one of the inspection types.");
			Host.Post(host.Top, "OnCreateSave", "ebTypeCode", "SITE", "ebScheduledDate", "2026-05-04");
			Assert.Same(search, host.Top);
			Assert.Contains(search.Messages, m => m.Value == "The applications were updated.");

			VisualApplet viewer = Viewer(host, number);
			Assert.Equal(new[] { "SITE" }, Listed(viewer, "gInspections", "gcInspectionType"));
			Host.Post(viewer, "OnRecordInspectionResults", "gInspections", "0");
			Host.Post(host.Top, "OnRecordResultSave", "ebResultCode", "passed", "hcResultComments", "Sign posted");
			// passed is recorded as PASSED, seen through a new viewer.
			Assert.Equal(new[] { "PASSED" }, Listed(Viewer(host, number), "gInspections", "gcInspectionResult"));
		}

		[Fact]
		public void AnOpenInspectionHoldsTheApplicationAtItsMilestoneUntilItsResultIsRecorded()
		{
			Host host = new Host();
			PlanningApplication app = AtReview("PL-1");
			app.WorkType.Code = "NEW";
			app.Priority.Code = "HIGH";
			app.Save();
			Inspection inspection = new Inspection { TypeCode = "SITE", ScheduledDate = DateTime.Today };
			Assert.True(inspection.Create(app.ApplicationNumber).IsSuccess);

			// While the inspection is open the process stays at REVIEW; once a FAILED result is
			// recorded, the next call reaches DECISION.
			app.ProcessNextState();
			Assert.Equal("REVIEW", ProcessFixture.Stored(app.PlanningApplicationKey).ProcessState.Code);
			inspection.RecordResult("FAILED", DateTime.MinValue, "");
			app.ProcessNextState();
			Assert.Equal("DECISION", ProcessFixture.Stored(app.PlanningApplicationKey).ProcessState.Code);
		}
	}
}
