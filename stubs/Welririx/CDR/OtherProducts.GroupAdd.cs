// Stand-in for other products of the host (see README.md): the building and project
// applications that the planning group add can create. Their licences are never granted, so
// the planning screen does not offer them; plain records kept in the Store.
using System;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Building;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Property;
using Welririx.Resources;

namespace Welririx.CDR.Building
{
	public enum CDRAccountTypeConfiguration { None = 0, Optional, Required }
	public enum CDRConstraintControlEnum { UseAssetManagement }
	public enum CDRConstraintsEnum { None = 0, AssetControlled }
	public enum BuildingApplicantType { Applicant = 1, Contact, Contractor }
	public partial interface IApplicationDetailTypeCollection : IComponentCollection { }
	[Serializable] public partial class ApplicationDetailTypeCollection : ComponentCollection<object>, IApplicationDetailTypeCollection { }

	/// <summary>A code of the product's code tables (work type, occupancy type, priority).</summary>
	public partial interface ICode : IComponent { string Code { get; set; } }
	[Serializable] public partial class CodeValue : Component, ICode { public string Code { get; set; } = ""; }

	/// <summary>An application type of the product, found by its code in its code table (none here).</summary>
	public partial interface IApplicationType : ICommonApplicationType
	{
		CDRAccountTypeConfiguration AccountTypeConfiguration { get; set; }
		CDRConstraintsEnum GetConstraintSetting(CDRConstraintControlEnum control);
	}

	[Serializable]
	public partial class ApplicationType : Component, IApplicationType
	{
		public int ApplicationTypeKey { get; set; }
		public string Code { get; set; }
		string ICommonApplicationType.ApplicationType { get { return Code; } set { Code = value; } }
		public object PrimaryKey { get { return ApplicationTypeKey; } set { ApplicationTypeKey = Converter.CastToInt(value); } }
		public CDRRespAccountHolder RespAccountHolder { get; set; }
		public short AccountType { get; set; }
		public CDRAccountTypeConfiguration AccountTypeConfiguration { get; set; }
		public CDRConstraintsEnum GetConstraintSetting(CDRConstraintControlEnum control) { return CDRConstraintsEnum.None; }
	}

	public partial interface IApplicant : IComponent
	{
		BuildingApplicantType ApplicantType { get; set; }
		bool IsPrimaryApplicant { get; set; }
		bool IsRespAccountHolder { get; set; }
		IContact Contact { get; }
		object Capacity { get; set; }
		IBuildingApplication BuildingApplication { get; }
		Result CopyFrom(object other);
	}

	[Serializable]
	public partial class Applicant : Component, IApplicant
	{
		private readonly IContact contact = new Contact();
		private readonly IBuildingApplication application = new BuildingApplication();
		public int ApplicantKey { get; set; }
		public BuildingApplicantType ApplicantType { get; set; }
		public bool IsPrimaryApplicant { get; set; }
		public bool IsRespAccountHolder { get; set; }
		public IContact Contact { get { return contact; } }
		public object Capacity { get; set; }
		public IBuildingApplication BuildingApplication { get { return application; } }
		public Result CopyFrom(object other) { Store.CopyInto(other, this); ApplicantKey = 0; return Result.Success; }
	}

	public partial interface IApplicantCollection : IComponentCollection { Result Add(IApplicant applicant); }

	[Serializable]
	public partial class ApplicantCollection : ComponentCollection<IApplicant>, IApplicantCollection
	{
		public new Result Add(IApplicant applicant) { base.Add(applicant); return Result.Success; }
	}

	/// <summary>An application of the product: the group add fills it from a planning application and adds it.</summary>
	public partial interface IBuildingApplication : IComponent
	{
		int BuildingApplicationKey { get; set; }
		IApplication Application { get; }
		IApplicationType ApplicationType { get; }
		IApplicantCollection Applicants { get; }
		ICode WorkType { get; }
		ICode OccupancyType { get; }
		ICode Priority { get; }
		IAddress Address { get; }
		IParcel Parcel { get; }
		IPropertyInformation Property { get; }
		IBaseAsset Asset { get; }
		BuildingFloor BuildingFloor { get; }
		BuildingRoom BuildingRoom { get; }
		double LinearFromFeet { get; set; }
		double LinearFromMeters { get; set; }
		double LinearToFeet { get; set; }
		double LinearToMeters { get; set; }
		string Location { get; set; }
		string Comments { get; set; }
		int NumberOfPages { get; set; }
		decimal BuildingArea { get; set; }
		DateTime ApplicationDateTime { get; set; }
		bool ProcessCollectionsRecursively { get; set; }
		int NumberOfPlans { get; set; }
		DateTime PermitIssuedDateTime { get; set; }
		IApplicationDetailTypeCollection ApplicationDetails { get; }
		Result AddApplication();
		Result FillPrimarySiteCurrentOwners();
		Result ProcessNextState();
		Result Clear();
	}

