// Stand-in for the host's common CDR components (see README.md): the common application
// record (account, fees and the payments made for it), bonds, the template setup's key, and the related-applications grid settings.
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Core.Business
{
	public abstract partial class Component
	{
		/// <summary>The store table and key field of the component's kind (the info viewer steps through them).</summary>
		internal string StoreTable { get { return TableName; } }
		internal string StoreKeyField { get { return KeyField; } }
	}
}

namespace Welririx.CDR
{
	/// <summary>An application of any CDR product: the common record with its billing account and fees.</summary>
	public partial interface IApplication
	{
		decimal TotalUnpaidFees { get; }
		IFeePaymentCollection FeePayments { get; }
	}

	public partial class Application
	{
		public decimal TotalUnpaidFees { get; set; }

		/// <summary>The payments made for the application, read from the store each time.</summary>
		public IFeePaymentCollection FeePayments
		{
			get
			{
				FeePaymentCollection c = new FeePaymentCollection { Where = new Welririx.Core.Data.DBOperativeCollection() };
				c.Where.Add(new Welririx.Core.Data.IDOperativeByCommonID("CDR", "FeePayment.Application", Welririx.Core.Data.ComparisonOperator.Equal, ApplicationKey));
				c.Load();
				return c;
			}
		}
	}

	public enum PaymentStatus { Awaiting, Paid, Reversed, Void }

	/// <summary>A payment made for an application (its common application key): how much, how, and its status.</summary>
	public partial interface IFeePayment : IComponent
	{
		int PaymentKey { get; set; }
		PaymentStatus PaymentStatus { get; set; }
		int Application { get; set; }
		decimal Amount { get; set; }
		string PaymentMethod { get; set; }
	}

	[Serializable]
	public partial class FeePayment : Component, IFeePayment
	{
		protected override string KeyField { get { return "PaymentKey"; } }
		public int PaymentKey { get; set; }
		public PaymentStatus PaymentStatus { get; set; }
		public int Application { get; set; }
		public decimal Amount { get; set; }
		public string PaymentMethod { get; set; }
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
	public partial interface ITemplateSetup
	{
		CDRProductFamily PrimaryKey { get; set; }
		bool IsAutomaticConfirmationOn { get; set; }
	}

	public partial class TemplateSetup
	{
		/// <summary>The template's key is its product family.</summary>
		public new CDRProductFamily PrimaryKey { get { return CDRProductFamily; } set { CDRProductFamily = value; } }
		public bool IsAutomaticConfirmationOn { get; set; }
	}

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
