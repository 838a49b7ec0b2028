// Stand-in for the host's property and parcel search popups (see README.md): each lists the
// Property register's properties or parcels whose ID starts with what is typed, and hands the
// grid with the chosen row back to the caller.
using Welririx.Core;
using Welririx.Search;

namespace Welririx.CDR
{
	public partial class PropertySearchPopupApplet : SearchApplet
	{
		public Result InitView(bool modal) { return InitView(modal, PagePath + "/PropertySearchPopup.ascx") + PerformSearch(); }
	}

	public partial class ParcelSearchPopupApplet : SearchApplet
	{
		public Result InitView(bool modal) { return InitView(modal, PagePath + "/ParcelSearchPopup.ascx") + PerformSearch(); }
	}
}
