/*
 * Provides a search popup for choosing planning application types, shown through the
 * PlanApplTypePopup.ascx control. Callers open it through one of the InitView overloads. Each
 * overload records two values in applet state: whether results are restricted, and the suffix to
 * use on access-right paths. Both values persist between requests and are cleared in
 * CleanUpStateSettings. When a search runs, PerformSearch points the criteria at the
 * ApplicationType table and adds effective and expiry date windows, unless the effective-only
 * checkbox is present and unchecked. LoadGridData then drops rows the user has no right to when
 * restriction is on. On cleanup, a PlanningApplet parent is told the popup closed.
 */
using System;
using System.Collections;
using System.Data;
using Welririx.Core;
using Welririx.Core.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Utilities;
using Welririx.Search;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.Data.Extensions;

namespace Welririx.CDR.Planning
{
	public class PlanApplTypePopupApplet : SearchApplet
	{
		public PlanApplTypePopupApplet()
		{
			base.DefaultTitle = "Planning Application Type Popup";
		}

		#region Properties

		/// <summary>
		/// Suffix appended to each row's access-right path in RemoveTypesWithoutAccess; reads back
		/// as an empty string when no state value is stored.
		/// </summary>
		protected string AccessPath
		{
			get
			{
				if (GetStateValue("AccessPath") != null)
				{
					return (string)GetStateValue("AccessPath");
				}
				else
				{
					return "";
				}
			}
			set
			{
				SaveStateValue("AccessPath", (object)value);
			}
		}

		/// <summary>
		/// When true, LoadGridData filters rows by the current user's access rights; it reads as
		/// false when no state value is stored.
		/// </summary>
		protected bool RestrictResults
		{
			get
			{
				if (GetStateValue("RestrictResults") != null)
				{
					return (bool)GetStateValue("RestrictResults");
				}
				else
				{
					return false;
				}
			}
			set
			{
				SaveStateValue("RestrictResults", (object)value);
			}
		}
		#endregion
		#region Overrides

		public override Result CleanUp()
		{
			Result res = Result.Success;

			// Only a parent with this moniker gets the close callback; any other parent is not
			// notified.
			if (ParentDelegate.Moniker == "Welririx.CDR.Planning.PlanningApplet")
			{
				CallParentDelegate("APTypePopupClosed", null);
			}

			res = base.CleanUp();
			return res;
		}

		public override Result InitView()
		{
			return base.InitView(true, PagePath + "/PlanApplTypePopup.ascx");			
		}
		#endregion
		
		#region View Methods

		/// <summary>
		/// Opens the popup unrestricted: the access path is cleared and row filtering is off, so
		/// the grid shows whatever the search returns.
		/// </summary>
		public Result InitView(bool modal)
		{
			AccessPath=null;
			RestrictResults = false;
			return base.InitView(modal, true, PagePath + "/PlanApplTypePopup.ascx");			
		}

		/// <summary>
		/// Opens the popup with rows filtered by access rights, using AccPath as the suffix on each
		/// right's path.
		/// </summary>
		public Result InitView(bool modal, string AccPath)
		{
			AccessPath=AccPath;
			RestrictResults = true;
			return base.InitView(modal, true, PagePath + "/PlanApplTypePopup.ascx");
		}

		public Result InitView(bool modal, string AccPath, string sApplType)
		{
			// With a type code, the code is pre-filled and an equality criterion on
			// ApplicationType.ApplicationType is handed to the base view; a null or empty code
			// falls back to the two-argument overload, so restriction is on in both paths.
			if (! string.IsNullOrEmpty(sApplType)) //adding applicatin type validation for traffic escort defaulting
			{
				SetControlValue("ebApplType",(object)sApplType);

				DBOperativeCollection things = new DBOperativeCollection();
                things.Add(new IDOperativeByCommonID("CDR.Planning", "ApplicationType.ApplicationType", ComparisonOperator.Equal, sApplType));
				AccessPath = AccPath;
				RestrictResults = true;
				return base.InitView(modal, true, PagePath + "/PlanApplTypePopup.ascx", things);
			}
			return InitView(modal, AccPath);
		}

		/// <summary>
		/// Clears both state entries, so a reused instance reads an empty path and no restriction.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("AccessPath");
			ClearStateValue("RestrictResults");
		}
		#endregion

		#region CallBacks

		protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{
			Result res = Result.Success;

			// This is a hack due to the decorator combining this info with the decorator's Criteria.
			//     What we need to do is copy the wheres coll and get the strings needed then use 
			//     normal search from then on. Return "res" however.
			string colProductFamily = "CDR.Planning";
			string colTable = "ApplicationType";

			// Null criteria become an empty collection so that the date clauses can still be
			// appended.
			if (wheres == null)
			{
				wheres = new DBOperativeCollection();
			}
			else if (wheres.Count > 0 && wheres[0].Value != null && wheres[0].Value.ToString().Length == 0)
			{
				// A first criterion with an empty string value is dropped; in this branch the
				// product-family rewrite below is not applied to the remaining criteria.
				wheres.RemoveAt(0);
			}
			else if (wheres.Count > 0)
			{
				// Any table reference whose product family is not CDR.Planning is retargeted to
				// CDR.Planning and ApplicationType; only the family and table names change.
				for (int idx = 0; idx < wheres.Count; idx++)
				{
					for (int jdx = 0; jdx < wheres[idx].ProductFamilyAndTableArray.Count; jdx++)
					{
						if (wheres[idx].ProductFamilyAndTableArray[jdx].sProductFamily.CompareTo(colProductFamily) != 0)
						{
							wheres[idx].ProductFamilyAndTableArray[jdx].sProductFamily = colProductFamily;
							wheres[idx].ProductFamilyAndTableArray[jdx].sTable = colTable;						
						}
					}
				}
			}


			// END HACK

			if (wheres != null)
			{
				string _ckEffectiveOnlyID = GetDecoratedName("ckEffectiveOnly");
				// A null decorated name means the checkbox is not on the page, and that case is
				// treated like a checked box, so the date filter applies.
				if (_ckEffectiveOnlyID == null || (bool)GetControlValue(_ckEffectiveOnlyID))
				{
					// Builds (EffectiveDate IS NULL OR EffectiveDate <= now) as a nested OR group
					// joined to the other criteria; expiry below is compared with today, so a type
					// expiring today still appears.
					DBOperativeCollection effectiveDateClause = new DBOperativeCollection();
                    effectiveDateClause.Add(new IDOperativeByCommonID(colProductFamily, colTable+".EffectiveDate", ComparisonOperator.IsNull, "null"));
					effectiveDateClause.Add(new IDOperativeByCommonID(colProductFamily, colTable+".EffectiveDate", ComparisonOperator.LessThanOrEqual, ServerApplication.GetDateNow()));
					wheres.Add(new IDOpNestCollection(effectiveDateClause, Concatinator.OR, Concatinator.ADD));

					DBOperativeCollection expireDateClause = new DBOperativeCollection();
					expireDateClause.Add(new IDOperativeByCommonID(colProductFamily, colTable+".ExpireDate", ComparisonOperator.IsNull, "null"));
					expireDateClause.Add(new IDOperativeByCommonID(colProductFamily, colTable+".ExpireDate", ComparisonOperator.GreaterThanOrEqual, ServerApplication.GetDateToday()));
					wheres.Add(new IDOpNestCollection(expireDateClause, Concatinator.OR, Concatinator.ADD));
				}

				res = base.PerformSearch(wheres, substitute);
            }

			return res;			
		}

		protected override Welririx.Core.Result LoadGridData(Welririx.Core.Data.Paging.DataTablePager table, GridState gridState)
		{
			Result res = Result.Success;

            // Filtering runs before base.LoadGridData, so removed rows never reach the grid.
            if (RestrictResults)
			{
				res += RemoveTypesWithoutAccess(ref table);
			}

			res += base.LoadGridData(table, gridState);

			return res;
		}

		private Result RemoveTypesWithoutAccess(ref DataTablePager table)
		{
			Result res = Result.Success;

	
			// Rows are collected first and removed afterwards, because removing from table.Rows
			// inside the foreach would break the enumeration.
			ArrayList rowsToRemove = new ArrayList();
			foreach (DataRow row in table.Rows)
			{
				string applType = (string)row["APTYPE"];

				// The right checked is the fixed prefix plus APTYPE plus AccessPath; for example,
				// APTYPE "BLD" with AccessPath "/View" checks CDR/Planning/Application
				// Types/BLD/View.
				if (! CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applType + AccessPath))
				{
					rowsToRemove.Add(row);
				}
			}

			foreach (DataRow row in rowsToRemove)
			{
				table.Rows.Remove(row);
			}
			return res;
		}		
		#endregion
	}
}
