/*
 * Tests the application viewer opened with an application number: the views it swaps in, the
 * labels filled from the application, each tab's rule, moving to the next and previous
 * application, reloading, and adding an event log entry. Two applications are saved so that next
 * and previous have somewhere to go.
 */
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	public class PlanApplicationViewerTests
	{
		/// <summary>An application saved as the start saves it: type, status, primary applicant, site and job description.</summary>
		private static PlanningApplication Saved(string lastName, string street)
		{
			// Comments is what the viewer shows as the work description.
			PlanningApplication a = new PlanningApplication { Comments = "Two-storey extension" };
			a.ApplicationType.ApplicationType = "SUB";
			a.PlanApplicationStatus.Code = "OPEN";
			a.Address = new Welririx.Property.Address { HouseNumber = "12", StreetName = street };
			Applicant applicant = new Applicant { ApplicantType = PlanningApplicantType.Applicant, IsPrimaryApplicant = true };
			applicant.Contact.Identity.LastName = lastName;
			// The contact is saved before its applicant is added to the application.
			applicant.Contact.Save();
			a.Applicants.Add(applicant);
			Assert.True(a.AddApplication().IsSuccess);
			return a;
		}

		/// <summary>
		/// Reads a control's value as a page would show it.
		/// </summary>
		private static object Shown(VisualApplet viewer, string id) { return AppletHost.DisplayValue(viewer, id); }

		[Fact]
		public void TheStartPageNumberOpensTheApplicationWithItsTabsNextPreviousReloadAndEventLog()
		{
			Host host = new Host();
			PlanningApplication first = Saved("Smith", "Oak Street"), second = Saved("Jones", "Elm Road");
			VisualApplet viewer = host.Start("Welririx.CDR.Planning.PlanApplicationViewerApplet", first.ApplicationNumber);

			Assert.Equal("/CDR/Planning/PlanApplicationViewer.aspx", viewer.ViewPage);
			Assert.Equal("/CDR/Planning/PlanApplicationViewerHeader.ascx", viewer.SwappedViews["uccHeader"]);
			Assert.Equal("/CDR/Planning/PlanApplicationViewerAddressBrowser.ascx", viewer.SwappedViews["uccPrimarySiteBrowser"]);
			Assert.Equal(first.ApplicationNumber, Shown(viewer, "lblAPNo"));
			Assert.Equal("SUB", Shown(viewer, "lblApplicationType"));
			Assert.Contains("OPEN", (string)Shown(viewer, "labelAppStat1"));
			Assert.Equal("Smith", Shown(viewer, "lblPrimaryAppl"));
			Assert.Contains("Oak Street", (string)Shown(viewer, "lblSiteAddress"));

			// Every tab rule must succeed and swap in a view under "tab" plus the rule name.
			// ViewInfo.FindFile must then find that view under the roots the Host sets.
			foreach (string rule in new[] { "Rule_swpJobDescription", "Rule_swpApplicationDetails", "Rule_swpReviews", "Rule_swpInspections", "Rule_swpHearings",
				"Rule_swpConditions", "Rule_swpFees", "Rule_swpBonds", "Rule_swpApplicants", "Rule_swpProperty", "Rule_swpEmployees", "Rule_swpRelatedRecords", "Rule_swpLogs", "Rule_swpAttachments" })
			{
				// The tab's id is passed as the rule's second argument and is also the key its
				// view is stored under.
				Result r = AppletHost.Post(viewer, null, rule, "tpApplInfo", "tab" + rule);
				Assert.True(r.IsSuccess, rule + ": " + r.Description);
				Assert.NotNull(Welririx.UI.Web.ViewInfo.FindFile(viewer.SwappedViews["tab" + rule]));
			}
			Assert.Equal("Two-storey extension", Shown(viewer, "htmlcWorkDesc"));

			Host.Post(viewer, "OnInfoNext");
			Assert.Equal(second.ApplicationNumber, Shown(viewer, "lblAPNo"));
			Assert.Equal("Jones", Shown(viewer, "lblPrimaryAppl"));
			// From the second of the two applications there is no next one, so a message says so.
			Host.Post(viewer, "OnInfoNext");
			Assert.Contains(viewer.Messages, m => m.Value == "This is the last record.");
			Host.Post(viewer, "OnInfoPrevious");
			Assert.Equal(first.ApplicationNumber, Shown(viewer, "lblAPNo"));
			Assert.True(Host.Post(viewer, "OnApplicationReload").IsSuccess);

			Host.Post(viewer, "OnEventLogRowAdd");
			Assert.Equal("/CDR/Planning/PlanApplViewerEventLogGridUpdate.aspx", viewer.ViewPage);
			// A save with no log type or comments stays on the update page.
			Host.Post(viewer, "OnClickSaveEventLog");
			Assert.Equal("/CDR/Planning/PlanApplViewerEventLogGridUpdate.aspx", viewer.ViewPage);
			// With a type and comments the entry saves and the viewer's page comes back. The
			// application then holds exactly that one log.
			Host.Post(viewer, "OnClickSaveEventLog", "ebLogType", "CALL", "HTMLComments1", "Phoned the applicant");
			Assert.Equal("/CDR/Planning/PlanApplicationViewer.aspx", viewer.ViewPage);
			ILog logged = first.EventLogs.Cast<ILog>().Single();
			Assert.Equal("Phoned the applicant", ((Log)logged).Comments);
			// The viewer's bound event log list also holds just the one entry.
			Assert.Single(((System.Collections.IEnumerable)AppletHost.BoundValue(viewer, "PlanningApplication.EventLogs")).Cast<object>());
		}
	}
}
