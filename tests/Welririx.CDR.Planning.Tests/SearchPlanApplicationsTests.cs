using System.Linq;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	public class SearchPlanApplicationsTests
	{
		private static void Save(string number, string type, string street, string lastName, PlanningApplicantType role)
		{
			PlanningApplication a = new PlanningApplication { ApplicationNumber = number };
			a.ApplicationType.ApplicationType = type;
			a.Address = new Welririx.Property.Address { StreetName = street };
			Applicant applicant = new Applicant { ApplicantType = role, IsPrimaryApplicant = true };
			applicant.Contact.Identity.LastName = lastName;
			a.Applicants.Add(applicant);
			a.Save();
		}

		private static void SaveThree()
		{
			Save("PA-1", "SUB", "Oak Street", "Smith", PlanningApplicantType.Individual);
			Save("PA-2", "REZ", "Elm Road", "Jones", PlanningApplicantType.OwnerApplicant);
			Save("PA-3", "REZ", "Oak Lane", "Smithers", PlanningApplicantType.AgentApplicant);
		}

		private static string[] Listed(VisualApplet search)
		{
			return ((GridState)search.GetControlValue("gdSearch")).Rows.Select(r => (string)r["gridColumn1"].Value).ToArray();
		}

		[Fact]
		public void CriteriaListTheMatchingApplicationsClearEmptiesAndARowOpensTheViewer()
		{
			Host host = new Host();
			SaveThree();
			VisualApplet search = host.Start("Welririx.CDR.Planning.SearchPlanApplicationsApplet");
			VisualApplet address = search.FindChild("Welririx.Property.AddressSearchApplet").Target;

			Host.Post(search, "OnSearch", "ebAPNo", "PA-2");
			Assert.Equal(new[] { "PA-2" }, Listed(search));
			Host.Post(search, "OnSearch", "ebAPNo", "", "ebApplType", "REZ");
			Assert.Equal(new[] { "PA-2", "PA-3" }, Listed(search));
			Host.Post(search, "OnSearch", "ebApplType", "", "ebLastName", "Smith");
			Assert.Equal(new[] { "PA-1", "PA-3" }, Listed(search));
			Host.Post(search, "OnSearch", "ebLastName", "", "ddbApplicantType", "3");
			Assert.Equal(new[] { "PA-2" }, Listed(search));
			Host.Post(address, null, "ebStreetName", "Oak");
			Host.Post(search, "OnSearch", "ddbApplicantType", "0");
			Assert.Equal(new[] { "PA-1", "PA-3" }, Listed(search));

			Host.Post(search, "OnClickClear");
			Assert.Empty(Listed(search));
			Assert.Equal("", search.GetControlValue("ebAPNo"));
			Assert.Equal("", address.GetControlValue("ebStreetName"));

			Host.Post(search, "OnSearch", "ebAPNo", "PA-9");
			Assert.Empty(Listed(search));
			Assert.Contains(search.Messages, m => m.Value == "No matching records were found.");

			Host.Post(search, "OnSearch", "ebAPNo", "PA-3");
			Result r = AppletHost.Post(search, null, "OnZoom", "gdSearch", "0");
			Assert.Contains("PlanApplicationViewerApplet", r.Description + host.Top.Moniker);
		}
	
		[Fact]
		public void AssociatedSitesOnlyLeavesOutAnApplicationFoundByItsOwnAddress()
		{
			Host host = new Host();
			Save("PA-1", "SUB", "Oak Street", "Smith", PlanningApplicantType.Individual);
			PlanningApplication a = new PlanningApplication { ApplicationNumber = "PA-2" };
			a.AssociatedProperties.Add(new AssociatedProperty { Address = new Welririx.Property.Address { StreetName = "Oak Avenue" } });
			a.Save();
			VisualApplet search = host.Start("Welririx.CDR.Planning.SearchPlanApplicationsApplet");
			Host.Post(search.FindChild("Welririx.Property.AddressSearchApplet").Target, null, "ebStreetName", "Oak");

			Host.Post(search, "OnSearch", "ddbLocationType", "Y");
			Assert.Equal(new[] { "PA-1", "PA-2" }, Listed(search));
			Host.Post(search, "OnSearch", "ddbLocationType", "N");
			Assert.Equal(new[] { "PA-2" }, Listed(search));
		}
	}
}
