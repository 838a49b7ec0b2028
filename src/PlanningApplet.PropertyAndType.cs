/*
 * Handles the planning start-application applet's events for properties, parcels, linked
 * applications, group add, application type and applicants. Each handler takes the planning
 * application from CompList under m_CDRPlanning, reads grid state or a control value, updates that
 * component, then refreshes the grid or rebuilds linked locations and site grids. Property and
 * parcel lookups build PrimarySiteKey and reset DATAMINERFLAG only when it differs from
 * LastSiteKey. Popups open through CallChildApplet with a callback that receives the popup's
 * result. GroupAddPending is set by OnGroupAdd and cleared by its close callback, and
 * OnAfterSaveClose will not close the view while it is set.
 */
#region Using directives

using System;
using System.Data;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CDR;
using Welririx.Resources;
using Welririx.Property;
using Welririx.UI.Jurisdiction;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

using System.Collections;
using System.Web.UI;
using Welririx.UI.Web.Events;

#endregion  Using directives

namespace Welririx.CDR.Planning
{
	/// <summary>	Summary description for Applet.PlanningApplet. </summary>
	public partial class PlanningApplet : CDRStartApplicationAppletBase, ILocationBasedStartProcess
	{
		#region Property Events
		/// <summary>
		/// Handles rows added to the properties grid. For each added row, the first gcPropertyID
		/// cell creates a new application property, loads it by that ID and appends it to the
		/// application's collection. A row without that cell adds nothing.
		/// </summary>
		public Result OnPropertyAdd()
		{
			Result theResult = Result.Success;
			IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
			if (oPlan != null)
			{
				GridState oGrid = (GridState)GetControlValueContaining("gPropertiesGrid");
				if (oGrid != null)
				{
					foreach (GridState.GridRow gr in oGrid.AddedRows)
					{
						IApplicationProperty oAP = null;
						foreach (GridState.GridCell gc in gr.Cells)
						{
							if (gc.Column.ID == "gcPropertyID")
							{
								IApplicationPropertyCollection oCol = oPlan.Application.ApplicationProperties;
								oAP = (IApplicationProperty)NewComponent("Welririx.CDR.ApplicationProperty");
								// LoadByID fills the rest of the property from its ID before it
								// joins the collection.
								oAP.Property.PropertyID = gc.Value.ToString();
								oAP.Property.LoadByID();
								oCol.Add(oAP);
								oGrid.Refresh(true);
								break;
							}
						}
					}
				}
			}
			return theResult;
		}
		/// <summary>
		/// Handles edited rows of the properties grid by matching the row's gcPropertyKey cell to
		/// an existing application property. It then reloads that property from the row's
		/// gcPropertyID cell. The key cell must come before the ID cell in the row for a match to
		/// be used.
		/// </summary>
		public Result OnPropertyChange()
		{
			Result theResult = Result.Success;

			IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
			if (oPlan != null)
			{
				GridState oGrid = (GridState)GetControlValueContaining("gPropertiesGrid");
				if (oGrid != null)
				{
					IApplicationProperty oAP = null;
					foreach (GridState.GridRow gr in oGrid.UpdatedRows)
					{
						foreach (GridState.GridCell gc in gr.Cells)
						{
							if (gc.Column.ID == "gcPropertyKey")
							{
								foreach (IApplicationProperty aplProp in oPlan.Application.ApplicationProperties)
								{

									// int.Parse throws if the key cell is not numeric, and nothing
									// here catches it.
									if (aplProp.Property.PropertyKey == int.Parse(gc.Value.ToString()))
									{

										oAP = aplProp;
										break;
									}
								}
								// Moves on to the row's next cell so the ID cell can use the
								// property just matched.
								continue;
							}
							else if (gc.Column.ID == "gcPropertyID")
							{
								// If no property matched the key, the rest of the row is skipped
								// without a change.
								if (oAP == null)
								{
									break;
								}
								oAP.Property.PropertyID = gc.Value.ToString();
								oAP.Property.LoadByID();
								oGrid.Refresh(true);
								break;
							}
						}
					}
				}
			}
			return theResult;
		}
		/// <summary>
		/// Removes each application property whose PropertyKey equals a key the grid reports as
		/// deleted. For example, deleted key "42" removes the property with key 42 and refreshes
		/// the grid.
		/// </summary>
		public Result OnPropertyDelete()
		{
			Result theResult = Result.Success;
			IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
			if (oPlan != null)
			{
				GridState oGrid = (GridState)GetControlValueContaining("gPropertiesGrid");
				if (oGrid != null)
				{

					foreach (object ob in oGrid.DeletedKeys)
					{

						int theKey = int.Parse(ob.ToString());

						foreach (IApplicationProperty aplProp in oPlan.Application.ApplicationProperties)
						{

							if (aplProp.Property.PropertyKey == theKey)
							{

								// The break right after Remove stops the foreach from enumerating
								// a collection it has just changed.
								oPlan.Application.ApplicationProperties.Remove(aplProp);
								oGrid.Refresh(true);
								break;
							}
						}
					}
				}
			}

			return theResult;
		}