	[Serializable]
	public partial class BuildingApplication : Component, IBuildingApplication
	{
		private IApplication application = new Welririx.CDR.Application { CDRProductFamily = CDRProductFamily.Building };
		private IApplicationType type = new ApplicationType();
		private IApplicantCollection applicants = new ApplicantCollection();
		private ICode workType = new CodeValue();
		private ICode occupancyType = new CodeValue();
		private ICode priority = new CodeValue();
		private IAddress address = new Welririx.Property.Address();
		private IParcel parcel = new Parcel();
		private IPropertyInformation property = new PropertyInformation();
		private IBaseAsset asset = new BaseAsset();
		private BuildingFloor floor = new BuildingFloor();
		private BuildingRoom room = new BuildingRoom();

		public int BuildingApplicationKey { get; set; }
		public IApplication Application { get { return application; } }
		public IApplicationType ApplicationType { get { return type; } }
		public IApplicantCollection Applicants { get { return applicants; } }
		public ICode WorkType { get { return workType; } }
		public ICode OccupancyType { get { return occupancyType; } }
		public ICode Priority { get { return priority; } }
		public IAddress Address { get { return address; } }
		public IParcel Parcel { get { return parcel; } }
		public IPropertyInformation Property { get { return property; } }
		public IBaseAsset Asset { get { return asset; } }
		public BuildingFloor BuildingFloor { get { return floor; } }
		public BuildingRoom BuildingRoom { get { return room; } }
		public double LinearFromFeet { get; set; }
		public double LinearFromMeters { get; set; }
		public double LinearToFeet { get; set; }
		public double LinearToMeters { get; set; }
		public string Location { get; set; }
		public string Comments { get; set; }
		public int NumberOfPages { get; set; }
		public decimal BuildingArea { get; set; }
		public DateTime ApplicationDateTime { get; set; }
		public bool ProcessCollectionsRecursively { get; set; }
		private ApplicationDetailTypeCollection details = new ApplicationDetailTypeCollection();
		public int NumberOfPlans { get; set; }
		public DateTime PermitIssuedDateTime { get; set; }
		public IApplicationDetailTypeCollection ApplicationDetails { get { return details; } }

		/// <summary>Keeps the new application with its common record.</summary>
		public Result AddApplication()
		{
			BuildingApplicationKey = 0;
			application.ApplicationKey = 0;
			Result r = application.Save();
			return r.IsSuccess ? Save() : r;
		}

		/// <summary>The stand-in's sites record no owners.</summary>
		public Result FillPrimarySiteCurrentOwners() { return Result.Success; }

		/// <summary>The product's process states are its own: the stand-in has none to move through.</summary>
		public Result ProcessNextState() { return Result.Success; }

		/// <summary>Empties the application for the next one.</summary>
		public Result Clear() { Store.CopyInto(new BuildingApplication(), this); return Result.Success; }
	}
}

namespace Welririx.CDR.Project
{
	public enum CDRAccountTypeConfiguration { None = 0, Optional, Required }
	public enum CDRConstraintControlEnum { UseAssetManagement }
	public enum CDRConstraintsEnum { None = 0, AssetControlled }
	public enum ProjectApplicantType { Applicant = 1, Contact, Contractor, Design }
	public partial interface IApplicationDetailTypeCollection : IComponentCollection { }
	[Serializable] public partial class ApplicationDetailTypeCollection : ComponentCollection<object>, IApplicationDetailTypeCollection { }

	/// <summary>A code of the product's code tables (work type, occupancy type, priority).</summary>
	public partial interface ICode : IComponent { string Code { get; set; } }
	[Serializable] public partial class CodeValue : Component, ICode { public string Code { get; set; } = ""; }

