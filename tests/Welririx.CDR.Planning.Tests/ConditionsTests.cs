/*
 * Tests an application's conditions: adding one with a type picked from a popup, changing and
 * approving it, deleting it, the checks made on its type, and approving several at once. Condition
 * types whose approval needs a supervisor divert to a supervisor page, and nothing is saved
 * without one. Each test starts an application through StartPlanningApplicationTests.Start and
 * reaches the condition grid as a child of the review results screen.
 */
using System;
using System.Collections;
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	public class ConditionsTests
	{
		/// <summary>
		/// Shows the grid as a page would and returns one column of every row as text.
		/// Convert.ToString turns a null cell into an empty string.
		/// </summary>
		internal static string[] Listed(VisualApplet applet, string grid, string column)
		{
			return ((GridState)AppletHost.DisplayValue(applet, grid)).Rows.Select(r => Convert.ToString(r[column].Value)).ToArray();
		}

		[Fact]
		public void AConditionOfATypePickedInThePopupIsAddedChangedAndDeleted()
		{
			Host host = new Host();
			PlanningApplication app = StartPlanningApplicationTests.Start(host, "Baker");
			VisualApplet grid = host.Start("Welririx.UI.Web.Host.ReviewResultsApplet", app.ApplicationNumber).FindChild("Welririx.CDR.Planning.PlanConditionGridApplet").Target;

			Host.Post(grid, "OnConditionAdd");
			VisualApplet condition = host.Top;
			AppletHost.Post(condition, null, "PlanConditionTypePopup", "ebConditionType");
			VisualApplet popup = host.Top;
			Host.Post(popup, "OnSearch");
			Assert.Equal(new[] { "LAND", "DRAIN", "BOND" }, Listed(popup, "gdSearch", "gcCode"));
			// Row "1" of LAND, DRAIN, BOND is DRAIN. Selecting it closes the popup and puts the
			// code in the condition's type box.
			AppletHost.Post(popup, null, "OnSelect", "gdSearch", "1");
			Assert.Same(condition, host.Top);
			Assert.Equal("DRAIN", condition.GetControlValue("ebConditionType"));
			// The comments posted here are saved with the condition, and the grid lists its type.
			Assert.True(Host.Post(condition, "OnConditionSave", "ebConditionType", "DRAIN", "HTMLComments2", "Engineer's study").IsSuccess);
			Assert.Equal(new[] { "DRAIN" }, Listed(grid, "gConditions", "gcType"));

			AppletHost.Post(grid, null, "OnConditionChange", "gConditions", "0");
			Assert.Equal("DRAIN", host.Top.GetControlValue("ebConditionType"));
			// Only the approval is posted. Approving sets IsApproved and an approver, and the
			// comments saved earlier are kept.
			Assert.True(Host.Post(host.Top, "OnConditionSaveClose", "ebApproval", "MET").IsSuccess);
			ICondition saved = app.Conditions.Cast<ICondition>().Single();
			Assert.True(saved.IsApproved);
			Assert.Equal("planner", saved.ApprovedBy.EmployeeID);
			Assert.Equal("Engineer's study", saved.Comments);
			Assert.Equal(new[] { "MET" }, Listed(grid, "gConditions", "gcApproval"));

			// "d0" names row 0 for deletion, which removes the condition from the application and
			// from the grid.
			AppletHost.Post(grid, null, "OnConditionDelete", "gConditions", "d0");
			Assert.Empty(app.Conditions);
			Assert.Empty(Listed(grid, "gConditions", "gcType"));
		}

		[Fact]
		public void AConditionWithNoTypeOrAnUnknownOneIsRefusedAndOneNeedingASupervisorWaitsForHim()
		{
			Host host = new Host();
			PlanningApplication app = StartPlanningApplicationTests.Start(host, "Baker");
			VisualApplet grid = host.Start("Welririx.UI.Web.Host.ReviewResultsApplet", app.ApplicationNumber).FindChild("Welririx.CDR.Planning.PlanConditionGridApplet").Target;
			Host.Post(grid, "OnConditionAdd");
			VisualApplet condition = host.Top;

			// An empty type fails the box's required check, and the message is keyed to that box.
			Assert.False(Host.Post(condition, "OnConditionSave", "ebConditionType", "").IsSuccess);
			Assert.Contains(condition.Messages, m => m.Key == "ebConditionType" && m.Value == "A value is required.");
			// An unknown type passes the box's check, but the save returns a failed result and the
			// condition screen stays on top.
			Result r = Host.Post(condition, "OnConditionSave", "ebConditionType", "TRAF");
			Assert.Equal("A condition type is required.", r.Description);
			Assert.Same(condition, host.Top);
			// a type whose approval needs a supervisor asks for one before anything is saved
			Host.Post(condition, "OnConditionSave", "ebConditionType", "BOND", "ebApproval", "MET");
			Assert.EndsWith("/PlanConditionSupervisor.aspx", host.Top.ViewPage);
			Assert.Empty(app.Conditions);
		}

		/// <summary>
		/// Adds a condition of the given type key straight to the application, asserting that the
		/// add succeeds, and returns the key the condition was given.
		/// </summary>
		private static int Add(PlanningApplication app, int type)
		{
			Condition c = new Condition();
			c.ConditionType.ConditionTypeKey = type;
			Assert.True(app.AddCondition(c).IsSuccess);
			return c.ConditionKey;
		}

		[Fact]
		public void SeveralConditionsAreApprovedAtOnce()
		{
			Host host = new Host();
			PlanningApplication app = StartPlanningApplicationTests.Start(host, "Baker");
			// Condition types 2 and 3 need no supervisor, so the approval below applies at once.
			ArrayList keys = new ArrayList { Add(app, 2), Add(app, 3) };

			// Started with the condition keys and the application key. One save applies the
			// approval code and comments to every listed condition and closes the screen.
			VisualApplet approval = host.Start("Welririx.CDR.Planning.PlanConditionMultiApprovalApplet", keys, app.PlanningApplicationKey);
			Assert.True(Host.Post(approval, "OnConditionSave", "ebApproval", "WAIV", "HTMLComments2", "Waived by the board").IsSuccess);
			Assert.NotSame(approval, host.Top);
			foreach (ICondition c in app.Conditions)
			{
				Assert.True(c.IsApproved);
				Assert.Equal("WAIV", c.ApprovalCode.Code);
				Assert.Equal("Waived by the board", c.Comments);
			}
		}

		[Fact]
		public void ApprovingATypeThatNeedsASupervisorAsksForOneAndChangesNothingWithoutHim()
		{
			Host host = new Host();
			PlanningApplication app = StartPlanningApplicationTests.Start(host, "Baker");
			// Type 4 is one whose approval needs a supervisor, as the page that opens below shows.
			ArrayList keys = new ArrayList { Add(app, 2), Add(app, 4) };

			VisualApplet approval = host.Start("Welririx.CDR.Planning.PlanConditionMultiApprovalApplet", keys, app.PlanningApplicationKey);
			Host.Post(approval, "OnConditionSave", "ebApproval", "MET");
			VisualApplet supervisor = host.Top;
			Assert.EndsWith("/PlanConditionSupervisor.aspx", supervisor.ViewPage);
			// The clerk is refused as no supervisor. The condition of type 2 stays unapproved too,
			// so nothing in the batch is approved without one.
			Host.Post(supervisor, "OnConditionSuperSave", "ebUserName", "clerk", "ebPassword", "x");
			Assert.Contains(supervisor.Messages, m => m.Value == "This user name does not belong to a supervisor");
			Assert.DoesNotContain(app.Conditions.Cast<ICondition>(), c => c.IsApproved);
		}
	}
}
