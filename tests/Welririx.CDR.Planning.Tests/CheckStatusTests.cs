/*
 * Checks the application status screen, whose grids list what keeps an application at its
 * milestone: empty required fields, and other items such as plan copies or an approval. The
 * show-all box switches the misc grid between the items holding the application and every item
 * with its result.
 */
using Welririx.UI.Web;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	public class CheckStatusTests
	{
		[Fact]
		public void TheGridsListWhatHoldsTheApplicationAndShowAllListsTheRest()
		{
			Host host = new Host();
			PlanningApplication app = ProcessFixture.Saved("PL-1");
			VisualApplet status = host.Start("Welririx.CDR.Planning.PlanCheckApplicationStatusApplet", true, app.PlanningApplicationKey);

			Assert.Equal("INTAKE", status.GetControlValue("ebProcessState"));
			// An application saved by the fixture is held by its plan copies and has no empty
			// required field.
			Assert.Equal(new[] { "Plan Copies" }, ProcessFixture.Column(status, "gMiscStatus", "gcTitleM"));
			Assert.Empty(ProcessFixture.Column(status, "gRequiredStatus", "gcTitleRF"));

			// With show all checked, the grid lists all three misc items with their outcomes.
			// Unchecking the box brings it back to a single row.
			Host.Post(status, "OnShowAllChecked", "cbShowAll", "true");
			Assert.Equal(new[] { "Successful", "Successful", "Failed" }, ProcessFixture.Column(status, "gMiscStatus", "gcStatusM"));

			Host.Post(status, "OnShowAllChecked", "cbShowAll", "false");
			Assert.Single(ProcessFixture.Column(status, "gMiscStatus", "gcStatusM"));
		}

		[Fact]
		public void AnEmptyRequiredFieldHoldsTheApplication()
		{
			Host host = new Host();
			PlanningApplication app = ProcessFixture.Saved("PL-1");
			// Clearing Comments leaves the Description of Work required field empty.
			app.Comments = "";
			app.Save();
			VisualApplet status = host.Start("Welririx.CDR.Planning.PlanCheckApplicationStatusApplet", true, app.PlanningApplicationKey);
			Assert.Equal(new[] { "Description of Work" }, ProcessFixture.Column(status, "gRequiredStatus", "gcTitleRF"));
		}

		[Fact]
		public void AMilestoneThatNeedsApprovalListsTheApproval()
		{
			Host host = new Host();
			PlanningApplication app = ProcessFixture.Saved("PL-1", "REZ");
			app.PlanCopies.Add(new PlanCopy());
			app.WorkType.Code = "NEW";
			app.Priority.Code = "HIGH";
			app.Save();
			// With a plan copy, a work type and a priority set, the REZ application can move on.
			// Its next milestone is DECISION, where an approval is the only item listed.
			app.ProcessNextState();
			VisualApplet status = host.Start("Welririx.CDR.Planning.PlanCheckApplicationStatusApplet", true, app.PlanningApplicationKey);
			Assert.Equal("DECISION", status.GetControlValue("ebProcessState"));
			Assert.Equal(new[] { "Approval" }, ProcessFixture.Column(status, "gMiscStatus", "gcTitleM"));
		}
	}
}
