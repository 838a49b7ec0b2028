namespace Welririx.CDR.Planning {
    
    
    public partial class PlanBulkChangeState {
        
        /// <summary>
        /// HTMLStatusLogComments control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.HTMLComments HTMLStatusLogComments;

        /// <summary>
        /// ddbApplicationState control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.DropDownBox ddbApplicationState;

        /// <summary>
        /// Label1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label Label1;

        /// <summary>
        /// ebStateReason control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox ebStateReason;

        /// <summary>
        /// button1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.Button button1;

        /// <summary>
        /// nbPlanBulkChangeState control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.NavigationBar nbPlanBulkChangeState;

        /// <summary>
        /// GroupBox3 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.GroupBox GroupBox3;
    }
}
