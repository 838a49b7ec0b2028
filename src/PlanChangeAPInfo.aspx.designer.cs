namespace Welririx.CDR.Planning {
    
    
    public partial class PlanChangeAPInfo {
        
        /// <summary>
        /// nbPlanApplicationEdit control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.NavigationBar nbPlanApplicationEdit;

        /// <summary>
        /// WorkTypeEditBox control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox WorkTypeEditBox;

        /// <summary>
        /// OccupancyTypeEditBox control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox OccupancyTypeEditBox;

        /// <summary>
        /// SquareFtEditBox control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox SquareFtEditBox;

        /// <summary>
        /// APNameEditBox control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox APNameEditBox;

        /// <summary>
        /// PriorityEditBox control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox PriorityEditBox;

        /// <summary>
        /// NoOfPlanEditBox control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox NoOfPlanEditBox;

        /// <summary>
        /// NoOfPgEditBox control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox NoOfPgEditBox;

        /// <summary>
        /// DeclaredValEditBox control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox DeclaredValEditBox;

        /// <summary>
        /// ProjectNoEditBox control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox ProjectNoEditBox;

        /// <summary>
        /// GroupBox1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.GroupBox GroupBox1;

        /// <summary>
        /// HTMLDescOfWork control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.HTMLComments HTMLDescOfWork;

        /// <summary>
        /// GroupBox2 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.GroupBox GroupBox2;

        /// <summary>
        /// ebExpires control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox ebExpires;

        /// <summary>
        /// ebApNumber control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox ebApNumber;

        /// <summary>
        /// button1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.Button button1;

        /// <summary>
        /// button2 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.Button button2;

        /// <summary>
        /// ebActualVal control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox ebActualVal;

        /// <summary>
        /// acPlanAttachment control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.AttachmentsCtl acPlanAttachment;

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
