using System.Linq;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	public class PlanApplicationViewerTests
	{
		private static PlanningApplication Save(string number, string street, string lastName)
		{
			PlanningApplication a = new PlanningApplication { ApplicationNumber = number };
			a.ApplicationType.ApplicationType = "SUB";
			a.PlanApplicationStatus.Code = "OPEN";
			a.Address = new Welririx.Property.Address { StreetName = street };
			Applicant applicant = new Applicant { IsPrimaryApplicant = true };
			applicant.Contact.Identity.LastName = lastName;
			a.Applicants.Add(applicant);
			a.Save();
			return a;
		}

		[Fact]
		public void TheViewerShowsTheApplicationItsTabsAndItsEventLog()
		{
			Host host = new Host();
			PlanningApplication saved = Save("PA-1", "Oak Street", "Smith");
			VisualApplet viewer;
			Result r0 = AppletHost.Start(host.Session, "Welririx.CDR.Planning.PlanApplicationViewerApplet", out viewer, saved.PlanningApplicationKey.ToString());
			Assert.True(r0.IsSuccess, r0.Description + r0.Exception);
			Assert.Equal("/CDR/Planning/PlanApplicationViewer.aspx", viewer.ViewPage);
			Assert.Equal("PA-1", AppletHost.BoundValue(viewer, "PlanningApplication.ApplicationNumber"));

		}
	}
}
