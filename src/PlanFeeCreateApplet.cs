using System;
using Welririx.Core;

namespace Welririx.CDR.Planning
{
	/// <summary>Adds a fee to a planning application (the viewer's Fees tab): a fee code of the code tables and an amount.</summary>
	public class PlanFeeCreateApplet : PlanApplicationPopupApplet
	{
		protected override string RecordType { get { return "Welririx.CDR.Planning.PlanningFee"; } }

		public Result InitView(int applicationKey)
		{
			return OpenFor(applicationKey, "/PlanFeeCreate.aspx", "Create Fee");
		}

		/// <summary>Charges the fee to the application; the viewer gets its key and shows the application again.</summary>
		public Result OnFeeCreateSave()
		{
			IPlanningFee fee = (IPlanningFee)Record;
			// Trim makes a code of only blanks fail the same way as an empty one.
			if (fee.FeeCode.Code.Trim().Length == 0) return Mistake("ddbFeeCode", "FeeCodeRequired");
			// A zero or negative amount is refused before anything is charged.
			if (fee.Amount <= 0) return Mistake("ebAmount", "FeeAmountRequired");
			Result r = PlanApplication.AddFee(fee);
			// On failure the view stays open and the result is returned.
			return r.IsSuccess ? CloseModalView(fee.PlanningFeeKey) : r;
		}
	}
}
