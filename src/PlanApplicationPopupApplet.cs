using System;
using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// A popup of the hearing and fee screens: opened for one planning application (the component
	/// "PlanningApplication") and the record it works on (its component, by its class name), it
	/// shows the mistakes it finds next to their controls.
	/// </summary>
	public abstract class PlanApplicationPopupApplet : ChildVisualApplet
	{
		protected const string m_APPL = "PlanningApplication";

		/// <summary>The type of the record the popup works on.</summary>
		protected abstract string RecordType { get; }

		protected IPlanningApplication PlanApplication { get { return (IPlanningApplication)CompList.GetByID(m_APPL); } }

		/// <summary>
		/// The component id is the text after the last dot of RecordType, e.g. "A.B.Fee" gives
		/// "Fee". A name with no dot is used whole, since LastIndexOf returns -1.
		/// </summary>
		protected object Record { get { return CompList.GetByID(RecordType.Substring(RecordType.LastIndexOf('.') + 1)); } }

		protected override Result SetDefaultValues()
		{
			// These ids must match the ones PlanApplication and Record read back, or those
			// properties find nothing.
			return CompList.Add(NewComponent("Welririx.CDR.Planning.PlanningApplication"), m_APPL)
				+ CompList.Add(NewComponent(RecordType), RecordType.Substring(RecordType.LastIndexOf('.') + 1));
		}

		/// <summary>Loads the application of that key and opens the page over the caller's.</summary>
		protected Result OpenFor(int applicationKey, string page, string title)
		{
			PlanApplication.PlanningApplicationKey = applicationKey;
			Result r = PlanApplication.LoadByKey();
			// A load that succeeds but finds no row is reported the same as a failed one.
			if (!r.IsSuccess || r.IsNoDataFound) return new Result(1, ResultSeverity.Error, "The planning application was not found.");
			return OpenModalWindow(PagePath + page, 600, 400, title);
		}

		/// <summary>Shows the local string of that id next to the control; the page stays.</summary>
		protected Result Mistake(string controlId, string stringId)
		{
			string text = null;
			LoadLocalString(ref text, stringId);
			return SetValidationMessage(controlId, text);
		}
	}
}
