using System;
using System.Web;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.CDR.Common;
using Welririx.Core.Business;

using DDText = Welririx.CDR.Planning.Language.Designtime.Text;
using DBText = Welririx.CDR.Planning.Language.Runtime.Text;
using CMCodes = Welririx.Core.Codes;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Summary description for PlanPlanCopyAdd.
	/// </summary>
	public class PlanPlanCopyAddApplet : ChildVisualApplet
	{
		#region Constructor
		public PlanPlanCopyAddApplet()
		{
		}
		#endregion
		#region Constants

		private const string WINDOW_TITLE	= "Add Plan Copy(s)";
		private const string PLANCOPY		= "PlanCopy";
		private const string PLANCOPYMONIKER = "Welririx.CDR.Planning.PlanCopy";
		
		private const string APPLICATION	= "PlanApp";


		#endregion
		#region Applet Overrides
		protected override string PageUrl
		{
			get{ return this.PagePath + @"/PlanPlanCopyAdd.aspx"; }
		}

		/// <summary>
		/// The session id for the popup location.
		/// Specify the page the popup was loaded from
		/// </summary>
		protected string SessionPopupSource
		{
			// The key is scoped to this applet instance, so concurrent popups never share a source
			// value. It is removed again in CleanUpStateSettings.
			get{ return this.VContext.InstanceId + "_SOURCE";}
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings ();

			//Additional housekeeping when navigating away
			this.ClearStateValue (this.SessionPopupSource);
		}


		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			try 
			{
				
				//Default controls
				result = base.SetDefaultValues ();
			}
			catch (Exception e)
			{
				// The exception is shown to the user rather than rethrown, and result keeps the
				// value it had before the failing call.
				OpenErrorBox(e);
			}

			return result;
		}


		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			// First, do a base initial load
			result = base.InitialLoad ();

			// This is the template copy created in InitView. It is null there if NewComponent
			// returned nothing.
			IPlanCopy copy = (IPlanCopy) CompList.GetByID (PLANCOPY);
			if ( copy != null )
			{
				copy.CopyStatusDateTime = DateTime.Now;
			}

			return result;
		}

		/// <summary>
		/// Handler for first opening the applet.  Calls parent first and then does local processing.  
		/// Loads appropriate data in necessary component lists and decides what to do based on user input.
		/// </summary>
		/// <param name="PlanApplication">The Plan Application</param>
		/// <returns></returns>
		public override Result InitView(object PlanApplication)
		{
			Result result = Result.Success;

			try
			{
				// The cast throws if the argument is not an IPlanningApplication, and the catch
				// below shows that error.
				CompList.Add ((IPlanningApplication) PlanApplication, APPLICATION);
				
				// This copy only holds the form's entries (location, copy ID, version, type). The
				// save handlers clone it into new copies and never add it themselves.
				IPlanCopy pct = (IPlanCopy) base.NewComponent(PLANCOPYMONIKER);
				if (pct != null)
				{
					CompList.Add(pct, PLANCOPY);
				}

				//Make the call
				result = OpenModalWindow (this.PageUrl, 480,  260, WINDOW_TITLE);
			}
			catch (Exception e)
			{
				OpenErrorBox(e);
			}

			return result;
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Make sure that the entered copy ID is not already in the database.
		/// </summary>
		/// <param name="planCopy"></param>
		/// <returns></returns>
		private bool ValidateAgainstExistingCopies(IPlanCopyCollection oPlanCopies, IPlanCopy planCopy, int dPlanCopies)
		{
			bool bValid = true;
			int  i;
			
			for (i = 1; i <= dPlanCopies; i++)
			{
				foreach (IPlanCopy pCopy in oPlanCopies)
				{
					if (pCopy.CopyNumber == i && pCopy.Version == planCopy.Version && pCopy.PlanCopyType.Code == planCopy.PlanCopyType.Code && pCopy.CopyId == planCopy.CopyId)
					{
						planCopy.CopyNumber = pCopy.CopyNumber;
						bValid = false;
						return bValid;
					}
				}
			}
			
			return  bValid ;
		}
		/// <summary>
		/// Begin the process of saving a new plan copy.  Handle errors.
		/// </summary>
		/// <returns></returns>
		public Result OnSavePlanCopy()
		{
			Result result = Result.Success;
			
			IPlanningApplication app = (IPlanningApplication) CompList.GetByID (APPLICATION);
			IPlanCopy planCopy = (IPlanCopy) CompList.GetByID (PLANCOPY);
			
			// If validation fails or either component is missing, nothing is saved and Success is
			// returned.
			if (ValidatePageControls() && (app!=null) && (planCopy!=null))
			{
				
				//Check if Plan Copy with the same info already exists.
				int dPlanCopies = (int)GetControlValue ("ebNumCopies");
				
				// A count of zero or less saves nothing and shows no prompt.
				if(dPlanCopies > 0)
				{
                    if (ValidateAgainstExistingCopies(app.PlanCopies, planCopy, dPlanCopies))
					{
						//Calculate the next plancopy number
						int max = 0;
						// Numbering continues from the highest copy number across all of the
						// application's copies, whatever their ID, version or type. For example,
						// with a highest existing number of 4, adding 2 copies gives 5 and 6.
						foreach (IPlanCopy aCopy in app.PlanCopies )
						{
							if ( aCopy.CopyNumber > max )
								max = aCopy.CopyNumber;
						}

						
						for (int intCopy = 0;intCopy < dPlanCopies;intCopy++)
						{
							
							//First, call NewComponent to create the instance
							IPlanCopy newPlanCopy = (IPlanCopy) base.NewComponent (PLANCOPYMONIKER);
							if (newPlanCopy != null)
							{
								//Set up the necessary properties (if any)
								newPlanCopy.PlanningApplication = app;
								newPlanCopy.CopyNumber = max + 1;
								max += 1;		// increment the next plan copy number for the next copy add.
								// New copies always start as CheckedIn.
								newPlanCopy.CopyStatus = CopyStatus.CheckedIn;
								newPlanCopy.CopyStatusDateTime = DateTime.Now;
								newPlanCopy.CurrentLocation = planCopy.CurrentLocation;
								// The location time is stamped only when the location code is
								// neither the null-default string nor a single space. Otherwise it
								// gets the null-default date.
								if ( newPlanCopy.CurrentLocation.Code != NullDefault.StringDefault && 
									newPlanCopy.CurrentLocation.Code.CompareTo (" ") !=0)
								{
									newPlanCopy.CurrentLocationDateTime = System.DateTime.Now;
								}
								else
								{
									newPlanCopy.CurrentLocationDateTime = NullDefault.DateTimeDefault;
								}
								newPlanCopy.CopyId = planCopy.CopyId;
								newPlanCopy.Version = planCopy.Version;
								newPlanCopy.PlanCopyType = planCopy.PlanCopyType;

								// Add the new object
								result += newPlanCopy.Add ();

								// Stops at the first failed Add. Copies added before it stay
								// saved, and result holds the combined outcome.
								if ( !result.IsSuccess )
								{
									break;
								}
								
								//Add the new child object to the parent collection...
								result += app.PlanCopies.Add (newPlanCopy);

								//Close the window
								CloseModalView (true);
							}
							else
							{
								// This replaces the accumulated result, so earlier successes are
								// no longer reflected in it.
								result = new Result (3002, ResultSeverity.Error, "Could not create an instance of Welririx.CDR.Planning.PlanCopy");
								break;
							}
						}
					}
					else // Copy ID already exists
					{
						//Display a message box asking if they still want to add copies.
						//They can still add copy let the user know about next copy#.
						string message = "";
						int existingCopies = 0;
						// Counts every copy with the same version, type code and copy ID, whatever
						// its number.
						foreach (IPlanCopy pCopy in app.PlanCopies)
						{
							if ((pCopy.Version == planCopy.Version) && (pCopy.PlanCopyType.Code == planCopy.PlanCopyType.Code) && (pCopy.CopyId == planCopy.CopyId))
							{
								existingCopies++;
							}
						}

						// Get message from DB
						result = base.LoadLocalString (ref message, "ValidateMsg");
						// Need to hardcode if message is not yet inserted in the DB.
						if (result.IsNoDataFound)
						{
							message = "Existing Plan Copy already exists:\nCopy ID: " + planCopy.CopyId + ", Version: '" + planCopy.Version + "',  Copy #: " + planCopy.CopyNumber + ", Copy Type: '" +
								planCopy.PlanCopyType.Code + "', " + existingCopies + " Copies. Do you want to add additional copy(s)?";
						}
						else
						{
							message = string.Format (message, planCopy.CopyId, planCopy.Version, planCopy.CopyNumber, planCopy.PlanCopyType.Code, existingCopies);
						}
						// The user's answer is routed to OnPlanCopyDuplicateYesNoSelect, and only
						// Yes leads on to OnSaveAddlPlanCopy.
						result = base.OpenMessageBox (message, CmdShowMessageBox.MessageBoxType.YesNo,	new EventDelegate (OnPlanCopyDuplicateYesNoSelect ), 
								CmdShowMessageBox.MessageBoxButton.Yes, CmdShowMessageBox.MessageBoxButton.No, CmdShowMessageBox.MessageBoxButton.Cancel);
					}
				}
			}

			return result;
		}

		public Result OnSaveAddlPlanCopy()
		{
			Result result = Result.Success;
			
			IPlanningApplication app = (IPlanningApplication) CompList.GetByID (APPLICATION);
			IPlanCopy planCopy = (IPlanCopy) CompList.GetByID (PLANCOPY);

			if (ValidatePageControls() && (app!=null) && (planCopy!=null))
			{
				// This path has no positive-count check. A count of zero or less skips the loop
				// and returns Success.
				int planCopies = (int)GetControlValue ("ebNumCopies");
				//Calculate the next plancopy number
				int max = 0;
				// Unlike OnSavePlanCopy, the maximum here is taken only among copies with the same
				// version, type code and copy ID.
				foreach (IPlanCopy aCopy in app.PlanCopies )
				{
					if ( aCopy.Version == planCopy.Version && aCopy.PlanCopyType.Code == planCopy.PlanCopyType.Code && aCopy.CopyId == planCopy.CopyId )
					{
						if ( aCopy.CopyNumber > max )
							max = aCopy.CopyNumber;
					}
				}
				for (int intCopy = 0;intCopy < planCopies;intCopy++)
				{
					//First, call NewComponent to create the instance
					IPlanCopy newPlanCopy = (IPlanCopy) base.NewComponent (PLANCOPYMONIKER);
					if (newPlanCopy != null)
					{
						//Set up the necessary properties (if any)
						newPlanCopy.PlanningApplication = app;
						// For example, with matching copies numbered 1 and 2 and a request for 3,
						// the new numbers are 3, 4 and 5.
						newPlanCopy.CopyNumber = (intCopy + max + 1);
						newPlanCopy.CopyStatus = CopyStatus.CheckedIn;
						newPlanCopy.CopyStatusDateTime = DateTime.Now;
						newPlanCopy.CurrentLocation = planCopy.CurrentLocation;
						if ( newPlanCopy.CurrentLocation.Code != NullDefault.StringDefault && 
							newPlanCopy.CurrentLocation.Code.CompareTo (" ") !=0)
						{
							newPlanCopy.CurrentLocationDateTime = System.DateTime.Now;
						}
						else
						{
							newPlanCopy.CurrentLocationDateTime = NullDefault.DateTimeDefault;
						}
						newPlanCopy.CopyId = planCopy.CopyId;
						newPlanCopy.Version = planCopy.Version;
						newPlanCopy.PlanCopyType = planCopy.PlanCopyType;

						// Add the new object
						result += newPlanCopy.Add ();

						if ( !result.IsSuccess )
						{
							break;
						}
						
						//Add the new child object to the parent collection...
						result += app.PlanCopies.Add (newPlanCopy);

						//Close the window
						CloseModalView (true);
					}
					else
					{
						result = new Result (3002, ResultSeverity.Error, "Could not create an instance of Welririx.CDR.Planning.PlanCopy");
						break;
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Close the window
		/// </summary>
		/// <returns></returns>
		public Result OnClosePlanCopy()
		{
			Result result = Result.Success;
			result = base.CloseModalView ();
			return result;
		}

		/// <summary>
		/// Handler for duplicate planCopy OnPlanCopyDuplicateYesNoSelect event
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		public Result OnPlanCopyDuplicateYesNoSelect(params object[] args) 
		{
			Result result = Result.Success;

			string sResponse = "";

			// The response is compared with the Yes button's name as a string. No, Cancel or an
			// empty args array saves nothing.
			if ( args != null && args.Length > 0 ) 
			{
				sResponse = args[0].ToString();
				if (sResponse == CmdShowMessageBox.MessageBoxButton.Yes.ToString())
				{
					//save plan copy
					OnSaveAddlPlanCopy();
				}
			}

			return result;
		}
		
		#endregion
	}
}
