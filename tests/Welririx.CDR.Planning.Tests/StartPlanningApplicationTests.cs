/*
 * Tests saving through Start Planning Application. The start applet is driven through its type
 * popup, its sites tab, and its address and contact child applets; the stored record is then
 * reloaded by number and its parts checked. A failed save either stays on the start page with a
 * keyed message or opens an errors applet listing a mandatory part left empty.
 */
using System.Linq;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	public class StartPlanningApplicationTests
	{
		/// <summary>Start Planning Application as the site does it: the type picked in its popup, site, applicant and job description typed, Save.</summary>
		internal static PlanningApplication Start(Host host, string lastName)
		{
			VisualApplet start = host.Start("Welririx.CDR.Planning.PlanningApplet");
			// The sites tab rule and OnSelectSitesTab are posted before the address child is found
			// and filled.
			AppletHost.Post(start, null, "Rule_swpSites", null, "tpgApplSites");
			Host.Post(start, "OnSelectSitesTab");
			Host.Post(start, "APTypePopupSearch");
			VisualApplet popup = host.Top;
			Host.Post(popup, "OnSearch", "ckEffectiveOnly", "on");
			AppletHost.Post(popup, null, "OnSelect", "gdSearch", "0");
			Host.Post(start.FindChild("Welririx.Property.AddressFullApplet").Target, null, "ebHouseNumber", "12", "ebStreetName", "Harbour Road");
			Host.Post(start.FindChild("Welririx.Resources.ContactControlApplet").Target, null, "ebLastName", lastName);
			// NoOfPlanEditBox 2 yields two PlanCopy records for the application, which the test
			// below counts.
			Assert.True(Host.Post(start, "OnSaveClick", "HTMLDescOfWork", "Two lots", "NoOfPlanEditBox", "2").IsSuccess);
			Assert.EndsWith("/PlanApplicationAfterSave.aspx", start.ViewPage);
			return (PlanningApplication)start.CompList.GetByID("PlanningApplication");
		}

		[Fact]
		public void SaveKeepsTheApplicationUnderANewNumberAndAnEmptyTypeIsRequired()
		{
			Host host = new Host();
			PlanningApplication saved = Start(host, "Baker");
			PlanningApplication stored = new PlanningApplication { ApplicationNumber = saved.ApplicationNumber };
			// LoadByID looks the application up by its number; row 0 of the effective types gives
			// SUB.
			Assert.True(stored.LoadByID().IsSuccess);
			Assert.Equal("SUB", stored.ApplicationType.ApplicationType);
			Assert.Equal("Harbour Road", ((Welririx.Property.Address)stored.Address).StreetName);
			Assert.Equal("Baker", stored.Applicants.Cast<IApplicant>().Single(a => a.IsPrimaryApplicant).Contact.Identity.LastName);
			Assert.Equal("Two lots", stored.Comments);
			Assert.Equal(2, Store.Table("PlanCopy").OfType<PlanCopy>().Count(c => c.PlanningApplicationKey == stored.PlanningApplicationKey));
			// A second start on the same host gets a different number.
			Assert.NotEqual(saved.ApplicationNumber, Start(host, "Cole").ApplicationNumber);

			VisualApplet empty = host.Start("Welririx.CDR.Planning.PlanningApplet");
			// With no type picked, the message is keyed to APTypeEditBox and the view stays on the
			// start page.
			Host.Post(empty, "OnSaveClick", "HTMLDescOfWork", "No type");
			Assert.Contains(empty.Messages, m => m.Key == "APTypeEditBox");
			Assert.EndsWith("/StartPlanningApplication.aspx", empty.ViewPage);
		}

		[Fact]
		public void AMandatoryPrimarySiteLeftEmptyIsListedOnTheErrorPage()
		{
			Host host = new Host();
			// The constraint makes the primary site mandatory for application type key 2; the save
			// then opens StartPlanErrorsApplet with one row naming it.
			Constraint c = new Constraint { ConstraintControlType = CDRConstraintControlEnum.PrimarySite, Setting = CDRConstraintsEnum.Mandatory };
			c.ApplicationTypeKey.ApplicationTypeKey = 2;
			c.Save();
			VisualApplet start = host.Start("Welririx.CDR.Planning.PlanningApplet");
			Host.Post(start, "APTypePopupSearch");
			AppletHost.Post(host.Top, null, "OnSearch");
			AppletHost.Post(host.Top, null, "OnSelect", "gdSearch", "0");
			Host.Post(start, "OnSaveClick");
			Assert.Equal("Welririx.CDR.Planning.StartPlanErrorsApplet", host.Top.Moniker);
			var row = ((Welririx.UI.Web.Controls.GridState)host.Top.GetControlValue("gdErrors")).Rows.Single();
			Assert.Equal("Primary address", row["colError"].Value);
			Assert.Equal("Primary Site is required", row["colDescription"].Value);
		}
	}
}
