/*
 * Each test builds its own Host, saves planning applications and groups, starts an applet with the
 * keys it works on, and posts events with control id and value pairs. It then reloads the
 * applications from the store to check what the applet saved. Save and Stored are the helpers on
 * either side of that path: one creates the records and the other reads them back. A null host.Top
 * after the last post shows that the applet closed itself.
 */
using System.Collections;
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	public class ApplicationGroupsTests
	{
		private static PlanningApplication Save(string number)
		{
			PlanningApplication a = new PlanningApplication { ApplicationNumber = number };
			// The inner Application record is saved first and the planning application after it;
			// the group links made below attach to a.Application.
			a.Application.Save();
			a.Save();
			return a;
		}

		private static PlanningApplication Stored(int key)
		{
			// LoadByKey reads a fresh copy, so the assertions see what was stored rather than the
			// objects the test still holds.
			PlanningApplication a = new PlanningApplication { PlanningApplicationKey = key };
			a.LoadByKey();
			return a;
		}

		[Fact]
		public void OneApplicationIsRemovedFromTheGroupAndTheOthersStay()
		{
			Host host = new Host();
			ApplicationGroup group = new ApplicationGroup { ApplicationGroupName = "Riverside", CDRProductFamily = CDRProductFamily.Planning };
			group.Save();
			ApplicationGroup other = new ApplicationGroup { ApplicationGroupName = "Hillside", CDRProductFamily = CDRProductFamily.Planning };
			other.Save();
			PlanningApplication[] apps = { Save("PA-1"), Save("PA-2"), Save("PA-3") };
			foreach (PlanningApplication a in apps)
				new ApplicationGroupLink { Application = a.Application, ApplicationGroup = group }.AddApplicationGroupLink();
			// Only the first application also belongs to Hillside, so removing Riverside from it
			// must leave Hillside behind and must not touch the other two applications' Riverside
			// links.
			new ApplicationGroupLink { Application = apps[0].Application, ApplicationGroup = other }.AddApplicationGroupLink();

			VisualApplet remove = host.Start("Welririx.CDR.Planning.PlanRemoveFromGroupApplet", apps[0].PlanningApplicationKey);
			// The applet is started for apps[0] only, so the grid lists that application's two
			// groups in the order they were linked.
			GridState groups = (GridState)AppletHost.DisplayValue(remove, "gApplicationGroups");
			Assert.Equal(new object[] { "Riverside", "Hillside" }, groups.Rows.Select(r => r["gcGroupName"].Value).ToArray());
			// Posting grid row "0" picks Riverside, the first row; the applet then closes, and the
			// later assertions confirm that only apps[0] lost that link.
			Host.Post(remove, "OnRemoveFromApplicationGroup", "gApplicationGroups", "0");

			Assert.Null(host.Top);
			Assert.Equal(new[] { "Hillside" }, Stored(apps[0].PlanningApplicationKey).Application.ApplicationGroupLinks.Cast<IApplicationGroupLink>().Select(l => l.ApplicationGroup.ApplicationGroupName));
			foreach (PlanningApplication a in apps.Skip(1))
				Assert.Equal(new[] { "Riverside" }, Stored(a.PlanningApplicationKey).Application.ApplicationGroupLinks.Cast<IApplicationGroupLink>().Select(l => l.ApplicationGroup.ApplicationGroupName));
		}

		[Fact]
		public void AParentIsSetForAllTheApplicationsOrForNoneOfThem()
		{
			Host host = new Host();
			PlanningApplication parent = Save("PA-1"), b = Save("PA-2"), c = Save("PA-3");
			// The applications to relate are b and c, passed as an ArrayList of keys; parent
			// itself is not in the list.
			ArrayList keys = new ArrayList { b.PlanningApplicationKey, c.PlanningApplicationKey };

			VisualApplet set = host.Start("Welririx.CDR.Planning.PlanGroupParentRelationshipApplet", keys);
			// PA-2 is b, one of the selected applications, so the save is refused with a message
			// naming it and the applet stays open. c gets no relationship either, which is the
			// all-or-none rule.
			Host.Post(set, "OnParentChildSave", "ebAppNo", "PA-2", "HTMLComments1", "Phase 2");
			Assert.Same(set, host.Top);
			Assert.Contains(set.Messages, m => m.Value == "Cannot set the parent relationship with itself. (Application #PA-2)");
			Assert.Empty(Stored(c.PlanningApplicationKey).ParentRelationships);

			// PA-1 is outside the selection, so both b and c get a link to it with the same
			// comments and the applet closes.
			Host.Post(set, "OnParentChildSave", "ebAppNo", "PA-1", "HTMLComments1", "Phase 2");
			Assert.Null(host.Top);
			foreach (PlanningApplication child in new[] { b, c })
			{
				IParentChildRelationship link = Stored(child.PlanningApplicationKey).ParentRelationships.Cast<IParentChildRelationship>().Single();
				Assert.Equal("PA-1", link.ParentApplication.ApplicationNumber);
				Assert.Equal("Phase 2", link.Comments);
			}
			Assert.Equal(2, Stored(parent.PlanningApplicationKey).ChildRelationships.Count);

			// the same parent again: its comments are added to the links
			set = host.Start("Welririx.CDR.Planning.PlanGroupParentRelationshipApplet", keys);
			// Saving the same parent again appends the new comments to each existing link, joined
			// by "<BR><BR>", instead of adding a second link.
			Host.Post(set, "OnParentChildSave", "ebAppNo", "PA-1", "HTMLComments1", "Phase 3");
			Assert.Null(host.Top);
			Assert.Equal("Phase 2<BR><BR>Phase 3", Stored(c.PlanningApplicationKey).ParentRelationships.Cast<IParentChildRelationship>().Single().Comments);
		}
			[Fact]
		public void TheChosenConditionsAreCopiedToEveryApplicationOfTheGroup()
		{
			Host host = new Host();
			PlanningApplication source = Save("PA-1"), b = Save("PA-2"), c = Save("PA-3");
			// Two conditions with the same comments but different types are added to the source,
			// so the grid rows can be told apart only by their type description.
			foreach (int type in new[] { 2, 3 })
			{
				Condition condition = new Condition { Comments = "Before works start" };
				condition.ConditionType.ConditionTypeKey = type;
				Assert.True(source.AddCondition(condition).IsSuccess);
			}

			VisualApplet copy = host.Start("Welririx.CDR.Planning.PlanGroupPlanCopyConditionsApplet", new ArrayList { b.PlanningApplicationKey, c.PlanningApplicationKey });
			Host.Post(copy, "OnApplicationChanged", "ebAppNo", "PA-1");
			GridState conditions = (GridState)AppletHost.DisplayValue(copy, "gPlanConds");
			Assert.Equal(new object[] { "Landscaping plan", "Drainage study" }, conditions.Rows.Select(r => r["gcType"].Value).ToArray());
			// Row "1" is the second condition, the one added last. Each selected application
			// receives only that condition, while the source keeps both of its own.
			Host.Post(copy, "OnCopyConditions", "gPlanConds", "1");

			Assert.Null(host.Top);
			foreach (PlanningApplication app in new[] { b, c })
			{
				ICondition copied = Stored(app.PlanningApplicationKey).Conditions.Cast<ICondition>().Single();
				Assert.Equal("DRAIN", copied.ConditionType.Code);
				Assert.Equal("Before works start", copied.Comments);
			}
			Assert.Equal(2, Stored(source.PlanningApplicationKey).Conditions.Count);
		}
	}
}
