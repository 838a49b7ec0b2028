using System;
using Welririx.Core;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Creates a meeting or hearing of a planning application (the viewer's Create Hearing, the
	/// search's for the selected row): its type, date and time, place and comments.
	/// </summary>
	public class CreateHearingApplet : PlanApplicationPopupApplet
	{
		protected override string RecordType { get { return "Welririx.CDR.Planning.PlanningHearing"; } }

		/// <summary>The key names the application (HearingKeyType.APPLICATIONKEY).</summary>
		public Result InitView(int keyType, int key)
		{
			// Any other key type opens the page with application key 0.
			return OpenFor(keyType == (int)HearingKeyType.APPLICATIONKEY ? key : 0, "/CreateHearing.aspx", "Create Hearing");
		}

		/// <summary>Saves the hearing for the application; the caller gets its key and lists it again.</summary>
		public Result OnCreateHearingSave()
		{
			IPlanningHearing hearing = (IPlanningHearing)Record;
			// DateTime.MinValue means no date was entered, and the error is shown on
			// ebHearingDateTime.
			if (hearing.HearingDateTime == DateTime.MinValue) return Mistake("ebHearingDateTime", "HearingDateRequired");
			// The popup's application always sets this key, replacing any key already on the
			// record.
			hearing.PlanningApplicationKey = PlanApplication.PlanningApplicationKey;
			Result r = hearing.Save();
			return r.IsSuccess ? CloseView(true, hearing.PlanningHearingKey) : r;
		}
	}
}