		/// <summary>
		/// Opens the property search as a child applet, and PropertyIDPopupClosed runs when it
		/// closes.
		/// </summary>
		public Result PropertyIDPopupSearch()
		{
			Result theResult = Result.Success;
			theResult = CallChildApplet("Welririx.CDR.PropertySearchPopupApplet", new EventDelegate(PropertyIDPopupClosed), true);
			return theResult;
		}
		/// <summary>
		/// The property key is reset to 1 before the result is read, so a popup closed with no
		/// value or "null" leaves it at 1. A selected key of 57 is loaded by key, then linked
		/// locations are filled like the primary property and the site grids reload. A key of 1 or
		/// below leaves the key at 1.
		/// </summary>
		public Result PropertyIDPopupClosed(params object[] val)
		{
			Result theResult = Result.Success;
			IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
			oPlan.Property.PropertyKey = 1;
			if (val != null && val.Length > 0 && val[0].ToString() != "null")
			{
				int selKey = (int)((GridState)val[0]).SelectedKey;
				if (selKey > 1)
				{
					oPlan.Property.PropertyKey = selKey;
					theResult = oPlan.Property.LoadByKey();
					// Only a successful load that found data goes on to rebuild linked locations.
					if (theResult.IsSuccess && !theResult.IsNoDataFound)
					{

						theResult = FillLinkedLocation(ApplicationSiteOption.LikePrimaryProperty, selKey);
						if (theResult.IsSuccess)
						{
							theResult = LoadSitesGrids();
						}
					}
				}
			}
			return theResult;
		}
		/// <summary>
		/// Looks up the typed property ID. If it is found, the key is stored and locations rebuilt.
		/// If it is not found, non-blank text gets a validation message and a blank entry clears
		/// the application's property.
		/// </summary>
		public Result OnPropertyIDChanged()
		{
			Result theResult = Result.Success;
			string PropertyID = (string)GetControlValueContaining("hebPropertyID");
			IPropertyInformation oProp = (IPropertyInformation)ServerApplication.NewComponent("Welririx.Property.PropertyInformation", null, this.CurrentUser);
			oProp.PropertyID = PropertyID;
			theResult = oProp.LoadByID();
			if (theResult.IsSuccess && !theResult.IsNoDataFound)
			{
				IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
				oPlan.Property.PropertyKey = 1;
				// Only keys above 1 are copied, so the application's key otherwise stays at 1.
				if (oProp.PropertyKey > 1)
				{
					oPlan.Property.PropertyKey = oProp.PropertyKey;
				}
				theResult = FillLinkedLocation(ApplicationSiteOption.LikePrimaryProperty, oProp.PropertyKey);
				if (theResult.IsSuccess)
				{
					theResult = LoadSitesGrids();
				}
				
				// With PrimarySite "S" and property key 42 this gives "S_42". DATAMINERFLAG is
				// reset only when that differs from LastSiteKey, so re-entering the same property
				// leaves the flag alone.
				PrimarySiteKey = PrimarySite + "_" + oProp.PropertyKey.ToString();
				if (PrimarySiteKey != LastSiteKey)
				{

					SaveStateValue(DATAMINERFLAG, false);
					LastSiteKey = PrimarySiteKey;
				}

			}
			else if (theResult.IsSuccess)
			{
				// The early return leaves the application's property as it was and shows the
				// message on the property ID box.
				if (PropertyID.Trim() != "")
				{
					SetValidationMessage(GetDecoratedName("hebPropertyID"), PropertyID + " is an invalid value for Property");
					theResult = SetSingleControlValidationMessage(GetDecoratedName("hebPropertyID"));
					return theResult;
                }
				else
				{
					IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
					
					if (oPlan != null)
					{
						// Blank input clears the property. In this branch the site grids are not
						// reloaded, and the FillLinkedLocation result is what gets returned.
						oPlan.Property.Clear();
					}

					theResult = FillLinkedLocation(ApplicationSiteOption.LikePrimaryProperty, oProp.PropertyKey);
					PrimarySiteKey = PrimarySite + "_" + oProp.PropertyKey.ToString();
					if (PrimarySiteKey != LastSiteKey)
					{


						SaveStateValue(DATAMINERFLAG, false);
						LastSiteKey = PrimarySiteKey;
					}

				}
			}

			return theResult;
		}

