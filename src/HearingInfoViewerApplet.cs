using System;
using Welririx.Core;

namespace Welririx.CDR.Planning
{
	/// <summary>Shows one meeting or hearing of a planning application (the hearings grid's Open, Check Status's zoom).</summary>
	public class HearingInfoViewerApplet : PlanApplicationPopupApplet
	{
		protected override string RecordType { get { return "Welririx.CDR.Planning.PlanningHearing"; } }

		/// <summary>The hearing's key, as the grid's row or zoom column holds it.</summary>
		public override Result InitView(object key)
		{
			IPlanningHearing hearing = (IPlanningHearing)Record;
			hearing.PlanningHearingKey = Convert.ToInt32(key);
			Result r = hearing.LoadByKey();
			// A failed load and a load that finds no data give the same not-found error.
			if (!r.IsSuccess || r.IsNoDataFound) return new Result(1, ResultSeverity.Error, "The hearing was not found.");
			// The page opens for the hearing's own application, which is known only after the
			// load.
			return OpenFor(hearing.PlanningApplicationKey, "/HearingInfoViewer.aspx", "Hearing");
		}
	}
}
