// Stand-in for the host's common CDR start applet base (see README.md): what the starts of the
// CDR modules share: the main component, child applets' validation, tabs and applicants.
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core.AgencyRegistrar;

namespace Welririx.CDR
{
	/// <summary>A start that can take its location from a map or a list of sites.</summary>
	public partial interface ILocationBasedStartProcess
	{
		Result OnMapDrawerSetLocation(IComponent SelectedComp);
	}

	public abstract partial class CDRStartApplicationAppletBase : ChildVisualApplet
	{
		/// <summary>The component id of the application the start creates.</summary>
		protected string MainComponent { get { return (string)GetStateValue("MainComponent"); } set { SaveStateValue("MainComponent", value); } }
		protected string ApplicantsGrid { get { return (string)GetStateValue("ApplicantsGrid"); } set { SaveStateValue("ApplicantsGrid", value); } }
		protected string PrimaryApplicantId { get { return (string)GetStateValue("PrimaryApplicantId"); } set { SaveStateValue("PrimaryApplicantId", value); } }
		protected bool IsClean { get; set; }
		protected bool PerformToWindow { get; set; }

		/// <summary>Sets the property a binding "ComponentId.Path" names.</summary>
		protected Result SetComponentProperty(string bind, object value)
		{
			int dot = bind.IndexOf('.');
			object comp = dot < 0 ? null : CompList.GetByID(bind.Substring(0, dot));
			if (comp == null || value == null) return Result.NoDataFound;
			return Core.Data.Store.SetPath(comp, bind.Substring(dot + 1), value) ? Result.Success : Result.NoDataFound;
		}

		protected virtual Result HasResponsibleAccountHolderChanged(ref bool hasRespAccountHolderChanged)
		{
			hasRespAccountHolderChanged = false;
			return Result.Success;
		}

		protected virtual Result GetAgencyPageExtension(out AgencyPageExtensionColl coll, out string linkedPageName)
		{
			coll = new AgencyPageExtensionColl();
			linkedPageName = "";
			return Result.Success;
		}

		/// <summary>Shows or hides the responsible account holder column of the applicants grid (billing only).</summary>
		protected Result ShowHideRespAccountHolderGridColumn(string gridId, ICommonApplicationType type, string primaryColumnId, string respColumnId)
		{
			GridState g = GetControlValue(gridId) as GridState;
			if (g == null) return Result.Success;
			g.Refresh(true);
			foreach (GridColumn c in g.Columns)
				if (c.ID == respColumnId) c.Visible = CurrentUser.HasPurchasedServerLicense("CDR Billing");
			return Result.Success;
		}

		/// <summary>The responsible account holder check box: only with billing, which the stand-in never licenses.</summary>
		protected Result SetRespAccountHolderCheckBoxProperties(ICommonApplicationType type, ICommonApplicant applicant, string checkBoxId, bool hasTypeChanged)
		{
			if (!CurrentUser.HasPurchasedServerLicense("CDR Billing")) return SetControlAttribute(checkBoxId, "Visible", false);
			return Result.Success;
		}

		/// <summary>Makes a new, empty primary applicant when the application has none.</summary>
		protected Result ResetAccountHolder(ICommonApplication app, string primaryApplicantId)
		{
			ICommonApplicant a = CompList.GetByID(primaryApplicantId) as ICommonApplicant;
			return a == null ? Result.Success : a.Clear();
		}

		/// <summary>Removes the applicants whose keys the grid deleted.</summary>
		protected Result DeleteApplicant<T>(T applicants, string gridId) where T : ICommonApplicantCollection
		{
			GridState g = GetControlValueContaining(gridId) as GridState;
			if (g == null) return Result.NoDataFound;
			Result r = Result.Success;
			foreach (object key in g.DeletedKeys) r += applicants.RemoveByKey(key);
			return r;
		}

		/// <summary>Leaves the start for the start page.</summary>
		protected Result ReturnToHomePage() { return CloseView(); }
	}
}
