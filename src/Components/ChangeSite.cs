using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Property;

namespace Welririx.CDR.Planning
{
	/// <summary>The site rules of the change site screen: the changed primary site and associated sites are saved with the application, in a transaction.</summary>
	public partial interface IPlanningApplication
	{
		bool AutoLoad { get; set; }
		bool ProcessCollectionsRecursively { get; set; }
		Result BeginTransaction(string name);
		Result CommitTransaction(string name);
		Result RollBackTransaction(string name);
		/// <summary>Moves the application to the account of its new primary site or applicant (CDR Billing; no accounts without it).</summary>
		Result ProcessBillingAccountTransfer(ISupervisorApproval approval, BillingAccountChangeTransferType transfer);
	}

	public partial class PlanningApplication
	{
		/// <summary>
		/// These calls and those of the associated property collection all go to the same Store by
		/// name.
		/// </summary>
		public Result BeginTransaction(string name) { return Store.BeginTransaction(name); }
		public Result CommitTransaction(string name) { return Store.CommitTransaction(name); }
		public Result RollBackTransaction(string name) { return Store.RollBackTransaction(name); }
		public Result ProcessBillingAccountTransfer(ISupervisorApproval approval, BillingAccountChangeTransferType transfer) { return Result.Success; }
	}

	public partial interface IAssociatedPropertyCollection
	{
		Result BeginTransaction(string name);
		Result CommitTransaction(string name);
		Result RollBackTransaction(string name);
	}

	public partial class AssociatedPropertyCollection
	{
		public Result BeginTransaction(string name) { return Store.BeginTransaction(name); }
		public Result CommitTransaction(string name) { return Store.CommitTransaction(name); }
		public Result RollBackTransaction(string name) { return Store.RollBackTransaction(name); }
	}

	public partial class AssociatedProperty
	{
		/// <summary>The site as lists show it: its type and the address, or the parcel's or property's ID, from the register.</summary>
		public string SiteDescription
		{
			get
			{
				// Each case loads the register record for every read of the description. When that
				// load fails, the text falls back to what the site holds itself. Assets and other
				// types give an empty string.
				switch (Type)
				{
					case ApplicationSiteOption.Address:
						Welririx.Property.Address a = new Welririx.Property.Address { AddressKey = Address.AddressKey };
						// The fallback for an address is its bare key number.
						return "Address " + (a.LoadByKey().IsSuccess ? a.FullAddress : Address.AddressKey.ToString());
					case ApplicationSiteOption.Parcel:
						Welririx.Property.Parcel p = new Welririx.Property.Parcel { ParcelKey = Parcel.ParcelKey };
						// The fallback for a parcel is the parcel's own ParcelID.
						return "Parcel " + (p.LoadByKey().IsSuccess ? p.ParcelID : Parcel.ParcelID);
					case ApplicationSiteOption.Property:
						Welririx.Property.PropertyInformation i = new Welririx.Property.PropertyInformation { PropertyKey = Property.PropertyKey };
						return "Property " + (i.LoadByKey().IsSuccess ? i.PropertyID : Property.PropertyID);
					default:
						return "";
				}
			}
		}
	}
}
