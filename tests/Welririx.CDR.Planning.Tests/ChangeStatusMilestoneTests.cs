/*
 * Exercises the screen that changes a planning application's milestone and status: picking a
 * milestone from its popup, saving it with a log comment for one application, and saving it for a
 * selection of applications. Each test builds a new Host, which resets the store, so applications
 * saved by the fixture start at the INTAKE milestone, as the second test relies on.
 */
using System.Collections;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	public class ChangeStatusMilestoneTests
	{
		[Fact]
		public void AMilestonePickedFromThePopupIsSavedWithItsStatusAndLogged()
		{
			Host host = new Host();
			PlanningApplication app = ProcessFixture.Saved("PL-1");
			VisualApplet change = host.Start("Welririx.CDR.Planning.PlanChangeStatusStateApplet", app.PlanningApplicationKey);

			ProcessFixture.Post(change, "ProcessStatePopup", "ebProcessStatus");
			VisualApplet popup = host.Top;
			Host.Post(popup, "OnSearch");
			Assert.Equal(new[] { "INTAKE", "REVIEW", "DECISION", "CLOSED" }, ProcessFixture.Column(popup, "gdSearch", "gcCode"));
			// Row "1" is zero-based, so it picks REVIEW, the second code of the list asserted
			// above. Picking a milestone also fills the application status box, here with INREV.
			Host.Post(popup, "OnSelect", "gdSearch", "1");
			Assert.Equal("REVIEW", change.GetControlValue("ebProcessStatus"));
			Assert.Equal("INREV", change.GetControlValue("ebApplicationStatus"));

			// The comment posted with the save is written to a StatusLog entry, along with the
			// milestone the application moved to.
			Assert.True(Host.Post(change, "OnChangeStateStatusSave", "ebProcessStatus", "REVIEW", "ebApplicationStatus", "INREV", "HTMLStatusLogComments", "Plans in").IsSuccess);
			PlanningApplication saved = ProcessFixture.Stored(app.PlanningApplicationKey);
			Assert.Equal("REVIEW", saved.ProcessState.Code);
			Assert.Equal("INREV", saved.PlanApplicationStatus.Code);
			Assert.Contains(Store.Table("StatusLog"), l => ((StatusLog)l).Comments == "Plans in" && ((StatusLog)l).MilestoneTo == "REVIEW");
		}

		[Fact]
		public void ASelectionOfApplicationsTakesTheMilestoneAndAnUnknownStatusIsRefused()
		{
			Host host = new Host();
			PlanningApplication one = ProcessFixture.Saved("PL-1"), two = ProcessFixture.Saved("PL-2");
			ArrayList keys = new ArrayList { one.PlanningApplicationKey, two.PlanningApplicationKey };
			// Started with the key list, a flag and the first application's type key, in place of
			// a single application key.
			VisualApplet change = host.Start("Welririx.CDR.Planning.PlanChangeStatusStateApplet", keys, true, one.ApplicationType.ApplicationTypeKey);

			// An unknown status code is refused with a message. No application in the selection
			// changes, so the second one still stands at INTAKE.
			Host.Post(change, "OnChangeStateStatusSave", "ebProcessStatus", "REVIEW", "ebApplicationStatus", "NOPE");
			Assert.Contains(change.Messages, m => m.Value == "Invalid Status Code");
			Assert.Equal("INTAKE", ProcessFixture.Stored(two.PlanningApplicationKey).ProcessState.Code);

			// Only the status is posted because the REVIEW milestone posted before is still in its
			// box. This save moves every key in the list.
			Host.Post(change, "OnChangeStateStatusSave", "ebApplicationStatus", "HOLD");
			foreach (int key in keys)
			{
				PlanningApplication saved = ProcessFixture.Stored(key);
				Assert.Equal("REVIEW", saved.ProcessState.Code);
				Assert.Equal("HOLD", saved.PlanApplicationStatus.Code);
			}
		}
	}
}
