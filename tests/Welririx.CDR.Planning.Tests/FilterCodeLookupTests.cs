/*
 * Drives the change-information screen of a saved application through the work-type lookup,
 * checking the listed codes, the empty-selection error and that the picked code fills the box and
 * survives a save.
 */
using Welririx.UI.Web;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	public class FilterCodeLookupTests
	{
		[Fact]
		public void ChangeApplicationInfosWorkTypeLookupListsTheTypesWorkTypesAndFillsTheBox()
		{
			Host host = new Host();
			PlanningApplication app = ProcessFixture.Saved("PL-1", "REZ");
			VisualApplet change = host.Start("Welririx.CDR.Planning.PlanChangeAPInfoApplet", app.PlanningApplicationKey);

			ProcessFixture.Post(change, "OnWorkTypePopup", "WorkTypeEditBox");
			VisualApplet lookup = host.Top;
			Assert.EndsWith("/PlanFilterCodePopup.aspx", lookup.ViewPage);
			Assert.Equal(new[] { "NEW", "ALT" }, ProcessFixture.Column(lookup, "gdCodes", "gcCode"));

			// An empty grid value selects no row, so OnSelect returns its error and the lookup
			// stays open.
			Host.Post(lookup, "OnSelect", "gdCodes", "");
			Assert.Contains(lookup.Messages, m => m.Value == "Select a code from the list.");

			// "1" picks the second listed row, ALT, which closes the lookup and returns control to
			// the change screen.
			Host.Post(lookup, "OnSelect", "gdCodes", "1");
			Assert.Same(change, host.Top);
			Assert.Equal("ALT", change.GetControlValue("WorkTypeEditBox"));

			Assert.True(Host.Post(change, "OnPlanChangeAPInfoSave", "WorkTypeEditBox", "ALT", "NoOfPlanEditBox", "3", "SquareFtEditBox", "1250").IsSuccess);
			PlanningApplication saved = ProcessFixture.Stored(app.PlanningApplicationKey);
			Assert.Equal("ALT", saved.WorkType.Code);
			Assert.Equal(3, saved.NumberOfPlans);
			Assert.Equal(1250m, saved.BuildingArea);
		}
	}
}
