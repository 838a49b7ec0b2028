namespace Welririx.CDR.Planning {
    
    
    public partial class PlanCheckApplicationStatus {
        
        /// <summary>
        /// nbPlanCheckApplStatus control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.NavigationBar nbPlanCheckApplStatus;
        
        /// <summary>
        /// ebAPNo control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox ebAPNo;
        
        /// <summary>
        /// ebApplicationType control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox ebApplicationType;
        
        /// <summary>
        /// ebApplTypeDesc control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox ebApplTypeDesc;
        
        /// <summary>
        /// gcTitle control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.GridColumn gcTitle;
        
        /// <summary>
        /// gcItemDescription control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.GridColumn gcItemDescription;
        
        /// <summary>
        /// gcItemStatus control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.GridColumn gcItemStatus;
        
        /// <summary>
        /// gApplStatus control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.Grid gApplStatus;
        
        /// <summary>
        /// gcType control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.GridColumn gcType;
        
        /// <summary>
        /// gcKey control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.GridColumn gcKey;
        
        /// <summary>
        /// ebStatus control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox ebStatus;
        
        /// <summary>
        /// ebProcessState control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox ebProcessState;
        
        /// <summary>
        /// hcComments control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.HTMLComments hcComments;
        
        /// <summary>
        /// cbShowAll control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.CheckBox cbShowAll;
        
        /// <summary>
        /// gcStatus control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.GridColumn gcStatus;
        
        /// <summary>
        /// gbStatus control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.GroupBox gbStatus;
        
        /// <summary>
        /// btRefresh control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.Button btRefresh;
        
        /// <summary>
        /// gbApInfo control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.GroupBox gbApInfo;
    }
}
