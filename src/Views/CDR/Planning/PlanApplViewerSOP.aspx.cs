using System;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Planning
{
	/// <summary>The page of an application type's standard operating procedure, opened from the viewer.</summary>
	public class PlanApplViewerSOP : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// Until bound, the property creates a panel on first access, so it never returns null.
		/// </summary>
		protected StaticPanelBox spbStdOpProcPanel;

		/// <summary>The panel that shows the procedure.</summary>
		public StaticPanelBox spbStdOpProc { get { return spbStdOpProcPanel ?? (spbStdOpProcPanel = new StaticPanelBox()); } }
	}
}
