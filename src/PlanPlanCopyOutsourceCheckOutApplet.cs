namespace Welririx.CDR.Planning
{
	using System;
	using System.Resources;
	using Welririx.Core;
	using Welririx.Core.Diag;
	using Welririx.Core.Data;
	using Welririx.Core.Business;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;

	/// <summary>
	/// Child applet behind the outsource check-out popup. It lists only the application's plan
	/// copies whose status is Checkout, and on save it checks each selected row out to outsource
	/// using the location, date and comments entered once on the page.
	/// </summary>
	public class PlanPlanCopyOutsourceCheckOutApplet : ChildVisualApplet
	{
		private const string PLANCOPIES = "PlanCopies";
		private const string WINDOW_TITLE = "Outsource Check Out Plan Copy";
		private const string PLANCOPY = "PlanCopy";
		private const string PLANCOPYMONIKER = "Welririx.CDR.Planning.PlanCopy";
		private const string PLANCOPIESMONIKER = "Welririx.CDR.Planning.PlanCopyCollection";

		/// <summary>
		/// Default constructor.
		/// </summary>
		public PlanPlanCopyOutsourceCheckOutApplet ()
		{
		}

		protected override string PageUrl
		{
			get
			{
				return this.PagePath + "/PlanPlanCopyOutsourceCheckOut.aspx";
			}
		}

		/// <summary>
		/// The key is per applet instance, so two open popups keep separate values. It is removed
		/// again in CleanUpStateSettings.
		/// </summary>
		protected string SessionPopupSource
		{
			get { return VContext.InstanceId + "_SOURCE"; }
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings ();
			this.ClearStateValue(SessionPopupSource);
		}

		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			try
			{
				//Call parent's method to instantiate components
				result = base.SetDefaultValues ();
			}
			catch ( Exception e )
			{
				OpenErrorBox(e);
			}
			return result;
		}

		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			result = base.InitialLoad();
			// This is the component InitView registered under PLANCOPY. Both date fields start at
			// the time the page first loads.
			IPlanCopy plancopy = (IPlanCopy) CompList.GetByID(PLANCOPY);
			if ( plancopy != null )
			{
				plancopy.CurrentLocationDateTime = System.DateTime.Now;
				plancopy.CopyStatusDateTime = System.DateTime.Now;
			}
			return result;
		}

		public override Result InitView(object planApplication)
		{
			Result result = Result.Success;

			try
			{
				//create new PlanPlanCopy component
				IPlanCopy compItem = (IPlanCopy)this.NewComponent(PLANCOPYMONIKER);

				//add it to its collection
				if (compItem != null)
					CompList.Add(compItem, PLANCOPY);

				// Only copies already in Checkout status are collected, so the grid cannot offer
				// copies in any other status.
				IPlanCopyCollection planCopies = (IPlanCopyCollection)NewComponent(PLANCOPIESMONIKER);
				if (planCopies != null)
				{
					//search through the items in the plan copy collection we want to pass in
					//only add ones for which check out status is "Checkout" to the collection
					//to be passed in
					foreach (IPlanCopy copy in ((IPlanningApplication)planApplication).PlanCopies)
					{
						CopyStatus status = copy.CopyStatus;
						if (status == CopyStatus.Checkout)
						{
							planCopies.Add(copy);
						}
					}
				}
				CompList.Add(planCopies, PLANCOPIES);

				if (result.IsSuccess)
				{
					result = this.OpenModalWindow(this.PageUrl, 720, 511, WINDOW_TITLE);
				}
			}
			catch ( Exception e )
			{
				this.OpenErrorBox(e);
			}
			return result;
		}

		private Result FindAndUpdateCopy(int CopyKey)
		{
			Result result = Result.Success;

			IPlanCopyCollection planCopies = (IPlanCopyCollection)CompList.GetByID(PLANCOPIES);
			if ( planCopies != null )
			{
				// Keeps the old code so the location timestamp moves only when the location really
				// changes. Re-saving the same code leaves it alone.
				String location = NullDefault.StringDefault;

				//iterate to find the copy in the collection
				foreach (IPlanCopy item in planCopies)
				{
					//we found it
					if (item.PlanCopyKey == CopyKey)
					{
						location = item.CurrentLocation.Code;
						item.CurrentLocation.Code = this.GetControlValue("ebLocation").ToString();

						//set the copy current location date time field in after saving location if required
						if (item.CurrentLocation.Code != NullDefault.StringDefault && item.CurrentLocation.Code.CompareTo(" ") != 0)
						{
							if (!location.Equals(item.CurrentLocation.Code))
							{
								item.CurrentLocationDateTime = System.DateTime.Now;
							}
						}
						//else set the CurrentLocationDateTime field to null
						else
						{
							item.CurrentLocationDateTime = NullDefault.DateTimeDefault;
						}

						//set the copy checkout date time field using the entered checkout datetime control's value
						item.CopyStatusDateTime = System.DateTime.Parse(this.GetControlValue("ebStatusDate").ToString());

						//fill in the log comments
						item.LogComments = this.GetControlValue("htmlComments").ToString();

						result += item.CheckOutToOutsource();
					}
				}
			}

			return result;
		}

		public Result OnSavePlanCopy()
		{
			Result result = Result.Success;
			// When page validation fails, nothing is saved and Success is returned.
			if(this.ValidatePageControls())
			{
			GridState data = (GridState) GetControlValue("gPlanCopy");
			if ( data != null )
			{
				foreach ( GridState.GridRow row in data.SelectedRows )
				{
					try
					{
						//first make sure it does not have the default plan copy key
						int copyKey = int.Parse(row.Cells["PlanCopyKey"].Value.ToString());
						// Keys of 1 or less are the default plan copy key and are skipped.
						if (copyKey > 1)
						{
							result += FindAndUpdateCopy(copyKey);

							//an error occured, exit out
							if (result != Result.Success)
								break;
							
							result = this.CloseModalView();
						}						

					}
					catch ( Exception e )
					{
						OpenErrorBox(e);
					}
				}
			}
		}
			return result;
		}

		public Result OnSelectGrid()
		{
			Result result = Result.Success;
			GridState data = (GridState) GetControlValue("gPlanCopy");
			
			if ( data != null )
			{
				// With one row selected, the location box shows that row's location. With none or
				// several selected, it is cleared, because one entered value applies to all of
				// them.
				if (data.SelectedRows.Count == 1)
				{
					this.SetControlValue("ebLocation", data.SelectedRows[0].Cells["CurrentLocation"].Value);
				}
				else
				{
					this.SetControlValue("ebLocation", NullDefault.StringDefault);
				}
			}
			return result;
		}

		public Result OnClosePlanCopy()
		{
			Result result = Result.Success;
			result = this.CloseModalView();
			return result;
		}

	}
}
