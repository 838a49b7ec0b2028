/*
 * Defines three kinds of record kept against a planning application: hearings, fee deposits and
 * fee transactions. PlanningApplication gets one list property for each kind, and all three call
 * the same private helper. The helper builds a new collection filtered on the record type's
 * PlanningApplicationKey, loads it from the store and sorts it by a named date field. Nothing is
 * cached, so each read of a property queries the store again and returns a different collection.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR.Planning
{
	/// <summary>A meeting or hearing of a planning application (recorded by the module's hearing screens).</summary>
	public partial interface IPlanningHearing : IComponent
	{
		int PlanningHearingKey { get; set; }
		int PlanningApplicationKey { get; set; }
		string HearingType { get; set; }
		DateTime HearingDateTime { get; set; }
		string Location { get; set; }
		string Description { get; set; }
		string Outcome { get; set; }
	}

	[Serializable]
	public partial class PlanningHearing : Component, IPlanningHearing
	{
		public int PlanningHearingKey { get; set; }
		public int PlanningApplicationKey { get; set; }
		public string HearingType { get; set; }
		public DateTime HearingDateTime { get; set; }
		public string Location { get; set; }
		public string Description { get; set; }
		public string Outcome { get; set; }
	}

	/// <summary>A deposit paid towards a planning application's fees (recorded by the fee screens).</summary>
	public partial interface IFeeDeposit : IComponent
	{
		int FeeDepositKey { get; set; }
		int PlanningApplicationKey { get; set; }
		DateTime DepositDate { get; set; }
		string Description { get; set; }
		decimal Amount { get; set; }
		decimal AmountApplied { get; set; }
		/// <summary>
		/// Read-only and derived, never stored: 500 deposited with 120 applied gives 380, and it
		/// goes negative when AmountApplied exceeds Amount.
		/// </summary>
		decimal Balance { get; }
	}

	[Serializable]
	public partial class FeeDeposit : Component, IFeeDeposit
	{
		public int FeeDepositKey { get; set; }
		public int PlanningApplicationKey { get; set; }
		public DateTime DepositDate { get; set; }
		public string Description { get; set; }
		public decimal Amount { get; set; }
		public decimal AmountApplied { get; set; }
		/// <summary>What is left of the deposit to apply to fees.</summary>
		public decimal Balance { get { return Amount - AmountApplied; } }
	}

	/// <summary>A fee transaction of a planning application: a fee charged, a payment, a refund.</summary>
	public partial interface IFeeTransaction : IComponent
	{
		int FeeTransactionKey { get; set; }
		int PlanningApplicationKey { get; set; }
		DateTime TransactionDate { get; set; }
		string TransactionType { get; set; }
		string Description { get; set; }
		string Receipt { get; set; }
		decimal Amount { get; set; }
	}

	[Serializable]
	public partial class FeeTransaction : Component, IFeeTransaction
	{
		public int FeeTransactionKey { get; set; }
		public int PlanningApplicationKey { get; set; }
		public DateTime TransactionDate { get; set; }
		public string TransactionType { get; set; }
		public string Description { get; set; }
		public string Receipt { get; set; }
		public decimal Amount { get; set; }
	}

	public partial interface IPlanningApplication
	{
		/// <summary>
		/// Each read runs a fresh query, so keep the result in a variable rather than reading the
		/// property inside a loop.
		/// </summary>
		ComponentCollection<IPlanningHearing> Hearings { get; }
		ComponentCollection<IFeeDeposit> Deposits { get; }
		ComponentCollection<IFeeTransaction> FeeTransactions { get; }
	}

	public partial class PlanningApplication
	{
		/// <summary>The application's meetings and hearings, by date.</summary>
		public ComponentCollection<IPlanningHearing> Hearings { get { return OfApplication<IPlanningHearing>("HearingDateTime"); } }
		/// <summary>The application's deposits, by date.</summary>
		public ComponentCollection<IFeeDeposit> Deposits { get { return OfApplication<IFeeDeposit>("DepositDate"); } }
		/// <summary>The application's fee transactions, by date.</summary>
		public ComponentCollection<IFeeTransaction> FeeTransactions { get { return OfApplication<IFeeTransaction>("TransactionDate"); } }

		/// <summary>
		/// The dateField must name a property of T, because the sort reads it by name through
		/// Store.GetValue.
		/// </summary>
		private ComponentCollection<T> OfApplication<T>(string dateField)
		{
			ComponentCollection<T> c = new ComponentCollection<T>();
			c.Where = Condition.Where(typeof(T).Name.Substring(1) + ".PlanningApplicationKey", PlanningApplicationKey);
			// The filter is set before Load, so only this application's rows are read.
			c.Load();
			// Orders the loaded items by comparing the date field of each pair with
			// Store.CompareValues.
			c.Sort((a, b) => Store.CompareValues(Store.GetValue(a, dateField), Store.GetValue(b, dateField)));
			return c;
		}
	}
}