		/// <summary>
		/// Does the same as OnPropertyIDChanged for a parcel, using ebParcelID, ParcelKey and the
		/// LikePrimaryParcel option. PrimarySiteKey uses the parcel key here, so one LastSiteKey
		/// tracks both property and parcel.
		/// </summary>
		public Result OnParcelIDChanged()
		{
			Result theResult = Result.Success;
			string PropertyID = (string)GetControlValueContaining("ebParcelID");
			IParcel oProp = (IParcel)ServerApplication.NewComponent("Welririx.Property.Parcel", null, this.CurrentUser);
			oProp.ParcelID = PropertyID;
			theResult = oProp.LoadByID();
			if (theResult.IsSuccess && !theResult.IsNoDataFound)
			{

				IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
				oPlan.Parcel.ParcelKey = 1;
				if (oProp.ParcelKey > 1)
				{
					oPlan.Parcel.ParcelKey = oProp.ParcelKey;
				}
				theResult = FillLinkedLocation(ApplicationSiteOption.LikePrimaryParcel, oProp.ParcelKey);
				if (theResult.IsSuccess)
				{
					theResult = LoadSitesGrids();
				}

				PrimarySiteKey = PrimarySite + "_" + oProp.ParcelKey.ToString();
				if (PrimarySiteKey != LastSiteKey)
				{


					SaveStateValue(DATAMINERFLAG, false);
					LastSiteKey = PrimarySiteKey;
				}
			}
			else if (theResult.IsSuccess)
			{
				if (PropertyID.Trim() != "")
				{
					SetValidationMessage(GetDecoratedName("ebParcelID"), PropertyID + " is an invalid value for Parcel");
					theResult = SetSingleControlValidationMessage(GetDecoratedName("ebParcelID"));
					return theResult;
                }
				else
				{
					IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
					
					if (oPlan != null)
					{
						oPlan.Parcel.Clear();
					}

					theResult = FillLinkedLocation(ApplicationSiteOption.LikePrimaryParcel, oProp.ParcelKey);
					PrimarySiteKey = PrimarySite + "_" + oProp.ParcelKey.ToString();
					if (PrimarySiteKey != LastSiteKey)
					{

						SaveStateValue(DATAMINERFLAG, false);
						LastSiteKey = PrimarySiteKey;
					}
				}
			}

			return theResult;
		}
		#endregion

