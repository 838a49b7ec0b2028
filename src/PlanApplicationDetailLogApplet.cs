/*
 * Child applet that loads one application detail and its log by key, registers both in CompList as
 * "Detail" and "DetailLog", and opens the detail log page in a window.
 */
namespace Welririx.CDR.Planning
{
	#region Using directives

	using System;
	using Welririx.Core;
	using Welririx.Common.Data;
	using Welririx.UI.Web.Controls;
	#endregion

	public class PlanApplicationDetailLogApplet : Welririx.UI.Web.ChildVisualApplet
	{		
		private const string m_DETAIL       = "Detail";
		private const string m_DETAILLOG    = "DetailLog";

		protected override Result SetDefaultValues()
		{
			Result result = Welririx.Core.Result.Success;
			try
			{
			// We call the base method.
			result = base.SetDefaultValues();
			}
			catch (Exception e)
			{
				OpenErrorBox(e);
			}
			return result;
		} // SetDefaultValues()

		#region InitView
		public override Result InitView(object oKey)
		{
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			try
			{
			
   			// A null key throws here; that exception, a non-numeric key that makes Int32.Parse
   			// throw, and any other exception in the block go to OpenErrorBox.
   			string detailKey = oKey.ToString();
				
				IApplicationDetail			oDetail		=(IApplicationDetail)NewComponent("Welririx.CDR.Planning.ApplicationDetail");
				IApplicationDetailLogCollection	oLog		=(IApplicationDetailLogCollection)NewComponent("Welririx.CDR.Planning.ApplicationDetailLogCollection");

				if ((oDetail!= null) && (oLog != null))
				{
					CompList.Add(oDetail,    m_DETAIL);
					CompList.Add(oLog,       m_DETAILLOG);

					// An empty key skips loading but still opens the window.
					if (detailKey.Length > 0)
					{
						oDetail.ApplicationDetailKey          = Int32.Parse(detailKey);
						oLog.ApplicationDetail                = Int32.Parse(detailKey);

						result= oDetail.LoadByKey();
						// The log loads only if the detail loaded successfully.
						if (result.IsSuccess)
							result = oLog.Load();
					}

					OpenWindow(PagePath + "/PlanApplicationDetailLog.aspx", 673, 536);
				}
			
			} // try
			catch (Exception e)
			{
				OpenErrorBox(e);
			} // catch

			return result;
		} // InitView()
		#endregion
	}
}
