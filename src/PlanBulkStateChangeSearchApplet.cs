/*
 * Search applet that loads the bulk state change search control, runs the base search with no
 * filters of its own, and opens a child applet for the planning applications selected in its grid.
 * OnChangeAPState gets the selection from GetPlanningApplicationKey, which finds the grid by a
 * control-value key ending in gdSearch and collects one key per selected row; with no selection a
 * message box is shown instead.
 */
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Interop.MetaData;
using Welririx.Search;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.State;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.Planning
{
	public class PlanBulkStateChangeSearchApplet : Welririx.Search.SearchApplet 
	{
	
		
		public PlanBulkStateChangeSearchApplet() : base()
		{	}

		public override Result InitView()
		{	
            return base.InitView(PagePath + "/" + "PlanBulkStateChangeSearch.ascx");			
		}

		public override Result PerformSearch()
		{
            Result result = Result.Success;
            // Passed empty, so this applet adds no where operations of its own.
            DBOperativeCollection whereCollection = new DBOperativeCollection();

            result = base.PerformSearchAddingWhereOps(whereCollection);
            return result;
		}

        public void OnChangeAPState()
        {            
            int[] planningAppKeyValue = null;
            planningAppKeyValue = GetPlanningApplicationKey();
            // A null array means no row was selected; otherwise the whole key array goes to the
            // child applet as its single argument.
            if(planningAppKeyValue != null)
                CallChildApplet("Welririx.CDR.Planning.PlanBulkChangeStateApplet", null, new object[]{planningAppKeyValue});
            else
                base.OpenMessageBox("Select a row from the grid.");
        }
        private int[] GetPlanningApplicationKey()
        {
            int[] planningAppKeyValue = null;            
            string planningAppGridID = "";           

            //Retrieve Id of Planning Applications grid control
            IDictionaryEnumerator dictEnum = VContext.ControlValues.GetEnumerator();
            // Takes the first key, in enumerator order, ending in gdSearch, so the grid is found
            // whatever prefix its ID carries.
            while (dictEnum.MoveNext())
            {
                if (dictEnum.Key.ToString().EndsWith("gdSearch"))
                {
                    planningAppGridID = dictEnum.Key.ToString();
                    break;
                }
            }
            if (planningAppGridID != null)
            {
                GridState rowsSelected = GetControlValue(planningAppGridID) as GridState;
                if ((rowsSelected != null) && (rowsSelected.SelectedRows.Count > 0))
                {
                    planningAppKeyValue = new int[rowsSelected.SelectedRows.Count];

                    //Retrieve the Planning Application Keys Selected                    
                    int rows = 0;                   

                    foreach (GridState.GridRow row in rowsSelected.SelectedRows)
                    {
                        // Loop through the cells in the row
                        foreach (GridState.GridCell cell in row.Cells)
                        {
                            if (cell.Column.ID != null &&
                                cell.Column.Bind.CompareTo("PlanningApplication.PlanningApplicationKey") == 0)
                            {
                                // int.Parse throws if the cell value is not an integer string.
                                planningAppKeyValue[rows] = int.Parse(cell.Value.ToString());
                                break;
                            }
                        }
                        // rows advances for every selected row, so a row without the key column
                        // leaves 0 at its index; e.g. three rows where the second lacks it give
                        // {k1, 0, k3}.
                        rows++;
                    }
                }
            }
            return planningAppKeyValue;
        }
	}
}
