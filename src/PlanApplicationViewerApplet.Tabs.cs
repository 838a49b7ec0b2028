/*
 * Handles the tab pages and grid actions of a planning application viewer. Each Rule_swp* method
 * loads a user control into the shared "tpApplInfo" tab pane with FillTab, records the tab in
 * state and through AddTabId, and then applies that area's access rules. Grid actions for bonds,
 * details, inspections, reviews, fees and conditions read selected or deleted grid rows, then
 * either change the application component fetched from CompList by m_APPL or open a child applet
 * with CallChildApplet. The child applet's return delegate reloads the data and refreshes the
 * grid. Popups pass the control that raised them through state ("SourceId") or through the session
 * key SessionPopupSource, and the return handler reads that value.
 */
using Welririx.CDR.Applet.API;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Collections;
using Welririx.Data;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using System;
using System.Collections;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Implements the PlanApplicationViewerApplet applet.
	/// </summary>
	public partial class PlanApplicationViewerApplet : Welririx.CDR.ApplicationViewerBaseApplet
	{
		#region ApplicationDetail Tab

		public Result Rule_swpApplicationDetails( params object[] keys )
		{
			Result hr = Result.Success;
			ClearStateValue( "BoolOnParentTab" );
			// keys[0] is cast to string and used as the tab id for both FillTab and AddTabId, so a
			// key that is not a string throws InvalidCastException.
			hr = FillTab( TabDecorator + "tpApplInfo", (string) keys[0], PagePath + "/PlanApplicationViewerDetails.ascx" );
			AddTabId("Application Details", (string) keys[0], "Rule_swpApplicationDetails");
			this.SaveStateValue( "CurrentTab", "ApplicationDetails" );
			// The access result is joined to FillTab's result with the Result + operator instead
			// of replacing it; the other tab handlers do the same.
			hr = hr + SetAccessOnApplicationDetailsArea();
			return hr;
		}
		#endregion ApplicationDetail Tab

		#region Attachment Tab

		public Result Rule_swpAttachments( params object[] keys )
		{
			Result hr = Result.Success;
			ClearStateValue( "BoolOnParentTab" );
			// Add Tab Id
			AddTabId("Attachments", (string) keys[0], "Rule_swpAttachments");
			hr = FillTab( TabDecorator + "tpApplInfo", (string) keys[0], PagePath + "/PlanApplViewerTabAttachments.ascx" );
			// Unlike the other tabs, access is applied only when FillTab succeeds, and its result
			// then replaces hr.
			if( hr.IsSuccess )
			{
				hr = SetAccessOnAttachmentArea();
			}
			return hr;
		}
		#endregion Attachment Tab

		#region Hearings Tab

		public Result Rule_swpHearings( params object[] keys )
		{
			Result hr = Result.Success;
			ClearStateValue( "BoolOnParentTab" );
			this.SaveStateValue( "CurrentTab", "Hearings" );
			hr = FillTab( TabDecorator + "tpApplInfo", (string) keys[0], PagePath + "/PlanApplViewerTabHearings.ascx" );
			AddTabId("Hearings", (string) keys[0], "Rule_swpHearings");
			hr = hr + SetAccessOnHearingsArea();
			return hr;
		}
		#endregion Hearings Tab

		#region JobDesc Tab

		public Result Rule_swpJobDescription( params object[] keys )
		{
			Result hr = Result.Success;
			IPlanningApplication applModule = (IPlanningApplication) CompList.GetByID( m_APPL );
			// This is the only tab handler that sets BoolOnParentTab to true; every other tab
			// clears it.
			SaveStateValue( "BoolOnParentTab", true );
			hr = FillTab( TabDecorator + "tpApplInfo", (string) keys[0], PagePath + "/PlanApplViewerTabJobDesc.ascx" );
			// The job description tab is recorded and registered under m_defaultTabID, not under a
			// fixed name.
			SaveStateValue( "CurrentTab", m_defaultTabID );
			AddTabId(m_defaultTabID, (string) keys[0], "Rule_swpJobDescription");
			hr = hr + SetAccessOnJobDescriptionArea();
			// Grid titles are set after the control is loaded and access is applied.
			SetParentChildGridTitles();
			return hr;
		}

		#endregion JobDesc Tab

		#region Bonds Tab
		
		public Result Rule_swpBonds( params object[] keys )
		{
			Result hr = Result.Success;
			IPlanningApplication applModule = (IPlanningApplication) CompList.GetByID( m_APPL );
			ClearStateValue( "BoolOnParentTab" );
			this.SaveStateValue( "CurrentTab", "Bonds" );
			hr = FillTab( TabDecorator + "tpApplInfo", (string) keys[0], PagePath + "/PlanApplViewerTabBonds.ascx" );
			AddTabId("Bonds", (string) keys[0], "Rule_swpBonds");
			hr = hr + SetAccessOnBondsArea();
			return hr;
		}

		// pop up link for selecting bond
		public Result OnBondPopup()
		{
			Result hr = Result.Success;
			// The raising control's id is kept in state because OnBondPopupReturn runs on a later
			// request and must know which control gets the chosen bond key.
			SourceId = VContext.SourceID;
			hr = CallChildApplet( "Welririx.CDR.BondLookupApplet", new EventDelegate( OnBondPopupReturn ), true, true );
			return( hr );
		}

		public Result OnBondPopupReturn( params object[] obj )
		{
			Result hr = Result.Success;
			// Only an int first value is written back. Any other return value leaves SourceId in
			// state.
			if ( obj.Length > 0 )
			{
				if( obj[0] is int )
				{
					int iBondKey = (int)obj[0];
					SetControlValue( SourceId, iBondKey );
					// Assigning "" goes through the setter, which clears the state entry.
					SourceId = "";
				}
			}
			return( hr );
		}
		#endregion Bonds Tab

		#region Property (Site) Tab

		public Result Rule_swpProperty( params object[] keys )
		{
			Result hr = Result.Success;
			IPlanningApplication applModule = (IPlanningApplication) CompList.GetByID( m_APPL );
			ClearStateValue( "BoolOnParentTab" );
			this.SaveStateValue( "CurrentTab", "Sites" );
			hr = FillTab( TabDecorator + "tpApplInfo", (string) keys[0], PagePath + "/PlanApplViewerTabProperty.ascx" );
			
			AddTabId( "Sites", (string) keys[0], "Rule_swpProperty" );
			// Linked locations are reviewed after the site control is in place, and their result
			// is combined before access is applied.
			hr = hr + OnReviewLinkedLocations();
			hr = hr + SetAccessOnSitesArea();
			return hr;
		}
		#endregion Property (Site) Tab

		#region Employee Tab

		public Result Rule_swpEmployees( params object[] keys )
		{
			Result hr = Result.Success;
			ClearStateValue( "BoolOnParentTab" );
			this.SaveStateValue( "CurrentTab", "Employees" );
			hr = FillTab( TabDecorator + "tpApplInfo", (string) keys[0], PagePath + "/PlanApplViewerTabEmployees.ascx" );
			AddTabId("Employees", (string) keys[0], "Rule_swpEmployees");
			hr = hr + SetAccessOnEmployeesArea();
			return hr;
		}
		#endregion Employee Tab

		#region Logs Tab

		public Result Rule_swpLogs( params object[] keys )
		{
			Result hr = Result.Success;
			ClearStateValue( "BoolOnParentTab" );
			this.SaveStateValue( "CurrentTab", "Logs" );
			hr = FillTab( TabDecorator + "tpApplInfo", (string) keys[0], PagePath + "/PlanApplViewerLogs.ascx" );
			AddTabId("Logs", (string) keys[0], "Rule_swpLogs");
			hr = hr + SetAccessOnLogsArea();
			return hr;
		}
		#endregion Logs Tab

		#region Related Records Tab

		public Result Rule_swpRelatedRecords( params object[] keys )
		{
			Result hr = Result.Success;
			ClearStateValue( "BoolOnParentTab" );
			this.SaveStateValue( "CurrentTab", "Related Records" );
			hr = FillTab( TabDecorator + "tpApplInfo", (string) keys[0], PagePath + "/PlanApplViewerTabRelatedRecords.ascx" );
			SetupRelatedApplicationsGrid();
			AddTabId( "Related Records", (string) keys[0], "Rule_swpRelatedRecords" );
			hr = hr + SetAccessOnRelatedRecordsArea();
			return hr;
		}
		#endregion Related Records Tab

		#region Building Application Tab
		public Result Rule_swpBuildingApplications( params object[] keys )
		{
			Result hr = Result.Success;
			// This tab fills the control that raised the event (VContext.SourceID), not the
			// "tpApplInfo" pane. It records no CurrentTab or tab id and applies no access.
			hr = FillTab( VContext.SourceID, (string) keys[0], PagePath + "/PlanApplViewerTabBuildApp.ascx");
			return hr;
		}

		#endregion

		#region Inspections

		// from bond popup
		private string SourceId
		{
			get
			{
				// Returns "" when nothing is stored, so callers never receive null.
				object sessionVal = GetStateValue( "SourceId" );
				if (sessionVal != null)
				{
					return ( string ) sessionVal;
				}
				else
					return "";
			}
			set
			{
				// Empty values remove the entry. A null value throws on .Length.
				if (value.Length > 0)
					SaveStateValue( "SourceId", value );
				else
					ClearStateValue( "SourceId" );
			}
		}

		public Result OnRecordInspectionResults()
		{
			Result hr = Result.Success;
			// Null means no inspection rows are selected.
			int[] keys = GetMultipleInspectionKeys();
			if ( keys != null )
			{
				// One selected row opens the single-result applet with that key; several rows open
				// the group applet with the whole array. Both return to OnUpdateInspectionGrid.
				if( keys.Length == 1 )
				{
					hr = CallChildApplet("Welririx.CDR.Planning.PlanInspectionRecordResultApplet", new Welririx.UI.Web.Events.EventDelegate(OnUpdateInspectionGrid), keys[0] );
				}
				else
				{
					hr = CallChildApplet("Welririx.CDR.Planning.PlanInspectionRecordResultGroupApplet", new Welririx.UI.Web.Events.EventDelegate(OnUpdateInspectionGrid), keys );
				}
			}
			else
			{
				OpenMessageBox( LoadLocalString( "NoRowsSelectedInGrid" ) );
			}
			return hr;
		}

		public Result OnUpdateInspectionGrid( params object[] vals )
		{
			Result hr = Result.Success;
			// vals[0] is cast to bool, so a non-bool first value throws. Only true triggers the
			// reload.
			if( vals.Length > 0 && (bool) vals[0] )
			{
				if ( hr.IsSuccess )
				{
					// Selections are cleared, the inspections collection is reloaded, and then the
					// grid is refreshed, so the grid shows re-read rows with nothing selected.
					GridState inspectionGrid = (GridState) GetControlValContaining( GetDecoratedName("gInspections") );
					if ( inspectionGrid != null )
					{
						hr = inspectionGrid.ClearSelections();
						IPlanningApplication applModule = ( IPlanningApplication) CompList.GetByID(m_APPL);
						((IReadOnlyComponent)applModule.Inspections).Load();
						hr = inspectionGrid.Refresh( true );
						
					}
				}
				if ( hr.IsSuccess )
				{
					// The whole application is reloaded after the grid refresh.
					hr += OnApplicationReload();
				}
			}
			return hr;
		}


		/// <summary>
		/// Sizes the array to the selected row count and takes, from each row, the first cell with
		/// a column ID bound to "InspectionKey". cnt advances only on a match, so a row without
		/// that cell leaves a trailing zero: rows with keys 12, none and 15 give [12, 15, 0]. A
		/// non-numeric value makes int.Parse throw.
		/// </summary>
		private int[] GetMultipleInspectionKeys()
		{

			int[] aryKeys = null;
			int cnt = 0;
			string decoratedName = GetDecoratedName( "gInspections" );
			if( decoratedName != null )
			{
				GridState gsInspection = GetControlValue( decoratedName ) as GridState;
				if( gsInspection != null && gsInspection.SelectedRows.Count > 0 )
				{
					aryKeys = new int[ gsInspection.SelectedRows.Count ];
					foreach( GridState.GridRow row in gsInspection.SelectedRows )
					{
						foreach( GridState.GridCell cell in row.Cells )
						{
							if ( cell.Column.ID != null )
							{
								if ( cell.Column.Bind.CompareTo("InspectionKey") == 0 )
								{
									aryKeys[cnt] = int.Parse(cell.Value.ToString());

									++cnt;
									break;
								}
							}
						}
					}
				}
			}
			return aryKeys;
		}


		#endregion Inspections

		#region Reviews

		public Result OnRecordReviewResults()
		{
			Result hr = Result.Success;
			// Same selection rule as inspections, but with the "ReviewKey" column.
			int[] keys = GetMultipleReviewKeys();
			if ( keys != null )
			{
				if( keys.Length == 1 )
				{
					// One review opens the single-result applet; several open the group applet.
					// Both return to OnUpdateReviewGrid.
					hr = CallChildApplet("Welririx.CDR.Planning.PlanReviewRecordResultApplet", new Welririx.UI.Web.Events.EventDelegate(OnUpdateReviewGrid), keys[0] );
				}
				else
				{
					hr = CallChildApplet("Welririx.CDR.Planning.PlanReviewRecordResultGroupApplet", new Welririx.UI.Web.Events.EventDelegate(OnUpdateReviewGrid), keys );
				}
			}
			else
			{
				OpenMessageBox( LoadLocalString( "NoRowsSelectedInGrid" ) );
			}
			return hr;
		}

		public Result OnUpdateReviewGrid( params object[] vals )
		{
			Result hr = Result.Success;
			// For reviews only the application is reloaded; the review grid is not refreshed
			// directly here.
			if( vals.Length > 0 && (bool) vals[0] )
			{
				if ( hr.IsSuccess )
				{
					hr += OnApplicationReload();
				}
			}
			return hr;
		}


		/// <summary>
		/// Works like GetMultipleInspectionKeys on the "gReviews" grid and the "ReviewKey" bind,
		/// including trailing zeros for rows without that cell.
		/// </summary>
		private int[] GetMultipleReviewKeys()
		{

			int[] aryKeys = null;
			int cnt = 0;
			string decoratedName = GetDecoratedName( "gReviews" );
			if( decoratedName != null )
			{
				GridState gsReview = GetControlValue( decoratedName ) as GridState;
				if( gsReview != null && gsReview.SelectedRows.Count > 0 )
				{
					aryKeys = new int[ gsReview.SelectedRows.Count ];
					foreach( GridState.GridRow row in gsReview.SelectedRows )
					{
						foreach( GridState.GridCell cell in row.Cells )
						{
							if ( cell.Column.ID != null )
							{
								if ( cell.Column.Bind.CompareTo("ReviewKey") == 0 )
								{
									aryKeys[cnt] = int.Parse(cell.Value.ToString());

									++cnt;
									break;
								}
							}
						}
					}
				}
			}
			return aryKeys;
		}
		#endregion Reviews

		#region Remove Bond Application

		public Result OnRemoveBond()
		{
			Result hr = Result.Success;
			GridState gridBond = (GridState) GetControlValueContaining("grBonds");
			if ( gridBond != null )
			{
				// One bond component is reused for every deleted key: the key is set, the record
				// loaded and then deleted.
				IBondApplication applyBond		= (IBondApplication) CompList.GetByID( m_COMPID_BondApplication );
				IPlanningApplication moduleAppl = (IPlanningApplication) CompList.GetByID( m_APPL );
				if ( applyBond != null )
				{
					applyBond.Clear();
					foreach( int delId in gridBond.DeletedKeys )
					{
						applyBond.BondApplicationKey = delId;
						applyBond.LoadByKey();
						// hr is overwritten on each pass, so the returned result reflects the last
						// deletion or message lookup.
						hr = applyBond.DeleteBondApplication();
						// This result code triggers the localized "ApplicationUsedByTransaction"
						// message instead of a generic failure.
						if ( hr.Code == 2319996 )
						{
							string messageKey = "ApplicationUsedByTransaction";
							// messageKey is passed by ref and is what gets shown once the lookup
							// succeeds.
							hr = LoadLocalString(ref messageKey, messageKey );
							if ( hr.IsSuccess )
							{
								OpenMessageBox( messageKey );
							}
						}
					}
				}
				// The application is reloaded and the bond grid refreshed even if the bond
				// component was not found.
				if ( moduleAppl != null )
				{
					moduleAppl.LoadByKey();
				}
				gridBond.Refresh( true );
			}
			return hr;
		}
		#endregion Remove Bond Application

		#region App Detail

		/// <summary>
		/// Return delegate for the detail editor. It ignores its arguments and only refreshes the
		/// details grid if that grid exists.
		/// </summary>
		public Result UpdateDetailsGrid( params object[] val )
		{
			Result hr = Result.Success;
			GridState gridAppDetail = FindGridState( "gridApplicationDetails" );
			if ( gridAppDetail != null )
			{
				gridAppDetail.Refresh( true );
			}
			return hr;
		}

		public Result OnAddDetail( )
		{
			Result hr = Result.Success;
			IPlanningApplication applModule = (IPlanningApplication) CompList.GetByID( m_APPL );
			if ( applModule != null )
			{
				// The raising control's id is stored in the session before the popup opens.
				VContext.Session[SessionPopupSource] = VContext.SourceID;
				// The popup receives the application type key, and DetailPopupClosed handles its
				// result.
				hr = CallChildApplet( "Welririx.CDR.Planning.PlanApplicationDetailsPopupApplet", new EventDelegate( DetailPopupClosed ), applModule.ApplicationType.ApplicationTypeKey, true );
			}
			return hr;
		}

		public Result DetailZoomClosed( params object[] val )
		{
			Result hr = Result.Success;
			IPlanningApplication applModule = (IPlanningApplication) CompList.GetByID( m_APPL );
			if ( applModule != null )
			{
				// The details collection is re-read first; the full application reload runs only
				// if that succeeds.
				hr = ((IReadOnlyComponent)applModule.ApplicationDetails).Load();
				if(hr.IsSuccess)
				{
					hr = hr + OnApplicationReload(null);
				}
			}
			return hr;
		}

		public Result DetailPopupClosed( params object[] val )
		{
			Result hr = Result.Success;
			int newDetailType;
			GridState gridAppDetail = FindGridState( "gridApplicationDetails" );
			// Needs at least three returned values, with val[2] holding the chosen detail type key
			// as non-empty text; otherwise nothing changes.
			if ( gridAppDetail != null && val.Length >2 && val[2].ToString().Length > 0 )
			{
				bool foundMatch = false;
				newDetailType = int.Parse( val[2].ToString() );

				IPlanningApplication applModule = (IPlanningApplication) CompList.GetByID( m_APPL );
				// Duplicate types are ignored: with existing types 3 and 5, a returned "7" adds a
				// type-7 detail, while a returned "5" adds nothing.
				foreach( IApplicationDetail appDetail in applModule.ApplicationDetails )
				{
					if ( appDetail.ApplicationDetailType.ApplicationDetailTypeKey == newDetailType )
					{
						foundMatch = true;
						break;
					}
				}
				if ( !foundMatch )
				{
					IApplicationDetail nuAppDetail = (IApplicationDetail) NewComponent("Welririx.CDR.Planning.ApplicationDetail");
					nuAppDetail.ApplicationDetailType.ApplicationDetailTypeKey = newDetailType;
					nuAppDetail.PlanningApplication.PlanningApplicationKey = applModule.PlanningApplicationKey;
					// The new detail is linked by type key and application key and saved. Only on
					// success is it appended to the in-memory collection and the grid refreshed.
					hr = nuAppDetail.AddApplicationDetail();
					if ( hr.IsSuccess )
					{
						applModule.ApplicationDetails.Add( nuAppDetail );
						gridAppDetail.Refresh( true );
					}
				}
			}

			return hr;
		}

		public Result OnEditDetail( )
		{
			Result hr = Result.Success;
			IPlanningApplication applModule = (IPlanningApplication) CompList.GetByID( m_APPL );
			if ( applModule != null )
			{
				// The whole application component is passed to the editor, and UpdateDetailsGrid
				// refreshes the grid when it returns.
				CallChildApplet("Welririx.CDR.Planning.PlanApplicationDetailApplet", new Welririx.UI.Web.Events.EventDelegate(UpdateDetailsGrid), applModule );
			}
			return hr;
		}

		#endregion App Detail

		#region Fees

		public Result OnReviewAllPayments() 
		{
			Result hr = Result.Success;
			// The fee payment grid control is swapped in first. Its result is what this method
			// returns.
			hr = SwapView( DecoratorTabPane + "uccActFeePaymentSwap", PagePath + "/PlanApplViewerFeePaymentGrid.ascx"  );

			IPlanningApplication applModule = (IPlanningApplication) CompList.GetByID( m_APPL );

			if ( applModule != null )
			{

				// Both right paths are built from the application: type "Rezoning" with status
				// "APP" checks ".../Application Types/Rezoning/Application/.../Confirm Payment"
				// together with ".../Confirm Payment/Status/APP".
				bool confirmPayment = CurrentUser.HaveAccRight( "CDR/Planning/Application Types/" + applModule.ApplicationType.ApplicationType + "/Application/View Application/View Fees/View Fees/Confirm Payment", "CDR/Planning/Status Codes/Application/View Application/View Fees/View Fees/Confirm Payment/Status/" + applModule.PlanApplicationStatus.Code);
				// The confirm-payment link is enabled or disabled according to that right.
				SetControlAttribute( DecoratorTabPane + "labelConfirmPaymentLink", "InfoViewerEnabled", "InfoViewerEnable", confirmPayment);
			
			}

			return hr;
		}

		public Result OnFeeAddRow()
		{
			Result hr = Result.Success;

			IPlanningApplication appl = (IPlanningApplication) CompList.GetByID( PlanApplicationViewerApplet.m_APPL );
			if (appl != null)
			{
				// The fee applet opens only for application keys greater than 1.
				if (appl.PlanningApplicationKey > 1)
				{
					hr = CallChildApplet("Welririx.CDR.Planning.PlanFeeCreateApplet", new Welririx.UI.Web.Events.EventDelegate(OnFeeCreateReturn), appl.PlanningApplicationKey);
				}
			}

			return hr;
		}

		public Result OnFeeCreateReturn(params object[] keys)
		{
			Result hr = Result.Success;
			string sRes = "";

			// An empty return or the value "Close" ends without reloading.
			if (keys == null || keys.Length == 0) return hr;

			sRes = keys[0].ToString();
			if (sRes.CompareTo("Close") == 0) return hr;

			IPlanningApplication appl = (IPlanningApplication) CompList.GetByID( PlanApplicationViewerApplet.m_APPL );
			if (appl != null)
			{
				// This check uses the application's Application.ApplicationKey, not
				// PlanningApplicationKey.
				if (appl.Application.ApplicationKey > 1)
				{
					ReloadApplication();
				}
			}
			return hr;
		}
		#endregion Fees

		#region Conditions

		/// <summary>
		/// Builds a Condition from the "gConditions" grid cells read with nAction. When nAction
		/// equals m_nActionUpd, the existing condition is loaded by key and updated; otherwise it
		/// is attached to the application and added.
		/// </summary>
		private Result DoAddOrUpdateCondition(int nAction)
		{
			Result hr = Result.Success;

			IConditionType applType	= (IConditionType) NewComponent( "Welririx.CDR.Planning.ConditionType" );
			ICondition appCondition	= (ICondition) NewComponent( "Welririx.CDR.Planning.Condition" );
			string gridName			= "gConditions";

			IPlanningApplication appModule = (IPlanningApplication) CompList.GetByID( m_APPL );
			if ( appModule != null )
			{
				string strCondTypeKey = GetGridCellData( "ConditionType.ConditionTypeKey", gridName, nAction);
				// The condition type key is converted outside any try block, so non-numeric text
				// throws out of this method.
				int nCondTypeKey = (int) System.ComponentModel.TypeDescriptor.GetConverter( typeof(int) ).ConvertFromString( strCondTypeKey );
				
				if (nAction == m_nActionUpd)
				{
					String strCondKey = GetGridCellData( "ConditionKey", gridName, nAction);
					appCondition.ConditionKey = (int) System.ComponentModel.TypeDescriptor.GetConverter( typeof(int) ).ConvertFromString( strCondKey );
					appCondition.LoadByKey();
				}
				else
					appCondition.PlanningApplication = appModule;
				
				appCondition.ConditionType.Code = GetGridCellData("ConditionType.Code", gridName, nAction);
				appCondition.ConditionType.ConditionTypeKey = nCondTypeKey;
				appCondition.ApprovalCode.Code = GetGridCellData( "ApprovalCode.Code", gridName, nAction);

				string strApprovedDate = GetGridCellData( "ApprovedDateTime", gridName, nAction);
				try
				{
					appCondition.ApprovedDateTime = (DateTime) System.ComponentModel.TypeDescriptor.GetConverter( typeof(DateTime) ).ConvertFromString( strApprovedDate );
				}
				catch(Exception ex)
				{
					// A date that fails to convert becomes a Critical result with code 1004. Later
					// steps guarded by hr.IsSuccess are skipped, and neither update nor add runs.
					hr = new Result(1004, ResultSeverity.Critical, ex.ToString());
					// We shouldn't continue if there has been any exception.
				}

				if (hr.IsSuccess)
				{
					// While the bind is ApprovedBy, only EmployeeID is being populated here
					// because it's from the Employee component.
					appCondition.ApprovedBy.EmployeeID = GetGridCellData( "ApprovedBy.EmployeeID", gridName, nAction);
					appCondition.AppliedBy.EmployeeID = GetGridCellData( "AppliedBy.EmployeeID", gridName, nAction);
				}
				
				if (hr.IsSuccess)
				{
					String str = GetGridCellData("AppliedDateTime", gridName, nAction);
					try
					{
						appCondition.AppliedDateTime = (DateTime) System.ComponentModel.TypeDescriptor.GetConverter( typeof(DateTime) ).ConvertFromString( str );
					}
					catch(Exception ex)
					{
						hr = new Result(1004, ResultSeverity.Critical, ex.ToString());
						// We shouldn't continue if there has been any exception.
					}
				}

				// Runs whatever hr holds: "Y" gives true, and any other text, including "", gives
				// false.
				String strSuperReq = GetGridCellData( "IsSupervisorRequired", gridName, nAction);
				appCondition.IsSupervisorRequired = (strSuperReq.ToString()=="Y")? true : false;
				
				if (hr.IsSuccess)
				{
					appCondition.AssignedTo.EmployeeID = GetGridCellData( "AssignedTo.EmployeeID", gridName, nAction );
				}

				if (hr.IsSuccess)
				{
					appCondition.Comments = GetGridCellData( "Comments", gridName, nAction );
				}

				if (nAction == m_nActionUpd && hr.IsSuccess)
				{ 
					String strCondKey = GetGridCellData( "ConditionKey", gridName, nAction);
					// The key is read from the grid again and set before updating, so it matches
					// the grid even after LoadByKey.
					appCondition.ConditionKey = (int) System.ComponentModel.TypeDescriptor.GetConverter( typeof(int) ).ConvertFromString( strCondKey );
					hr = appModule.UpdateCondition(appCondition);
				}
				else if(hr.IsSuccess)
				{
					hr = appModule.AddCondition( appCondition );
				}


				// The application reloads whenever its key exceeds 1, even after a failed
				// conversion or save.
				if (appModule.PlanningApplicationKey > 1)
				{
					ReloadApplication();
				}
			}

			return hr;
		}

		public Result OnConditionAdd()
		{
			Result hr = Result.Success;

			try
			{
				IPlanningApplication appModule = (IPlanningApplication) CompList.GetByID( m_APPL );
				if ( appModule != null )
				{
					// Opens the condition applet in "Add" mode. An exception is shown in an error
					// box while hr stays Success.
					hr = CallChildApplet("Welririx.CDR.Planning.PlanConditionApplet", new EventDelegate(OnApplicationReload), 1, appModule.PlanningApplicationKey, "Add");
				}
			}
			catch( Exception ex)
			{
				OpenErrorBox(ex);
			}
			return( hr );
		}


		public Result LoadCondition(params object[] keys)
		{
			Result hr = Result.Success;

			//if condition isn't saved, nothing should be load up in the grid
			bool bLoad = (bool)keys[0];

			if (bLoad)
			{
				// When loading is requested, the conditions collection is re-read before the grid
				// is refreshed.
				GridState gsCondition = (GridState) GetControlValueContaining ( "gConditions" );
				if ( gsCondition != null )
				{
					IPlanningApplication applModule = (IPlanningApplication) CompList.GetByID( m_APPL );
					((IReadOnlyComponent)applModule.Conditions).Load();
					gsCondition.Refresh( true );
				}
			}

			return hr;
		}

		public Result OnConditionChange( object key )
		{
			Result hr = Result.Success;

			try
			{
				IPlanningApplication appModule = (IPlanningApplication) CompList.GetByID( m_APPL );
				if ( appModule != null )
				{
					// The key is passed through unchanged with "Update" mode; OnApplicationReload
					// runs when the applet closes.
					hr = CallChildApplet("Welririx.CDR.Planning.PlanConditionApplet", new EventDelegate(OnApplicationReload), key, appModule.PlanningApplicationKey, "Update" );
				}

			}
			catch( Exception ex)
			{
				OpenErrorBox(ex);
			}
			return( hr );
		}

		public Result OnConditionDelete()
		{
			Result hr = Result.Success;

			ICondition appCondition = (ICondition) NewComponent( "Welririx.CDR.Planning.Condition" );

			IPlanningApplication appModule = (IPlanningApplication) CompList.GetByID( m_APPL );
			object ctrl = GetControlValue(GetGridName("gConditions"));
			if (ctrl is GridState)
			{
				ArrayList delIds = ((GridState)ctrl).DeletedKeys;
				// Deletes only when exactly one key is marked deleted; with zero or several keys
				// nothing is deleted, but the reload below still runs.
				if (delIds.Count == 1)
				{
					string delKey = delIds[0].ToString();
					try
					{
						appCondition.ConditionKey = (int) System.ComponentModel.TypeDescriptor.GetConverter( typeof(int) ).ConvertFromString( delKey );
					}
					catch(Exception ex)
					{
						hr = new Result(1004, ResultSeverity.Critical, ex.ToString());
						// We shouldn't continue if there has been any exception.
					}

					// Only a converted key greater than 1 is deleted.
					if (hr.IsSuccess && appCondition.ConditionKey > 1 )
					{
						hr = appModule.DeleteCondition(appCondition);
					}
				}

				if(appModule != null )
				{
					if (appModule.PlanningApplicationKey > 1)
					{
						// The reload's result replaces hr, including the delete result.
						hr = OnApplicationReload();
					}
				}
			}
			return( hr );

		}
		
		public Result OnMultiCondApprv()
		{
			Result hr = Result.Success;

			ArrayList arrCondIds = new ArrayList();

			GridState gsCondition = (GridState) GetControlValueContaining ( "gConditions" );
			if ( gsCondition != null )
			{

				ArrayList gridRows = gsCondition.SelectedRows;
				
				foreach( GridState.GridRow row in gridRows )
				{
					// Takes each selected row's primary column value and skips empty ones.
					string selRow = row.Cells[gsCondition.PrimaryColumn].Value.ToString();

					if( selRow.Length > 0 )
					{
						int condKey = int.Parse(selRow);
						arrCondIds.Add( condKey );

					}
				}
				
			}

			IPlanningApplication appModule = (IPlanningApplication) CompList.GetByID( m_APPL );
			// Two or more conditions open the multi-approval applet; exactly one goes to
			// OnConditionChange as a boxed int; none shows a message.
			if(arrCondIds.Count>1)
			{
				if (appModule != null )
				{
					if (arrCondIds.Count > 0)
					{
						hr = CallChildApplet("Welririx.CDR.Planning.PlanConditionMultiApprovalApplet", new EventDelegate(OnApplicationReload), arrCondIds, appModule.PlanningApplicationKey );
					}

					// gsCondition is non-null here because a count above 1 can only come from a
					// grid that was found.
					gsCondition.Refresh( true );
					
				}
			}
			else if(arrCondIds.Count==1)
			{
				hr = OnConditionChange( arrCondIds[0] );
			}
			else
				OpenMessageBox("At least one condition must be selected.");

			return hr;
		}
		
		#region condition type popup

		public Result PlanConditionTypePopup()
		{
			Result hr = Result.Success;

			// The popup receives true and the application type key; the key stays null if the
			// application is not found.
			object[] storeValues = new object[2];
			storeValues[0] = true;

			IPlanningApplication applMod = (IPlanningApplication) CompList.GetByID( m_APPL );
			if ( applMod != null )
			{
				// The application is loaded first when needed, so its type key is available.
				if (!applMod.IsLoaded)
				{
					applMod.LoadByKey();
				}

				storeValues[1] = applMod.ApplicationType.ApplicationTypeKey;
			}

			// The raising control's id is kept in the session so ConditionPopupClosed can write
			// the chosen code back to it.
			VContext.Session[SessionPopupSource] = VContext.SourceID;
			hr = CallChildApplet("Welririx.CDR.Planning.PlanConditionTypePopupApplet", new EventDelegate(ConditionPopupClosed), storeValues );

			return hr;
		}

		/// <summary>
		/// Acts only when the popup returns a GridState and the session still holds the source id.
		/// That id is removed so a later return cannot reuse it.
		/// </summary>
		public Result ConditionPopupClosed(params object[] info)
		{
			GridState gs = FindGridState("gConditions");
			if (info != null && info.Length > 0 && info[0] is GridState
				&& VContext.Session[SessionPopupSource]!=null)
			{
				string sourceId = (string) VContext.Session[SessionPopupSource] ;
				VContext.Session.Remove( SessionPopupSource );

				//Verify if valid values are returned. Sometimes the lookup maybe opened and closed without any values
				//returned.
				GridState validConditions = info[0] as GridState;
				if (validConditions != null && validConditions.SelectedRows.Count > 0)
				{
					foreach(GridState.GridRow selrow in validConditions.SelectedRows)
					{
						foreach(GridState.GridCell cell in selrow.Cells)
						{
							if (cell.Column.ID != null)
							{
								if (cell.Column.Bind.CompareTo("ConditionType.ConditionTypeKey")==0)
								{
									// A type key greater than 1 is written to the
									// "_EDITOR_RECORD_" row at the ConditionComponents.KEY column,
									// and m_KeyFromPopup is set; a non-numeric value makes
									// int.Parse throw.
									int typeKey = int.Parse(cell.Value.ToString() );
									if (typeKey > 1 && gs != null)
									{
										gs.SetCellValue( "_EDITOR_RECORD_", gs.Columns[(int)ConditionComponents.KEY], typeKey );
										SaveStateValue(m_KeyFromPopup, true);
									}
								}
								else if (cell.Column.Bind.CompareTo("ConditionType.Code")==0)
								{
									// The chosen type code is written into the control that opened
									// the popup.
									SetControlValue(sourceId, cell.Value.ToString());
								}
							}
						}
					}
				}
			}
			// Returns Success whether or not anything was chosen.
			return Result.Success;
		}


		#endregion //condition type popup

		#endregion Conditions


	}
}
