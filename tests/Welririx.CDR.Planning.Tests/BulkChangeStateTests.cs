/*
 * A search applet lists applications of a type, and posting its selected rows opens the bulk
 * change applet. Saving there moves every selected application to the chosen state and updates the
 * search grid's rows in place. Applications whose process lacks the state are reported in the
 * change applet's messages.
 */
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	public class BulkChangeStateTests
	{
		private static PlanningApplication Stored(string number)
		{
			PlanningApplication a = new PlanningApplication { ApplicationNumber = number };
			a.LoadByID();
			return a;
		}

		[Fact]
		public void TheSelectedFoundApplicationsMoveToTheChosenStateAndAStateIsRequired()
		{
			Host host = new Host();
			// AddApplication assigns each number, and the array keeps creation order, so indexes 0
			// and 2 are the two SUB applications.
			string[] numbers = new[] { "SUB", "REZ", "SUB", "VAR" }.Select(type =>
			{
				PlanningApplication a = new PlanningApplication();
				a.ApplicationType.ApplicationType = type;
				a.AddApplication();
				return a.ApplicationNumber;
			}).ToArray();
			VisualApplet search = host.Start("Welririx.CDR.Planning.PlanBulkStateChangeSearchApplet");
			Host.Post(search, "OnSearch", "ebApplType", "SUB");
			GridState grid = (GridState)search.GetControlValue("gdSearch");
			Assert.Equal(new object[] { numbers[0], numbers[2] }, grid.Rows.Select(r => r["gcApNumber"].Value).ToArray());

			// "0,1" selects both found rows; the change applet opens on top of the search.
			Host.Post(search, "OnChangeAPState", "gdSearch", "0,1");
			VisualApplet change = host.Top;
			Assert.IsType<PlanBulkChangeStateApplet>(change);
			// An empty state is refused with a message keyed to the dropdown, and the change
			// applet stays on top.
			Host.Post(change, "OnBulkChangeStateSave", "ddbApplicationState", "", "ebStateReason", "Complete");
			Assert.Same(change, host.Top);
			Assert.Contains(change.Messages, m => m.Key == "ddbApplicationState");

			Host.Post(change, "OnBulkChangeStateSave", "ddbApplicationState", "REVIEW", "ebStateReason", "Complete");
			Assert.Same(search, host.Top);
			Assert.Equal("REVIEW", Stored(numbers[0]).ProcessState.Code);
			Assert.Equal("REVIEW", Stored(numbers[2]).ProcessState.Code);
			Assert.Equal("INREV", Stored(numbers[2]).PlanApplicationStatus.Code);
			Assert.Equal("INTAKE", Stored(numbers[1]).ProcessState.Code);
			// grid is the state object read before the save, so the save rewrote its rows in
			// place.
			Assert.Equal(new object[] { "Review", "Review" }, grid.Rows.Select(r => r["gcState"].Value).ToArray());

			// VAR's process has no DECISION: the REZ one moves and is listed so, the screen says which failed
			Host.Post(search, "OnSearch", "ebApplType", "");
			// After the untyped search all four rows are listed, and rows 1 and 3 are the REZ and
			// VAR applications.
			Host.Post(search, "OnChangeAPState", "gdSearch", "1,3");
			Host.Post(host.Top, "OnBulkChangeStateSave", "ddbApplicationState", "DECISION");
			Assert.Contains(host.Top.Messages, m => m.Value.StartsWith(numbers[3] + ": Invalid Milestone"));
			Assert.Equal(new object[] { "Review", "Decision", "Review", "Intake" }, grid.Rows.Select(r => r["gcState"].Value).ToArray());
		}
	}
}
