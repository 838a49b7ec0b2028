using System;
using Welririx.UI.Web.Controls;

using Welririx.CDR.Planning;

namespace Welririx.CDR.Planning {
/// <summary>
///	page for plan copy applet
/// </summary>
public class PlanPlanCopyApplicantCheckOut : Page {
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
	/// <summary>
	///	the date of the check in/out
	/// </summary>
	protected EditBox ebStatusDate;
	protected DropDownItem ddiCheckedIn;
	protected DropDownItem ddiReviewer;
	protected DropDownItem ddiApplicant;
	protected DropDownItem ddiOutsource;
	protected GridColumn gcPlanCopyId;
	/// <summary>
	///	GroupBox: Groups HTML Comments controls together in a visible group that contains a descriptive control.
	/// </summary>
	protected GroupBox gbComments;
	/// <summary>
	/// The check-out applet reads this control by the ID htmlComments and stores the value as the
	/// copy's log comments. Renaming the field breaks that lookup.
	/// </summary>
	protected HTMLComments htmlComments;
	/// <summary>
	///	GroupBox for General copy information
	/// </summary>
	protected GroupBox GroupBox1;
	protected GroupBox PageGroupBox;
	private void Page_Load(Object sender, EventArgs e) {
    }
	/// <summary>
	/// InitializeComponent runs before base.OnInit so the Load handler is attached first. Page_Load
	/// itself does nothing.
	/// </summary>
	protected override void OnInit(EventArgs e) {
		InitializeComponent();
		base.OnInit(e);
	}
    private void InitializeComponent() {
		this.Load += new System.EventHandler(this.Page_Load);
	}
}}
