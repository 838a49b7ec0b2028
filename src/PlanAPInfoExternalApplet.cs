/*
 * Fills the planning-application grid on the PlanAPInfoExternal user control, either by address
 * key or by contractor ID. InitViewEx looks through the container's controls for the grid and, for
 * an Int32 key above LOAD_BY_ADDRKEY, attaches a new Address to the shared "PlanAppl" component
 * and loads rows. DMTabPlanAppAddr and DMTabPlanAppContractor first queue a fill-tab command and
 * preload its controls, then load by address key or contractor ID. Both load paths pass the rows
 * through FilterOpenApplications before binding, which drops rows whose status the current user
 * has no view right for.
 */
namespace Welririx.CDR.Planning
{
	#region Using directives

	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI;

	using Welririx.Core;
	using Welririx.Core.Data.Paging;
	using Welririx.CDR.Common.Data.Properties;
	using Welririx.Property;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Controls.XForms;

	#endregion
	/// <summary>
	/// Summary description for PlanApplicationInfoExternal
	/// </summary>
	public class PlanAPInfoExternalApplet : Welririx.UI.Web.ContainedVisualApplet
	{
		/// <summary>
		/// Keys must be strictly greater than this value to trigger an address load; 1 is also the
		/// default in DMTabPlanAppAddr when no key is passed, so that default loads nothing.
		/// </summary>
		const int LOAD_BY_ADDRKEY =1;

		//*******************************************
		protected override string PageUrl 
		{
			get 
			{
				return PagePath + "/PlanAPInfoExternal.ascx";
			} // get
		} // PageUrl

		//*******************************************
		protected override Result SetDefaultValues()
		{
			Result oResult = base.SetDefaultValues();
			if (oResult.IsSuccess)
			{
				// Registers the component that InitViewEx later reads back by the "PlanAppl" id
				// and casts without a null check, so this must run first.
				this.CompList.Add("Welririx.CDR.Planning.PlanningApplication", "PlanAppl");
			}
		return oResult;
		} // SetDefaultValues()

		//*******************************************
		protected override Result RetrieveStateSettings()
		{
			Result oResult = base.RetrieveStateSettings();
			return oResult;
		} // RetrieveStateSettings()

		//*******************************************
		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings(final);
		} // SaveStateSettings()

		#region InitView

		//*******************************************
		public override Result InitViewEx(object key, Welririx.UI.Web.Controls.UserControlContainer ucc)
		{
			Result oResult = Result.Success;
			string sGridId = "";

			oResult = base.InitViewEx(key, ucc);		

			if (oResult.IsSuccess)
			{
				IPlanningApplication oPlanApp;
				IAddress oAddress;

				// Searches two levels deep, the container's children and their children, for a
				// grid whose ClientID ends with the grid id; EndsWith is used because ClientID
				// carries naming-container prefixes.
				if (ucc.Controls.Count > 0)
				{
					foreach (Control c in ucc.Controls)
					{
						foreach (Control Child1 in c.Controls)
						{
							if (Child1 != null)
							{
								Grid TempGrid = Child1 as Grid;
								if (TempGrid != null)
								{
									if (TempGrid.ClientID.Length > 0)
									{
										if (TempGrid.ClientID.EndsWith("gPlanAPInfoExternal"))
										{	
											sGridId = TempGrid.ClientID;
											TempGrid.UseBindForId=true;
											// This break leaves only the inner loop; the outer
											// loop keeps scanning the remaining children.
											break;
										}
									}
								}
							}
						} // foreach
					}
				}

				if (key != null)
				{
					// A non-Int32 key, such as a string "42", or an Int32 of 1 or less loads
					// nothing; an Int32 of 42 builds an Address with key 42 and loads.
					if ((key is Int32) && (Int32)key >  LOAD_BY_ADDRKEY)
					{
						oPlanApp = (IPlanningApplication)CompList.GetByID("PlanAppl");
						oPlanApp.Clear();

						oAddress = (IAddress)NewComponent("Welririx.Property.Address", this.CurrentUser);
						if (oAddress != null)
						{
							oAddress.AddressKey = (Int32)key;
							oPlanApp.Address	= oAddress ;
							// When the scan found no matching grid, the address is still set but
							// no rows are loaded.
							if (sGridId.Length > 0)
							{
									oResult += LoadAPGrid(oPlanApp, sGridId);
							}
						}
					}
				}
				
			}

		return oResult;
		} // InitView


