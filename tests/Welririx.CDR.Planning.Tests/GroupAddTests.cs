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
			// Sites are saved first. Only their keys are handed to the applet, under
			// ApplicationSiteOption.Address.
			foreach (string street in new[] { "Mill Lane", "Weir Road", "Lock Street" })
			{
				Welririx.Property.Address a = new Welririx.Property.Address { HouseNumber = "1", StreetName = street };
				a.Save();
				sites.Add(a.AddressKey);
			}

			VisualApplet add = host.Start("Welririx.CDR.Planning.PlanBulkAddApplet", source.PlanningApplicationKey, new Hashtable { { ApplicationSiteOption.Address, sites } }, true);
			// two more sites added and deleted again: the given ones stay
			foreach (string street in new[] { "Canal Row", "Dock Road" })
			{
				Host.Post(add, "OnSitePropAdd");
				VisualApplet select = host.Top;
				Host.Post(select.FindChild("Welririx.Property.AddressFullApplet").Target, null, "ebHouseNumber", "2", "ebStreetName", street);
				Host.Post(select, "OnSiteSelect");
			}
			// Rows are deleted from the end, d4 then d3. Deleting d3 first would shift the last
			// row down to index 3. The three given sites keep indexes 0 to 2.
			foreach (string row in new[] { "d4", "d3" })
			{
				// The grid is displayed before each post so that the posted index means what the
				// page showed.
				AppletHost.DisplayValue(add, "grAddressProperties");
				AppletHost.Post(add, null, "OnSitePropDelete", "grAddressProperties", row);
			}
			Host.Post(add, "OnGroupNamePopup", "ebApGroupName", "");
			VisualApplet groups = host.Top;
			// Riverside is created in the popup and then picked as row 0.
			Host.Post(groups, "OnNewGroup", "ebGroupName", "Riverside");
			AppletHost.Post(groups, null, "OnSelect", "gdSearch", "0");
			Assert.Same(add, host.Top);
			Assert.Equal("Riverside", add.GetControlValue("ebApGroupName"));

			string[] form = { "ddbApplicantType", "Planning", "ddbSite", "EnterPrimarySites", "APTypeEditBox", "", "ebNumberToCreate", "3",
				"cbCreateAsGroup", "on", "cbApData", "on", "cbApplicants", "on" };
			// Hillside was never created, so the name is refused. Nothing is made: the store still
			// holds only the source.
			Host.Post(add, "OnCreateApplicationGroup", form.Concat(new[] { "ebApGroupName", "Hillside" }).ToArray());
			Assert.Contains(add.Messages, m => m.Key == "ebApGroupName" && m.Value == "Invalid Application Group Name");
			Assert.Single(Store.Find("PlanningApplication", null));

			Host.Post(add, "OnCreateApplicationGroup", form.Concat(new[] { "ebApGroupName", "Riverside" }).ToArray());
			// Success closes the bulk add, leaving no applet on top.
			Assert.Null(host.Top);

			// The created applications are told apart from the source by key. They come out in the
			// order the sites were given.
			PlanningApplication[] created = Store.Find("PlanningApplication", null).Cast<PlanningApplication>().Where(p => p.PlanningApplicationKey != source.PlanningApplicationKey).ToArray();
			Assert.Equal(new[] { "Mill Lane", "Weir Road", "Lock Street" }, created.Select(p => ((Welririx.Property.Address)p.Address).StreetName));
			foreach (PlanningApplication p in created)
			{
				Assert.Equal("SUB", p.ApplicationType.ApplicationType);
				Assert.Equal(2, p.NumberOfPlans);
				// cbApplicants copies the source's one applicant onto each new application.
				Assert.Equal("Baker", p.Applicants.Cast<IApplicant>().Single().Contact.Identity.LastName);
				Assert.Equal(new[] { "Riverside" }, p.Application.ApplicationGroupLinks.Cast<Welririx.CDR.IApplicationGroupLink>().Select(l => l.ApplicationGroup.ApplicationGroupName));
			}
		}

		[Fact]
		public void NoSitesIsRefusedWithItsMessageAndOKAddsASiteTwice()
		{
			Host host = new Host();
			PlanningApplication source = ProcessFixture.Saved("PL-1");
			VisualApplet add = host.Start("Welririx.CDR.Planning.PlanBulkAddApplet", source.PlanningApplicationKey, new Hashtable(), true);
			// No site option was passed and none has been entered, so the create is refused.
			Host.Post(add, "OnCreateApplicationGroup", "ddbApplicantType", "Planning", "ddbSite", "EnterPrimarySites", "APTypeEditBox", "SUB");
			Assert.Contains(add.Messages, m => m.Value.StartsWith("Enter at least one site"));

			for (int i = 0; i < 2; i++)
			{
				Host.Post(add, "OnSitePropAdd");
				VisualApplet select = host.Top;
				Host.Post(select.FindChild("Welririx.Property.AddressFullApplet").Target, null, "ebHouseNumber", "1", "ebStreetName", "Mill Lane");
				Host.Post(select, "OnSiteSelect");
			}
			Assert.Same(add, host.Top);
			Assert.Contains(add.Messages, m => m.Value == "This site is already in the list. Add it again?");
			// OK's answer value is read from the question's markup, not written into the test.
			string ok = System.Text.RegularExpressions.Regex.Match(add.QuestionHtml(), @"OnMessageBoxAnswer\|\|(\w+)"">OK<").Groups[1].Value;
			AppletHost.Post(add, null, "OnMessageBoxAnswer", null, ok);
			// Answering OK keeps the duplicate, so the same address counts twice.
			Assert.Equal(2, ((IAssociatedPropertyCollection)add.CompList.GetByID("NewSiteProperties")).Count);
		}
	}
}