	/// <summary>An application type of the product, found by its code in its code table (none here).</summary>
	public partial interface IApplicationType : ICommonApplicationType
	{
		CDRAccountTypeConfiguration AccountTypeConfiguration { get; set; }
		CDRConstraintsEnum GetConstraintSetting(CDRConstraintControlEnum control);
	}

	[Serializable]
	public partial class ApplicationType : Component, IApplicationType
	{
		public int ApplicationTypeKey { get; set; }
		public string Code { get; set; }
		string ICommonApplicationType.ApplicationType { get { return Code; } set { Code = value; } }
		public object PrimaryKey { get { return ApplicationTypeKey; } set { ApplicationTypeKey = Converter.CastToInt(value); } }
		public CDRRespAccountHolder RespAccountHolder { get; set; }
		public short AccountType { get; set; }
		public CDRAccountTypeConfiguration AccountTypeConfiguration { get; set; }
		public CDRConstraintsEnum GetConstraintSetting(CDRConstraintControlEnum control) { return CDRConstraintsEnum.None; }
	}

	public partial interface IApplicant : IComponent
	{
		ProjectApplicantType ApplicantType { get; set; }
		bool IsPrimaryApplicant { get; set; }
		bool IsRespAccountHolder { get; set; }
		IContact Contact { get; }
		object Capacity { get; set; }
		IProjectApplication ProjectApplication { get; }
		Result CopyFrom(object other);
	}

	[Serializable]
	public partial class Applicant : Component, IApplicant
	{
		private readonly IContact contact = new Contact();
		private readonly IProjectApplication application = new ProjectApplication();
		public int ApplicantKey { get; set; }
		public ProjectApplicantType ApplicantType { get; set; }
		public bool IsPrimaryApplicant { get; set; }
		public bool IsRespAccountHolder { get; set; }
		public IContact Contact { get { return contact; } }
		public object Capacity { get; set; }
		public IProjectApplication ProjectApplication { get { return application; } }
		public Result CopyFrom(object other) { Store.CopyInto(other, this); ApplicantKey = 0; return Result.Success; }
	}

	public partial interface IApplicantCollection : IComponentCollection { Result Add(IApplicant applicant); }

	[Serializable]
	public partial class ApplicantCollection : ComponentCollection<IApplicant>, IApplicantCollection
	{
		public new Result Add(IApplicant applicant) { base.Add(applicant); return Result.Success; }
	}

	/// <summary>An application of the product: the group add fills it from a planning application and adds it.</summary>
	public partial interface IProjectApplication : IComponent
	{
		int ProjectApplicationKey { get; set; }
		IApplication Application { get; }
		IApplicationType ApplicationType { get; }
		IApplicantCollection Applicants { get; }
		ICode WorkType { get; }
		ICode OccupancyType { get; }
		ICode Priority { get; }
		IAddress Address { get; }
		IParcel Parcel { get; }
		IPropertyInformation Property { get; }
		IBaseAsset Asset { get; }
		BuildingFloor BuildingFloor { get; }
		BuildingRoom BuildingRoom { get; }
		double LinearFromFeet { get; set; }
		double LinearFromMeters { get; set; }
		double LinearToFeet { get; set; }
		double LinearToMeters { get; set; }
		string Location { get; set; }
		string Comments { get; set; }
		int NumberOfPages { get; set; }
		decimal BuildingArea { get; set; }
		DateTime ApplicationDateTime { get; set; }
		bool ProcessCollectionsRecursively { get; set; }
		DateTime COOIssuedDateTime { get; set; }
		DateTime FinalizedDateTime { get; set; }
		IApplicationDetailTypeCollection Details { get; }
		Result AddApplication();
		Result FillPrimarySiteCurrentOwners();
		Result ProcessNextState();
		Result Clear();
	}

	[Serializable]
	public partial class ProjectApplication : Component, IProjectApplication
	{
		private IApplication application = new Welririx.CDR.Application { CDRProductFamily = CDRProductFamily.Project };
		private IApplicationType type = new ApplicationType();
		private IApplicantCollection applicants = new ApplicantCollection();
		private ICode workType = new CodeValue();
		private ICode occupancyType = new CodeValue();
		private ICode priority = new CodeValue();
		private IAddress address = new Welririx.Property.Address();
		private IParcel parcel = new Parcel();
		private IPropertyInformation property = new PropertyInformation();
		private IBaseAsset asset = new BaseAsset();
		private BuildingFloor floor = new BuildingFloor();
		private BuildingRoom room = new BuildingRoom();

