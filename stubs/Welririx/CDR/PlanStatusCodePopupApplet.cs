// Stand-in (see README.md) for the Planning status-code popup that this code drop does not
// hold, which the change of status and milestone opens: a search of the status codes
// (StatusCodeLink) of an application type; choosing one returns the grid to the caller.
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;

namespace Welririx.CDR.Planning
{
	public partial class PlanStatusCodePopupApplet : SearchApplet
	{
		/// <summary>Lists the status codes of the application type (of every type for none).</summary>
		public Result InitView(bool modal, object applicationTypeKey)
		{
			DBOperativeCollection wheres = new DBOperativeCollection();
			int key = Converter.CastToInt(applicationTypeKey);
			if (key > 1) wheres.Add(new IDOperativeByCommonID("CDR.Planning", "StatusCodeLink.PlanTypeKey.ApplicationTypeKey", ComparisonOperator.Equal, key));
			return InitView(modal, true, PagePath + "/PlanStatusCodePopup.ascx", wheres);
		}
	}
}
