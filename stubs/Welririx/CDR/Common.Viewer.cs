// Stand-in for the host's common CDR components (see README.md): the common application
// record (account, fees), bonds, template setup of a product family, and the milestone
// constraints (application requirements) with their enumerations.
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	public enum CDRProductFamily
	{
		None = 0, PLN = 1, PLANNING = PLN, Planning = PLN, PlanningAndDevelopment = PLN, BLD = 2, Building = BLD, CE = 3, Case = CE,
		LI = 4, Licensing = LI, PRJ = 5, Project = PRJ, TRN = 6, TradeLicense = TRN, USE = 7, Use = USE, AssetManagement = 8,
		PlanningCondition = 9, PLANNINGRESULTS = 10
	}

	public enum CDRConstraintsEnum
	{
		Optional = 0, Required, Mandatory = Required, Disallowed, NotVisible, Hidden = NotVisible, ReadOnly, DisplayOnly = ReadOnly,
		NoOption, AssetControlled, ERROR, WARNING, OK, Enabled, Enforce, NA, Never, None, Nothing, Off, Restrict, ViewHideAction, ViewShowButDisable
	}

	public enum CDRConstraintControlEnum
	{
		ActualValue, Applicant, ApplicationBuildingArea, ApplicationComments, ApplicationDeclaredValuation, ApplicationNumberOfPages,
		ApplicationNumberOfPlans, ApplicationOccupancyType, ApplicationPriority, ApplicationWorkType, AssetViewer, AssocSite, Associated,
		CalculatedValuation, DeclaredValuation, DescriptionOfPlanning, DescriptionOfWorkCondition, IntakePriorityScore, LinkPrimaryApplicant,
		LinkedSite, MaximumNumberOfPages, MaximumNumberOfPlans, MaximumOccupancyType, MaximumWorkType, NumberOfPages, NumberOfPlans,
		OccupancyType, PLANNINGCHANGEAPPLICANT, PdMdRmAp, Primary, PrimarySite, Priority, SetFixedFee, SetMinimumFee, Site, SqrFootage,
		UseAssetManagement, View_Applicants, WorkType
	}

	public enum CommonApplicationType { Planning, Building, Case, License, Project, TradeLicense, Use }

	/// <summary>An application of any CDR product: the common record with its billing account and fees.</summary>
	public partial interface IApplication : IComponent
	{
		int ApplicationKey { get; set; }
		int Account { get; set; }
		decimal TotalUnpaidFees { get; }
		IFeePaymentCollection FeePayments { get; }
	}

	[Serializable]
	public partial class Application : Component, IApplication
	{
		private readonly FeePaymentCollection feePayments = new FeePaymentCollection();
		public int ApplicationKey { get; set; }
		public int Account { get; set; }
		public decimal TotalUnpaidFees { get; set; }
		public IFeePaymentCollection FeePayments { get { return feePayments; } }
	}

	public partial interface ICommonApplication
	{
		CommonApplicationType CommonApplicationType { get; }
	}

	public enum PaymentStatus { Awaiting, Paid, Reversed, Void }

	public partial interface IFeePayment : IComponent
	{
		int PaymentKey { get; set; }
		PaymentStatus PaymentStatus { get; set; }
	}

	[Serializable]
	public partial class FeePayment : Component, IFeePayment
	{
		protected override string KeyField { get { return "PaymentKey"; } }
		public int PaymentKey { get; set; }
		public PaymentStatus PaymentStatus { get; set; }
	}

	public partial interface IFeePaymentCollection : IComponentCollection { }
	[Serializable] public partial class FeePaymentCollection : ComponentCollection<IFeePayment>, IFeePaymentCollection { }

	/// <summary>A bond linked to an application.</summary>
	public partial interface IBondApplication : IComponent
	{
		int BondApplicationKey { get; set; }
		Result Clear();
		Result DeleteBondApplication();
	}

	[Serializable]
	public partial class BondApplication : Component, IBondApplication
	{
		public int BondApplicationKey { get; set; }
		public Result DeleteBondApplication() { return Delete(); }
	}

	/// <summary>The set-up of a product family (its key is the family).</summary>
	public partial interface ITemplateSetup : IComponent
	{
		CDRProductFamily PrimaryKey { get; set; }
		bool IsAutomaticConfirmationOn { get; set; }
	}

	[Serializable]
	public partial class TemplateSetup : Component, ITemplateSetup
	{
		public new CDRProductFamily PrimaryKey { get; set; }
		public bool IsAutomaticConfirmationOn { get; set; }
		/// <summary>Every product family of the module is set up.</summary>
		public override Result LoadByKey() { return PrimaryKey == CDRProductFamily.None ? Result.NoDataFound : Result.Success; }
	}

	/// <summary>A requirement of a milestone on one control of the application's screens.</summary>
	public partial interface IConstraint : IComponent
	{
		CDRConstraintControlEnum ConstraintControlType { get; set; }
		CDRConstraintsEnum Setting { get; set; }
	}

	[Serializable]
	public partial class Constraint : Component, IConstraint
	{
		public int ConstraintKey { get; set; }
		public int ProcessStateKey { get; set; }
		public CDRConstraintControlEnum ConstraintControlType { get; set; }
		public CDRConstraintsEnum Setting { get; set; }
	}

	public partial interface IConstraintCollection : IComponentCollection { }
	[Serializable] public partial class ConstraintCollection : ComponentCollection<IConstraint>, IConstraintCollection { }

	/// <summary>The families of linked applications the related-applications grid shows, with what the user may do.</summary>
	[Serializable]
	public partial struct FamilyStruct
	{
		public int Family;
		public bool bCanAdd, bCanDelete, bCanEdit;
	}

	[Serializable]
	public partial class RelatedApplications
	{
		public string GridTitle;
		public bool bGridCanAdd, bGridCanUpdate, bGridCanDelete;
		public FamilyStruct[] Families;
	}
}