		/// <summary>
		/// Opens the viewer for the linked application selected in gdApplication. The dKey argument
		/// is replaced by the selected row's gcApProdKey. Only the Planning family with a key above
		/// 1 opens the viewer, and other families do nothing.
		/// </summary>
		public Result OnZoomLinkedApp(object dKey)
		{
			Result theResult = Result.Success;
			// This cast sits outside the try, so a dKey that is not a boxed int throws to the
			// caller.
			int selKey = (int)dKey;
			Int16 selType = 0;
			try
			{
				GridState gsGrid = (GridState)GetControlValue(GetDecoratedName("gdApplication"));
				if (gsGrid != null && gsGrid.SelectedRows.Count > 0)
				{
					selKey = (int)gsGrid.SelectedRows[0].Cells["gcApProdKey"].Value;
					// Unboxing to short succeeds only when the cell holds a boxed Int16, and
					// otherwise the catch turns it into an error result.
					selType = (short)gsGrid.SelectedRows[0].Cells["gcFamilyEnum"].Value;
					// zoom into application
					switch (selType)
					{
						case (int)CDRProductFamily.Planning:
							if (selKey > 1)
							{
								CallChildApplet("Welririx.CDR.Planning.PlanApplicationViewerApplet", null, selKey);

							}
							break;

					}
				}
			}
			catch (Exception ex)
			{
				// Any exception in the lookup becomes an error Result with code -1 instead of
				// propagating.
				theResult = new Result(-1, ResultSeverity.Error, ex);
			}

			return theResult;
		}

		#region Group Add

		/// <summary>
		/// Reloads the application and, when its key is above 1, opens the bulk-add applet. It
		/// passes the key, the "htPropKeys" hashtable and the "isGroup" flag from state.
		/// GroupAddPending is set whenever the result is a success.
		/// </summary>
		public Result OnGroupAdd()
		{
			Result theResult = Result.Success;
			IPlanningApplication oPlan = (IPlanningApplication)this.CompList.GetByID(m_CDRPlanning);
			theResult = oPlan.LoadByKey();
			if (oPlan != null && oPlan.PlanningApplicationKey > 1)
			{
				theResult = this.CallChildApplet("Welririx.CDR.Planning.PlanBulkAddApplet", new EventDelegate(OnGroupAddClosed), oPlan.PlanningApplicationKey, (Hashtable)GetStateValue("htPropKeys"), (bool)GetStateValue("isGroup"));
			}

			if (theResult.IsSuccess)
			{
				GroupAddPending = true;
			}
			return theResult;
		}

		/// <summary>
		/// obj[0] names the product family and every later element is an application key. For
		/// example, {"Planning", 101, 102} adds two linked Planning applications. Any other family
		/// name adds nothing.
		/// </summary>
		public Result OnGroupAddClosed(params object[] obj)
		{
			Result theResult = Result.Success;
			// Cleared first, so pending ends even when the returned family is not recognised.
			this.GroupAddPending = false;
			String strapl = obj[0].ToString();
			IApplicationRelatedLinkCollection oColl = (IApplicationRelatedLinkCollection)CompList.GetByID(m_LINKEDAPPS);
			CDRProductFamily cdrProdFamily = CDRProductFamily.None;
			switch (strapl)
			{
				case "Planning":
					cdrProdFamily = CDRProductFamily.Planning;
					break;
			}

			if (cdrProdFamily != CDRProductFamily.None && oColl != null)
			{
				for (int i = 1; i < obj.Length; i++)
					oColl.Add((int)obj[i], cdrProdFamily);
				// The first close swaps the bulk-add view in and sets BulkAddGridFlag. Later
				// closes only refresh the existing gdApplication grid.
				if (BulkAddGridFlag)
				{
					GridState gsGrid = (GridState)GetControlValue(GetDecoratedName("gdApplication"));
					if (gsGrid != null)
					{
						gsGrid.Refresh(true);
					}
				}
				else
				{
					BulkAddGridFlag = true;
					// Users with the "CDR Billing" server license get the billing variant of the
					// bulk-add control.
					if (this.CurrentUser.HasPurchasedServerLicense("CDR Billing"))
					{
						theResult = theResult + SwapView("uccBulkAddApplications", this.PagePath + "/PlanBulkAddApplicationsBilling.ascx");
					}
					else
					{
						theResult = theResult + SwapView("uccBulkAddApplications", this.PagePath + "/PlanBulkAddApplications.ascx");
					}
				}
			}
			return theResult;
		}

