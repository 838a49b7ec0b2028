/*
 * Code-behind for a user control with no fields and an empty Page_Load, so it adds no server-side
 * behaviour of its own.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.CDR;
using Welririx.Core;
using Welririx.Core.Business;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Shared.WorkStation;
using Welririx.UI.Shared.JavaScript;


namespace Welririx.CDR.Planning
{
    /// <summary>
    ///		Summary description for PlannningApplicationViewerDetailCommentsTab.
    /// </summary>
    public class PlanApplicationViewerDetailCommentsTab : System.Web.UI.UserControl
    {
        /// <summary>
        /// The body is empty; nothing runs when this is called.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {

        }
    }
}
