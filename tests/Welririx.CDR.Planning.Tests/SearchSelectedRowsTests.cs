/*
 * Tests the search commands that act on the selected rows of gdSearch. Applications saved through
 * the start screen are listed, rows are posted as an index list, and the outcome is read from the
 * store with Store.Find.
 */
using System.Linq;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	/// <summary>The search's commands for the selected rows of the search grid.</summary>
	public class SearchSelectedRowsTests
	{
		[Fact]
		public void ChangeAPInfoForSeveralOpensTheMultipleViewAndChangesEach()
		{
			Host host = new Host();
			SearchPlanApplicationsTests.SaveThroughTheStart(host, 0, "Oak Street", "Smith");
			SearchPlanApplicationsTests.SaveThroughTheStart(host, 0, "Elm Road", "Jones");
			VisualApplet search = host.Start("Welririx.CDR.Planning.SearchPlanApplicationsApplet");
			Host.Post(search, "OnSearch");

			// Two rows open one multi-application page, and one save writes the description to
			// both.
			Host.Post(search, "OnChangeAPInfo", "gdSearch", "0,1");
			Assert.Equal("/CDR/Planning/PlanChangeMultiAPInfo.aspx", host.Top.ViewPage);
			Host.Post(host.Top, "OnPlanChangeAPInfoSave", "HTMLDescOfWork", "Two lots");
			Assert.Same(search, host.Top);
			Assert.Contains(search.Messages, m => m.Value == "The applications were updated.");
			Assert.Equal(new[] { "Two lots", "Two lots" }, Store.Find("PlanningApplication", null).Cast<PlanningApplication>().Select(p => p.Comments));
		}

		[Fact]
		public void DeleteAsksForTheSelectedApplicationThenDeletesIt()
		{
			Host host = new Host();
			string keep = SearchPlanApplicationsTests.SaveThroughTheStart(host, 0, "Oak Street", "Smith"), gone = SearchPlanApplicationsTests.SaveThroughTheStart(host, 1, "Elm Road", "Jones");
			VisualApplet search = host.Start("Welririx.CDR.Planning.SearchPlanApplicationsApplet");
			Host.Post(search, "OnSearch");

			// Delete accepts one row; with two rows, only the message is added.
			Host.Post(search, "OnDeleteApplication", "gdSearch", "0,1");
			Assert.Contains(search.Messages, m => m.Value == "Select only one application for this command.");
			Host.Post(search, "OnDeleteApplication", "gdSearch", "1");
			// The confirm page replaces the search's own view rather than opening a new applet.
			// Its text is matched exactly, two leading spaces included.
			Assert.Equal("/CDR/Planning/PlanApplicationDeleteConfirm.aspx", search.ViewPage);
			Assert.Equal("  Delete A/P # " + gone + "?", search.GetControlValue("tbPlanDeleteConfirm"));

			// OK deletes the application and puts the search page back on the same applet.
			Host.Post(search, "OnDeleteConfirmOK");
			Assert.Equal("/CDR/Planning/SearchPlanApplications.ascx", search.ViewPage);
			Assert.Contains(search.Messages, m => m.Value == "The application was deleted.");
			Assert.Equal(new[] { keep }, Store.Find("PlanningApplication", null).Cast<PlanningApplication>().Select(p => p.ApplicationNumber));

			// an application with a fee is reported as marked deleted
			Store.Find("PlanningApplication", null).Cast<PlanningApplication>().Single().AddFee(new PlanningFee { FeeCode = new FeeCode { Code = "APPL" }, Amount = 10 });
			// The one application left now has a fee, so OK reports it as marked deleted.
			Host.Post(search, "OnDeleteApplication", "gdSearch", "0");
			Host.Post(search, "OnDeleteConfirmOK");
			Assert.Contains(search.Messages, m => m.Value == "The application has fees: it was marked as deleted.");
		}
	}
}
