using Welririx.Core;
using Welririx.Core.UserAdministration;
using Welririx.UI.Web;
using System.Web.UI;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Planning
{
    /// <summary>
    /// Code Behind for the Plan Copy Conditions Page
    /// </summary>
    public class PlanGroupPlanCopyConditions : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// These fields are bound by ASP.NET to markup controls with the same IDs; a name without a
        /// matching control stays null at run time.
        /// </summary>
        protected Welririx.UI.Web.Controls.NavigationBar nbPlanWorkBenchEdit;
        protected Welririx.UI.Web.Controls.Grid gPlanConds;
        protected Welririx.UI.Web.Controls.EditBox ebAppNo;
        protected Welririx.UI.Web.Controls.Button btnCopy;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        ///Raises the Init event to initialise the page.
        /// </summary>
        /// <param name="e">Event arguments passed from the base class.</param>
        protected override void OnInit(System.EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();

            // Handlers are wired before base.OnInit raises Init, so the Load subscription made in
            // InitializeComponent is in place for the later Load event.
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        { 
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
