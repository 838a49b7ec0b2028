using System;
using Welririx.UI.Web.Controls;
using Welririx.CDR.Address;

using Welririx.CDR.Planning;

namespace Welririx.CDR.Planning {
/// <summary>
///	page for plan copy applet
/// </summary>
public class PlanPlanCopyEdit : Page {
	/// <summary>
	///	Provides a way to select a goto page for this applet.
	/// </summary>
	protected NavigationBar nbPlanCopyEdit;
	/// <summary>
	///	Provides a list of plan copies
	/// </summary>
	protected Grid gPlanCopy;
	/// <summary>
	///	Provides a way to add a copy
	/// </summary>
	protected Button button1;
	/// <summary>
	///	Provides a way to delete a copy
	/// </summary>
	protected Button button2;
	/// <summary>
	///	Provides a way to update a copy
	/// </summary>
	protected Button button3;
	/// <summary>
	///	The current/new location of the plan copy.
	/// </summary>
	protected EditBox ebLocation;
	protected DropDownItem ddiCheckedIn;
	protected DropDownItem ddiReviewer;
	protected DropDownItem ddiApplicant;
	protected DropDownItem ddiOutsource;
	/// <summary>
	///	The plan copy number and version to be displayed
	/// </summary>
	protected EditBox ebCopyId;
	/// <summary>
	/// Each protected field binds to the markup control with the same ID, so names here and in the
	/// page markup must change together.
	/// </summary>
	protected GridColumn gcPlanCopyId;
	/// <summary>
	///	GroupBox for copy ID
	/// </summary>
	protected GroupBox GroupBox1;
	/// <summary>
	/// Version edit box, kept separate from ebCopyId, which shows number and version together.
	/// </summary>
	protected EditBox ebVersion;
	/// <summary>
	///	plan copy type
	/// </summary>
	protected EditBox ebType;
	protected EditBox ebCopyNo;
	protected GridColumn gcCopyType;
	/// <summary>
	///	GroupBox: Groups copy type and copy # together
	/// </summary>
	protected GroupBox Groupbox2;
	protected GroupBox PageGroupBox;
	private void Page_Load(Object sender, EventArgs e) {
    }
	/// <summary>
	/// Attaches the empty Page_Load handler before base.OnInit, in the usual designer order.
	/// </summary>
	protected override void OnInit(EventArgs e) {
		InitializeComponent();
		base.OnInit(e);
	}
    private void InitializeComponent() {
		this.Load += new System.EventHandler(this.Page_Load);
	}
}}
