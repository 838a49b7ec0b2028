using System;

namespace Welririx.CDR.Planning
{
	/// <summary>The settings an application type's constraints control (the module's, as the group add names them).</summary>
	public enum CDRConstraintControlEnum
	{
		View_Applicants, Applicant, LinkPrimaryApplicant, PLANNINGCHANGEAPPLICANT, Primary, PrimarySite, Associated, AssocSite, LinkedSite, Site,
		AssetViewer, UseAssetManagement, ActualValue, ApplicationBuildingArea, ApplicationComments, ApplicationDeclaredValuation,
		ApplicationNumberOfPages, ApplicationNumberOfPlans, ApplicationOccupancyType, ApplicationPriority, ApplicationWorkType,
		CalculatedValuation, DeclaredValuation, DescriptionOfPlanning, DescriptionOfWorkCondition, IntakePriorityScore,
		MaximumNumberOfPages, MaximumNumberOfPlans, MaximumOccupancyType, MaximumWorkType, NumberOfPages, NumberOfPlans,
		OccupancyType, PdMdRmAp, Priority, SetFixedFee, SetMinimumFee, SqrFootage, WorkType
	}

	/// <summary>What a constraint allows.</summary>
	public enum CDRConstraintsEnum
	{
		None = 0, NA = None, Off = None, OK = None, Enabled, Optional, Required, Mandatory = Required, Enforce,
		DisplayOnly, ReadOnly = DisplayOnly, Restrict, Never, Hidden = Never, NotVisible = Never, Disallowed = Never,
		ViewHideAction, ViewShowButDisable, AssetControlled, NoOption, WARNING, ERROR,
		/// <summary>The control is not shown at all (NA, no constraint set, is not Nothing).</summary>
		Nothing
	}

	/// <summary>Whether an application type needs a billing account.</summary>
	public enum CDRAccountTypeConfiguration { None = 0, Optional, Required }
}
