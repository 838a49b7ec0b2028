// Stand-in for the host's common CDR applet bases (see README.md): the base of the group add
// applets, which create several applications at once from one source application, and the
// settings its check boxes keep (what is copied from the source).
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;

namespace Welririx.CDR
{
	/// <summary>What the group add copies from the source application; every box starts cleared.</summary>
	[Serializable]
	public partial class PageValues
	{
		public bool bCreateAsGroup, bLinkToSource, bApplicationData, bApplicants, bAttachments, bBonds, bDetails,
			bPlanningConditions, bParentChild, bBuilding, bProject, bCase, bPlanCopies, bCopySites, bLicense, bUse, bTradeLicense;
	}

	public abstract partial class BaseApplicationGroupAddApplet : ChildVisualApplet
	{
		protected bool HasCDRBillingLicense { get { return CurrentUser.HasPurchasedServerLicense("CDR Billing"); } }

		/// <summary>Creates the applications: the product's applet does the work.</summary>
		public virtual Result OnCreateApplicationGroup() { return Result.Success; }

		protected virtual Result CheckContinue() { return Result.Success; }

		/// <summary>The agency's own pages of the source: the stand-in host has none to copy.</summary>
		protected Result CreateAgencyApplicationData(object newApplication, object sourceApplication, bool copy) { return Result.Success; }

		/// <summary>The details asked at the start are the new type's: AddApplication adds them, none is copied before.</summary>
		protected Result CopyStartDetails<T>(object newDetails, object sourceDetails, bool copy) { return Result.Success; }

		/// <summary>Copies the source's details into the new application's (same type).</summary>
		protected Result CopyDetails(object newDetails, object sourceDetails)
		{
			IList target = newDetails as IList;
			IEnumerable source = sourceDetails as IEnumerable;
			if (target == null || source == null) return Result.NoDataFound;
			foreach (object d in source) target.Add(Store.DeepCopy(d));
			return Result.Success;
		}

		/// <summary>A failed result is shown to the user; the screen stays.</summary>
		protected Result HandleUserErrors(Result result)
		{
			if (result != null && !result.IsSuccess && result.Description.Length > 0) OpenMessageBox(result.Description);
			return result ?? Result.Success;
		}

		/// <summary>Whether a primary applicant (account holder) must be given: only with the billing licence.</summary>
		protected Result NeedPrimaryApplicant(ICommonApplication application, ICommonApplicationType type)
		{
			return HasCDRBillingLicense && type != null && type.RespAccountHolder != CDRRespAccountHolder.No ? new Result(2290980, ResultSeverity.Information, "") : Result.Success;
		}

		protected string GetEditApplicantWindowTitle() { return LoadLocalString("EditApplicantWindowTitle"); }

		/// <summary>The primary applicant box is shown with the billing licence only; it tells whether the applicant holds the account.</summary>
		protected Result GetSetPrimaryApplicantCheckBoxProperties(CDRRespAccountHolder holder, string checkBoxId, ref bool hasAccountHolder, ref bool isAccountHolder)
		{
			hasAccountHolder = HasCDRBillingLicense && holder != CDRRespAccountHolder.No;
			isAccountHolder = !hasAccountHolder || Convert.ToBoolean(GetControlValue(checkBoxId) is bool ? GetControlValue(checkBoxId) : false);
			return SetControlAttribute(checkBoxId, "Visible", hasAccountHolder);
		}

		protected Result EnableControl(string id, bool enabled) { return SetControlAttribute(id, "enabled", enabled); }
	}
}