		#endregion


		#region Applicant Events

		/// <summary>
		/// Refuses to close with a message while a group add is pending, and closes the view
		/// otherwise.
		/// </summary>
		public Result OnAfterSaveClose()
		{
			Result theResult = Result.Success;
			if (GroupAddPending)
			{
				this.OpenMessageBox("Group Add is pending. Complete or close Group Add", CmdShowMessageBox.MessageBoxType.OKOnly);
			}
			else
				this.CloseView();
			return theResult;
		}


		#endregion

		#region Application Type

		/// <summary>
		/// Records the calling control's ID in session under SessionPopupSource. It then opens the
		/// type popup with the start-application source path and the current application type.
		/// </summary>
		public void APTypePopupSearch()
		{
			IPlanningApplication oAppl = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
			if (oAppl != null)
			{
				const string APPLICATION_PLANNING_SOURCE = "/Application/Start Application/Start Application";
				VContext.Session[SessionPopupSource] = VContext.SourceID;
				CallChildApplet("Welririx.CDR.Planning.PlanApplTypePopupApplet", new EventDelegate(APTypePopupClosed), true, APPLICATION_PLANNING_SOURCE, oAppl.ApplicationType.ApplicationType);
			}
		}
		/// <summary>
		/// Maps the template's StartTab to a page of tpApplInfo and saves that page name under
		/// m_CurrentTab. Details is chosen only when HasStartDetails is true, and otherwise no tab
		/// is set. LocationInformation, None and any other value go to the sites tab.
		/// </summary>
		private void SetInitialTab(IPlanningApplication oPlan)
		{
			ITemplateSetup oTemp = (ITemplateSetup)CompList.GetByID(m_TEMPLATESETUP);

			switch (oTemp.StartTab)
			{
				case CDRStartTab.Applicants:
					SetCurrentTab(GetDecoratedName("tpApplInfo"), "tpgApplApplicants");
					SaveStateValue(m_CurrentTab, "tpgApplApplicants");
					break;
				case CDRStartTab.JobDescription:
					SetCurrentTab(GetDecoratedName("tpApplInfo"), "tpgApplJobDescription");
					SaveStateValue(m_CurrentTab, "tpgApplJobDescription");
					break;
				case CDRStartTab.Details:

					if (HasStartDetails(oPlan))
					{
						SetCurrentTab(GetDecoratedName("tpApplInfo"), "tpgApplDetails");
						SaveStateValue(m_CurrentTab, "tpgApplDetails");
					}
					break;
				case CDRStartTab.LocationInformation:
				case CDRStartTab.None:
				default:
					SetCurrentTab(GetDecoratedName("tpApplInfo"), "tpgApplSites");
					SaveStateValue(m_CurrentTab, "tpgApplSites");
					break;
			}
		}

