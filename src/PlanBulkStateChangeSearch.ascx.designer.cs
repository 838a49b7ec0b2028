namespace Welririx.CDR.Planning {
    
    
    public partial class PlanBulkStateChangeSearch {
        
        /// <summary>
        /// nbPlanBulkStatusChange control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.NavigationBar nbPlanBulkStatusChange;

        /// <summary>
        /// srAPNo control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.SearchRange srAPNo;

        /// <summary>
        /// ebApplType control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox ebApplType;

        /// <summary>
        /// ebWorkType control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox ebWorkType;

        /// <summary>
        /// ebOccupancyType control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox ebOccupancyType;

        /// <summary>
        /// ebPriority control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox ebPriority;

        /// <summary>
        /// mcChangeAPState control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.MenuCommand mcChangeAPState;

        /// <summary>
        /// mcChangeAPStatus control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.MenuCommand mcChangeAPStatus;

        /// <summary>
        /// button1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.Button button1;

        /// <summary>
        /// RG control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.SearchGridLayout RG;

        /// <summary>
        /// gdSearch control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.Grid gdSearch;
    }
}
