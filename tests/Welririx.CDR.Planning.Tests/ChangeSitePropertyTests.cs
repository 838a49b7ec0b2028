/*
 * The site applet changes an application's primary site to a parcel and manages its associated
 * sites. Those are added through a select popup and removed from the grid before the save writes
 * both.
 */
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	public class ChangeSitePropertyTests
	{
		private static PlanningApplication Stored(int key)
		{
			PlanningApplication a = new PlanningApplication { PlanningApplicationKey = key };
			a.LoadByKey();
			return a;
		}

		/// <summary>Adds an associated parcel through the select popup.</summary>
		private static void AddParcel(Host host, VisualApplet site, string parcelID)
		{
			// Each add opens the select popup on top; choosing the parcel type and a parcel id
			// adds the site to the grid.
			Host.Post(site, "OnAssocPropAdd");
			VisualApplet select = host.Top;
			Host.Post(select, "OnSelectSiteTypeRule", "ddbSiteType", "parcel");
			Host.Post(select, "OnSiteSelect", "ebParcelID", parcelID);
		}

		[Fact]
		public void ThePrimarySiteIsChangedAndAnAssociatedSiteAddedRemovedAndRefusedAsThePrimary()
		{
			Host host = new Host();
			PlanningApplication app = ChangeApplicantsTests.Saved("Lee");
			// An address is saved first, so the test can check that switching the primary site to
			// a parcel clears it.
			app.Address.AddressKey = 2;
			app.Save();
			VisualApplet site = host.Start("Welririx.CDR.Planning.PlanChangeSitePropertyApplet", app.PlanningApplicationKey);

			Host.Post(site, "OnSelectSiteRule", "ddbSiteType", "parcel");
			Host.Post(site, "OnParcelIDChanged", "ebParcelID", "P-1002");
			// P-1002 was just made the primary site, so adding it as an associated site is refused
			// with a message.
			AddParcel(host, site, "P-1002");
			Assert.Contains(site.Messages, m => m.Value == "The primary site can't also be an associated site.");
			AddParcel(host, site, "P-1003");
			AddParcel(host, site, "P-1001");
			GridState sites = (GridState)AppletHost.DisplayValue(site, "grAssocProp");
			Assert.Equal(new object[] { "Parcel P-1003", "Parcel P-1001" }, sites.Rows.Select(r => r["gcAssocSite"].Value));
			// "d0" deletes the first row, P-1003, which leaves P-1001 as the only associated site
			// to be saved.
			AppletHost.Post(site, null, "OnAssocPropDelete", "grAssocProp", "d0");

			Assert.True(Host.Post(site, "OnPlanChangeSitePropertySave").IsSuccess);
			Assert.Null(host.Top);
			PlanningApplication saved = Stored(app.PlanningApplicationKey);
			Assert.Equal(3, saved.Parcel.ParcelKey);
			Assert.True(saved.Address.AddressKey <= 1);
			Assert.Equal(new[] { 2 }, saved.AssociatedSites.Cast<IAssociatedProperty>().Select(p => p.Parcel.ParcelKey));
		}
	}
}