		/// <summary>
		/// Acts only when the type differs from "LastAPType" in state, so repeated calls with the
		/// same type do nothing. A change validates child applets, resets DATAMINERFLAG and
		/// rebuilds the details. It then sets the start-info button, the job description and
		/// details views, and tab visibility, and reapplies tab constraints.
		/// </summary>
		public Result APTypeChanged(IPlanningApplication oPlan)
		{
			Result theResult = Result.Success;
			string apType = GetStateValue<string>("LastAPType");
			if (apType != oPlan.ApplicationType.ApplicationType)
			{
				SaveStateValue("LastAPType", oPlan.ApplicationType.ApplicationType);
				string controlName = GetDecoratedName("APTypeEditBox");
				// LastAPType is already saved when this branch logs and skips, so the next call
				// with the same type does nothing.
				if (controlName == null)
				{
					ServerApplication.LogEntry(ResultSeverity.Debug, "APTypeEditBox does not exist in ControlValues collection");
				}
				else
				{
					SetControlValue(GetDecoratedName("APTypeEditBox"), oPlan.ApplicationType.ApplicationType);
					bool hasStart = false;
					bool hasSop = false;

					theResult = theResult + ValidateChildApplets();

					SaveStateValue(DATAMINERFLAG, false);

					// Old details are cleared first, so AddStartApplicationDetails holds only the
					// new type's details.
					oPlan.ApplicationDetails.Clear();
					// Start details and the SOP check apply only to a type key above 1. Otherwise
					// both stay false, which disables btnStartInfo and hides the Details tab.
					if (oPlan.ApplicationType.ApplicationTypeKey > 1)
					{
						hasStart = HasStartDetails(oPlan);
						if (!String.IsNullOrWhiteSpace(oPlan.ApplicationType.StandardOperatingProcedure))
						{
							hasSop = true;
						}
					}
					theResult = theResult + Page.AddCommand(new CmdSetInternalButtonDisabled("btnStartInfo", !hasSop));

					// One array is reused: it first carries the job description page, and then
					// element 0 is overwritten for the details rule.
					object[] parameters = new object[] { "tpgApplJobDescription" };
					theResult = theResult + VisualApplet.CallEventProc(VContext, "Rule_swpJobDescription", null, parameters);

					if (hasStart == true)
					{

						theResult = theResult + oPlan.AddStartApplicationDetails();

						parameters[0] = "tpgApplDetails";
						theResult = theResult + VisualApplet.CallEventProc(VContext, "Rule_swpDetails", null, parameters);

					}
					theResult = theResult + Page.AddCommand(new CmdShowTab(GetDecoratedName("tpApplInfo"), "Details", hasStart));
					theResult = theResult + SetActiveTab(oPlan);
					TabPageState objPageState = (TabPageState)GetStateValue("TabPageState");
					if (objPageState != null)
					{
						objPageState.ResetTabPages();
					}

					ApplyConstraintOnJobDecsriptionTab();
					ApplyConstraintOnApplicantTab(true);
					ApplyConstraintOnSiteTab();
				}
			}

			return theResult;
		}

		/// <summary>
		/// Sets ValidationType to "TypeChange" before validation runs. A selected row supplies the
		/// new type, and if page validation fails a message goes on APTypeEditBox and APTypeChanged
		/// is not called. An empty array reads the type back from the edit box, and a null array
		/// changes nothing.
		/// </summary>
		public Result APTypePopupClosed(params object[] val)
		{
			Result theResult = Result.Success;
			ValidationType = "TypeChange";
			try
			{
				IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
				if (oPlan != null && val != null)
				{
					if (val.Length > 0)
					{
						GridState grid = (GridState)val[0];
						if (grid != null && grid.SelectedRows.Count > 0)
						{
							oPlan.ApplicationType.ApplicationType = (string)grid.SelectedRows[0].Cells["ApplicationType.ApplicationType"].Value;
							if (!ValidatePageControls())
							{
								theResult = SetSingleControlValidationMessage(GetDecoratedName("APTypeEditBox"));
								return theResult;
							}
							theResult = APTypeChanged(oPlan);
						}
					}
					else
					{
						oPlan.ApplicationType.ApplicationType = (string)GetControlValue(GetDecoratedName("APTypeEditBox"));
					}

				}

			}
			catch (Exception e)
			{
				theResult = new Result(-1, ResultSeverity.Error, e);
			}
			return theResult;
		}
		#endregion

