// Stand-in for the host's application group popup (see README.md): lists the groups of a
// product, adds a new one by name, and hands the grid with the chosen row back to the caller.
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;

namespace Welririx.CDR
{
	public partial class ApplicationGroupPopupApplet : SearchApplet
	{
		private CDRProductFamily Family { get { return (CDRProductFamily)(GetStateValue("Family") ?? CDRProductFamily.None); } }

		public Result InitView(bool modal, CDRProductFamily family) { return InitView(modal, family, ""); }

		public Result InitView(bool modal, CDRProductFamily family, string groupName)
		{
			SaveStateValue("Family", family);
			DBOperativeCollection wheres = new DBOperativeCollection();
			wheres.Add(new IDOperativeByCommonID("CDR", "ApplicationGroup.CDRProductFamily", ComparisonOperator.Equal, family));
			SetControlValue("ebGroupName", groupName ?? "");
			return InitView(modal, true, PagePath + "/ApplicationGroupPopup.ascx", wheres);
		}

		/// <summary>Adds a group of the typed name to the product's groups and lists it.</summary>
		public Result OnNewGroup()
		{
			string name = Converter.CastToString(GetControlValue("ebGroupName")).Trim();
			if (name.Length == 0) return SetValidationMessage("ebGroupName", "Type the name of the new group.");
			IApplicationGroup group = new ApplicationGroup { ApplicationGroupName = name, CDRProductFamily = Family };
			if (!group.Load().IsNoDataFound) return OpenMessageBox("The group " + name + " already exists.");
			group.ApplicationGroupKey = 0;
			Result r = group.Save();
			return r.IsSuccess ? PerformSearch() : r;
		}
	}
}
