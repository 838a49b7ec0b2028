/*
 * Extends the planning application with what the start fills in: site references, linear ranges,
 * valuations, applicants, details and associated sites, plus the applicant, site, plan copy and
 * detail types those members read. AddApplication assigns a new key and number, renumbers
 * applicants and sites, and stores the record. It then adds the plan copies carried on the common
 * application record, reloads the copies by the new key, adds group conditions and stores the
 * record again. AssociatedSites and LinkedSites are two filtered views over one
 * associatedProperties collection, split by isLinkedLocation, so changes through either view reach
 * the same list. Keys of 0 or 1 count as unset throughout: records are reloaded, counted as sites
 * or loaded only when a key is above 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Building;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Property;
using Welririx.Resources;

namespace Welririx.CDR.Planning
{
	/// <summary>What a planning application is as a start fills it: its sites, job description, details and plans.</summary>
	public partial interface IPlanningApplicationBase : IComponent
	{
		IApplicantCollection Applicants { get; }
	}

	public partial interface IPlanningApplication : IPlanningApplicationBase, ICommonApplication
	{
				/// <summary>
				/// The primary site may be given as an address, parcel, property or asset;
				/// FillAssociatedProperties counts a reference as given only when its key is above
				/// 1.
				/// </summary>
				IParcel Parcel { get; set; }
		IPropertyInformation Property { get; set; }
		IBaseAsset Asset { get; set; }
		BuildingFloor BuildingFloor { get; set; }
		BuildingRoom BuildingRoom { get; set; }
		/// <summary>
		/// Feet and meters are stored as separate values; nothing shown here converts one into the
		/// other.
		/// </summary>
		double LinearFromFeet { get; set; }
		double LinearFromMeters { get; set; }
		double LinearToFeet { get; set; }
		double LinearToMeters { get; set; }
		IOccupancyType OccupancyType { get; set; }
		decimal BuildingArea { get; set; }
		int NumberOfPlans { get; set; }
		int NumberOfPages { get; set; }
		decimal DeclaredValuation { get; set; }
		decimal ActualValuation { get; set; }
		decimal CalculatedValuation { get; set; }
		/// <summary>The job description (description of the planning).</summary>
		string Comments { get; set; }
		string Location { get; set; }
		int GroupKey { get; set; }
		int PropertyOccupancyKey { get; set; }
		IApplicantCollection OtherApplicants { get; }
		IApplicationDetailCollection ApplicationDetails { get; }
		/// <summary>The associated sites the user chose (not the linked locations).</summary>
		SiteList AssociatedSites { get; }
		/// <summary>The locations linked to the primary site.</summary>
		SiteList LinkedSites { get; }
		Result AddApplication();
		Result AddStartApplicationDetails();
		Result FillLinkedProperties();
		Result FillPrimarySiteCurrentOwners();
		Result FillPrimarySiteCurrentOwners(ApplicationSiteOption siteOption, int key);
		Result FillAssociatedProperties();
		Result isAssocPropADuplicate(IAssociatedProperty site);
		Result ProcessesDataMiners(string eventName, string type);
	}

	public partial class PlanningApplication : IPlanningApplication
	{
		/// <summary>
		/// Each site reference starts as an empty component rather than null, so the code below
		/// reads keys such as Parcel.ParcelKey without a null check.
		/// </summary>
		private IParcel parcel = new Parcel();
		private IPropertyInformation property = new PropertyInformation();
		private IBaseAsset asset = new BaseAsset();
		private BuildingFloor floor = new BuildingFloor();
		private BuildingRoom room = new BuildingRoom();
		private IOccupancyType occupancyType = new OccupancyType();
		/// <summary>
		/// These collections are readonly and their getters return the same instances, so callers
		/// add to and remove from them directly.
		/// </summary>
		private readonly ApplicantCollection otherApplicants = new ApplicantCollection();
		private readonly ApplicationDetailCollection details = new ApplicationDetailCollection();

		public IParcel Parcel { get { return parcel; } set { parcel = value; } }
		public IPropertyInformation Property { get { return property; } set { property = value; } }
		public IBaseAsset Asset { get { return asset; } set { asset = value; } }
		public BuildingFloor BuildingFloor { get { return floor; } set { floor = value; } }
		public BuildingRoom BuildingRoom { get { return room; } set { room = value; } }
		public double LinearFromFeet { get; set; }
		public double LinearFromMeters { get; set; }
		public double LinearToFeet { get; set; }
		public double LinearToMeters { get; set; }
		public IOccupancyType OccupancyType { get { return occupancyType; } set { occupancyType = value; } }
		public decimal BuildingArea { get; set; }
		public int NumberOfPlans { get; set; }
		public int NumberOfPages { get; set; }
		public decimal DeclaredValuation { get; set; }
		public decimal ActualValuation { get; set; }
		public decimal CalculatedValuation { get; set; }
		public string Comments { get; set; } = "";
		public string Location { get; set; } = "";
		public int GroupKey { get; set; }
		public int PropertyOccupancyKey { get; set; }
		public IApplicantCollection OtherApplicants { get { return otherApplicants; } }
		public IApplicationDetailCollection ApplicationDetails { get { return details; } }
		/// <summary>
		/// Each read builds a new SiteList over the shared associatedProperties collection; the
		/// view holds the collection itself, not a copy.
		/// </summary>
		public SiteList AssociatedSites { get { return new SiteList(associatedProperties, false); } }
		public SiteList LinkedSites { get { return new SiteList(associatedProperties, true); } }

		public ICommonApplicationType CommonApplicationType { get { return ApplicationType; } }
		/// <summary>
		/// ContactLinks and CommonApplicants both return the same applicants collection.
		/// </summary>
		public ICommonApplicantCollection ContactLinks { get { return applicants; } }
		public IEnumerable CommonApplicants { get { return applicants; } }

		/// <summary>Adds the applicant, or replaces the one with its key, and saves the application.</summary>
		public Result SaveApplicant(ICommonApplicant applicant)
		{
			// An argument that is not an IApplicant makes this cast throw InvalidCastException.
			IApplicant a = (IApplicant)applicant;
			// A match by key replaces the applicant in place, so it keeps its position in the
			// collection.
			int i = applicants.FindIndex(x => x.ApplicantKey == a.ApplicantKey);
			if (i >= 0) applicants[i] = a;
			else
			{
				// Takes the larger of the collection's next key and the store's Applicant counter;
				// for example 4 and 9 give key 9, so the new key is not below either source.
				a.ApplicantKey = Math.Max(applicants.NextAvailableKey, Store.NextKey("Applicant"));
				applicants.Add(a);
			}
			// Set for both a replaced and an added applicant, before the whole application is
			// saved.
			a.PlanningApplicationKey = PlanningApplicationKey;
			return Save();
		}

		/// <summary>Removes the applicant with that key and saves the application.</summary>
		public Result RemoveApplicant(object applicantKey)
		{
			Result r = applicants.RemoveByKey(applicantKey);
			// Only NoDataFound is returned from the removal; any other removal result leads to
			// Save, and Save's result is returned.
			return r.IsNoDataFound ? r : Save();
		}

		public Result GetPrimaryApplicant(ref ICommonApplicant applicant)
		{
			// The first primary applicant in collection order; the result is Success even when
			// there is none and applicant is then null.
			applicant = applicants.Cast<IApplicant>().FirstOrDefault(a => a.IsPrimaryApplicant);
			return Result.Success;
		}

		/// <summary>
		/// Adds the application: a new key and a new application number, kept in the store with its
		/// type, applicants and sites; the plan copies given on the common record are added as its copies.
		/// </summary>
		public Result AddApplication()
		{
			// The key comes from the store counter for this table and is also given to the common
			// application record.
			PlanningApplicationKey = Store.NextKey(TableName);
			application.ApplicationKey = PlanningApplicationKey;
			// "PLN", the four-digit current year, "-", then the counter padded to five digits:
			// counter 37 gives "-00037". D5 is a minimum width, so a counter above 99999 prints
			// with more digits.
			ApplicationNumber = string.Format("PLN{0:yyyy}-{1:D5}", ServerApplication.GetDateToday(), Store.NextKey("PlanningApplicationNumber"));
			// A type key of 0 or 1 with a non-blank type text means the type was chosen by its
			// text, so the record is loaded by that ID.
			if (ApplicationType.ApplicationTypeKey <= 1 && ApplicationType.ApplicationType.Trim().Length > 0) ApplicationType.LoadByID();
			Known(WorkType, WorkType.Code); Known(OccupancyType, OccupancyType.Code); Known(Priority, Priority.Code); // their descriptions
			// A process is started only when no process state code is set yet (null or blank).
			if ((ProcessState.Code ?? "").Trim().Length == 0) StartProcess();
			// The primary address record is reloaded only when a key was chosen.
			if (Address.AddressKey > 1) Address.LoadByKey();
			// Applicant keys are renumbered from 2 in collection order, replacing whatever keys
			// they had: three applicants get 2, 3 and 4.
			int key = 1;
			foreach (IApplicant a in applicants)
			{
				a.ApplicantKey = ++key;
				a.PlanningApplicationKey = PlanningApplicationKey;
				// A chosen contact is reloaded by key so the stored applicant carries its full
				// record.
				if (a.Contact.ContactKey > 1) a.Contact.LoadByKey();
			}
			// NextAvailableKey goes to the store's AssociatedProperty counter on each read, so
			// each site gets its own key.
			foreach (IAssociatedProperty p in associatedProperties) p.AssociatedPropertyKey = associatedProperties.NextAvailableKey;
			// The record is stored once here with no copies, then again at the end after its
			// copies and group conditions are in.
			planCopies.Clear();
			Store.Save(TableName, KeyField, this);
			Result r = Result.Success;
			// Each copy is pointed at this application and added; results are combined with +=, so
			// a failing copy does not stop the others.
			foreach (IPlanCopy copy in application.PlanCopies)
			{
				copy.PlanningApplication = this;
				r += copy.Add();
			}
			// The common record's copy list is emptied once its copies have been added here.
			application.PlanCopies.Clear();
			// The copies are reloaded from the store by the new key, so planCopies holds them as
			// they were added.
			planCopies.PlanningApplication = PlanningApplicationKey;
			planCopies.Load();
			r += AddGroupConditions();
			Store.Save(TableName, KeyField, this);
			// Plain Success when every step succeeded; otherwise the combined result of the copy
			// adds and the group conditions.
			return r.IsSuccess ? Result.Success : r;
		}

		/// <summary>Adds a detail for each effective detail type of the application type shown at the start and not there yet.</summary>
		public Result AddStartApplicationDetails()
		{
			// ApplicationDetailTypes reloads from the code tables on each read, so the loop sees
			// the current types of the application type.
			foreach (IApplicationDetailType type in ApplicationType.ApplicationDetailTypes)
			{
				if (!type.IsShownInStartApplication || !type.IsEffective) continue;
				// One detail per detail type: a type that already has a detail is skipped, so
				// calling this again adds nothing twice.
				if (details.Any(d => d.ApplicationDetailType.ApplicationDetailTypeKey == type.ApplicationDetailTypeKey)) continue;
				ApplicationDetail detail = new ApplicationDetail { ApplicationDetailKey = details.NextAvailableKey, PlanningApplication = this };
				detail.ApplicationDetailType = type;
				details.Add(detail);
			}
			return Result.Success;
		}

		/// <summary>The primary and associated sites as the register has them (their records loaded by key); the Property module of the stand-in links no other locations.</summary>
		public Result FillLinkedProperties()
		{
			// The primary site first, then each associated site in collection order.
			LoadSites(Address, Parcel, Property);
			foreach (IAssociatedProperty p in associatedProperties) LoadSites(p.Address, p.Parcel, p.Property);
			return Result.Success;
		}

		/// <summary>
		/// Each reference is reloaded only when its key is above 1; references with key 0 or 1 are
		/// left as they are.
		/// </summary>
		private static void LoadSites(IAddress address, IParcel parcel, IPropertyInformation property)
		{
			if (address.AddressKey > 1) address.LoadByKey();
			if (parcel.ParcelKey > 1) parcel.LoadByKey();
			if (property.PropertyKey > 1) property.LoadByKey();
		}

		/// <summary>The current owners of the primary site as applicants: the stand-in's sites record no owners.</summary>
		public Result FillPrimarySiteCurrentOwners() { return Result.Success; }
		/// <summary>
		/// The site option and key are not read; the result is always Success.
		/// </summary>
		public Result FillPrimarySiteCurrentOwners(ApplicationSiteOption siteOption, int key) { return Result.Success; }

		/// <summary>The sites associated with the primary site; it needs exactly one primary site.</summary>
		public Result FillAssociatedProperties()
		{
			// Counts the references whose key is above 1. Address 15, parcel 0, property 1 and
			// asset 22 give 2, which is an error; address 15 alone gives 1, which returns Success.
			// Nothing is loaded here.
			int primaries = new[] { Address.AddressKey, Parcel.ParcelKey, Property.PropertyKey, Asset.AssetKey }.Count(k => k > 1);
			if (primaries == 0) return new Result(1, ResultSeverity.Error, "No primary sites found. Unable to load associated properties.");
			if (primaries > 1) return new Result(1, ResultSeverity.Error, "More than one primary site found. Unable to load associated properties.");
			return Result.Success;
		}

		/// <summary>Success when the application already has that site; NoDataFound when it is new.</summary>
		public Result isAssocPropADuplicate(IAssociatedProperty site)
		{
			// The site with the same AssociatedPropertyKey is skipped, so a site being edited does
			// not match itself. Duplicates share Type and SiteKey; two sites of a type SiteKey
			// does not switch on both give 1 and so match.
			foreach (IAssociatedProperty p in associatedProperties)
				if (p.AssociatedPropertyKey != site.AssociatedPropertyKey && p.Type == site.Type && p.SiteKey == site.SiteKey) return Result.Success;
			return Result.NoDataFound;
		}

		/// <summary>Runs the data miners of an event: none are configured in the stand-in.</summary>
		public Result ProcessesDataMiners(string eventName, string type) { return Result.Success; }
	}

	/// <summary>The associated properties that are (or are not) linked locations.</summary>
	public class SiteList : IEnumerable
	{
		/// <summary>
		/// The view keeps the collection itself, so later reads see sites added or removed
		/// elsewhere.
		/// </summary>
		private readonly AssociatedPropertyCollection all;
		private readonly bool linked;
		public SiteList(AssociatedPropertyCollection all, bool linked) { this.all = all; this.linked = linked; }
		/// <summary>
		/// The filter runs again on each use; Count walks the whole collection every time it is
		/// read.
		/// </summary>
		private IEnumerable<IAssociatedProperty> Items { get { return all.Where(p => p.isLinkedLocation == linked); } }
		public int Count { get { return Items.Count(); } }
		/// <summary>
		/// Only the sites with this view's flag are removed from the shared collection: clearing
		/// AssociatedSites leaves LinkedSites in place.
		/// </summary>
		public Result Clear() { all.RemoveAll(p => p.isLinkedLocation == linked); return Result.Success; }
		/// <summary>
		/// Enumerates a list copied at the call, so the underlying collection can be changed while
		/// the loop runs.
		/// </summary>
		public IEnumerator GetEnumerator() { return Items.ToList().GetEnumerator(); }
	}

	public partial interface IApplicationType : ICommonApplicationType
	{
		DateTime ExpireDate { get; set; }
		string StandardOperatingProcedure { get; set; }
		IApplicationDetailTypeCollection ApplicationDetailTypes { get; }
	}

	public partial class ApplicationType : IApplicationType
	{
		/// <summary>
		/// One collection instance, refilled on every read of ApplicationDetailTypes.
		/// </summary>
		private readonly ApplicationDetailTypeCollection detailTypes = new ApplicationDetailTypeCollection();
		public DateTime EffectiveDate { get; set; }
		public DateTime ExpireDate { get; set; }
		public string StandardOperatingProcedure { get; set; } = "";
		public CDRRespAccountHolder RespAccountHolder { get; set; }
		public short AccountType { get; set; }
		/// <summary>The detail types of this application type, as the code tables give them.</summary>
		public IApplicationDetailTypeCollection ApplicationDetailTypes
		{
			get
			{
				// The filter is rebuilt on every read; a type key of 0 or 1 clears the collection
				// instead of loading it, so a type not yet chosen has no detail types.
				detailTypes.Where = new DBOperativeCollection();
				detailTypes.Where.Add(new IDOperativeByCommonID("CDR.Planning", "ApplicationDetailType.ApplicationTypeKey", ComparisonOperator.Equal, ApplicationTypeKey));
				if (ApplicationTypeKey > 1) detailTypes.Load(); else detailTypes.Clear();
				return detailTypes;
			}
		}
	}

	public partial interface IOccupancyType : IComponent
	{
		string Code { get; set; }
	}

	[Serializable]
	public partial class OccupancyType : Component, IOccupancyType
	{
		public int OccupancyTypeKey { get; set; }
		/// <summary>
		/// An empty code rather than null, so code that trims it before a type is chosen does not
		/// fail.
		/// </summary>
		public string Code { get; set; } = "";
		public string Description { get; set; }
	}

	public partial interface IProcessState
	{
		bool IsInitialProcessState { get; set; }
	}

	public partial class ProcessState
	{
		public bool IsInitialProcessState { get; set; }
	}

	public partial interface IApplicantBase : IComponent
	{
		int ApplicantKey { get; set; }
		PlanningApplicantType ApplicantType { get; set; }
		bool IsPrimaryApplicant { get; set; }
		ICapacity Capacity { get; set; }
		IContact Contact { get; set; }
	}

	public partial interface IApplicant : IApplicantBase, ICommonApplicant
	{
		bool IsAutoPopulated { get; set; }
		string Comments { get; set; }
		DateTime EffectiveDate { get; set; }
		DateTime ExpireDate { get; set; }
		IPlanningApplication PlanningApplication { get; set; }
	}

	public partial class Applicant : IApplicant
	{
		/// <summary>
		/// Starts as an empty capacity, so CompareApplicant can read Capacity.Code before one is
		/// set.
		/// </summary>
		private ICapacity capacity = new Capacity();
		/// <summary>
		/// One field backs both CommonApplication and PlanningApplication: setting either replaces
		/// the other.
		/// </summary>
		private ICommonApplication application;

		public bool IsRespAccountHolder { get; set; }
		public bool IsAutoPopulated { get; set; }
		public ICapacity Capacity { get { return capacity; } set { capacity = value; } }
		public string Comments { get; set; } = "";
		public DateTime EffectiveDate { get; set; }
		public DateTime ExpireDate { get; set; }
		public ICommonApplication CommonApplication { get { return application; } set { application = value; } }
		/// <summary>
		/// Returns null when the stored application is not an IPlanningApplication.
		/// </summary>
		public IPlanningApplication PlanningApplication { get { return application as IPlanningApplication; } set { application = value; } }
		/// <summary>
		/// Another name for IsPrimaryApplicant; both read and write the same value.
		/// </summary>
		public bool IsPrimary { get { return IsPrimaryApplicant; } set { IsPrimaryApplicant = value; } }
		public int ContactKey { get { return Contact.ContactKey; } }

		/// <summary>The same applicant: the same contact in the same capacity.</summary>
		public bool CompareApplicant(ICommonApplicant other)
		{
			IApplicant a = other as IApplicant;
			// False for null or for an applicant that is not an IApplicant; capacity codes are
			// compared trimmed and case-sensitive, and applicant keys are not compared.
			return a != null && a.Contact.ContactKey == Contact.ContactKey && a.Capacity.Code.Trim() == Capacity.Code.Trim();
		}
	}

	public partial interface ICapacity : IComponent
	{
		string Code { get; set; }
	}

	[Serializable]
	public partial class Capacity : Component, ICapacity
	{
		public int CapacityKey { get; set; }
		public string Code { get; set; } = "";
		public string Description { get; set; }
	}

	public partial interface IApplicantCollection : IComponentCollection<IApplicant>, ICommonApplicantCollection
	{
		new Result Clear();
		new Result RemoveByKey(object key);
		/// <summary>The responsible account holder; NoDataFound when there is none.</summary>
		Result GetRespAccountHolder(out IApplicant applicant);
	}

	public partial class ApplicantCollection : IApplicantCollection
	{
		public Result GetRespAccountHolder(out IApplicant applicant)
		{
			// The first account holder in collection order; any later ones are not seen.
			applicant = this.FirstOrDefault(a => a.IsRespAccountHolder);
			return applicant == null ? Result.NoDataFound : Result.Success;
		}
	}

	public partial interface IAssociatedProperty
	{
		ApplicationSiteOption Type { get; set; }
		IParcel Parcel { get; set; }
		IPropertyInformation Property { get; set; }
		IBaseAsset Asset { get; set; }
		BuildingFloor BuildingFloor { get; set; }
		BuildingRoom BuildingRoom { get; set; }
		double LinearFromFeet { get; set; }
		double LinearFromMeters { get; set; }
		double LinearToFeet { get; set; }
		double LinearToMeters { get; set; }
		IStatusCode SiteRelationship { get; set; }
		IStatusCode SiteStatus { get; set; }
		DateTime StartDateTime { get; set; }
		DateTime EndDateTime { get; set; }
		string Comments { get; set; }
		/// <summary>The key of the site its type names.</summary>
		int SiteKey { get; }
		Result CopyFrom(object source, bool copyKey = true, bool deep = false);
		Result DeleteAssociatedProperty();
	}

	public partial class AssociatedProperty
	{
		/// <summary>
		/// Each reference starts as an empty component, so SiteKey reads a key without a null
		/// check.
		/// </summary>
		private IParcel parcel = new Parcel();
		private IPropertyInformation property = new PropertyInformation();
		private IBaseAsset asset = new BaseAsset();
		private BuildingFloor floor = new BuildingFloor();
		private BuildingRoom room = new BuildingRoom();
		private IStatusCode relationship = new StatusCode();
		private IStatusCode siteStatus = new StatusCode();

		public ApplicationSiteOption Type { get; set; }
		public IParcel Parcel { get { return parcel; } set { parcel = value; } }
		public IPropertyInformation Property { get { return property; } set { property = value; } }
		public IBaseAsset Asset { get { return asset; } set { asset = value; } }
		public BuildingFloor BuildingFloor { get { return floor; } set { floor = value; } }
		public BuildingRoom BuildingRoom { get { return room; } set { room = value; } }
		public double LinearFromFeet { get; set; }
		public double LinearFromMeters { get; set; }
		public double LinearToFeet { get; set; }
		public double LinearToMeters { get; set; }
		public IStatusCode SiteRelationship { get { return relationship; } set { relationship = value; } }
		public IStatusCode SiteStatus { get { return siteStatus; } set { siteStatus = value; } }
		public DateTime StartDateTime { get; set; }
		public DateTime EndDateTime { get; set; }
		public string Comments { get; set; } = "";

		public int SiteKey
		{
			get
			{
				// Picks the key by site type: a Parcel site with ParcelKey 40 gives 40. Any other
				// type gives 1, the same value that counts as unset elsewhere.
				switch (Type)
				{
					case ApplicationSiteOption.Address: return Address.AddressKey;
					case ApplicationSiteOption.Parcel: return Parcel.ParcelKey;
					case ApplicationSiteOption.Property: return Property.PropertyKey;
					case ApplicationSiteOption.Asset: return Asset.AssetKey;
					default: return 1;
				}
			}
		}

		/// <summary>Removes the site from its stored application.</summary>
		public Result DeleteAssociatedProperty()
		{
			// Searches every stored planning application for a site with this key.
			List<PlanningApplication> owners = Store.Table("PlanningApplication").OfType<PlanningApplication>()
				.Where(a => a.AssociatedProperties.Cast<IAssociatedProperty>().Any(p => p.AssociatedPropertyKey == AssociatedPropertyKey)).ToList();
			// a key that several applications have does not say whose site it is: the application's own save drops it
			if (owners.Count != 1) return owners.Count == 0 ? Result.NoDataFound : Result.Success;
			// Removes the site from its one owner's collection; no Save is called in this method.
			return owners[0].AssociatedProperties.RemoveByKey(AssociatedPropertyKey);
		}
	}

	public partial interface IAssociatedPropertyCollection : IComponentCollection<IAssociatedProperty>
	{
		/// <summary>The key of the planning application whose sites Load finds.</summary>
		int PlanningApplication { get; set; }
		/// <summary>A key that no site of any application has: the screens load and change a site by its key alone.</summary>
		new int NextAvailableKey { get; }
	}

	public partial class AssociatedPropertyCollection : IAssociatedPropertyCollection
	{
		public int PlanningApplication { get; set; }
		/// <summary>
		/// The value comes from the store's AssociatedProperty counter on each read, not from the
		/// sites in this collection.
		/// </summary>
		public new int NextAvailableKey { get { return Store.NextKey("AssociatedProperty"); } }

		/// <summary>The sites of the stored planning application of that key.</summary>
		public override Result Load()
		{
			// Emptied first, so a load that finds nothing leaves the collection empty.
			base.Clear();
			PlanningApplication app = new PlanningApplication { PlanningApplicationKey = PlanningApplication };
			// A key of 0 or 1, or an application that fails to load, adds nothing and the result
			// is NoDataFound.
			if (PlanningApplication > 1 && app.LoadByKey().IsSuccess) AddRange(app.AssociatedProperties.Cast<IAssociatedProperty>());
			return Count == 0 ? Result.NoDataFound : Result.Success;
		}
	}

	/// <summary>What plan copies of every product share, as the start copies them.</summary>
	public partial interface ICommonPlanCopy : IComponent
	{
		int CommonPlanCopyKey { get; set; }
		int CopyNumber { get; set; }
		string CopyId { get; set; }
		string Version { get; set; }
		CopyStatus CopyStatus { get; set; }
		DateTime CopyStatusDateTime { get; set; }
		IPlanCopyLocation CurrentLocation { get; set; }
		DateTime CurrentLocationDateTime { get; set; }
		IPlanCopyType PlanCopyType { get; set; }
		/// <summary>True when another kept copy is at this copy's location.</summary>
		bool IsLocationInUse();
	}

	public partial interface IPlanCopy : ICommonPlanCopy
	{
		ICommonPlanCopy CommonPlanCopy { get; }
		/// <summary>The common application record the start gives the copy with.</summary>
		IApplication Application { get; set; }
	}

	public partial class PlanCopy
	{
		private IApplication commonApplication;
		/// <summary>
		/// The copy itself, seen through its common interface.
		/// </summary>
		public ICommonPlanCopy CommonPlanCopy { get { return this; } }
		public IApplication Application { get { return commonApplication; } set { commonApplication = value; } }
		/// <summary>
		/// Reads and writes PlanCopyKey; there is no separate stored value.
		/// </summary>
		public int CommonPlanCopyKey { get { return PlanCopyKey; } set { PlanCopyKey = value; } }

		public bool IsLocationInUse()
		{
			// A blank location code is never in use.
			string code = CurrentLocation.Code.Trim();
			// Compares trimmed codes case-insensitively with every other stored copy, whatever its
			// application: this copy at " Vault " and another at "vault" give true.
			return code.Length > 0 && Store.Table(TableName).OfType<PlanCopy>().Any(c => c.PlanCopyKey != PlanCopyKey && string.Equals(c.CurrentLocation.Code.Trim(), code, StringComparison.OrdinalIgnoreCase));
		}
	}

	public partial interface IPlanCopyCollection : IComponentCollection<IPlanCopy> { }

	public partial class PlanCopyCollection : IPlanCopyCollection { }

	/// <summary>A detail (agency record) of a planning application, of a detail type of its application type.</summary>
	public partial interface IApplicationDetail : IComponent
	{
		int ApplicationDetailKey { get; set; }
		IApplicationDetailType ApplicationDetailType { get; set; }
		IPlanningApplication PlanningApplication { get; set; }
	}

	[Serializable]
	public partial class ApplicationDetail : Component, IApplicationDetail
	{
		/// <summary>
		/// Starts as an empty detail type, so its key and display order can be read before one is
		/// set.
		/// </summary>
		private IApplicationDetailType type = new ApplicationDetailType();
		public int ApplicationDetailKey { get; set; }
		public IApplicationDetailType ApplicationDetailType { get { return type; } set { type = value; } }
		public IPlanningApplication PlanningApplication { get; set; }
	}

	public partial interface IApplicationDetailCollection : IComponentCollection<IApplicationDetail>
	{
		Result GetSortedListByDisplayOrder(out IApplicationDetailCollection sorted);
	}

	[Serializable]
	public partial class ApplicationDetailCollection : ComponentCollection<IApplicationDetail>, IApplicationDetailCollection
	{
		public Result GetSortedListByDisplayOrder(out IApplicationDetailCollection sorted)
		{
			// A new collection holding the same detail objects; this collection keeps its order.
			// OrderBy is stable, so details of equal display order keep their current order.
			ApplicationDetailCollection s = new ApplicationDetailCollection();
			s.AddRange(this.OrderBy(d => d.ApplicationDetailType.DisplayOrder));
			sorted = s;
			return Result.Success;
		}
	}

	/// <summary>A detail type of an application type (code table ApplicationDetailType).</summary>
	public partial interface IApplicationDetailType : IComponent
	{
		int ApplicationDetailTypeKey { get; set; }
		int DisplayOrder { get; set; }
		string ClassName { get; set; }
		bool IsShownInStartApplication { get; set; }
		bool IsEffective { get; }
		IProcessState AddOnProcessState { get; set; }
		IConditionFormula AddOnConditionFormula { get; }
	}

	[Serializable]
	public partial class ApplicationDetailType : Component, IApplicationDetailType
	{
		private IProcessState addOnState = new ProcessState();
		private readonly ConditionFormula formula = new ConditionFormula();
		public int ApplicationDetailTypeKey { get; set; }
		public int ApplicationTypeKey { get; set; }
		public int DisplayOrder { get; set; }
		public string ClassName { get; set; } = "";
		public string Description { get; set; }
		public bool IsShownInStartApplication { get; set; }
		public DateTime EffectiveDate { get; set; }
		public DateTime ExpireDate { get; set; }
		/// <summary>
		/// Effective from EffectiveDate on; an ExpireDate of DateTime.MinValue means no expiry, and
		/// an ExpireDate equal to now already counts as expired. With both dates unset the type is
		/// effective.
		/// </summary>
		public bool IsEffective { get { DateTime now = ServerApplication.GetDateNow(); return EffectiveDate <= now && (ExpireDate == DateTime.MinValue || ExpireDate > now); } }
		public IProcessState AddOnProcessState { get { return addOnState; } set { addOnState = value; } }
		public IConditionFormula AddOnConditionFormula { get { return formula; } }
	}

	public partial interface IApplicationDetailTypeCollection : IComponentCollection<IApplicationDetailType> { }

	[Serializable]
	public partial class ApplicationDetailTypeCollection : ComponentCollection<IApplicationDetailType>, IApplicationDetailTypeCollection { }

	/// <summary>The formula that decides whether a detail is added (a handler of the business server).</summary>
	public partial interface IConditionFormula
	{
		int HandlerKey { get; set; }
	}

	[Serializable]
	public partial class ConditionFormula : IConditionFormula
	{
		public int HandlerKey { get; set; }
	}

	public partial class Constraint
	{
		private IApplicationType applicationType = new ApplicationType();
		/// <summary>The application type the constraint is set for.</summary>
		public IApplicationType ApplicationTypeKey { get { return applicationType; } set { applicationType = value; } }
	}
}

namespace Welririx.CDR.Planning
{
	/// <summary>The page of the start's standard operating procedures (view PlanStdOperatingProcedures.aspx).</summary>
	public partial class PlanStdOperatingProcedures : Welririx.UI.Web.Controls.Page
	{
		/// <summary>The procedures' text.</summary>
		public Welririx.UI.Web.Controls.StaticPanelBox spbStdOpProc = new Welririx.UI.Web.Controls.StaticPanelBox();
	}
}

namespace Welririx.CDR.Planning
{
	// The codes of a new application are empty, not missing: the start reads them before any is chosen.
	public partial class ApplicationType { public ApplicationType() { Code = ""; Description = ""; } }
	public partial class WorkType { public WorkType() { Code = ""; } }
	public partial class Priority { public Priority() { Code = ""; } }
	public partial class StatusCode { public StatusCode() { Code = ""; } }
	public partial class ProcessState { public ProcessState() { Code = ""; } }
}