		//*******************************************
		public override Result OnValidate()
		{
			Result oResult = Result.Success;
			oResult = base.OnValidate();
		return oResult;
		} // OnValidate

		//*******************************************
		private Result LoadAPGrid(IPlanningApplication paramAP, string strGridID)		
		{
			Result oResult = Result.Success;
			DataSetPager pgrAPGrid;

			// On failure the result is returned at once and the grid is left untouched.
			oResult = paramAP.LoadAPInfoByAddressKey(out pgrAPGrid);

			if (oResult.IsSuccess)
			{
				// Rows the user may not view are removed before any table reaches the grid.
				FilterOpenApplications(ref pgrAPGrid);

				// If no Grid control is found under this id, the same id is tried as a GridState
				// held as a control value; in either case only the first table is bound.
				Grid TempGrid = (Grid)FindControl(strGridID);
				if (TempGrid != null)
				{
					if (pgrAPGrid.Tables.Count > 0)
					{
						DataTablePager tbpGridData = pgrAPGrid.Tables[0];
						TempGrid.AddData(tbpGridData);
					}				
				}
					// also for gridstate
				else
				{
					GridState TempGridState = (GridState)GetControlValue(strGridID);
					if (TempGridState != null)
					{
						if (pgrAPGrid.Tables.Count > 0)
						{
							DataTablePager tbpGridData = pgrAPGrid.Tables[0];
							TempGridState.AddData(tbpGridData);						        
						}
					}
				}

			} // if
				return oResult;	
		} // LoadAPGrid


		//*******************************************
		private Result LoadAPGrid(IApplicant paramAPL, string strGridID)		
		{
			Result oResult = Result.Success;
			DataSetPager pgrAPGrid;

			// Same flow as the address overload, except that rows are looked up by the applicant's
			// contractor ID.
			oResult = paramAPL.LoadAPInfoByContractorID(out pgrAPGrid);

			if (oResult.IsSuccess)
			{
				FilterOpenApplications(ref pgrAPGrid);
				
				Grid TempGrid = (Grid)FindControl(strGridID);
				if (TempGrid != null)
				{
					if (pgrAPGrid.Tables.Count > 0)
					{
						DataTablePager tbpGridData = pgrAPGrid.Tables[0];
						TempGrid.AddData(tbpGridData);
					}				
				}
				// also for gridstate
				else
				{
					GridState TempGridState = (GridState)GetControlValue(strGridID);
					if (TempGridState != null)
					{
						if (pgrAPGrid.Tables.Count > 0)
						{
							DataTablePager tbpGridData = pgrAPGrid.Tables[0];
							TempGridState.AddData(tbpGridData);						        
						}
					}
				}

			} // if
				return oResult;	
		} // LoadAPGrid

		/// <summary>
		/// Collects the indexes of rows to drop in a first pass and removes them afterwards,
		/// because the Rows collection cannot be changed while it is being enumerated.
		/// </summary>
		protected void FilterOpenApplications(ref DataSetPager LookupData)
		{
			Result oResult = Result.Success;
			int iRows=0;
			System.Collections.ArrayList arrRemove = new System.Collections.ArrayList();

			IStatusCodeCollection staCodeCol=(IStatusCodeCollection)NewComponent("Welririx.CDR.Planning.StatusCodeCollection",this.CurrentUser);
			if(staCodeCol!=null)
			{
				oResult = staCodeCol.Load();
				// If the status code collection cannot be created, fails to load, or has no data,
				// no rows are removed.
				if(oResult.IsSuccess && !oResult.IsNoDataFound)
				{
					foreach(DataRow tmpLookupRow in LookupData.Tables[0].Rows)
					{
						string strStatus="";
						// A DBNull status becomes an empty string, and rows with an empty status
						// are always kept.
						if(tmpLookupRow["PLANAPPLSTATUS"]!=System.DBNull.Value)
						{
							strStatus=(string)tmpLookupRow["PLANAPPLSTATUS"];
						}
						if(strStatus.Length>0)
						{
							string strAccRight="";
							// The access right path is this prefix followed by the row's status;
							// for example, status "OPEN" is checked as ".../View/Status/OPEN".
							strAccRight="CDR/Planning/Status Codes/Application/View Application/View/Status/";
							strAccRight+=strStatus;
							if(!CurrentUser.HaveAccRight(strAccRight))
							{
								//LoadRecord does not refresh upon every search, so we have to remove the row manually
								//by storing the index of the row to be removed
								arrRemove.Add(iRows);
							}
						}
						// Counts every row, kept or not, so that each stored index matches the
						// row's position in the table.
						iRows++;
					}

				}
			}

			// Removes rows from the highest stored index down. For indexes [1, 3], removing 3 and
			// then 1 hits both intended rows; removing 1 first would shift the old row 3 to
			// position 2.
			iRows=arrRemove.Count-1;
			while(iRows>=0)
			{
				LookupData.Tables[0].Rows.RemoveAt((int)arrRemove[iRows]);
				iRows--;
			}
		}

