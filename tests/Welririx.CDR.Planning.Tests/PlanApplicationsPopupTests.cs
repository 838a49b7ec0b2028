/*
 * Tests the viewer's application number popup. It filters applications by type, and the picked
 * number goes into the viewer's number box, from which a search opens that application.
 */
using System.Linq;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	public class PlanApplicationsPopupTests
	{
		[Fact]
		public void TheViewersNumberPopupListsMatchesAndThePickedOneIsShown()
		{
			Host host = new Host();
			SearchPlanApplicationsTests.SaveThroughTheStart(host, 0, "Oak Street", "Smith");
			// The two saved with index 1 are the ones the REZ filter below returns, in the order
			// they were saved.
			string rez1 = SearchPlanApplicationsTests.SaveThroughTheStart(host, 1, "Elm Road", "Jones"), rez2 = SearchPlanApplicationsTests.SaveThroughTheStart(host, 1, "Oak Lane", "Smith");
			VisualApplet viewer = host.Start("Welririx.CDR.Planning.PlanApplicationViewerApplet");
			AppletHost.Post(viewer, null, "OnApplicationNoPopup", "btnFind");
			VisualApplet popup = host.Top;

			Host.Post(popup, "OnSearch", "ebApplType", "REZ");
			GridState grid = (GridState)popup.GetControlValue("gdSearch");
			Assert.Equal(new[] { rez1, rez2 }, grid.Rows.Select(r => r["gridColumn1"].Value));
			// Row 1 is the second REZ application.
			AppletHost.Post(popup, null, "OnSelect", "gdSearch", "1");

			Assert.Same(viewer, host.Top);
			Assert.Equal(rez2, viewer.GetControlValue("EBApplicationNumber"));
			// Searching with that number loads the application into the viewer.
			Host.Post(viewer, "OnSearchApplications", "EBApplicationNumber", rez2);
			Assert.Equal(rez2, AppletHost.DisplayValue(viewer, "lblAPNo"));
		}
	}
}
