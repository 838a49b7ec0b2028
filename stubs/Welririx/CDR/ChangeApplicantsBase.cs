// Stand-in for the host's common CDR applet bases (see README.md): the base of the applets
// that add, change and remove the applicants of an application (one, or several at once):
// page navigation, the confirmation windows of the applicant checks, and saving the change.
using System;
using System.Collections;
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web.Events;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.CDR
{
	public abstract partial class CDRChangeApplicantsAppletBase : ChildVisualApplet
	{
		public string ApplicationComponentId { get; set; }
		public string ApplicantComponentId { get; set; }
		/// <summary>The parent's method that takes the edited applicant.</summary>
		public EventDelegate SetParentValues;
		public bool IsClean = true;
		/// <summary>The confirmation window the last check opened, if any.</summary>
		protected string _ChangeApplicantURL = "";

		public CDRApplicantChangeAction ApplicantChangeAction
		{
			get { return GetStateValue<CDRApplicantChangeAction>("ApplicantChangeAction"); }
			set { SaveStateValue("ApplicantChangeAction", value); }
		}

		public BillingAccountChangeTransferType ChangeAccountTransferType
		{
			get { return GetStateValue<BillingAccountChangeTransferType>("ChangeAccountTransferType"); }
			set { SaveStateValue("ChangeAccountTransferType", value); }
		}

		protected bool HasCDRBillingLicense { get { return CurrentUser.HasPurchasedServerLicense("CDR Billing"); } }

		protected virtual string PageUrl { get { return ViewPage; } }

		private ICommonApplication CommonApplication { get { return CompList.GetById<ICommonApplication>(ApplicationComponentId); } }
		private ICommonApplicant CommonApplicant { get { return CompList.GetById<ICommonApplicant>(ApplicantComponentId); } }

		/// <summary>The edited applicant belongs to the application.</summary>
		protected override Result InitialLoad()
		{
			if (CommonApplicant != null && CommonApplication != null) CommonApplicant.CommonApplication = CommonApplication;
			return Result.Success;
		}

		// ---- page navigation: a stack of page names kept in a state value ----
		protected void AddCurrentPage(string navigation, string page)
		{
			Stack pages = GetStateValue(navigation) as Stack;
			if (pages == null) SaveStateValue(navigation, pages = new Stack());
			pages.Push(page);
		}

		protected string GetCurrentPage(string navigation)
		{
			Stack pages = GetStateValue(navigation) as Stack;
			return pages == null || pages.Count == 0 ? "" : (string)pages.Peek();
		}

		protected string GetPreviousPage(string navigation)
		{
			Stack pages = GetStateValue(navigation) as Stack;
			if (pages == null || pages.Count == 0) return "";
			pages.Pop();
			return pages.Count == 0 ? "" : (string)pages.Peek();
		}

		// ---- responsible account holder (billing): shown only with the billing licence ----
		protected Result ShowHideRespAccountHolderGridColumn(GridState grid, ICommonApplicationType type, string primaryColumnId, string respColumnId)
		{
			GridColumn c = grid == null ? null : grid.Columns.FirstOrDefault(x => x.ID == respColumnId);
			if (c != null) c.Visible = HasCDRBillingLicense && type != null && type.RespAccountHolder != CDRRespAccountHolder.No;
			return Result.Success;
		}

		protected Result SetRespAccountHolderCheckBoxProperties(ICommonApplicationType type, string checkBoxId)
		{
			return SetControlAttribute(checkBoxId, "Visible", HasCDRBillingLicense && type != null && type.RespAccountHolder != CDRRespAccountHolder.No);
		}

		/// <summary>Moving fees to the new account needs a supervisor's approval.</summary>
		protected bool TransferRequiresApproval() { return ChangeAccountTransferType != BillingAccountChangeTransferType.ChangeOnly; }

		public virtual Result ChangeAccount() { return Result.Success; }
		protected Result UpdateAccountKey(ICommonApplication application) { return Result.Success; }
		protected Result ChangeAccountAndUpdate(ICommonApplication application, ICommonApplicant applicant) { return AddOrUpdateContactLinkInformation(); }
		protected Result IsApprovalNeeded<T>(ICommonApplicant applicant, ArrayList applicationKeys, CDRApplicantChangeAction action) { return Result.Success; }

		// ---- validation ----
		/// <summary>The contact entry is valid (it hands the contact's key to the path it is bound to) and the applicant has a contact.</summary>
		protected Result ValidateContact()
		{
			Result r = ValidateChildApplets();
			foreach (VisualDelegate d in ChildDelegates.Where(x => r.IsSuccess && !string.IsNullOrEmpty(x.Bind)))
			{
				object key = GetDelegateProperty(d, "PrimaryKey");
				int dot = d.Bind.IndexOf('.'), last = d.Bind.LastIndexOf('.');
				object component = CompList.GetByID(d.Bind.Substring(0, dot));
				Store.SetPath(component, d.Bind.Substring(dot + 1), key);
				IComponent owner = last > dot ? Store.GetPath(component, d.Bind.Substring(dot + 1, last - dot - 1)) as IComponent : null;
				if (owner != null && Convert.ToInt32(key) > 1) r += owner.LoadByKey();
			}
			if (r.IsSuccess && CommonApplicant != null && CommonApplicant.ContactKey <= 1)
				r = new Result(ResultCodes.SpecifiedError, ResultSeverity.Error, LoadLocalString("ApplicantContactRequired"));
			return r;
		}

		protected virtual Result CheckContinue() { return Result.Success; }
		protected Result CheckContinue(object contact) { return Result.Success; }
		protected virtual Result CheckBeforeAddOrUpdate() { return Result.Success; }

		/// <summary>Checks the applicant against the application's other applicants (CDRUtils.ValidateApplicants).</summary>
		protected Result ValidateApplicant(ICommonApplication application, ICommonApplicant applicant)
		{
			Result r = CDRUtils.ValidateApplicants(application, application.CommonApplicationType, applicant, ApplicantChangeAction);
			return r.IsSuccess ? Result.Success : r;
		}

		protected string GetConfirmApplicantChangeWindowTitle(long code)
		{
			return LoadLocalString(code == ResultCodes.ApplicantChangeConfirmationMessage ? "PrimaryApplicantCheckTitle"
				: code == ResultCodes.RESPBillingAccountChange ? "RespAccountHolderCheckTitle" : "ChangeApplicantCheckTitle");
		}

		protected string GetValidationMessage(ICommonApplication application, Result result)
		{
			return result.Description;
		}

		// ---- saving ----
		/// <summary>Saves the applicant (the link of its contact to the application): added when new, else replaced.</summary>
		protected Result AddOrUpdateContactLinkInformation()
		{
			ICommonApplication application = CommonApplication;
			ICommonApplicant applicant = CommonApplicant;
			if (application == null || applicant == null) return new Result(ResultCodesApplet.NULLComponent, ResultSeverity.Error, "No application or applicant.");
			if (ApplicantChangeAction == CDRApplicantChangeAction.Replace)
				foreach (ICommonApplicant a in application.CommonApplicants.Cast<ICommonApplicant>().Where(x => x.IsPrimary).ToList())
					application.RemoveApplicant(a.PrimaryKey);
			// a primary applicant is the only one
			if (applicant.IsPrimary)
				foreach (ICommonApplicant a in application.CommonApplicants.Cast<ICommonApplicant>().Where(x => !Store.ValuesEqual(x.PrimaryKey, applicant.PrimaryKey)))
					a.IsPrimary = false;
			return application.SaveApplicant(applicant);
		}

		/// <summary>Removes the applicants whose keys the grid deleted; the only primary applicant can't be removed.</summary>
		protected Result DeleteApplicants<T>(T applicants, string gridId) where T : IComponentCollection
		{
			ICommonApplication application = CommonApplication;
			GridState grid = GetControlValContaining<GridState>(gridId);
			Result r = Result.Success;
			foreach (object key in grid.DeletedKeys.ToArray())
			{
				ICommonApplicant a = application.CommonApplicants.Cast<ICommonApplicant>().FirstOrDefault(x => Store.ValuesEqual(x.PrimaryKey, key));
				if (a == null) continue;
				if (a.IsPrimary && !application.CommonApplicants.Cast<ICommonApplicant>().Any(x => x != a && x.IsPrimary))
					return new Result(ResultCodes.OnlyPrimaryApplicant, ResultSeverity.Critical, LoadLocalString("CantDeletePrimaryApplicant"));
				r += application.RemoveApplicant(key);
			}
			grid.DeletedKeys.Clear();
			return r;
		}

		/// <summary>Removes the applicant's contact from each application; an application where it is missing or the only primary one fails.</summary>
		protected Result RemoveApplicants<T>(ICommonApplicant applicant, ArrayList applicationKeys, IComponentCollection failed)
		{
			Result r = Result.Success;
			foreach (object key in applicationKeys)
			{
				ICommonApplication application = (ICommonApplication)NewComponent<T>();
				application.PrimaryKey = key;
				Result loaded = application.LoadByKey();
				ICommonApplicant[] all = application.CommonApplicants.Cast<ICommonApplicant>().ToArray();
				ICommonApplicant[] found = all.Where(a => a.ContactKey == applicant.ContactKey).ToArray();
				bool onlyPrimary = found.Any(a => a.IsPrimary) && !all.Except(found).Any(a => a.IsPrimary);
				if (!loaded.IsSuccess || loaded.IsNoDataFound || found.Length == 0 || onlyPrimary)
				{
					failed.Add(application);
					continue;
				}
				foreach (ICommonApplicant a in found) r += application.RemoveApplicant(a.PrimaryKey);
			}
			return r;
		}

		/// <summary>
		/// The edited applicant takes its place among the application's applicants (in memory: the caller
		/// saves), and goes to the parent that opened the editor, which closes.
		/// </summary>
		protected Result ApplicantEditSave(bool edit)
		{
			if (CommonApplication != null && CommonApplicant != null)
			{
				if (edit) CommonApplication.ContactLinks.RemoveByKey(CommonApplicant.PrimaryKey);
				CommonApplication.ContactLinks.Add(CommonApplicant);
			}
			Result r = SetParentValues == null ? Result.Success : SetParentValues.Invoke(CommonApplicant, edit);
			return r.IsSuccess ? CloseModalView(true, CommonApplicant) : r;
		}

		// ---- the confirmation windows (PlanPrimaryCheck, CDRCommonApplet/ChangeApplicantCheck, CDRCommonApplet/RespAccountHolderCheck) ----
		/// <summary>Closes the confirmation window; the change is not made.</summary>
		protected Result CloseAndCancel() { return CloseModalView(); }

		/// <summary>The user confirms the new primary applicant: the others are primary no more.</summary>
		public virtual Result OnPrimaryCheckYesClick(ICommonApplication application, ICommonApplicant applicantToUpdate)
		{
			foreach (ICommonApplicant a in application.CommonApplicants)
				if (!Store.ValuesEqual(a.PrimaryKey, applicantToUpdate.PrimaryKey)) a.IsPrimary = false;
			applicantToUpdate.IsPrimary = true;
			return Result.Success;
		}

		/// <summary>The user keeps the primary applicant: the edited one is not made primary.</summary>
		protected Result OnPrimaryCheckNoClick(ICommonApplicant applicant) { applicant.IsPrimary = false; return Result.Success; }

		/// <summary>Yes in the primary check: the change is made, the window closed and the applicant saved (the applet's OnApplicantInfoSave).</summary>
		protected Result PrimaryCheckYesClickHandler()
		{
			Result r = OnPrimaryCheckYesClick(CommonApplication, CommonApplicant);
			if (r.IsSuccess) r = CloseModalView();
			return r.IsSuccess ? AppletHost.Invoke(this, "OnApplicantInfoSave", true, false) : r;
		}

		public virtual Result OnCheckApplicantOk() { return CheckApplicantOkHandler(); }
		public virtual Result OnCheckApplicantCancel() { return OnCheckApplicantCancel(CommonApplicant); }
		protected Result OnCheckApplicantOk(ICommonApplication application, ICommonApplicant applicant, short accountType) { return OnPrimaryCheckYesClick(application, applicant); }
		protected Result OnCheckApplicantCancel(ICommonApplicant applicant) { return CloseAndCancel(); }
		protected Result CheckApplicantOkHandler() { return PrimaryCheckYesClickHandler(); }

		protected Result OnRespAccountCheckYesClick(ICommonApplication application, ICommonApplicant applicant, short accountType)
		{
			return CDRUtils.SetRespAccountHolder(application, applicant, accountType);
		}

		protected Result OnRespAccountCheckNoClick(ICommonApplicant applicant) { applicant.IsRespAccountHolder = false; return Result.Success; }

		protected Result RespAccountCheckYesClickHandler()
		{
			Result r = OnRespAccountCheckYesClick(CommonApplication, CommonApplicant, CommonApplication.CommonApplicationType.AccountType);
			if (r.IsSuccess) r = CloseModalView();
			return r.IsSuccess ? AppletHost.Invoke(this, "OnApplicantInfoSave", true, false) : r;
		}
	}
}