		/// <summary>
		/// keys[0] must be a string and is passed to CmdFillTab. The optional Int32 in keys[1] is
		/// the address key, which defaults to 1, so no rows are loaded.
		/// </summary>
		public Result DMTabPlanAppAddr(params Object[] keys)
		{
			CmdFillTab oCmdFill = new CmdFillTab(VContext.SourceID, (string) keys[0],
				PagePath + "/PlanAPInfoExternal.ascx", false,"");
			Result oResult = Page.AddCommand(oCmdFill);
			Grid TempGrid = null;
			int iAddressKey;

			if(keys.Length > 1) 
				iAddressKey = (int)keys[1];
			else
				iAddressKey = 1;
			if (oResult.IsSuccess)
				oResult = oCmdFill.PreloadChildControls();

			if (oResult.IsSuccess)
			{
				TempGrid = (Grid)FindControl("gPlanAPInfoExternal");
			}
			if (TempGrid != null)
			{
				TempGrid.UseBindForId=true;
				if(iAddressKey > 1)
				{
					IPlanningApplication paramAP = (IPlanningApplication) CompList.GetByID("PlanAppl");
					// Registers "PlanAppl" here when SetDefaultValues has not already done so.
					if(paramAP == null)
					{
						CompList.Add("Welririx.CDR.Planning.PlanningApplication", "PlanAppl");
						paramAP = (IPlanningApplication) CompList.GetByID("PlanAppl");
					}

					if (paramAP != null)
					{
						paramAP.Clear();
						// Reuses an existing Address and changes only its key; otherwise it
						// creates one.
						if(paramAP.Address == null)
						{
							IAddress oAdd = (IAddress)NewComponent("Welririx.Property.Address",this.CurrentUser);
							oAdd.AddressKey = iAddressKey;
							paramAP.Address	= oAdd ;
						}
						else
						{
							paramAP.Address.AddressKey = iAddressKey;
						}
					
						if (TempGrid.ClientID.Length > 0)
						{
							oResult += LoadAPGrid(paramAP, TempGrid.ClientID);
						}
					}
				}
			}
			return oResult;

		}// DMTabPlanAppAddr

		/// <summary>
		/// keys[0] must be a string tab argument for CmdFillTab; keys[1] is an optional contractor
		/// ID string.
		/// </summary>
		public Result DMTabPlanAppContractor(params Object[] keys)
		{
			CmdFillTab oCmdFill = new CmdFillTab(VContext.SourceID, (string) keys[0],
				PagePath + "/PlanAPInfoExternal.ascx", false,"");
			Result oResult = Page.AddCommand(oCmdFill);
			Grid TempGrid = null;
			string sContractor="";

			if(keys != null && keys.Length > 1) 
				sContractor = (string)keys[1];
			else
				sContractor = " ";

			if (oResult.IsSuccess)
				oResult = oCmdFill.PreloadChildControls();

			if (oResult.IsSuccess)
			{
				TempGrid = (Grid)FindControl("gPlanAPInfoExternal");
			}
			if (TempGrid != null)
			{
				TempGrid.UseBindForId=true;
				// A missing ID defaults to a single space, and both a single space and an empty
				// string skip the load.
				if(sContractor.Length > 0 && sContractor.CompareTo(" ")!= 0)
				{
					// A fresh Applicant is created on each call and is not stored in CompList.
					IApplicant paramAPL = (IApplicant)Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.Planning.Applicant", null, this.CurrentUser);
					if(paramAPL != null)
					{
						paramAPL.Contact.Identity.ContractorId = sContractor;
						if (TempGrid.ClientID.Length > 0)
						{
							// Unlike the address path, the load result replaces oResult instead of
							// being combined with it.
							oResult = LoadAPGrid(paramAPL, TempGrid.ClientID);
						}
					}
				}
			}
			return oResult;

		}// DMTabPlanAppContractor

		#endregion
	}
}
