// Stand-in for the host's common CDR applet bases (see README.md): the base of the applets
// that change an application's primary site and associated sites.
using System;
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web.Events;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.CDR
{
	public abstract partial class CDRChangeSiteAppletBase : ChildVisualApplet
	{
		/// <summary>The id of the application component in the CompList.</summary>
		public string MainComponent { get; set; }

		public BillingAccountChangeTransferType ChangeAccountTransferType
		{
			get { return GetStateValue<BillingAccountChangeTransferType>("ChangeAccountTransferType"); }
			set { SaveStateValue("ChangeAccountTransferType", value); }
		}

		protected virtual void ChangeAccount() { }

		/// <summary>The primary address entry is always there: the address view shows it when the site is an address.</summary>
		protected override Result InitialLoad()
		{
			if (FindChild("Welririx.Property.AddressFullApplet") != null) return Result.Success;
			Result r = AddChildAppletEx(null, "Welririx.Property.AddressFullApplet", "uccAddressFull", MainComponent + ".Address.AddressKey");
			return r.Code == 404 ? Result.Success : r;
		}

		/// <summary>Moving fees to the new account needs a supervisor's approval.</summary>
		protected bool TransferRequiresApproval() { return ChangeAccountTransferType != BillingAccountChangeTransferType.ChangeOnly; }

		/// <summary>The account of the new primary site differs from the application's (billing only: never here).</summary>
		protected Result HasAccountChanged(ICommonApplication application, short accountType) { return Result.Success; }
		protected Result UpdateAccountKey(ICommonApplication application) { return Result.Success; }

		/// <summary>Validates the embedded child applets (address, asset); all valid answers Information.</summary>
		protected new Result ValidateChildApplets()
		{
			Result r = new Result(0, ResultSeverity.Information, "");
			foreach (VisualDelegate d in ChildDelegates.ToArray())
			{
				Result c = CallChildApplet(d, "OnValidate");
				if (!c.IsSuccess) r += c;
			}
			return r;
		}

		/// <summary>Opens the system's search popup for a component's field.</summary>
		protected Result SystemPopupSearch(string componentType, string bindPath, EventDelegate onClose)
		{
			return CallChildApplet(componentType.Substring(0, componentType.LastIndexOf('.')) + ".SystemSearchPopupApplet", onClose, bindPath);
		}

		protected Result SystemPopupClosed(params object[] returned) { return Result.Success; }
	}
}
