using System;
using Welririx.Core;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Pays a planning application's fees (the start's after-save Pay fees, the viewer's Fees tab): the
	/// amount (at first what is unpaid), how it is paid and the receipt number, kept as its payment.
	/// </summary>
	public class PlanFeePayApplet : PlanApplicationPopupApplet
	{
		protected override string RecordType { get { return "Welririx.CDR.FeePayment"; } }

		public Result InitView(int applicationKey)
		{
			Result r = OpenFor(applicationKey, "/PlanFeePay.aspx", "Pay Fees");
			// The unpaid total is only a starting value, set when the window opened; the user may
			// change it before saving.
			if (r.IsSuccess) ((IFeePayment)Record).Amount = PlanApplication.UnpaidFees;
			return r;
		}

		public Result OnPayFeesSave()
		{
			IFeePayment payment = (IFeePayment)Record;
			// A zero or negative amount is refused before any payment is made.
			if (payment.Amount <= 0) return Mistake("ebAmount", "FeePaymentAmountRequired");
			// Convert.ToString turns a null control value into an empty string, so the receipt
			// number passed is never null.
			Result r = PlanApplication.PayFees(payment, Convert.ToString(GetControlValue("ebReceiptNumber")).Trim());
			return r.IsSuccess ? CloseModalView(true) : r;
		}
	}
}
