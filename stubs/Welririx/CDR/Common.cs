// Stand-in for the host's common CDR components (see README.md): the site options, product
// families, start tabs and constraint settings that the CDR modules share, and the CDR template setup.
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	/// <summary>What a site of an application is: 1 address, 2 parcel, 3 property, 4 asset.</summary>
	public enum ApplicationSiteOption
	{
		NotSet = 0, Address = 1, Parcel = 2, Property = 3, Asset = 4,
		PRIMARYADDRESS = Address, PRIMARYPARCEL = Parcel, PRIMARYPROPERTY = Property, PRIMARYASSET = Asset,
		LikePrimaryAddress = Address, LikePrimaryParcel = Parcel, LikePrimaryProperty = Property, PrimarySiteInfoOnly = 5
	}

	public enum CDRProductFamily { None = 0, Building = 1, Planning = 2, Project = 3, AssetManagement = 4, PLANNINGRESULTS = Planning }

	/// <summary>The tab a start shows first (CDR template setup).</summary>
	public enum CDRStartTab { None, ApplicationTypeSelection, LocationInformation, Location = LocationInformation, Applicants, Application = Applicants, JobDescription, Details, StartInfo = Details }

	/// <summary>A constraint's setting on a start's control.</summary>
	public enum CDRConstraintsEnum { NA = 0, Optional = 1, Mandatory = 2, Required = Mandatory, Hidden = 3, Nothing = 4 }

	/// <summary>The start's controls a constraint can be set on.</summary>
	public enum CDRConstraintControlEnum
	{
		PrimarySite = 1, AssocSite, Applicant, WorkType, OccupancyType, SqrFootage, Priority,
		NumberOfPlans, NumberOfPages, DeclaredValuation, CalculatedValuation, DescriptionOfPlanning
	}

	/// <summary>The code pairs a filter code group allows (application type and work type...).</summary>
	public enum CDRFilterCodeGroupType
	{
		ApplicationTypeAndWorkType, WorkTypeAndOccupancyType, AppTypeAndOccupancyType, WorkType, OccupancyType, OccupancyClass
	}

	/// <summary>The CDR template setup of a product family: site option, start tab, asset use.</summary>
	public partial interface ITemplateSetupBase : IComponent
	{
		bool ShowAsset { get; set; }
	}

	public partial interface ITemplateSetup : ITemplateSetupBase
	{
		object PrimaryKey { get; set; }
		CDRProductFamily CDRProductFamily { get; set; }
		ApplicationSiteOption PropertyOption { get; set; }
		CDRStartTab StartTab { get; set; }
	}

	/// <summary>Stand-in template setup: loaded from the TemplateSetup code table by product family; by default addresses, type first.</summary>
	[Serializable]
	public partial class TemplateSetup : Component, ITemplateSetup
	{
		public int TemplateSetupKey { get; set; }
		public CDRProductFamily CDRProductFamily { get; set; }
		public object PrimaryKey { get { return CDRProductFamily; } set { CDRProductFamily = (CDRProductFamily)Convert.ToInt32(value); } }
		public ApplicationSiteOption PropertyOption { get; set; } = ApplicationSiteOption.Address;
		public CDRStartTab StartTab { get; set; } = CDRStartTab.ApplicationTypeSelection;
		public bool ShowAsset { get; set; }
		public override Result LoadByKey() { return Core.Data.Store.Load(TableName, "CDRProductFamily", (int)CDRProductFamily, this) ? Result.Success : Result.NoDataFound; }
	}
}

namespace Welririx.CDR
{
	/// <summary>An application type as the common applets see it.</summary>
	public partial interface ICommonApplicationType : IComponent
	{
	}

	/// <summary>An application of any CDR product as the common applets see it.</summary>
	public partial interface ICommonApplication : IComponent
	{
		ICommonApplicationType CommonApplicationType { get; }
		/// <summary>The application's applicants (links to contacts).</summary>
		ICommonApplicantCollection ContactLinks { get; }
		/// <summary>The applicant marked primary; null when there is none.</summary>
		Result GetPrimaryApplicant(ref ICommonApplicant applicant);
	}

	/// <summary>An applicant of any CDR application as the common applets see it.</summary>
	public partial interface ICommonApplicant : IComponent
	{
		bool IsRespAccountHolder { get; set; }
		ICommonApplication CommonApplication { get; set; }
		Result Clear();
		/// <summary>True when the other applicant is the same contact in the same capacity.</summary>
		bool CompareApplicant(ICommonApplicant other);
	}

	public partial interface ICommonApplicantCollection : IComponentCollection
	{
		Result Clear();
		Result RemoveByKey(object key);
	}
}

namespace Welririx.Core
{
	/// <summary>An agency's extension page of a component (none are registered in the stand-in).</summary>
	public partial class AgencyPageExtension
	{
		public IComponent ParentComponent;
		public IComponent ChildComponent;
	}

	public partial class AgencyPageExtensionColl : System.Collections.Generic.List<AgencyPageExtension> { }
}
