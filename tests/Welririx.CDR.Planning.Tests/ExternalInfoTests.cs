/*
 * Tests the planning part of the external information host screen. It lists the applications at an
 * address key, and the screen's validation needs an application number in the planning child.
 */
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	public class ExternalInfoTests
	{
		[Fact]
		public void TheHostScreenShowsTheApplicationsOfAnAddressAndValidateNeedsTheApplicationNumber()
		{
			Host host = new Host();
			PlanningApplication app = ChangeApplicantsTests.Saved("Lee");
			// Only this application gets address key 3, so the list below holds just its number.
			app.Address.AddressKey = 3;
			app.Save();
			ChangeApplicantsTests.Saved("Moss");
			VisualApplet screen = host.Start("Welririx.UI.Web.Host.ExternalInfoApplet");
			VisualApplet info = screen.FindChild("Welririx.CDR.Planning.PlanAPInfoExternalApplet").Target;

			Host.Post(screen, "OnShowAddress", "ebAddressKey", "3");
			GridState grid = (GridState)info.GetControlValue("gPlanAPInfoExternal");
			Assert.Equal(new object[] { app.ApplicationNumber }, grid.Rows.Select(row => row["gcApplNumber"].Value));

			Result r = Host.Post(screen, "OnValidate");
			Assert.False(r.IsSuccess);
			Assert.Contains(info.Messages, m => m.Key == "ebApplicationNumber");
			// Posting with no event name sets the number in the child's box, after which the whole
			// screen validates.
			Host.Post(info, null, "ebApplicationNumber", app.ApplicationNumber);
			Assert.True(Host.Post(screen, "OnValidate").IsSuccess);
		}
	}
}
