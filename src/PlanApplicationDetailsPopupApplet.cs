/*
 * Lists the detail types of an application type, effective ones only and ordered by display order,
 * kept as a component. The pick is sent back to the caller as its description and key.
 */
using System;
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Lists the effective detail types of an application type; the one picked goes back to the
	/// caller as (true, its description, its key).
	/// </summary>
	public class PlanApplicationDetailsPopupApplet : ChildVisualApplet
	{
		private const string m_TYPES = "ApplicationDetailTypes";

		protected override string PageUrl { get { return PagePath + "/PlanApplicationDetailsPopup.aspx"; } }

		public Result InitView(int applicationTypeKey, bool modal)
		{
			ApplicationDetailTypeCollection types = new ApplicationDetailTypeCollection();
			// Only effective types are kept, in DisplayOrder order; for example, types with orders
			// 3 and 1 are listed as 1, then 3.
			types.AddRange(new ApplicationType { ApplicationTypeKey = applicationTypeKey }.ApplicationDetailTypes.Cast<IApplicationDetailType>().Where(t => t.IsEffective).OrderBy(t => t.DisplayOrder));
			CompList.Add(types, m_TYPES);
			// The list either opens over the caller or replaces the caller's page.
			return modal ? OpenModalWindow(PageUrl, 500, 400, "Add Detail") : SetViewPage(PageUrl);
		}

		public Result OnDetailTypeSelect()
		{
			GridState grid = (GridState)GetControlValue("gDetailTypes");
			if (grid.SelectedRows.Count == 0) return OpenMessageBox("Select the detail to add.");
			// Only the first selected row is used, and First throws if no listed type has its key.
			IApplicationDetailType type = ((ApplicationDetailTypeCollection)CompList.GetByID(m_TYPES)).First(t => t.ApplicationDetailTypeKey == Converter.CastToInt(grid.SelectedRows[0].Key));
			return CloseView(true, type.Description, type.ApplicationDetailTypeKey);
		}

		public Result OnDetailTypeCancel() { return CloseView(); }
	}
}