		#region Plan Applications

		/// <summary>
		/// Saves the calling control's ID in session so PopupClosed knows where to write the
		/// selection.
		/// </summary>
		public Result PlanApplicationsPopup()
		{
			Result theResult = Result.Success;
			VContext.Session[SessionPopupSource] = VContext.SourceID;
			theResult = CallChildApplet("Welririx.CDR.Planning.PlanApplicationsPopupApplet", new EventDelegate(PopupClosed), true);
			return theResult;
		}

		/// <summary>
		/// Reads and removes the saved control ID, then writes the popup's SelectedKey as a string
		/// into that control. It returns Success without writing when info holds no GridState.
		/// </summary>
		public Result PopupClosed(params object[] info)
		{
			if (info != null && info.Length > 0 && info[0] is GridState)
			{
				// Get the place to save the value.
				string strCtrlID = (string)VContext.Session[SessionPopupSource];
				VContext.Session.Remove(SessionPopupSource);

				// Copy the data back.
				GridState oPopupgGrid = info[0] as GridState;
				if (oPopupgGrid != null)
				{
					if (oPopupgGrid.SelectedRows.Count > 0)
					{
						foreach (GridState.GridRow oPopupRow in oPopupgGrid.SelectedRows)
						{
							foreach (GridState.GridCell oPopupCell in oPopupRow.Cells)
							{
								if (oPopupCell.Column.ID != null &&
									oPopupCell.Column.Bind.CompareTo("PlanningApplication.PlanningApplicationKey") == 0)
								{
									int PlanningKey = int.Parse(oPopupCell.Value.ToString());
									if (PlanningKey > 1)
									{
										IPlanningApplication papp = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
									}

									break;

								}
							}
						}
					}
					return SetControlValue(strCtrlID, Converter.CastToString(oPopupgGrid.SelectedKey));
				}
			}
			return Result.Success;
		}
		#endregion
		#region Plan Helper Methods

