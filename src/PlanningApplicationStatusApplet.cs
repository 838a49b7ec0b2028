/*
 * Shows the status of one planning application. SetDefaultValues puts a new planning application
 * component in the component list, and InitView then saves the caller's messages, keys and zoom
 * moniker to state. InitView also loads that component by key and opens the status page, either as
 * a modal window or as the current view. On page load, InitialLoad copies the saved messages back
 * into three text buttons, and CleanUpStateSettings removes the same state entries on navigation
 * away. OnCheckStatus closes the modal window naming OnCheckApplicationStatus, which opens the
 * check-status child applet for the loaded key.
 */
using System;
using Welririx.Core;
using Welririx.Core.ListEntry;
using Welririx.Core.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.CDR.Common;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core.Business;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Summary description for PlanningApplicationStatusApplet.
	/// </summary>
	public class PlanningApplicationStatusApplet : ChildVisualApplet
	{
		#region Constructor

		public PlanningApplicationStatusApplet()
		{
		}
		#endregion
		#region Constants

		/// <summary>
		/// Component-list key shared by SetDefaultValues, InitView and OnCheckApplicationStatus to
		/// find the same planning application.
		/// </summary>
		private const string m_APPLAN		= "PlanningApplication";
		#endregion
		#region State

		protected override Result RetrieveStateSettings()
		{
			Result result = base.RetrieveStateSettings ();
			return result;
		}

		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings (final);
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings ();

			//Additional housekeeping when navigating away

			this.ClearStateValue ("BeginMessage");
			// These six keys match the ones written in InitView and read in InitialLoad, so none
			// of them carries over to a later use of the applet.
			this.ClearStateValue ("EndMessage");
			this.ClearStateValue ("ZoomMessage");

			this.ClearStateValue ("TheKey");
			this.ClearStateValue ("ZoomMoniker");
			this.ClearStateValue ("ZoomKey");
		}
		#endregion
		#region Protected methods

		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			try 
			{
				//Handles defaulting the controls...
				result = base.SetDefaultValues ();

				//Add the component and call LoadDefaults
				if (CompList != null)
				{
					// Emptying the list first leaves the new planning application as the only
					// component under its key.
					CompList.Clear ();  
				}

				//Load the component
				CompList.Add (NewComponent ("Welririx.CDR.Planning.PlanningApplication", Context.CurrentUser),  PlanningApplicationStatusApplet.m_APPLAN);
			}
			catch (Exception e)
			{
				OpenErrorBox(e);
			}

			return result;
		}

		protected override Result InitialLoad()
		{
			//Make the call
			Result result = Result.Success;

			result += base.InitialLoad ();

			if ( result.IsSuccess )
			{
				string sBeginMessage	= (string) GetStateValue ("BeginMessage");
				string sZoom			= (string) GetStateValue ("ZoomMessage"); //Get the current zoom message
				string sEndMessage		= (string) GetStateValue ("EndMessage");

				string sZoomMoniker		= (string) GetStateValue ("ZoomMoniker");
				// A key that was never saved reads back as null and becomes 0.
				int objKey				= (int?)   GetStateValue ("TheKey") ?? 0;
				int objZoomKey			= (int?)   GetStateValue ("ZoomKey") ?? 0;

				TextButton tbBegin		= (TextButton) FindControl ("tbBeginMsg");
				TextButton tbEnd		= (TextButton) FindControl ("tbEndMsg");
				TextButton tbZoom		= (TextButton) FindControl ("tbZoomMsg");

				if ( tbBegin != null && sBeginMessage != null && sBeginMessage.Length > 0 )
				{
					tbBegin.Text = sBeginMessage;
					tbBegin.Font.Underline = false;
				}
				
				// The zoom text is set only when the zoom key is above 1 and both the zoom message
				// and moniker are non-empty. For example, a zoom key of 1 leaves tbZoom as it is.
				if ( tbZoom != null && objZoomKey > 1 && sZoom != null && sZoom.Length > 0 && sZoomMoniker != null && sZoomMoniker.Length > 0 )
				{
					tbZoom.Text = sZoom;
				}

				if ( tbEnd != null && sEndMessage != null && sEndMessage.Length > 0 )
				{
					tbEnd.Text = sEndMessage;
					tbEnd.Font.Underline = false;
				}
			}

			return result;
		}
		#endregion
		#region Public methods


		public Result InitView(bool bModal, bool bAddZoom, object objKey, string sBeginMessage, string sZoom, string sEndMessage, string sZoomMoniker, object objZoomKey ) 
		{
			Result result	= Result.Success;

			try
			{
				//Store where we came from for later restoration
				if ( sBeginMessage != null ) 
				{
					SaveStateValue ("BeginMessage", sBeginMessage);
				}
				
				//See if we should add the "Click here to zoom to..." message
				if ( sZoom != null )
				{
					// The zoom message is kept only when the caller asks for it, so InitialLoad
					// then finds no zoom text.
					if ( bAddZoom == true )
					{
						SaveStateValue ("ZoomMessage", sZoom);
					}
				}

				//Enclosing message
				if ( sEndMessage != null ) 
				{
					SaveStateValue ("EndMessage", sEndMessage);
				}

				if ( objKey != null ) 
				{
					SaveStateValue ("TheKey", (int) objKey);
				}

				if ( sZoomMoniker != null ) 
				{
					SaveStateValue ("ZoomMoniker", sZoomMoniker);
				}

				if ( objZoomKey != null ) 
				{
					SaveStateValue ("ZoomKey", (int) objZoomKey);
				}

				// objKey must be a boxed int. A null or other type throws here, and the catch
				// shows it in an error box.
				int theKey					= (int) objKey;
				
				IPlanningApplication oPlan	= (IPlanningApplication) CompList.GetByID (PlanningApplicationStatusApplet.m_APPLAN);
				oPlan.PlanningApplicationKey	= theKey;
				result	= oPlan.LoadByKey ();

				if ( result.IsSuccess )
				{
					if ( bModal )
					{
						result = OpenModalWindow (base.PagePath + "/PlanningApplicationStatus.aspx", 770, 386, "Planning Application Status");
					}
					else
					{
						SetViewPage (base.PagePath + "/PlanningApplicationStatus.aspx");
					}
				}
				else
				{
					// A failed load becomes an exception, so the catch below reports the result's
					// description through OpenErrorBox.
					throw new Exception (result.Description);
				}
			}
			catch (Exception e)
			{
				OpenErrorBox (e);
			}

			return result;
		}

		public void OnAPStatusClose ()
		{
			CompList.Clear (); 
			CloseView ();
		}

		/// <summary>
		/// Process button for application status
		/// </summary>
		/// <returns></returns>
		public Result OnCheckStatus()
		{
			Result result = Result.Success;

			// Passing the handler name ties the close to OnCheckApplicationStatus.
			CloseModalView ("OnCheckApplicationStatus");	// Close the modal window, with eventhandler delegate.

			return result;
		}

		/// <summary>
		/// Event handler for application checking status
		/// </summary>
		/// <returns></returns>
		public Result OnCheckApplicationStatus()
		{
			Result result = Result.Success;

			IPlanningApplication oPlan = (IPlanningApplication) CompList.GetByID (PlanningApplicationStatusApplet.m_APPLAN);
			
			// Keys of 1 or below skip the child applet and return Success.
			if (oPlan != null && oPlan.PlanningApplicationKey > 1)
			{
				result = CallChildApplet ("Welririx.CDR.Planning.PlanCheckApplicationStatusApplet", null , true, oPlan.PlanningApplicationKey);
			}
																				    
			return result;
		}
		
		#endregion
	}
}
