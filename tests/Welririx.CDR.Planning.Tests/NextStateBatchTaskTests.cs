/*
 * Tests the next-state batch task's settings inside the task maintenance screen. Validating the
 * screen writes the application type, work type, priority and commit count into the task's XML
 * config. An application type that isn't a planning type fails validation.
 */
using Welririx.Core;
using Welririx.Core.BatchProcessing;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	public class NextStateBatchTaskTests
	{
		[Fact]
		public void KnownCodesAreKeptInTheTaskConfigAndAnUnknownTypeIsRefused()
		{
			Host host = new Host();
			VisualApplet screen = host.Start("Welririx.UI.Web.Host.TaskMaintenanceApplet");
			VisualApplet task = screen.FindChild("Welririx.CDR.Planning.ProcessNextStateControlApplet").Target;

			// Posting with no event name fills the child's boxes. The record count box becomes the
			// nNumOfRecsToCommit element.
			Host.Post(task, null, "ebApplType", "SUB", "ebWorkType", "NEW", "ebPriority", "HIGH", "ebNumOfRec", "25");
			Assert.True(Host.Post(screen, "OnValidate").IsSuccess);
			string xml = ((ITaskApplet)task).TaskConfig;
			Assert.Contains("<ApplicationType>SUB</ApplicationType>", xml);
			Assert.Contains("<WorkType>NEW</WorkType>", xml);
			Assert.Contains("<Priority>HIGH</Priority>", xml);
			Assert.Contains("<nNumOfRecsToCommit>25</nNumOfRecsToCommit>", xml);

			// Only the type changes, and XXX is refused through the result's description.
			Host.Post(task, null, "ebApplType", "XXX");
			Result r = Host.Post(screen, "OnValidate");
			Assert.False(r.IsSuccess);
			Assert.Equal("The application type is not a planning application type.", r.Description);
		}
	}
}
