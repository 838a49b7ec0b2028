/*
 * Code-behind for the Change Application Information page, setting its header title and hooking an
 * empty Load handler before base initialization.
 */
using System;

namespace Welririx.CDR.Planning
{
    public partial class PlanChangeAPInfo : Welririx.UI.Web.Controls.Page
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
            base.HeaderTitle = "Change Application Information";
            this.Load += new EventHandler(Page_Load);
        }
    }
}