		public int ProjectApplicationKey { get; set; }
		public IApplication Application { get { return application; } }
		public IApplicationType ApplicationType { get { return type; } }
		public IApplicantCollection Applicants { get { return applicants; } }
		public ICode WorkType { get { return workType; } }
		public ICode OccupancyType { get { return occupancyType; } }
		public ICode Priority { get { return priority; } }
		public IAddress Address { get { return address; } }
		public IParcel Parcel { get { return parcel; } }
		public IPropertyInformation Property { get { return property; } }
		public IBaseAsset Asset { get { return asset; } }
		public BuildingFloor BuildingFloor { get { return floor; } }
		public BuildingRoom BuildingRoom { get { return room; } }
		public double LinearFromFeet { get; set; }
		public double LinearFromMeters { get; set; }
		public double LinearToFeet { get; set; }
		public double LinearToMeters { get; set; }
		public string Location { get; set; }
		public string Comments { get; set; }
		public int NumberOfPages { get; set; }
		public decimal BuildingArea { get; set; }
		public DateTime ApplicationDateTime { get; set; }
		public bool ProcessCollectionsRecursively { get; set; }
		private ApplicationDetailTypeCollection details = new ApplicationDetailTypeCollection();
		public DateTime COOIssuedDateTime { get; set; }
		public DateTime FinalizedDateTime { get; set; }
		public IApplicationDetailTypeCollection Details { get { return details; } }

		/// <summary>Keeps the new application with its common record.</summary>
		public Result AddApplication()
		{
			ProjectApplicationKey = 0;
			application.ApplicationKey = 0;
			Result r = application.Save();
			return r.IsSuccess ? Save() : r;
		}

		/// <summary>The stand-in's sites record no owners.</summary>
		public Result FillPrimarySiteCurrentOwners() { return Result.Success; }

		/// <summary>The product's process states are its own: the stand-in has none to move through.</summary>
		public Result ProcessNextState() { return Result.Success; }

		/// <summary>Empties the application for the next one.</summary>
		public Result Clear() { Store.CopyInto(new ProjectApplication(), this); return Result.Success; }
	}
}

namespace Welririx.CDR.Building
{
	/// <summary>The planning application of a link, by its key.</summary>
	public partial interface IPlanningLink { int PlanningApplicationKey { get; set; } }
	[Serializable] public partial class PlanningLink : IPlanningLink { public int PlanningApplicationKey { get; set; } }

	/// <summary>A link of a building application to a planning application.</summary>
	public partial interface IBuildingPlanningApplication : IComponent
	{
		IBuildingApplication BuildingApplication { get; }
		IPlanningLink PlanningApplication { get; }
		Result CopyFrom(object other);
		Result AddBuildingPlanningApplication();
	}

	[Serializable]
	public partial class BuildingPlanningApplication : Component, IBuildingPlanningApplication
	{
		private readonly BuildingApplication building = new BuildingApplication();
		private readonly PlanningLink planning = new PlanningLink();
		public int BuildingPlanningApplicationKey { get; set; }
		public IBuildingApplication BuildingApplication { get { return building; } }
		public IPlanningLink PlanningApplication { get { return planning; } }
		public Result CopyFrom(object other) { Store.CopyInto(other, this); return Result.Success; }

		/// <summary>The link of the same two applications.</summary>
		public override Result LoadByID()
		{
			object row = Store.Table(TableName).Find(r => Store.ValuesEqual(Store.GetPath(r, "BuildingApplication.BuildingApplicationKey"), building.BuildingApplicationKey)
				&& Store.ValuesEqual(Store.GetPath(r, "PlanningApplication.PlanningApplicationKey"), planning.PlanningApplicationKey));
			if (row == null) return Result.NoDataFound;
			Store.CopyInto(row, this);
			return Result.Success;
		}

		public Result AddBuildingPlanningApplication() { BuildingPlanningApplicationKey = 0; return Save(); }
	}
}

namespace Welririx.CDR
{
	public static partial class CDRUtils
	{
		/// <summary>Makes the applicant of another product's application its responsible account holder.</summary>
		public static Result SetRespAccountHolder(object application, object applicant, short accountType)
		{
			return Store.SetValue(applicant, "IsRespAccountHolder", true) ? Result.Success : Result.NoDataFound;
		}
	}
}
