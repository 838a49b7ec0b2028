/*
 * Defines the roles an applicant can have on a planning application, the key type for hearings,
 * and the application, applicant and linked-property members that hold an address or contact. It
 * also loads the collection of status codes. Load empties the collection, fills it from the
 * store's "StatusCode" records that match the collection's Where filter, and reports whether any
 * were found.
 */
using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Property;
using Welririx.Resources;

namespace Welririx.CDR.Planning
{
	/// <summary>The role of an applicant on a planning application; the names the screens use for one role share its value.</summary>
	public enum PlanningApplicantType
	{
		/// <summary>
		/// An unassigned ApplicantType field holds this value, since an enum field defaults to 0.
		/// </summary>
		NULL = 0,
		/// <summary>
		/// Several names share one value, so comparisons treat them as equal, but ToString and
		/// Enum.GetName may return any of them; compare values, not names.
		/// </summary>
		Applicant = 1, APPLICANT = Applicant, Individual = Applicant, PrimaryApplicant = Applicant,
		AgentApplicant = 2, APPLICATION_AGENT = AgentApplicant,
		OwnerApplicant = 3, OWNER = OwnerApplicant, PropertyOwner = OwnerApplicant, LandOwner = OwnerApplicant,
		OtherApplicant = 4, AdditionalApplicant = OtherApplicant,
		Contact = 5, OtherContact = 6, LicensedContact = 7, Licensed = LicensedContact,
		Contractor = 8, ContractorLicenseHolder = Contractor, Design = 9, Login = 10
	}

	/// <summary>What the key handed to a hearing names (the viewer hands 0 with the application key).</summary>
	public enum HearingKeyType { APPLICATIONKEY = 0 }

	public partial interface IPlanningApplication
	{
		IApplication Application { get; set; }
		IAddress Address { get; set; }
		Result DeleteApplication();
	}

	public partial class PlanningApplication
	{
		/// <summary>
		/// The field starts as a new object, so the getter never returns null unless a caller
		/// assigns null.
		/// </summary>
		private IApplication application = new Application();
		private IAddress address = new Welririx.Property.Address();
		public IApplication Application { get { return application; } set { application = value; } }
		public IAddress Address { get { return address; } set { address = value; } }

		/// <summary>Removes the application from the store.</summary>
		public Result DeleteApplication() { return Delete(); }
	}

	public partial interface IApplicant
	{
		PlanningApplicantType ApplicantType { get; set; }
		bool IsPrimaryApplicant { get; set; }
		IContact Contact { get; set; }
	}

	public partial class Applicant
	{
		/// <summary>
		/// Like the fields above, a new Applicant already has an empty contact to fill in.
		/// </summary>
		private IContact contact = new Contact();
		public PlanningApplicantType ApplicantType { get; set; }
		public bool IsPrimaryApplicant { get; set; }
		public IContact Contact { get { return contact; } set { contact = value; } }
	}

	public partial interface IAssociatedProperty
	{
		IAddress Address { get; set; }
		bool isLinkedLocation { get; set; }
	}

	public partial class AssociatedProperty
	{
		private IAddress address = new Welririx.Property.Address();
		public IAddress Address { get { return address; } set { address = value; } }
		public bool isLinkedLocation { get; set; }
	}

	/// <summary>The status codes of planning applications.</summary>
	public partial interface IStatusCodeCollection : IComponentCollection { }

	[Serializable]
	public partial class StatusCodeCollection : ComponentCollection<IStatusCode>, IStatusCodeCollection
	{
		public override Result Load()
		{
			// Clearing first makes a repeated Load replace the items rather than append to them.
			Clear();
			// Each store record is copied into a new StatusCode before it is added.
			AddRange(Store.Find("StatusCode", Where).Select(r => { StatusCode s = new StatusCode(); Store.CopyInto(r, s); return (IStatusCode)s; }));
			// An empty result gives NoDataFound, not an error.
			return Count == 0 ? Result.NoDataFound : Result.Success;
		}
	}
}
