/*
 * Drives the search screen's row actions, where the selected rows are given as a comma-separated
 * list of zero-based row indexes. A refused change is reported back on the search, and a
 * successful one moves on to the screen that follows.
 */
using Welririx.UI.Web;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	/// <summary>The milestone change and the application information change for rows selected in the search, and the milestone popup opened with no type.</summary>
	public class ChangesFromSearchTests
	{
		[Fact]
		public void AWorkTypeTheTypeOfTheSelectedRowsRefusesIsReportedOnTheSearch()
		{
			Host host = new Host();
			ProcessFixture.Saved("PL-1");
			PlanningApplication two = ProcessFixture.Saved("PL-2");
			VisualApplet search = host.Start("Welririx.CDR.Planning.SearchPlanApplicationsApplet");
			Host.Post(search, "OnSearch");
			// Rows "0,1" select both saved applications.
			Host.Post(search, "OnChangeAPInfo", "gdSearch", "0,1");
			Host.Post(host.Top, "OnPlanChangeAPInfoSave", "WorkTypeEditBox", "ALT");
			// The refused change closes its screen and leaves the search on top. The message there
			// lists the applications that could not be updated, and PL-2 keeps an empty work type.
			Assert.Same(search, host.Top);
			Assert.Contains(search.Messages, m => m.Value.StartsWith("The following application(s) cannot be updated"));
			Assert.Equal("", ProcessFixture.Stored(two.PlanningApplicationKey).WorkType.Code);
		}

		[Fact]
		public void OneSelectedRowChangesItsMilestoneAndTheStatusScreenFollows()
		{
			Host host = new Host();
			PlanningApplication app = ProcessFixture.Saved("PL-1");
			VisualApplet search = host.Start("Welririx.CDR.Planning.SearchPlanApplicationsApplet");
			Host.Post(search, "OnSearch");
			Host.Post(search, "OnChangeStatusState", "gdSearch", "0");

			// With one row selected, a successful save opens the application status screen rather
			// than going back to the search.
			Assert.True(Host.Post(host.Top, "OnChangeStateStatusSave", "ebProcessStatus", "REVIEW", "ebApplicationStatus", "INREV").IsSuccess);
			Assert.Equal("Welririx.CDR.Planning.PlanningApplicationStatusApplet", host.Top.Moniker);
			Assert.Equal("REVIEW", ProcessFixture.Stored(app.PlanningApplicationKey).ProcessState.Code);
		}

		[Fact]
		public void TheMilestonePopupOpenedWithNoTypeListsEveryTypesMilestones()
		{
			Host host = new Host();
			VisualApplet popup = host.Start("Welririx.CDR.Planning.PlanProcessStatePopupApplet");
			Assert.True(Host.Post(popup, "OnSearch").IsSuccess);
			// With no type given, the popup lists 12 milestones, against the four listed for a
			// single application's type.
			Assert.Equal(12, ProcessFixture.Column(popup, "gdSearch", "gcCode").Length);
		}
	}
}
