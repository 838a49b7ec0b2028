using System.Collections;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Property;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	public class GroupAddTests
	{
		[Fact]
		public void AGroupOfApplicationsIsCreatedOneForEachSiteWithTheSourcesDetails()
		{
			Host host = new Host();
			PlanningApplication source = new PlanningApplication();
			source.ApplicationType.ApplicationType = "SUB";
			source.NumberOfPlans = 2;
			source.Comments = "Two lots";
			Applicant applicant = new Applicant { ApplicantType = PlanningApplicantType.Applicant, IsPrimaryApplicant = true };
			applicant.Contact.Identity.LastName = "Baker";
			source.Applicants.Add(applicant);
			Assert.True(source.AddApplication().IsSuccess);
			ArrayList sites = new ArrayList();
			foreach (string street in new[] { "Mill Lane", "Weir Road", "Lock Street" })
			{
				Welririx.Property.Address a = new Welririx.Property.Address { HouseNumber = "1", StreetName = street };
				a.Save();
				sites.Add(a.AddressKey);
			}

			VisualApplet add = host.Start("Welririx.CDR.Planning.PlanBulkAddApplet", source.PlanningApplicationKey, new Hashtable { { ApplicationSiteOption.Address, sites } }, true);
			Host.Post(add, "OnGroupNamePopup", "ebApGroupName", "");
			VisualApplet groups = host.Top;
			Host.Post(groups, "OnNewGroup", "ebGroupName", "Riverside");
			AppletHost.Post(groups, null, "OnSelect", "gdSearch", "0");
			Assert.Same(add, host.Top);
			Assert.Equal("Riverside", add.GetControlValue("ebApGroupName"));

			string[] form = { "ddbApplicantType", "Planning", "ddbSite", "EnterPrimarySites", "APTypeEditBox", "", "ebNumberToCreate", "3",
				"cbCreateAsGroup", "on", "cbApData", "on", "cbApplicants", "on" };
			Host.Post(add, "OnCreateApplicationGroup", form.Concat(new[] { "ebApGroupName", "Hillside" }).ToArray());
			Assert.Contains(add.Messages, m => m.Key == "ebApGroupName" && m.Value == "Invalid Application Group Name");
			Assert.Single(Store.Find("PlanningApplication", null));

			Host.Post(add, "OnCreateApplicationGroup", form.Concat(new[] { "ebApGroupName", "Riverside" }).ToArray());
			Assert.Null(host.Top);

			PlanningApplication[] created = Store.Find("PlanningApplication", null).Cast<PlanningApplication>().Where(p => p.PlanningApplicationKey != source.PlanningApplicationKey).ToArray();
			Assert.Equal(new[] { "Mill Lane", "Weir Road", "Lock Street" }, created.Select(p => ((Welririx.Property.Address)p.Address).StreetName));
			foreach (PlanningApplication p in created)
			{
				Assert.Equal("SUB", p.ApplicationType.ApplicationType);
				Assert.Equal(2, p.NumberOfPlans);
				Assert.Equal("Baker", p.Applicants.Cast<IApplicant>().Single().Contact.Identity.LastName);
				Assert.Equal(new[] { "Riverside" }, p.Application.ApplicationGroupLinks.Cast<Welririx.CDR.IApplicationGroupLink>().Select(l => l.ApplicationGroup.ApplicationGroupName));
			}
		}
	}
}
