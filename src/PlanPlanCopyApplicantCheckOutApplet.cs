/*
 * Runs a modal dialog that checks plan copies of a planning application out to the applicant.
 * InitView keeps the application's copies with ready status, stores them under "PlanCopies" in the
 * component list and opens the page. OnSelectGrid shows a single selected row's location in the
 * location box. OnSavePlanCopy walks the selected grid rows and, through FindAndUpdateCopy, writes
 * the location, status date and comments onto the matching stored copy, then calls its check-out
 * to the applicant. The save handler depends on the collection that InitView stored.
 */
using System;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core.Business;
using Welririx.CDR.Planning;
using Welririx.CDR.Address;
namespace Welririx.CDR.Planning {

public class PlanPlanCopyApplicantCheckOutApplet : ChildVisualApplet {
	// object constants
	private const string PLANCOPIES = "PlanCopies";
	// message constants
	private const string WINDOW_TITLE = "Applicant Check Out Plan Copy";
	private const string PLANCOPY = "PlanCopy";
	private const string PLANCOPYMONIKER = "Welririx.CDR.Planning.PlanCopy";
	
	private const string PLANCOPIESMONIKER = "Welririx.CDR.Planning.PlanCopyCollection";
	
	public PlanPlanCopyApplicantCheckOutApplet() : base() {
	}
	
	/**
       * establish the PageUrl for this visual applet
       */
	protected override string PageUrl {
		get {
			return PagePath + @"/PlanPlanCopyApplicantCheckOut.aspx";
		}
		
    }
	
	/// <summary>
	/// The state key is the context instance id followed by "_SOURCE", so each applet instance has
	/// its own entry.
	/// </summary>
	protected string SessionPopupSource {
		get {
			return ((Context)VContext).InstanceId + "_SOURCE";
				
            }
		
    }
	/**
       * ClearStateValue for the SessionPopupSource
       */
	protected override void CleanUpStateSettings() {
		base.CleanUpStateSettings();
		// Runs after the base cleanup and removes this instance's "_SOURCE" entry from state.
		this.ClearStateValue(SessionPopupSource);
		
    }
	
	 protected override Result SetDefaultValues() {
		Result res = Result.Success;
		try {
			res = base.SetDefaultValues();
		}
		catch (Exception x) {
			OpenErrorBox(x);
		}
		return res;
		
    }
	
	protected override Welririx.Core.Result InitialLoad() {
		Result res = Result.Success;
		res = base.InitialLoad();
		// Both timestamps on the single copy stored by InitView start at the current time when the
		// page first loads.
		IPlanCopy pc = (IPlanCopy)CompList.GetByID(PLANCOPY);
		if (pc != null) {
			pc.CurrentLocationDateTime = System.DateTime.Now;
			pc.CopyStatusDateTime = System.DateTime.Now;
		}
		return res;
    }
	
	public override Result InitView(object planApplication) {
		Result res = Result.Success;
		try {
			IPlanCopy planCopy = (IPlanCopy)NewComponent(PLANCOPYMONIKER);
			if (planCopy != null) {
				CompList.Add(planCopy, PLANCOPY);
            }
			IPlanCopyCollection planCopies = (IPlanCopyCollection)NewComponent(PLANCOPIESMONIKER);
			if (planCopies != null) {
				foreach (IPlanCopy pc in ((IPlanningApplication)planApplication).PlanCopies) {
					CopyStatus currentStatus = pc.CopyStatus;
					// Only copies in ready status are offered for check-out; copies with any other
					// status do not appear in the grid.
					if (currentStatus == CopyStatus._READY) {
						planCopies.Add(pc);
                    }
                }
            }
			CompList.Add(planCopies, PLANCOPIES);
			if (res.IsSuccess) {
				// The dialog opens at 720 by 511 pixels; exceptions raised above are shown in the
				// error box.
				res = base.OpenModalWindow(PageUrl, 720, 511, WINDOW_TITLE);
            }
        }
		catch (Exception x) {
			OpenErrorBox(x);
        }
		return res;
    }
	
	private Result FindAndUpdateCopy(int CopyKey) {
		Result res = Result.Success;
		IPlanCopyCollection planCopies = (IPlanCopyCollection)CompList.GetByID(PLANCOPIES);
		if (planCopies != null) {
			String oldCode = NullDefault.StringDefault;

			foreach (IPlanCopy planCopy in planCopies) {
				if (planCopy.PlanCopyKey == CopyKey) {
					oldCode = planCopy.CurrentLocation.Code;
					planCopy.CurrentLocation.Code = (GetControlValue("ebLocation")).ToString();
					// The location time is restamped only when a real code differs from the old
					// one, so re-saving the same location keeps its time; an empty value or a
					// single space resets it to the default date.
					if (planCopy.CurrentLocation.Code != NullDefault.StringDefault && planCopy.CurrentLocation.Code.CompareTo(" ") != 0 ) {
						if (!oldCode.Equals(planCopy.CurrentLocation.Code)) {
							planCopy.CurrentLocationDateTime = System.DateTime.Now;
            				}
            			}
					else {
						planCopy.CurrentLocationDateTime = NullDefault.DateTimeDefault;
            			}
					// An unparsable date throws; OnSavePlanCopy catches the exception and shows it
					// in the error box.
					planCopy.CopyStatusDateTime = System.DateTime.Parse((GetControlValue("ebStatusDate")).ToString());
					planCopy.LogComments = (GetControlValue("htmlComments")).ToString();
					// The check-out result is added to res, so the caller sees any failure for
					// this key.
					res += planCopy.CheckOutToApplicant();

                }
            }
        }
		return res;
    }
	
    public Result OnSavePlanCopy() {
		Result res = Result.Success;
		if (ValidatePageControls()) {
			GridState planCopies = (GridState)GetControlValue("gPlanCopy");
			if (planCopies != null) {
				Int32 CopyKey;
				foreach (GridState.GridRow planCopy in planCopies.SelectedRows) {
					try {
						CopyKey = Int32.Parse((planCopy.Cells["PlanCopyKey"].Value).ToString());
						// Keys of 1 or less are ignored.
						if (CopyKey > 1) {
						
							res += FindAndUpdateCopy(CopyKey);
							// Any failed update ends the loop. After a success, res is replaced by
							// the result of closing the modal view.
							if (res != Result.Success) {
								break;
                            }
							res = CloseModalView();
						}
                    }
					catch (Exception x) {
						OpenErrorBox(x);
                    }
                }
            }
        }
		return res;
    }
    public Result OnSelectGrid() {
		Result res = Result.Success;
		GridState planCopies = (GridState)GetControlValue("gPlanCopy");
		if (planCopies != null) {
			// The location box is filled only when exactly one row is selected; otherwise it is
			// cleared.
			if (planCopies.SelectedRows.Count == 1) {
				SetControlValue("ebLocation", planCopies.SelectedRows[0].Cells["CurrentLocation"].Value);
            }
			else {
				SetControlValue("ebLocation", NullDefault.StringDefault);
            }
        }
		return res;
    }
	
	public Result OnClosePlanCopy(){
		Result res = Result.Success;
		res = CloseModalView();
		return (res);
    }
    }}
