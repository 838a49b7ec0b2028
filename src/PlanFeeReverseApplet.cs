using System;
using Welririx.Core;

namespace Welririx.CDR.Planning
{
	/// <summary>Reverses the last payment of a planning application (the viewer's Reverse Last Payment): what it paid is unpaid again.</summary>
	public class PlanFeeReverseApplet : PlanApplicationPopupApplet
	{
		protected override string RecordType { get { return "Welririx.CDR.FeePayment"; } }

		public Result InitView(int applicationKey, int paymentKey)
		{
			// The payment is loaded before the window opens, so a missing key gives an error and
			// no view is shown.
			IFeePayment payment = (IFeePayment)Record;
			payment.PaymentKey = paymentKey;
			Result r = payment.LoadByKey();
			return r.IsSuccess && !r.IsNoDataFound ? OpenFor(applicationKey, "/PlanFeeReverse.aspx", "Reverse Last Payment") : new Result(1, ResultSeverity.Error, "The payment was not found.");
		}

		public Result OnReversePaymentSave()
		{
			// The payment reversed is the one InitView loaded by key.
			Result r = PlanApplication.ReversePayment((IFeePayment)Record);
			return r.IsSuccess ? CloseModalView(true) : r;
		}
	}
}
