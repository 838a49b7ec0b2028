using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Planning
{
	/// <summary>A fee code of the code tables: what a fee of a planning application is charged for.</summary>
	public partial interface IFeeCode : IComponent
	{
		string Code { get; set; }
		string Description { get; set; }
	}

	[Serializable]
	public partial class FeeCode : Component, IFeeCode
	{
		public int FeeCodeKey { get; set; }
		public string Code { get; set; } = "";
		public string Description { get; set; }
	}

	/// <summary>A fee charged to a planning application, and how much of it is paid.</summary>
	public partial interface IPlanningFee : IComponent
	{
		int PlanningFeeKey { get; set; }
		int PlanningApplicationKey { get; set; }
		IFeeCode FeeCode { get; set; }
		decimal Amount { get; set; }
		decimal AmountPaid { get; set; }
		string Status { get; }
	}

	[Serializable]
	public partial class PlanningFee : Component, IPlanningFee
	{
		public int PlanningFeeKey { get; set; }
		public int PlanningApplicationKey { get; set; }
		public IFeeCode FeeCode { get; set; } = new FeeCode();
		public decimal Amount { get; set; }
		public decimal AmountPaid { get; set; }
		/// <summary>
		/// For example, a fee of 100 with 40 paid is "Part paid". A paid amount at or above the
		/// amount counts as "Paid".
		/// </summary>
		public string Status { get { return AmountPaid >= Amount ? "Paid" : AmountPaid > 0 ? "Part paid" : "Unpaid"; } }
	}

	/// <summary>A fee transaction names the fee it is for and the payment it belongs to (a payment or its reversal).</summary>
	public partial interface IFeeTransaction
	{
		int PlanningFeeKey { get; set; }
		int PaymentKey { get; set; }
	}

	public partial class FeeTransaction
	{
		public int PlanningFeeKey { get; set; }
		public int PaymentKey { get; set; }
	}

	public partial interface IPlanningApplication
	{
		ComponentCollection<IPlanningFee> Fees { get; }
		decimal UnpaidFees { get; }
		Result AddFee(IPlanningFee fee);
		Result PayFees(IFeePayment payment, string receipt);
		Result ReversePayment(IFeePayment payment);
	}

	/// <summary>
	/// The application's fees: a fee is charged with a code of the code tables; a payment pays the
	/// unpaid fees, oldest first, and is kept as the application's payment; reversing a paid payment
	/// makes what it paid unpaid again. Each step is a fee transaction, and the application keeps its
	/// unpaid total.
	/// </summary>
	public partial class PlanningApplication
	{
		private const string FeeCharged = "Fee", FeePaid = "Payment", PaymentReversed = "Reversal";

		/// <summary>The application's fees, in the order they were charged.</summary>
		public ComponentCollection<IPlanningFee> Fees { get { return OfApplication<IPlanningFee>("PlanningFeeKey"); } }

		/// <summary>
		/// For example, fees of 100 with 40 paid and 50 with nothing paid give 110.
		/// </summary>
		public decimal UnpaidFees { get { return Fees.Sum(f => f.Amount - f.AmountPaid); } }

		/// <summary>Charges the fee to the application; its code must be one of the code tables'.</summary>
		public Result AddFee(IPlanningFee fee)
		{
			Result r = fee.FeeCode.LoadByID();
			// A failed lookup and a missing code both reject the fee before anything is saved.
			if (!r.IsSuccess || r.IsNoDataFound) return new Result(1, ResultSeverity.Error, "There is no fee code " + fee.FeeCode.Code + ".");
			if (fee.Amount <= 0) return new Result(2, ResultSeverity.Error, "A fee's amount must be more than 0.");
			fee.PlanningApplicationKey = PlanningApplicationKey;
			// The fee always starts unpaid, whatever the caller set.
			fee.AmountPaid = 0;
			r = fee.Save();
			// Results are added up, so a failure of any step shows in the result. Later steps
			// still run after an earlier one fails.
			r += AddTransaction(FeeCharged, fee, fee.Amount, 0, "");
			r += new Fee { Application = Application.ApplicationKey }.Save(); // the common application's fee, which the host counts (the search's delete)
			return r + FeesChanged();
		}

		/// <summary>Pays the unpaid fees, oldest first, with the payment (no more than they come to); the payment is kept as paid.</summary>
		public Result PayFees(IFeePayment payment, string receipt)
		{
			ComponentCollection<IPlanningFee> fees = Fees;
			// The check and the spread below use the same list, so they see the same fees.
			decimal unpaid = fees.Sum(f => f.Amount - f.AmountPaid);
			if (payment.Amount <= 0) return new Result(1, ResultSeverity.Error, "A payment's amount must be more than 0.");
			// Since the payment is no more than the unpaid total, the loop below always spends all
			// of it.
			if (payment.Amount > unpaid) return new Result(2, ResultSeverity.Error, string.Format("The payment is more than the unpaid fees ({0:N}).", unpaid));
			payment.Application = Application.ApplicationKey;
			payment.PaymentStatus = PaymentStatus.Paid;
			// The payment is saved first; the transactions below record its PaymentKey.
			Result r = payment.Save();
			decimal left = payment.Amount;
			foreach (IPlanningFee fee in fees)
			{
				// For example, 70 over fees of 100 with 40 paid and 50 unpaid gives 60 to the
				// first and 10 to the second. Paid fees, and all fees after left reaches 0, give 0
				// and are skipped.
				decimal part = Math.Min(left, fee.Amount - fee.AmountPaid);
				if (part <= 0) continue;
				fee.AmountPaid += part;
				left -= part;
				r += fee.Save();
				r += AddTransaction(FeePaid, fee, part, payment.PaymentKey, receipt);
			}
			return r + FeesChanged();
		}

		/// <summary>Reverses a paid payment: what it paid of each fee is unpaid again.</summary>
		public Result ReversePayment(IFeePayment payment)
		{
			Result r = payment.LoadByKey();
			if (!r.IsSuccess || r.IsNoDataFound) return r;
			// A reversed payment is refused, so a payment cannot be reversed twice.
			if (payment.PaymentStatus != PaymentStatus.Paid) return new Result(1, ResultSeverity.Error, "Only a paid payment can be reversed.");
			// Only this payment's Payment transactions are undone, each by exactly its own part.
			// Fees it did not pay are untouched.
			foreach (IFeeTransaction paid in FeeTransactions.Where(t => t.PaymentKey == payment.PaymentKey && t.TransactionType == FeePaid))
			{
				PlanningFee fee = new PlanningFee { PlanningFeeKey = paid.PlanningFeeKey };
				r += fee.LoadByKey();
				fee.AmountPaid -= paid.Amount;
				r += fee.Save();
				r += AddTransaction(PaymentReversed, fee, paid.Amount, payment.PaymentKey, paid.Receipt);
			}
			// The payment is marked Reversed even when a fee load or save above failed. The result
			// then carries that failure.
			payment.PaymentStatus = PaymentStatus.Reversed;
			return r + payment.Save() + FeesChanged();
		}

		private Result AddTransaction(string type, IPlanningFee fee, decimal amount, int paymentKey, string receipt)
		{
			// Each transaction is dated with the server's current time and described by its fee
			// code's description.
			return new FeeTransaction
			{
				PlanningApplicationKey = PlanningApplicationKey, TransactionDate = ServerApplication.GetDateNow(), TransactionType = type,
				Description = fee.FeeCode.Description, PlanningFeeKey = fee.PlanningFeeKey, PaymentKey = paymentKey, Receipt = receipt, Amount = amount
			}.Save();
		}

		/// <summary>The application keeps its unpaid total (the viewer's header shows it).</summary>
		private Result FeesChanged()
		{
			((Welririx.CDR.Application)Application).TotalUnpaidFees = UnpaidFees;
			// The total is recomputed from all fees, not adjusted, so it matches them after every
			// fee operation.
			return Save();
		}
	}
}
