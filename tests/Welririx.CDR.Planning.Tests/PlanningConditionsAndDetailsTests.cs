/*
 * Drives the planning screens through the Host as a user would. A viewer is started on one tab of
 * an application saved by ProcessFixture, and its commands open popups that become host.Top. Each
 * popup's save either leaves a message on that popup, or closes it and puts the viewer back on
 * top. The search test seeds one condition per application directly, and the details test also
 * checks the stored value.
 */
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	/// <summary>Planning conditions (add from the type list, edit, change status) and application details, from the viewer and the search.</summary>
	public class PlanningConditionsAndDetailsTests
	{
		/// <summary>
		/// Starts the viewer by application number, then posts the rule as the event with
		/// tpApplInfo as its source; for Rule_swpConditions the last argument becomes
		/// tabRule_swpConditions.
		/// </summary>
		private static VisualApplet ViewerOnTab(Host host, PlanningApplication app, string rule)
		{
			VisualApplet viewer = host.Start("Welririx.CDR.Planning.PlanApplicationViewerApplet", app.ApplicationNumber);
			AppletHost.Post(viewer, null, rule, "tpApplInfo", "tab" + rule);
			return viewer;
		}

		[Fact]
		public void FromTheViewerConditionsAreAddedFromTheTypeListEditedAndTwoChangeStatusAtOnce()
		{
			Host host = new Host();
			VisualApplet viewer = ViewerOnTab(host, ProcessFixture.Saved("PL-1"), "Rule_swpConditions");

			Host.Post(viewer, "OnPlanCondAdd");
			VisualApplet select = host.Top;
			Assert.Equal(new[] { "LAND", "DRAIN", "BOND" }, ConditionsTests.Listed(select, "gConditionTypes", "gcCode"));
			Host.Post(select, "OnConditionSelectAdd");
			Assert.Contains(select.Messages, m => m.Value == "Select at least one condition type.");
			// Rows go as a comma-separated index list: rows 0 and 1 add LAND and DRAIN, which the
			// viewer then lists by their texts in that order.
			Host.Post(select, "OnConditionSelectAdd", "gConditionTypes", "0,1");
			Assert.Same(viewer, host.Top);
			Assert.Equal(new[] { "Landscaping plan", "Drainage study" }, ConditionsTests.Listed(viewer, "gPlanConds", "gcPlanCondText"));

			// Row 1 is the drainage condition; the row index goes as the last argument, with no
			// control values.
			AppletHost.Post(viewer, null, "OnPlanCondUpdate", "gPlanConds", "1");
			VisualApplet editor = host.Top;
			// An empty text is refused with a message keyed to hcConditionText, and the editor
			// stays on top for the next save.
			Host.Post(editor, "OnPlanConditionSave", "hcConditionText", "");
			Assert.Contains(editor.Messages, m => m.Key == "hcConditionText" && m.Value == "A value is required.");
			Assert.True(Host.Post(editor, "OnPlanConditionSave", "hcConditionText", "Drainage study by a licensed engineer").IsSuccess);
			Assert.Same(viewer, host.Top);
			Assert.Equal("Drainage study by a licensed engineer", ConditionsTests.Listed(viewer, "gPlanConds", "gcPlanCondText")[1]);

			Host.Post(viewer, "ChangePlCondStatus", "gPlanConds", "");
			Assert.Contains(viewer.Messages, m => m.Value == "Select at least one planning condition.");
			// Both rows go to one status change screen, so one save with MET sets the status of
			// each.
			Host.Post(viewer, "ChangePlCondStatus", "gPlanConds", "0,1");
			VisualApplet change = host.Top;
			Host.Post(change, "OnStatusChangeSave", "ddStatus", "");
			Assert.Contains(change.Messages, m => m.Key == "ddStatus" && m.Value == "A value is required.");
			Assert.True(Host.Post(change, "OnStatusChangeSave", "ddStatus", "MET", "hcStatusComments", "Plans received").IsSuccess);
			Assert.Same(viewer, host.Top);
			Assert.Equal(new[] { "MET", "MET" }, ConditionsTests.Listed(viewer, "gPlanConds", "gcPlanCondStatus"));

			// a met condition's text stays as it is, and it can no longer be deleted
			AppletHost.Post(viewer, null, "OnPlanCondUpdate", "gPlanConds", "0");
			// host.Top is now the editor for row 0, whose status is MET. After the refused save,
			// OnPlanConditionClose closes it so the viewer is on top for the delete.
			Host.Post(host.Top, "OnPlanConditionSave", "hcConditionText", "Anything");
			Assert.Contains(host.Top.Messages, m => m.Value == "The text of a condition in status MET cannot be changed.");
			Host.Post(host.Top, "OnPlanConditionClose");
			// d0 names row 0 for the delete; the gcKey count shows both conditions are still
			// there.
			AppletHost.Post(viewer, null, "OnPlanCondDelete", "gPlanConds", "d0");
			Assert.Equal(2, ConditionsTests.Listed(viewer, "gPlanConds", "gcKey").Length);
		}

		[Fact]
		public void FromTheSearchTheChosenConditionsOfTwoSelectedApplicationsChangeStatus()
		{
			Host host = new Host();
			// The second application has type REZ, so each loop pass loads the condition types of
			// its own type key.
			PlanningApplication first = ProcessFixture.Saved("PL-1"), second = ProcessFixture.Saved("PL-2", "REZ");
			foreach (PlanningApplication app in new[] { first, second })
			{
				ConditionTypeCollection types = new ConditionTypeCollection { ApplicationType = app.ApplicationType.ApplicationTypeKey };
				types.Load();
				// First takes the first type of the list and throws if the list is empty. Each
				// application ends with one condition, which Single relies on below.
				Assert.True(app.AddCondition(new PlanningCondition { ConditionType = types.First() }).IsSuccess);
			}
			VisualApplet search = host.Start("Welririx.CDR.Planning.SearchPlanApplicationsApplet");
			Host.Post(search, "OnSearch");

			// Selecting both search rows opens one screen listing the conditions of both
			// applications, with the application number in gcApplication.
			Host.Post(search, "OnChangePlanningConditions", "gdSearch", "0,1");
			VisualApplet change = host.Top;
			Assert.Equal(new[] { "PL-1", "PL-2" }, ConditionsTests.Listed(change, "gPlanConds", "gcApplication"));
			Host.Post(change, "OnStatusChangeSave", "ddStatus", "WAIVED");
			Assert.Contains(change.Messages, m => m.Value == "Select at least one planning condition.");
			Host.Post(change, "OnStatusChangeSave", "gPlanConds", "0,1", "ddStatus", "WAIVED");
			Assert.Same(search, host.Top);
			Assert.Contains(search.Messages, m => m.Value == "The applications were updated.");
			Assert.All(new[] { first, second }, a => Assert.Equal("WAIVED", a.PlanningConditions.Cast<PlanningCondition>().Single().Status.Code));
		}

		[Fact]
		public void FromTheViewerADetailOfTheApplicationsTypeIsAddedGivenItsValueAndListed()
		{
			Host host = new Host();
			PlanningApplication app = ProcessFixture.Saved("PL-1");
			VisualApplet viewer = ViewerOnTab(host, app, "Rule_swpApplicationDetails");

			Host.Post(viewer, "OnAddDetail");
			VisualApplet popup = host.Top;
			// The popup lists the detail types of SUB, the type Saved gives by default.
			Assert.Equal(new[] { "Number of lots", "Zoning district", "Water supply" }, ConditionsTests.Listed(popup, "gDetailTypes", "gcDescription"));
			Host.Post(popup, "OnDetailTypeSelect");
			Assert.Contains(popup.Messages, m => m.Value == "Select the detail to add.");
			AppletHost.Post(popup, null, "OnDetailTypeSelect", "gDetailTypes", "0");
			Assert.Same(viewer, host.Top);
			Assert.Equal(new[] { "Number of lots" }, ConditionsTests.Listed(viewer, "gridApplicationDetails", "Description"));

			Host.Post(viewer, "OnEditDetail");
			VisualApplet edit = host.Top;
			// Without a gDetails row the save is refused, whatever value is typed.
			Host.Post(edit, "OnDetailSave", "ebDetailValue", "4");
			Assert.Contains(edit.Messages, m => m.Value == "Select the detail to change.");
			ConditionsTests.Listed(edit, "gDetails", "gcValue");
			Host.Post(edit, "OnDetailSave", "gDetails", "0", "ebDetailValue", "");
			Assert.Contains(edit.Messages, m => m.Key == "ebDetailValue" && m.Value == "A value is required.");
			Assert.True(Host.Post(edit, "OnDetailSave", "gDetails", "0", "ebDetailValue", "4").IsSuccess);
			Assert.Same(viewer, host.Top);
			Assert.Equal(new[] { "4" }, ConditionsTests.Listed(viewer, "gridApplicationDetails", "gcDetailValue"));
			// Stored reloads the application from the store, so this checks that 4 was saved and
			// not only shown; Single needs exactly one detail.
			Assert.Equal("4", ProcessFixture.Stored(app.PlanningApplicationKey).ApplicationDetails.Cast<IApplicationDetail>().Single().Value);
		}
	}
}
