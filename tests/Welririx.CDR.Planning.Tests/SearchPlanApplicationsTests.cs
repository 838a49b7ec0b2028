/*
 * Tests the planning search. Applications are saved through the start screen or straight into the
 * store. Each criterion, whether posted to the search or typed in its address child applet, is
 * checked by the application numbers in the grid's gridColumn1. Posted values stay on the screen
 * between searches, so the tests clear a criterion by posting it empty.
 */
using System.Linq;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	public class SearchPlanApplicationsTests
	{
		/// <summary>Saves an application through Start Planning Application as a user does: the type row picked in its popup, street and applicant typed, Save.</summary>
		internal static string SaveThroughTheStart(Host host, int typeRow, string street, string lastName)
		{
			// Type row 1 gives REZ in the search test. The address and contact child applets are
			// posted with no event, only values, before the save.
			VisualApplet start = host.Start("Welririx.CDR.Planning.PlanningApplet");
			AppletHost.Post(start, null, "Rule_swpSites", null, "tpgApplSites");
			Host.Post(start, "APTypePopupSearch");
			Host.Post(host.Top, "OnSearch", "ckEffectiveOnly", "on");
			AppletHost.Post(host.Top, null, "OnSelect", "gdSearch", typeRow.ToString());
			Host.Post(start.FindChild("Welririx.Property.AddressFullApplet").Target, null, "ebHouseNumber", "1", "ebStreetName", street);
			Host.Post(start.FindChild("Welririx.Resources.ContactControlApplet").Target, null, "ebLastName", lastName);
			Host.Post(start, "OnSaveClick", "HTMLDescOfWork", "Works");
			// The number is read from the applet's PlanningApplication component after the save.
			return ((PlanningApplication)start.CompList.GetByID("PlanningApplication")).ApplicationNumber;
		}

		private static string[] Listed(VisualApplet search)
		{
			// The direct string cast throws on a non-string cell, unlike ProcessFixture.Column.
			return ((GridState)search.GetControlValue("gdSearch")).Rows.Select(r => (string)r["gridColumn1"].Value).ToArray();
		}

		[Fact]
		public void CriteriaListTheMatchingApplicationsClearEmptiesAndARowOpensTheViewer()
		{
			Host host = new Host();
			// There are three applications: sub on Oak Street by Smith, rez1 on Elm Road by Jones,
			// and rez2 on Oak Lane by Smithers.
			string sub = SaveThroughTheStart(host, 0, "Oak Street", "Smith"), rez1 = SaveThroughTheStart(host, 1, "Elm Road", "Jones"), rez2 = SaveThroughTheStart(host, 1, "Oak Lane", "Smithers");
			VisualApplet search = host.Start("Welririx.CDR.Planning.SearchPlanApplicationsApplet");
			VisualApplet address = search.FindChild("Welririx.Property.AddressSearchApplet").Target;

			Host.Post(search, "OnSearch", "ebAPNo", rez1);
			Assert.Equal(new[] { rez1 }, Listed(search));
			Host.Post(search, "OnSearch", "ebAPNo", "", "ebApplType", "REZ");
			Assert.Equal(new[] { rez1, rez2 }, Listed(search));
			// Smith finds Smithers too, so rez2 is listed with sub.
			Host.Post(search, "OnSearch", "ebApplType", "", "ebLastName", "Smith");
			Assert.Equal(new[] { sub, rez2 }, Listed(search));
			// Oak set on the address child stays for the next searches and matches Oak Street and
			// Oak Lane.
			Host.Post(address, null, "ebStreetName", "Oak");
			Host.Post(search, "OnSearch", "ebLastName", "");
			Assert.Equal(new[] { sub, rez2 }, Listed(search));
			// With Oak still set, applicant type 1 and Smithers leave only rez2.
			Host.Post(search, "OnSearch", "ddbApplicantType", "1", "ebLastName", "Smithers");
			Assert.Equal(new[] { rez2 }, Listed(search));

			// Clear empties the grid and the criteria, the address child's street included.
			Host.Post(search, "OnClickClear");
			Assert.Empty(Listed(search));
			Assert.Equal("", search.GetControlValue("ebAPNo"));
			Assert.Equal("", address.GetControlValue("ebStreetName"));

			Host.Post(search, "OnSearch", "ebAPNo", "PA-9", "ebLastName", "");
			Assert.Empty(Listed(search));
			Assert.Contains(search.Messages, m => m.Value == "No matching records were found.");

			Host.Post(search, "OnSearch", "ebAPNo", rez2);
			AppletHost.Post(search, null, "OnZoom", "gdSearch", "0");
			Assert.Equal("Welririx.CDR.Planning.PlanApplicationViewerApplet", host.Top.Moniker);
			Assert.Equal(rez2, AppletHost.DisplayValue(host.Top, "lblAPNo"));
		}

		[Fact]
		public void AssociatedSitesOnlyLeavesOutAnApplicationFoundByItsOwnAddress()
		{
			Host host = new Host();
			// PA-1 has Oak Street as its own address, while PA-2 has Oak Avenue only through an
			// associated property.
			new PlanningApplication { ApplicationNumber = "PA-1", Address = new Welririx.Property.Address { StreetName = "Oak Street" } }.Save();
			PlanningApplication a = new PlanningApplication { ApplicationNumber = "PA-2" };
			a.AssociatedProperties.Add(new AssociatedProperty { Address = new Welririx.Property.Address { StreetName = "Oak Avenue" } });
			a.Save();
			VisualApplet search = host.Start("Welririx.CDR.Planning.SearchPlanApplicationsApplet");
			Host.Post(search.FindChild("Welririx.Property.AddressSearchApplet").Target, null, "ebStreetName", "Oak");

			Host.Post(search, "OnSearch", "ddbLocationType", "Y");
			Assert.Equal(new[] { "PA-1", "PA-2" }, Listed(search));
			// N leaves out PA-1, found by its own address, while Y keeps both.
			Host.Post(search, "OnSearch", "ddbLocationType", "N");
			Assert.Equal(new[] { "PA-2" }, Listed(search));
		}

		[Fact]
		public void TheApplicantConditionsHoldForOneApplicant()
		{
			Host host = new Host();
			PlanningApplication a = new PlanningApplication { ApplicationNumber = "PA-1" };
			// Lee is the primary OWNER and Extra a non-primary APPLICANT. Extra meets each of the
			// first two searches only in part, so both return nothing.
			a.Applicants.Add(new Applicant { ApplicantType = PlanningApplicantType.OWNER, IsPrimaryApplicant = true, Contact = new Welririx.Resources.Contact { Identity = { LastName = "Lee" } } });
			a.Applicants.Add(new Applicant { ApplicantType = PlanningApplicantType.APPLICANT, Contact = new Welririx.Resources.Contact { Identity = { LastName = "Extra" } } });
			a.Save();
			VisualApplet search = host.Start("Welririx.CDR.Planning.SearchPlanApplicationsApplet");

			Host.Post(search, "OnSearch", "cbPrimaryOnly", "on", "ebLastName", "Extra");
			Assert.Empty(Listed(search));
			Host.Post(search, "OnSearch", "cbPrimaryOnly", "", "ddbApplicantType", "3");
			Assert.Empty(Listed(search));
			// cbPrimaryOnly stays empty and applicant type 3 stays set, which Lee's applicant
			// meets.
			Host.Post(search, "OnSearch", "ebLastName", "Lee");
			Assert.Equal(new[] { "PA-1" }, Listed(search));
		}
	}
}
