/*
 * Tests checks on work type changes: the change applet rejects a work type the application's type
 * does not allow, and the business object rejects a change that a milestone forbids.
 */
using Welririx.Core;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	public class ChangeApplicationInfoTests
	{
		[Fact]
		public void AWorkTypeTheTypeDoesNotAllowIsRefusedAndAnAllowedOneIsSaved()
		{
			Host host = new Host();
			PlanningApplication app = ProcessFixture.Saved("PL-1");
			VisualApplet change = host.Start("Welririx.CDR.Planning.PlanChangeAPInfoApplet", app.PlanningApplicationKey);

			// ALT is refused with a message, and the stored work type stays empty.
			Host.Post(change, "OnPlanChangeAPInfoSave", "WorkTypeEditBox", "ALT");
			Assert.Contains(change.Messages, m => m.Value == "Invalid Work Type");
			Assert.Equal("", ProcessFixture.Stored(app.PlanningApplicationKey).WorkType.Code);

			// An allowed code is saved together with its description, the occupancy type and the
			// work description text, which is stored as Comments.
			Assert.True(Host.Post(change, "OnPlanChangeAPInfoSave", "WorkTypeEditBox", "NEW", "OccupancyTypeEditBox", "RES", "HTMLDescOfWork", "Three lots").IsSuccess);
			PlanningApplication saved = ProcessFixture.Stored(app.PlanningApplicationKey);
			Assert.Equal("NEW", saved.WorkType.Code);
			Assert.Equal("New development", saved.WorkType.Description);
			Assert.Equal("RES", saved.OccupancyType.Code);
			Assert.Equal("Three lots", saved.Comments);
		}

		[Fact]
		public void AConstraintOfTheMilestoneRefusesAChange()
		{
			Host host = new Host();
			PlanningApplication app = ProcessFixture.Saved("PL-1");
			// The application is moved to DECISION first; UpdateApplication then fails with the
			// milestone's message without any applet involved.
			app.ProcessState.Code = "DECISION";
			app.UpdateProcessState(new StatusLog());
			app.WorkType.Code = "NEW";
			Result r = app.UpdateApplication();
			Assert.False(r.IsSuccess);
			Assert.Equal("The Work Type can't be changed at the milestone DECISION.", r.Description);
		}
	}
}
