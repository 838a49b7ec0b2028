using Welririx.Core;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	/// <summary>The viewer's actions, as a user takes them from the viewer: the screen opens, does its work, and the viewer shows the result.</summary>
	public class ViewerActionsTests
	{
		[Fact]
		public void ChangeStatusStateFromTheViewerComesBackToTheViewerShowingTheNewStatus()
		{
			Host host = new Host();
			PlanningApplication app = ProcessFixture.Saved("PL-1");
			VisualApplet viewer = host.Start("Welririx.CDR.Planning.PlanApplicationViewerApplet", app.ApplicationNumber);

			Host.Post(viewer, "OnChangeStatusState");
			Result saved = Host.Post(host.Top, "OnChangeStateStatusSave", "ebProcessStatus", "REVIEW", "ebApplicationStatus", "HOLD");

			// The result's description becomes the failure message.
			Assert.True(saved.IsSuccess, saved.Description);
			Assert.Same(viewer, host.Top);
			// The label carries more than the code, so only containment is checked.
			Assert.Contains("HOLD", (string)AppletHost.DisplayValue(viewer, "labelAppStat1"));
		}
	}
}
