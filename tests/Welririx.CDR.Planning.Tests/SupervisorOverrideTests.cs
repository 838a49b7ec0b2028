/*
 * Tests how a saved application moves through its milestones. Saved leaves it at INTAKE, and
 * either a supervisor override or one ProcessNextState call moves it on, checked on a copy
 * reloaded from the store.
 */
using System.Linq;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	public class SupervisorOverrideTests
	{
		[Fact]
		public void TheOverrideIsRecordedAndTheHeldApplicationMovesOn()
		{
			Host host = new Host();
			PlanningApplication app = ProcessFixture.Saved("PL-1");
			Assert.Equal("INTAKE", ProcessFixture.Stored(app.PlanningApplicationKey).ProcessState.Code);
			// The override applet is started by key and offers REVIEW as the next milestone;
			// saving stores one SupervisorApproval from INTAKE for this key.
			VisualApplet over = host.Start("Welririx.CDR.Planning.PlanSupervisorOverrideApplet", app.PlanningApplicationKey);
			Assert.Equal("REVIEW", over.GetControlValue("ebMilestoneTo"));

			Assert.True(Host.Post(over, "OnSupervisorOverrideSave").IsSuccess);
			Assert.Equal("REVIEW", ProcessFixture.Stored(app.PlanningApplicationKey).ProcessState.Code);
			SupervisorApproval approval = (SupervisorApproval)Store.Table("SupervisorApproval").Single();
			Assert.Equal("INTAKE", approval.MilestoneFrom.Code);
			Assert.Equal(app.PlanningApplicationKey, approval.PlanningApplicationKey);
		}

		[Fact]
		public void AnApplicationMovesOnWhileItsChecksPassAndStopsWhereApprovalIsNeeded()
		{
			Host host = new Host();
			PlanningApplication app = ProcessFixture.Saved("PL-1");
			app.PlanCopies.Add(new PlanCopy());
			app.WorkType.Code = "NEW";
			app.Priority.Code = "HIGH";
			app.Save();
			// With a plan copy, work type and priority saved, one call moves the application from
			// INTAKE past REVIEW to DECISION and sets its status to PENDING.
			app.ProcessNextState();
			PlanningApplication saved = ProcessFixture.Stored(app.PlanningApplicationKey);
			Assert.Equal("DECISION", saved.ProcessState.Code);
			Assert.Equal("PENDING", saved.PlanApplicationStatus.Code);
		}
	}
}
