namespace Welririx.CDR.Planning {
    
    
    public partial class PlanChangeStatusState {
        
        /// <summary>
        /// nbChangeStateStatus control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.NavigationBar nbChangeStateStatus;
        
        /// <summary>
        /// ebApNumber control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox ebApNumber;
        
        /// <summary>
        /// ebProcessStatus control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox ebProcessStatus;
        
        /// <summary>
        /// HTMLStatusLogComments control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.HTMLComments HTMLStatusLogComments;
        
        /// <summary>
        /// GroupBox3 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.GroupBox GroupBox3;
        
        /// <summary>
        /// ddiStateOpen control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.DropDownItem ddiStateOpen;
        
        /// <summary>
        /// ddiStateClosed control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.DropDownItem ddiStateClosed;
        
        /// <summary>
        /// ddiStateVoid control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.DropDownItem ddiStateVoid;
        
        /// <summary>
        /// ddiStateDeleted control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.DropDownItem ddiStateDeleted;
        
        /// <summary>
        /// ddiStateStopWork control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.DropDownItem ddiStateStopWork;
        
        /// <summary>
        /// button1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.Button button1;
        
        /// <summary>
        /// GroupBox1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.GroupBox GroupBox1;
        
        /// <summary>
        /// ebApplicationStatus control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox ebApplicationStatus;
        
        /// <summary>
        /// GroupBox2 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.GroupBox GroupBox2;
    }
}