		/// <summary>
		/// Loads the first applicant whose key matches into the working applicant, and keys of 1 or
		/// below are ignored.
		/// </summary>
		void GetSelectedGridItem(int nSelectedKey)				
		{
			if (nSelectedKey > 1)
			{
				IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
				foreach (IApplicant aAP in oPlan.Applicants)
				{
					if (aAP.ApplicantKey == nSelectedKey)
					{
						SetApplicantInfo(aAP);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Renumbers applicants in collection order starting at 2, so three applicants get keys 2,
		/// 3 and 4. That keeps every key above 1, the bound the lookups here check.
		/// </summary>
		void MakeKey()
		{
			IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
			int newKey = 1;
			foreach (IApplicant aAP in oPlan.Applicants)
			{
				newKey++;
				aAP.ApplicantKey = newKey;
			}
		}

		/// <summary>
		/// Adds the applicant grid columns to the table. Calling it twice on one DataTable throws
		/// because the column names already exist.
		/// </summary>
		void SetupGridData(DataTable TempTable)
		{
			TempTable.Columns.Add("ColAPLKey", typeof(int));
			TempTable.Columns.Add(PrimaryApplicantGridColumnId, typeof(bool));
			TempTable.Columns.Add(RespAccountHolderGridColumnId, typeof(bool));
			TempTable.Columns.Add("ColApplicantType", typeof(String));
			TempTable.Columns.Add("ColCapacity", typeof(String));
			TempTable.Columns.Add("ColContact", typeof(String));
			TempTable.Columns.Add("ColFirstName", typeof(String));
			TempTable.Columns.Add("ColLastName", typeof(String));
			TempTable.Columns.Add("ColMI", typeof(String));
			TempTable.Columns.Add("ColContractor", typeof(String));
			TempTable.Columns.Add("ColPrimaryDBA", typeof(String));
			TempTable.Columns.Add("ColForeign", typeof(String));
			TempTable.Columns.Add("ColDayPhone", typeof(String));
			TempTable.Columns.Add("ColEvePhone", typeof(String));
			TempTable.Columns.Add("ColFax", typeof(String));
			TempTable.Columns.Add("ColPager", typeof(String));
			TempTable.Columns.Add("ColPIN", typeof(String));
			TempTable.Columns.Add("ColEmail", typeof(String));
			TempTable.Columns.Add("ColMobile", typeof(String));
			TempTable.Columns.Add("ColAddress", typeof(String));
			TempTable.Columns.Add("ColAddress2", typeof(String));
			TempTable.Columns.Add("ColCity", typeof(String));
			TempTable.Columns.Add("ColState", typeof(String));
			TempTable.Columns.Add("ColZIP", typeof(String));
			TempTable.Columns.Add("ColEffective", typeof(DateTime));
			TempTable.Columns.Add("ColExpire", typeof(DateTime));
			TempTable.Columns.Add("ColContactKey", typeof(int));
		}

		
		/// <summary>
		/// Loads the application type, then shows or hides the responsible account holder column of
		/// gPlanApplicantGrid. Both results are combined with +=.
		/// </summary>
		Result LoadApplicantsGrid()
		{
			Result theResult = Result.Success;

			ICommonApplication oPlan = CompList.GetById<ICommonApplication>(m_CDRPlanning);
			theResult += oPlan.CommonApplicationType.Load();
			theResult += ShowHideRespAccountHolderGridColumn("gPlanApplicantGrid", oPlan.CommonApplicationType, PrimaryApplicantGridColumnId, RespAccountHolderGridColumnId);

			return theResult;
		}

		/// <summary>
		/// Copies the working applicant into anAPPL and reloads its contact by key. The applicant
		/// key is copied only when it is above 1, so anAPPL keeps its own key otherwise.
		/// </summary>
		protected void GetApplicantInfo(IApplicant anAPPL)
		{
			IApplicant oAPP = (IApplicant)CompList.GetByID(m_APPlanAPL);
			anAPPL.CopyFrom(oAPP, false, false);
			anAPPL.Contact.ContactKey = oAPP.Contact.ContactKey;
			anAPPL.Contact.LoadByKey(); // to get contact copied over
			if (oAPP.ApplicantKey > 1)
			{
				anAPPL.ApplicantKey = oAPP.ApplicantKey;
			}
		}
		/// <summary>
		/// Copies anAPPL into the working applicant and reloads its contact by key. Unlike
		/// GetApplicantInfo, the key is always copied.
		/// </summary>
		protected void SetApplicantInfo(IApplicant anAPPL)
		{
			IApplicant oAPP = (IApplicant)CompList.GetByID(m_APPlanAPL);
			oAPP.CopyFrom(anAPPL, true, false);
			oAPP.Contact.ContactKey = anAPPL.Contact.ContactKey;
			oAPP.Contact.LoadByKey(); // to get contact copied over
			oAPP.ApplicantKey = anAPPL.ApplicantKey;
		}
		/// <summary>
		/// Replaces the applicant with the same key, and the replacement is added at the end of the
		/// collection. The break is needed because the collection has just changed, and with no
		/// match nothing is added.
		/// </summary>
		protected void UpdateApplicantList(IApplicant appl)
		{
			IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
			if (oPlan != null)
			{
				foreach (IApplicant thisAPPL in oPlan.Applicants)
				{
					if (thisAPPL.ApplicantKey == appl.ApplicantKey)
					{
						oPlan.Applicants.Remove(thisAPPL);
						oPlan.Applicants.Add(appl);
						break;
					}
				}
			}
		}
		#endregion
	}
}
