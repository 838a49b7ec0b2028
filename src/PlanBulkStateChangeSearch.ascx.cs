/*
 * Code-behind for an abstract user control that only hooks an empty Load handler at
 * initialization; its search fields, menu commands and result grid are declared in the designer
 * partial.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Welririx.Core.Data;


namespace Welririx.CDR.Planning
{
    public abstract partial class PlanBulkStateChangeSearch : System.Web.UI.UserControl
    {
        private void Page_Load(object sender, EventArgs e)
        {
        }

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new EventHandler(Page_Load);
        }
    }
}
