/*
 * Runs the "change sites" view of a planning application. The user picks one primary site, which
 * is an address, parcel, property or asset, and maintains the associated sites held in the
 * application's AssociatedProperties collection. SetDefaultValues fills CompList with the planning
 * application and a supervisor approval component. InitView then loads the application by key and
 * opens the page. InitialLoad and InitialLoad(id) use applet state values (primary site kind,
 * constraint flags, asset flags and a page-navigation stack) to shape the controls, and
 * CleanUpStateSettings clears those values. Site events write the primary key, call
 * FillLinkedLocation to rebuild the linked-location rows, and call LoadSitesGrids to refresh the
 * grids. Save validates the sites and then runs ProcessSiteUpdate; a billing-account path with
 * supervisor approval ends in OnFinalBillingAccountChangePrompt.
 */
using System;
using System.Collections;
using System.Data;
using System.Web.UI;
using System.Collections.Generic;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.Property;
using Welririx.CDR;
using Welririx.UI.Web;
using Welririx.UI.Web.Data;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core.AccessControl;
using Welririx.Core.UI;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Building;
using Welririx.AssetManagement.Roadway;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Members used here but not declared in this class, such as ChangeAccountTransferType,
	/// HasAccountChanged, UpdateAccountKey and TransferRequiresApproval, come from the base class
	/// chain.
	/// </summary>
	public class PlanChangeSitePropertyApplet : Welririx.CDR.CDRChangeSiteAppletBase
	{
		#region Member Variables

		/// <summary>
		/// CompList id of the planning application component. Many methods look it up with the
		/// literal "PlanningApplication" instead, which is the same string, so both forms reach the
		/// same entry.
		/// </summary>
		private const string m_APPLAN = "PlanningApplication";
		/// <summary>
		/// CompList id of the supervisor approval component. ChangeAccount clears it, and the
		/// billing approval and final prompt methods read it back with the same literal.
		/// </summary>
		private const string m_SUPOVR = "SupervisorApproval";
		/// <summary>
		/// State key of a Stack of page file names. The top entry is the page InitialLoad treats as
		/// current, so every page opened here pushes its name right after opening.
		/// </summary>
		private const string m_PAGENAV = "PageNav";
		/// <summary>
		/// License name that HasAsset passes to HasPurchasedServerLicense.
		/// </summary>
		private const string m_Asset = "Asset Management";

		#endregion

		#region Misc Properties

		protected string SessionPopupSource
		{
			// The session key includes the instance id, so two open instances of this applet keep
			// separate popup sources. PlanApplicationsPopup writes it, and PopupClosed and
			// CleanUpStateSettings remove it.
			get { return VContext.InstanceId + "_SOURCE"; }
		}

		protected string PrimarySite
		{
			// Holds one of "address", "parcel", "property", "asset" or "blank". It is null until
			// InitialLoad sets it. SwapInfoControl, save and OnAssetIDChanged branch on this
			// value.
			get { return (string)(GetStateValue("PrimarySite")); }
			set { SaveStateValue("PrimarySite", value); }
		}

		protected bool PrimarySiteRequired
		{
			get 
			{ 
				// An unsaved flag reads as false. InitialLoadCheckConstraints sets it from the
				// primary-site constraint, and InitialLoad(id) then marks every site input as
				// required.
				if (GetStateValue("PrimarySiteRequired") != null)
					return (bool)(GetStateValue("PrimarySiteRequired")); 
				else
					return false;
			}
			set { SaveStateValue("PrimarySiteRequired", value); }
		}

		protected bool AssociatedSiteRequired
		{
			get 
			{
				// Set when the associated-site constraint is Required. Save then demands at least
				// one associated row that is not a linked location.
				if (GetStateValue("AssociatedSiteRequired") != null)
					return (bool)(GetStateValue("AssociatedSiteRequired")); 
				else
					return false;				
			}
			set { SaveStateValue("AssociatedSiteRequired", value); }
		}

		protected bool PrimarySiteDisplayOnly
		{
			get 
			{ 
				// Set by the DisplayOnly primary constraint. InitialLoad(id) then switches the
				// address control to ChangeSite type and disables the parcel, property and asset
				// inputs.
				if (GetStateValue("PrimarySiteDisplayOnly") != null)
					return (bool)(GetStateValue("PrimarySiteDisplayOnly")); 
				else
					return false;				
			}
			set { SaveStateValue("PrimarySiteDisplayOnly", value); }
		}

		/// <summary>
		/// Indicates if the agency has purchased Asset Management.
		/// </summary>
		protected bool HasAsset
		{
			get
			{
				// The value is loaded once and cached. A null state value means not yet computed,
				// and CleanUpStateSettings clears it so a later instance asks again.
				object oHasAsset = GetStateValue("HasAsset");

				// check session to see if this is the first time
				// the app is accessed.  If so, we will check to see
				// if the system has Asset purchased.
				// otherwise, we will just use the boolean value in
				// the session to determine anything.
				// *** we don't do it every time because accessing
				// *** asset table is fairly expensive

				if (oHasAsset == null)
				{
					bool		hasAsset = false;
					ITemplateSetup		component;

					// determines if the system has Asset purchased by looking at the value of ShowAsset property
					component = NewComponent<ITemplateSetup>();
					// The product family must be set before LoadByKey so that the setup record
					// read is the planning one whose ShowAsset flag decides the result.
					component.CDRProductFamily = CDRProductFamily.Planning;
					component.LoadByKey();

					// hasAsset if ShowAsset value is true and logged on user has Asset access
					hasAsset = (component.ShowAsset && CurrentUser.HasPurchasedServerLicense(m_Asset));

					// The computed value is saved, so later reads take the else branch and skip
					// the setup load.
					SaveStateValue("HasAsset", hasAsset);

					return hasAsset;
				}
				else
				{
					return (bool)oHasAsset;
				}
			}
			// InitialLoad uses the setter to force asset support on when the loaded application
			// already carries an asset, even if the license check said no.
			set
			{
				SaveStateValue("HasAsset", value);
			}
		}

		/// <summary>
		/// Indicates whether the user can override the values in the existing asset.
		/// Used when copying from existing application when HasAsset is false but asset is
		/// included in the existing application
		/// </summary>
		protected bool DisableAssetControl
		{
			get
			{
				// A missing state value reads as false. The flag is only set to true in
				// InitialLoad, when an existing asset forced HasAsset on.
				if (!GetStateValue<bool?>("DisableAssetControl").HasValue)
					return false;
				else
					return GetStateValue<bool>("DisableAssetControl");
			}
			set
			{
				SaveStateValue("DisableAssetControl", value);
			}
		}

		/// <summary>
		/// Stores the original Asset component if HasAsset is false and asset
		/// is included in the existing application
		/// </summary>
		protected IAssociatedProperty OriginalAsset
		{
			// The component is created and stored on first read. Later reads return what was
			// stored, so the values InitialLoad writes are still there when OnSelectSiteRule
			// restores them.
			get
			{
				// check session to see if this is the first time
				// the app is accessed.  If so, create an asset component.

				if (GetStateValue("OriginalAsset") == null)
				{
					IAssociatedProperty	component;

					// Create Asset Component
					component = NewComponent<IAssociatedProperty>();
					SaveStateValue("OriginalAsset", component);

					return component;
				}
				else
				{
					return GetStateValue("OriginalAsset") as IAssociatedProperty;
				}
			}
		}

		#endregion

		#region Base Methods

		/// <summary>
		/// Resets the supervisor approval and the chosen transfer type, then opens the
		/// account-change options page as a modal window. The page name is pushed so that
		/// InitialLoad fills that page's prompt label.
		/// </summary>
		protected override void ChangeAccount()
		{
			ISupervisorApproval _supApp = (ISupervisorApproval)CompList.GetByID(m_SUPOVR);
			if (_supApp != null)
			{
				// Clear will not allow the password to be null
				_supApp.Clear();
			}
			
			// Resets the transfer type to the enum's default value before the user picks one on
			// the options page.
			ChangeAccountTransferType = default(BillingAccountChangeTransferType);
			string	sTitle = "Account Change Options";
			// The English literal is the default title. It is passed by ref to LoadLocalString
			// together with a resource key; the same pattern is used for every title and message
			// below.
			LoadLocalString(ref sTitle, "PlanBillAcctChngOptionPageTitle");
			OpenModalWindow(
				PagePath + "/PlanBillAcctChngOptionPage.aspx",
				450,
				425,
				sTitle);

			// The push comes after opening, so on the next InitialLoad GetCurrentPage returns this
			// options page.
			AddCurrentPage("PlanBillAcctChngOptionPage.aspx");
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Scans ChildDelegates for the first child whose moniker equals sMoniker and reads its
		/// PrimaryKey property. The key stays 1 when there are no children, no child matches, or
		/// the property is null; for example, with no AddressFullApplet child, save writes 1 as the
		/// address key. The result is always Success.
		/// </summary>
		private Result GetPrimaryKey(string sMoniker, out int nPrimaryKey)
		{
			int		 nPrimKey = 1;
			object	 objKey;
			Result	 tempResult = Result.Success;

			if (ChildDelegates.Count > 0)
			{
				foreach (VisualDelegate oChildDelegate in ChildDelegates)
				{
					if (oChildDelegate != null)
					{
						if (oChildDelegate.Moniker.CompareTo(sMoniker) == 0)
						{
							objKey = GetDelegateProperty(oChildDelegate, "PrimaryKey");
							if (objKey != null)
								nPrimKey = (int)objKey;
							// The loop stops at the first matching child even when its PrimaryKey
							// was null.
							break;
						}
					}
				}
			}

			nPrimaryKey = nPrimKey;

			return tempResult;
		}

		/// <summary>
		/// Sets the main component id and a fresh navigation stack before the base defaults run,
		/// then rebuilds CompList with a new PlanningApplication and a SupervisorApproval. Any
		/// exception goes to an error box, and the result from the base call is returned.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result tempResult = Result.Success;
			try
			{
				MainComponent = m_APPLAN;
				Stack pageNavigation = new Stack();
				if(pageNavigation != null)
					SaveStateValue(m_PAGENAV, pageNavigation);


				// Set the default values for the applet
				tempResult = base.SetDefaultValues();

				// Do Not Modify Controls after set default values or grid events might not fire correctly.
				if(CompList != null)
					CompList.Clear();
				
				//main comp
				CompList.Add(NewComponent("Welririx.CDR.Planning.PlanningApplication", Context.CurrentUser),m_APPLAN);
				
				// The supervisor approval component is created through ServerApplication with a
				// null second argument. It is only added when the create call returned a
				// component.
				if (CompList.GetByID(m_SUPOVR) == null)
				{
					ISupervisorApproval supervisorApproval = (ISupervisorApproval)ServerApplication.NewComponent("Welririx.CDR.Planning.SupervisorApproval", null, CurrentUser);
				
					if(supervisorApproval != null)
						CompList.Add(supervisorApproval, m_SUPOVR);
				}

			}	
			catch(Exception ex) 
			{
				OpenErrorBox(ex);
			}

			return tempResult;
		}

		/// <summary>
		/// Removes every state value this class saves, plus the session popup source, so a new
		/// instance starts with default flags, an empty PrimarySite and a recomputed HasAsset.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			ClearStateValue("PrimarySite");
			ClearStateValue("PrimarySiteRequired");
			ClearStateValue("AssociatedSiteRequired");
			ClearStateValue("PrimarySiteDisplayOnly");

			VContext.Session.Remove(SessionPopupSource);

			ClearStateValue(m_PAGENAV);

			ClearStateValue("HasAsset");
			ClearStateValue("DisableAssetControl");
			ClearStateValue("OriginalAsset");
		}

		/// <summary>
		/// Expects objKey to be an int application key; any other type throws on the cast and lands
		/// in the error box. On a successful load it opens the change-site page at 985 by 836 and
		/// pushes its name.
		/// </summary>
		public override Result InitView(object objKey)
		{
			Result	tempResult = Result.Success;

			try
			{
				int key = (int)objKey;

				//main comp
				IPlanningApplication _applan = (IPlanningApplication)CompList.GetByID(m_APPLAN);

				_applan.PlanningApplicationKey = key;
				tempResult = _applan.LoadByKey();

				if (tempResult.IsSuccess)
				{
					tempResult = OpenWindow(PagePath + "/PlanChangeSiteProperty.aspx", 985, 836);
					AddCurrentPage("PlanChangeSiteProperty.aspx");
				}
				else
				{
					// Throwing on a failed load sends the failure description through the same
					// catch and error box as an unexpected exception.
					throw(new Exception(tempResult.Description));
				}

			}	
			catch(Exception ex)  
			{
				OpenErrorBox(ex);
			}

			return tempResult;
		}

		/// <summary>
		/// Branches on the page name at the top of the navigation stack: the main change-site page,
		/// the account options page, or the supervisor approval page.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result tempResult = base.InitialLoad();

			string sCurrentPage = GetCurrentPage();

			if (sCurrentPage.CompareTo("PlanChangeSiteProperty.aspx") == 0)
			{
				// get main comp
				IPlanningApplication _applan = (IPlanningApplication)CompList.GetByID(m_APPLAN);

				if (_applan != null)
				{
					int nSitesCount = 0;

					// Address is the default kind when the application has no primary site.
					PrimarySite = "address";

					// Key values 0 and 1 both mean "no site". Each real site adds one to the
					// count, and later checks overwrite PrimarySite, so the winner follows the
					// order address, parcel, property, asset. For example, address key 57 and
					// parcel key 12 give a count of 2 and "parcel".
					if (_applan.Address.AddressKey != 0 && _applan.Address.AddressKey != 1)
					{
						nSitesCount++;
						PrimarySite = "address";
					}
					if (_applan.Parcel.ParcelKey != 0 && _applan.Parcel.ParcelKey != 1)
					{
						nSitesCount++;
						PrimarySite = "parcel";
					}
					if (_applan.Property.PropertyKey != 0 && _applan.Property.PropertyKey != 1)
					{
						nSitesCount++;
						PrimarySite = "property";
					}
					if (_applan.Asset.AssetKey != 0 && _applan.Asset.AssetKey != 1)
					{
						nSitesCount++;
						PrimarySite = "asset";

						// copy asset stuff to original asset component to save asset from existing application
						OriginalAsset.Asset.AssetKey = _applan.Asset.AssetKey;
						// Snapshots the existing asset's key, linear range, floor and room into
						// OriginalAsset, so that OnSelectSiteRule can put them back if the user
						// leaves the asset type and later returns to it.
						OriginalAsset.LinearFromFeet = _applan.LinearFromFeet;
						OriginalAsset.LinearFromMeters = _applan.LinearFromMeters;
						OriginalAsset.LinearToFeet = _applan.LinearToFeet;
						OriginalAsset.LinearToMeters = _applan.LinearToMeters;
						OriginalAsset.BuildingFloor.FloorDetailKey = _applan.BuildingFloor.FloorDetailKey;
						OriginalAsset.BuildingRoom.RoomDetailKey = _applan.BuildingRoom.RoomDetailKey;

						// force asset if not there already; won't override assets in existing application
						if (!HasAsset)
						{
							// Asset support is forced on so the existing asset can be shown.
							// DisableAssetControl records that this asset came from the stored
							// application and must not be edited.
							HasAsset = true;
							DisableAssetControl = true;

						}

					}

					// The dropdown only offers an Asset choice when asset support is on, whether
					// it came from the license check or was forced above.
					if (HasAsset)
					{
						DropDownBox owner = (DropDownBox)FindControl("ddbSiteType");
						DropDownItem newItem = new Welririx.UI.Web.Controls.DropDownItem();

						if (owner != null && newItem != null)
						{
							newItem.ID = "ddiAsset";
							newItem.Value = "asset";
							newItem.Text = "Asset";
							newItem.Image = "";

							owner.AddItem(newItem);
							
						}
					}

					// More than one primary site: the user is told, the address, parcel and
					// property are set to null, and PrimarySite goes back to "address".
					if (nSitesCount > 1)
					{
						OpenMessageBox("This application has more than one primary location. Clearing all primary locations. Set a new primary location.");

						_applan.Address = null;
						_applan.Parcel = null;
						_applan.Property = null;

						PrimarySite = "address";
					}
				}

				if (_applan != null)
				{
					// Order matters here. Constraints are only checked when the process state key
					// is above 1, and SwapInfoControl runs last, so the info panel and dropdown
					// reflect a PrimarySite that a Never constraint may have changed to "blank".
					tempResult += SetAccess();
					tempResult += LoadSitesGrids();

					if (_applan.ProcessState.ProcessStateKey > 1)
					{
						tempResult += InitialLoadCheckConstraints();
					}

					tempResult += SwapInfoControl();
				}
			}
			else if (sCurrentPage.CompareTo("PlanBillAcctChngOptionPage.aspx") == 0)
			{
				string	sMessage = "Changing the primary site will also change the associated account.  ";
				LoadLocalString(ref sMessage, "BillAcctChangePromptMessage");

				// Fills the options page label with the localized warning that a primary site
				// change also changes the account.
				SetControlValue("Label12", sMessage);
			}

			else if (sCurrentPage.CompareTo("PlanPrimaryChkBillAcctChng.aspx") == 0)
			{
				// When the transfer needs no approval, the supervisor group and its user name and
				// password boxes are hidden and disabled, so they are not validated. The comments
				// group then takes the hidden group's top and left position.
				if (!TransferRequiresApproval())
				{
					GroupBox owner = (GroupBox)FindControl("gbSupApproval");
					if (owner != null)
					{
						owner.Visible = false;
						EditBox controlSupName = (EditBox)FindControl("ebsupusername");
						if (controlSupName != null)
						{
							controlSupName.Visible = false;
							controlSupName.Required = false;
							controlSupName.Enabled = false;
						}

						EditBox controlSupPassword = (EditBox)FindControl("ebSupPassword");
						if (controlSupPassword != null)
						{
							controlSupPassword.Visible = false;
							controlSupPassword.Enabled = false;
						}
					}

					//move the group box up
					GroupBox gbowner = (GroupBox)FindControl("gbComments");
					if (gbowner != null)
					{
						// Copies the hidden supervisor group's position so that no gap is left
						// where it was.
						gbowner.Style["Top"] = owner.Style["Top"];
						gbowner.Style["Left"] = owner.Style["Left"];
					}
				}
			}

			return tempResult;
		}	

		/// <summary>
		/// Runs on every load of a control id. It re-applies the constraint flags saved by
		/// InitialLoadCheckConstraints to the site inputs and, when the asset came from the stored
		/// application, locks the asset control and shows the localized notice.
		/// </summary>
		protected override Result InitialLoad(string id)
		{
			Result	tempResult = Result.Success;

			tempResult = base.InitialLoad(id);

			string sCurrentPage = GetCurrentPage();
			if (sCurrentPage.CompareTo("PlanChangeSiteProperty.aspx") == 0)
			{
				// Required wins over DisplayOnly. If both flags are set, only the required marks
				// are applied.
				if (PrimarySiteRequired)
				{
					// Site input ids go through GetDecoratedName before FindControl. Each control
					// is only changed if it exists on the current page.
					AddressControl ownerAddress	= (AddressControl)FindControl(GetDecoratedName("uccPlanApplicationAddress"));
					if(ownerAddress != null)
					{
						ownerAddress.Required	= true;
					}
	
					EditBox ownerParcel	= (EditBox)FindControl(GetDecoratedName("ebParcelID"));
					if(ownerParcel != null)
					{
						ownerParcel.Required	= true;
					}
	
					EditBox ownerProperty	= (EditBox)FindControl(GetDecoratedName("hebPropertyID"));
					if(ownerProperty != null)
					{
						ownerProperty.Required	= true;
					}

					AssetControl ownerAsset	= (AssetControl)FindControl(GetDecoratedName("AssetControl1"));
					if (ownerAsset != null)
					{
						ownerAsset.AssetRequired = true;
					}
				}
				else
				{
					if (PrimarySiteDisplayOnly)
					{
						// make address control a display only control
						AddressControl ownerAddress	= (AddressControl)FindControl(GetDecoratedName("uccPlanApplicationAddress"));
						if(ownerAddress != null)
						{
							ownerAddress.Type		= AddressControlBase.ControlType.ChangeSite;
						}

						EditBox ownerParcel	= (EditBox)FindControl(GetDecoratedName("ebParcelID"));
						if(ownerParcel != null)
						{
							ownerParcel.Enabled	= false;
						}
	
						EditBox ownerProperty	= (EditBox)FindControl(GetDecoratedName("hebPropertyID"));
						if(ownerProperty != null)
						{
							ownerProperty.Enabled	= false;
						}

						AssetControl ownerAsset	= (AssetControl)FindControl(GetDecoratedName("AssetControl1"));
						if (ownerAsset != null)
						{
							ownerAsset.AssetControlEnabled = false;
						}
					}
				}

				if (tempResult.IsSuccess)
				{
					// Only runs after a successful base load. The asset control stays locked
					// however the constraint flags are set.
					if (DisableAssetControl)
					{
						// load original asset controls from existing
						AssetControl ownerAsset	= (AssetControl)FindControl(GetDecoratedName("AssetControl1"));
						if (ownerAsset != null)
						{
							ownerAsset.AssetControlEnabled = false;
						}

						// inform user assets are disabled because they are in the existing application
						Label lownerAsset = (Label)FindControl("lbAssetDisable");
						if (lownerAsset != null)
						{
							lownerAsset.Text = LoadLocalString("AssetIsCurrentlyDisabled");
						}
					}
				}
			}

			return tempResult;
		}

		/// <summary>
		/// Pushes a page name onto the navigation stack. Nothing happens when the stack is missing,
		/// for example after CleanUpStateSettings.
		/// </summary>
		private void AddCurrentPage(string sCurrentPageUrl)
		{
			Stack pageNavigation = (Stack)GetStateValue(m_PAGENAV);
			if(pageNavigation != null)
			{
				pageNavigation.Push(sCurrentPageUrl);
			}
		}

		/// <summary>
		/// Pops the current page and returns the one beneath it without removing it. For example,
		/// with the approval page on top of the options page, the options page name is returned and
		/// stays on the stack. Stack.Pop and Peek throw InvalidOperationException on an empty
		/// stack, so callers need at least two entries.
		/// </summary>
		private string GetPreviousPage()
		{
			string sPageName = "";

			Stack pageNavigation = (Stack)GetStateValue(m_PAGENAV);
			if(pageNavigation != null)
			{
				pageNavigation.Pop();
				sPageName = (string)pageNavigation.Peek();
			}

			return sPageName;
		}

		/// <summary>
		/// Returns the top page name, or an empty string when no stack is saved. Peek on an empty
		/// stack throws InvalidOperationException.
		/// </summary>
		private string GetCurrentPage()
		{
			string sPageName = "";

			Stack pageNavigation = (Stack)GetStateValue(m_PAGENAV);
			if(pageNavigation != null)
			{
				sPageName = (string)pageNavigation.Peek();
			}

			return sPageName;
		}

		#endregion

		#region Public Interface

		/// <summary>
		/// Refreshes the Grid (on subsequent pages) to display the new data
		/// </summary>
		/// <returns>Returns Result.Success on a successful refresh.</returns>
		public Result RefreshCurrentGrid()
		{
			// Returns Result.NoDataFound on every path.
			Result tempResult = Result.NoDataFound;

			// A GridState stored directly under gAddressesGrid is refreshed alone. Otherwise every
			// GridState found among all control values is refreshed.
			object value = this.GetControlValue("gAddressesGrid");

			// Check for "pure" GridState controls in the controlvalues. 
			if (value is GridState)
			{
				((GridState)value).Refresh(true);				
			}
			else
			{
				// If it hasn't been found, search for GridState controls 
				// that may be the descendants to containers of some sort.
				IDictionaryEnumerator controlValuesEnum = VContext.ControlValues.GetEnumerator();

				if (controlValuesEnum != null)
				{
					while (controlValuesEnum.MoveNext())
					{
						if (controlValuesEnum.Value is GridState)
						{
							GridState gridState = controlValuesEnum.Value as GridState;
							gridState.Refresh(true);
						}
					}
				}
			}

			return tempResult;
		}

		#endregion

		#region Command Methods

		/// <summary>
		/// Clears CompList before closing without arguments, so nothing edited on this page is
		/// kept.
		/// </summary>
		public void OnPlanChangeSitePropertyCancel()
		{
			CompList.Clear();

			CloseView(false);
		}

		/// <summary>
		/// The save path: page validation, child validation, a duplicate check of the primary site
		/// against the associated sites, the associated-site constraint, address validation,
		/// linked-location rebuild and primary key capture, then ProcessSiteUpdate, preceded by the
		/// account checks when CDR Billing is licensed. The first failing step leaves its error in
		/// the returned result.
		/// </summary>
		public Result OnPlanChangeSitePropertySave()
		{
			Result result = Result.Success;
			IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID("PlanningApplication");

			if (ValidatePageControls() && result.IsSuccess)
			{
				result = ValidateChildApplets();
				// The save only continues when child validation succeeded with Information
				// severity. Any other severity returns that result with nothing saved.
				if (result.IsSuccess && result.Severity == ResultSeverity.Information && planningApplication != null)
				{
					bool isNotDuplicate = true;

					// check for duplicate entries
					foreach(IAssociatedProperty oAssocProp in planningApplication.AssociatedProperties)
					{
						// Compares the primary site with each associated row of the same type.
						// Assets must match key, floor, room and all four linear values rounded to
						// four decimals; for example, 10.00001 and 10.00004 both round to 10.0000
						// and count as equal.
						switch (oAssocProp.Type)
						{
							case ApplicationSiteOption.Address:
							
								if (oAssocProp.Address.AddressKey == planningApplication.Address.AddressKey)
								{
									isNotDuplicate = false;
								}
							
								break;

							case ApplicationSiteOption.Parcel:

								if (oAssocProp.Parcel.ParcelKey == planningApplication.Parcel.ParcelKey)
								{
									isNotDuplicate = false;
								}

								break;

							case ApplicationSiteOption.Property:

								if (oAssocProp.Property.PropertyKey == planningApplication.Property.PropertyKey)
								{
									isNotDuplicate = false;
								}

								break;

							case ApplicationSiteOption.Asset:

								// make sure linear is not duplicate
								if (oAssocProp.Asset.AssetKey == planningApplication.Asset.AssetKey && 
									oAssocProp.BuildingFloor.FloorDetailKey == planningApplication.BuildingFloor.FloorDetailKey &&
									oAssocProp.BuildingRoom.RoomDetailKey == planningApplication.BuildingRoom.RoomDetailKey &&
									Math.Round(oAssocProp.LinearFromFeet, 4) == Math.Round(planningApplication.LinearFromFeet, 4) &&
									Math.Round(oAssocProp.LinearFromMeters, 4) == Math.Round(planningApplication.LinearFromMeters, 4) &&
									Math.Round(oAssocProp.LinearToFeet, 4) == Math.Round(planningApplication.LinearToFeet, 4) &&
									Math.Round(oAssocProp.LinearToMeters, 4) == Math.Round(planningApplication.LinearToMeters, 4))
								{
									isNotDuplicate = false;
								}

								break;
						}
					}

					//duplicate
					if (!isNotDuplicate)
					{
						// A duplicate turns the result into an error, which stops every later
						// step.
						result = new Result(2290974, ResultSeverity.Error, "Duplicate Site");
					}

					bool hasValidSites = true;

					if (AssociatedSiteRequired && result.IsSuccess)
					{
						// check associated sites constraint
						int iLinkedLocationCount = 0;
						// Only user-added rows are counted, because the linked-location rows are
						// generated from the primary site. With zero such rows the save fails with
						// the constraints error.
						foreach(IAssociatedProperty oAssocProp in planningApplication.AssociatedProperties)
						{
							//only count if child is not linked location
							if (!oAssocProp.isLinkedLocation)
								iLinkedLocationCount++;
						}

						if (iLinkedLocationCount <= 0)
						{
							hasValidSites = false;
						}
					}

					//if there are no associated sites
					if (!hasValidSites)
					{
						result = new Result(2290975, ResultSeverity.Error, "Constraints failed");
					}

					if (result.IsSuccess)
					{
						if (isNotDuplicate)
						{
							// check if address object is valid
							result = CheckAddress();
							// Any severity from the address child's OnValidate other than
							// Information ends the save here with Success, so the view stays open
							// and nothing is written.
							if (result.Severity != ResultSeverity.Information)
							{
								return Result.Success;
							}

							// Rebuilds the linked-location rows from whichever primary key is set
							// before the key capture below.
							if (result.IsSuccess)
								result = FillLinkedLocation();

							// Any failure from address validation or the rebuild is replaced by a
							// single "Linked Sites Error" result.
							if (!result.IsSuccess)
								result = new Result(2290973, ResultSeverity.Error, "Linked Sites Error");

							// make sure no errors
							if (result.IsSuccess)
							{
								// saved primary key of linked values into planning application primary sites object
								int primaryKey = 1;
								// Location is remembered before the address-specific refill and
								// grid reload, and written back afterwards, so its value is the
								// same as before the refill.
								string lastLocation = planningApplication.Location;

								// For an address primary, the key comes from the AddressFullApplet
								// child (1 if that child is missing) and the linked rows are
								// rebuilt for it. For any other primary, the address is cleared
								// and its key set to 1.
								if (PrimarySite.Equals("address"))
								{
									GetPrimaryKey("Welririx.Property.AddressFullApplet", out primaryKey);
									planningApplication.Address.AddressKey = primaryKey;
									result = FillLinkedLocation(ApplicationSiteOption.Address, primaryKey);
									result += LoadSitesGrids();
									planningApplication.Location = lastLocation;
								}
								else
								{
									result = planningApplication.Address.Clear();
									planningApplication.Address.AddressKey = 1;
								}

								if (result.IsSuccess)
								{
									// if CDR Billing, check account assignment and process site update
									if (CurrentUser.HasPurchasedServerLicense("CDR Billing"))
									{
										// The site update and the account key update run only when
										// the account check succeeds with a code other than
										// 2290988. That code returns its result with nothing
										// saved.
										result = HasAccountChanged((ICommonApplication)planningApplication, (short)planningApplication.ApplicationType.AccountTypeConfiguration);
										if (result.IsSuccess && result.Code != 2290988)
										{
											result = ProcessSiteUpdate(planningApplication, true);

											if (result.IsSuccess)
											{
												result = UpdateAccountKey(planningApplication as ICommonApplication);
											}
										}
									}
									else
										result = ProcessSiteUpdate(planningApplication, true);
								}
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Loads the stored associated rows for the application and opens the "Update Sites"
		/// transaction. Stored rows missing from the in-memory collection are deleted, for example
		/// stored keys 5, 6, 7 against in-memory 5, 7 deletes key 6. The application is then
		/// updated. Success commits and optionally closes the view; failure reloads the grids and
		/// rolls back.
		/// </summary>
		private Result ProcessSiteUpdate(IPlanningApplication oAPPLAN, bool bCloseView)
		{
			Result result = Result.Success;

			//if AssociatedProperty is deleted in the grid, we need to delete the Associated Property from the Associated Property Collection
			//Deleting from the AP collection doesn't work because deleted keys are not translated in the applet
			IAssociatedPropertyCollection oAssociatedPropertyCollection = (IAssociatedPropertyCollection)NewComponent("Welririx.CDR.Planning.AssociatedPropertyCollection");
			if (oAssociatedPropertyCollection != null)
			{
				oAssociatedPropertyCollection.PlanningApplication = oAPPLAN.PlanningApplicationKey;
				result = oAssociatedPropertyCollection.Load();
				if (result.IsSuccess)
				{
					//populate from collection Associated Properties that were deleted in the grid
					oAssociatedPropertyCollection.BeginTransaction("Update Sites");
					// Each stored row is matched by AssociatedPropertyKey. A row with no in-memory
					// match is loaded fresh by key and deleted through its own component.
					foreach (IAssociatedProperty oAssociatedProperty in oAssociatedPropertyCollection)
					{
						bool isDeleted = true;
						foreach(IAssociatedProperty oAssocProp in oAPPLAN.AssociatedProperties)
						{
							if (oAssociatedProperty.AssociatedPropertyKey == oAssocProp.AssociatedPropertyKey)
							{
								isDeleted = false;
								break;
							}
						}
						//if this Associated Property is in the collection, but not in the AP grid, it must have been deleted
						if (isDeleted)
						{
							IAssociatedProperty oToBeDeletedAssociatedProerty = (IAssociatedProperty)NewComponent("Welririx.CDR.Planning.AssociatedProperty");
							if(oToBeDeletedAssociatedProerty != null)
							{
								oToBeDeletedAssociatedProerty.AssociatedPropertyKey = oAssociatedProperty.AssociatedPropertyKey;
								result = oToBeDeletedAssociatedProerty.LoadByKey();
								if (result.IsSuccess)
								{
									// Delete results are added to the load result, so a failed
									// delete makes the update below skip and leads to a rollback.
									result += oToBeDeletedAssociatedProerty.DeleteAssociatedProperty();
								}
							}
							else
							{
								OpenMessageBox("Cannot create AssociatedProperty component.");
							}
						}
					}
					
					//try to save the changed AP in the grid & delete the deleted AP from the AP collextion
					if (result.IsSuccess)
					{
						if (result.IsSuccess)
						{
							// Collections are processed recursively so the application's
							// associated property changes are saved with it.
							oAPPLAN.ProcessCollectionsRecursively = true;
							result = oAPPLAN.UpdateApplication();

							if (result.IsSuccess)
							{
								oAssociatedPropertyCollection.CommitTransaction("Update Sites");
								int nPK = oAPPLAN.PlanningApplicationKey;
								string sAppNum = oAPPLAN.ApplicationNumber;
								if (bCloseView)
								{
									// CloseView receives ten arguments: the application key
									// appears three times, the success text and application number
									// form the message, and the viewer applet name is given.
									// OnFinalBillingAccountChangePrompt builds the same array.
									object[] oArgs = new object[10];
									oArgs[0] = nPK;
									oArgs[1] = null;
									oArgs[2] = true;
									oArgs[3] = true;
									oArgs[4] = nPK;
									oArgs[5] = "Successfully changed sites for Application #";
									oArgs[6] = sAppNum;
									oArgs[7] = "";
									oArgs[8] = "Welririx.CDR.Planning.PlanApplicationViewerApplet";
									oArgs[9] = nPK;
									CloseView(oArgs);
								}
							}
							else 
							{
								LoadSitesGrids();
								oAssociatedPropertyCollection.RollBackTransaction("Update Sites");
							}
						}
						else
						{
							LoadSitesGrids();
							oAssociatedPropertyCollection.RollBackTransaction("Update Sites");
						}
					}
					else
					{
						LoadSitesGrids();
						oAssociatedPropertyCollection.RollBackTransaction("Update Sites");
					}
				}
				else
				{
					oAssociatedPropertyCollection.RollBackTransaction("Update Sites");
				}
			}
			else
			{
				OpenMessageBox("Cannot create AssociatedProperty collection component.");
			}

			return result;
		}

		#endregion

		#region PlanningApplicationPopup

		/// <summary>
		/// Opens the application type popup with a select-keys path. The popup's close event runs
		/// APTypePopupClosed.
		/// </summary>
		public void APTypePopupSearch()
		{
			string sSelectKeys = "/Application/Start Application/Start Application";

			CallChildApplet("Welririx.CDR.Planning.PlanApplTypePopupApplet", new EventDelegate(APTypePopupClosed), true, sSelectKeys);
		}

		/// <summary>
		/// For each selected row, a cell bound to ApplicationTypeKey sets the application's type
		/// key when the key is above 1. A cell bound to the type name writes its text into the
		/// control that raised the event. Int32.Parse throws on a non-numeric key.
		/// </summary>
		public Result APTypePopupClosed(params object[] val)
		{
			if ((val != null) && (val.Length > 0) && val[0] is GridState)
			{
				GridState item = val[0] as GridState;

				if ((item != null) && (item.SelectedRows.Count > 0))
				{
					foreach (GridState.GridRow row in item.SelectedRows)
					{
						foreach (GridState.GridCell cell in row.Cells)
						{
							// Cells whose column has no ID are skipped.
							if (cell.Column.ID != null)
							{
								if (cell.Column.Bind.CompareTo("ApplicationType.ApplicationTypeKey") == 0)
								{
									int key = Int32.Parse(cell.Value.ToString());
									if (key > 1)
									{
										IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID("PlanningApplication");
										
										if(planAppl != null)
										{
											planAppl.ApplicationType.ApplicationTypeKey = key;
										}
									}
								}
								else if (cell.Column.Bind.CompareTo("ApplicationType.ApplicationType") == 0)
								{
									SetControlValue(VContext.SourceID, cell.Value.ToString());
								}       
							}
						}
					}
				}
			}

			return Result.Success;
		}

		#endregion	
	
		#region PlanningApplicationsPopup

		public Result PlanApplicationsPopup()
		{
			Result tempResult = Result.Success;
			object[] oArgs = new object[1];
			oArgs[0] = true;

			//VContext.SourceID of launch point is 'InstanceID_Text' in PlanLookupApplication and gives an error
			VContext.Session[SessionPopupSource] = VContext.SourceID;

			// The true argument is passed to the applications popup. PopupClosed later uses the
			// source id saved in session to know which control to fill.
			tempResult = CallChildApplet("Welririx.CDR.Planning.PlanApplicationsPopupApplet", new EventDelegate(PopupClosed), oArgs);

			return tempResult;
		}

		/// <summary>
		/// Acts only when the first value is a GridState and a source id is saved. The session key
		/// is removed before the control is written, so a second close event changes nothing. The
		/// selected key is written as a string.
		/// </summary>
		public Result PopupClosed(params object[] info)
		{
			if (info != null && info.Length > 0 && info[0] is GridState && VContext.Session[SessionPopupSource] != null)
			{
				string sourceKey = (string)VContext.Session[SessionPopupSource];
				VContext.Session.Remove(SessionPopupSource);

				GridState selectedAccount = info[0] as GridState;

				if (selectedAccount.SelectedKey != null)
					return SetControlValue(sourceKey, Converter.CastToString(selectedAccount.SelectedKey));
			}

			return Result.Success;
		}

		#endregion

		#region Load Sites Grids

		/// <summary>
		/// Finds the grids whose control ids contain grLinkSite and grAssocProp and refreshes each
		/// one that exists. The result is always Success.
		/// </summary>
		public Result LoadSitesGrids()
		{
			Result tempResult = Result.Success;

			GridState ogrLinkSite = (GridState)this.GetControlValueContaining("grLinkSite");
			GridState ogrAssocProp = (GridState)this.GetControlValueContaining("grAssocProp");

			if (ogrLinkSite != null)
				ogrLinkSite.Refresh(true);

			if (ogrAssocProp != null)
				ogrAssocProp.Refresh(true);

			return tempResult;
		}

		#endregion

		#region Site/Drawer Methods

		/// <summary>
		/// Removes every linked-location row from the application's associated properties and then
		/// refreshes the grids. Rows are first gathered into a separate collection, so the removal
		/// does not run inside the loop over AssociatedProperties. The result holds only the last
		/// Remove result, or Success when there was nothing to remove.
		/// </summary>
		public Result ClearLinkedLocation()
		{
			Result			result = Result.Success;
			IPlanningApplication		planAppl = (IPlanningApplication)CompList.GetByID("PlanningApplication");

			if (planAppl != null)
			{
				IAssociatedPropertyCollection assocProperties = (IAssociatedPropertyCollection)NewComponent("Welririx.CDR.Planning.AssociatedPropertyCollection", CurrentUser);
			
				foreach(IAssociatedProperty assocProp in planAppl.AssociatedProperties)
				{
					if (assocProp.isLinkedLocation)
					{
						assocProperties.Add(assocProp);
					}
				}

				foreach(IAssociatedProperty assocProp in assocProperties)
				{
					result = planAppl.AssociatedProperties.Remove(assocProp);
				}
			}

			LoadSitesGrids();

			return result;
		}

		/// <summary>
		/// Called by all other FillLinkedLocations to get the primary key
		/// </summary>
		/// <returns></returns>
		private Result FillLinkedLocation()
		{
			// Picks the primary key by the order address, property, parcel, asset; a key only
			// counts when it is above 1. For example, address key 1 and property key 40 rebuild
			// from the property. With no usable key, the linked rows are only cleared.
			Result result = Result.Success;
			IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID("PlanningApplication");

			if (planAppl != null)
			{
				if (planAppl.Address.AddressKey > 1)
				{
					result = FillLinkedLocation(ApplicationSiteOption.Address, planAppl.Address.AddressKey);
				}
				else if (planAppl.Property.PropertyKey > 1)
				{
					result = FillLinkedLocation(ApplicationSiteOption.Property, planAppl.Property.PropertyKey);
				}
				else if (planAppl.Parcel.ParcelKey > 1)
				{
					result = FillLinkedLocation(ApplicationSiteOption.Parcel, planAppl.Parcel.ParcelKey);
				}
				else if (planAppl.Asset.AssetKey > 1)
				{
					result = FillLinkedLocation(ApplicationSiteOption.Asset, planAppl.Asset.AssetKey);
				}
				else
				{
					//if a child is deleted before parent, new parent is found but the child records are still in the database
					result = ClearLinkedLocation();
				}
			}

			return result;
		}

		/// <summary>
		/// Called by all site popups to populate an AssociatedProperty
		/// </summary>
		/// <param name="type"></param>
		/// <param name="key"></param>
		/// <returns></returns>
		public Result FillLinkedLocation(ApplicationSiteOption type, int key)
		{
			// A key above 1 becomes the application's key for the given type. Keys of 1 or below
			// leave the stored keys alone, but the linked rows are still cleared and
			// FillLinkedProperties regenerates them from the application.
			Result result = Result.Success;
			IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID("PlanningApplication");

			if (planAppl != null)
			{
				if (key > 1)
				{
					switch (type)
					{
						case ApplicationSiteOption.Address:
							planAppl.Address.AddressKey = key;
							break;
						case ApplicationSiteOption.Parcel:
							planAppl.Parcel.ParcelKey = key;
							break;
						case ApplicationSiteOption.Property:
							planAppl.Property.PropertyKey = key;
							break;
						case ApplicationSiteOption.Asset:
							planAppl.Asset.AssetKey = key;
							break;
					}
				}

				result = ClearLinkedLocation();

				if (result.IsSuccess)
				{
					result = planAppl.FillLinkedProperties();
				}
			}
			
			return result;
		}

		/// <summary>
		/// force address validation before save
		/// click save in child to validate address object
		/// </summary>
		/// <returns></returns>
		private Result CheckAddress()
		{
			Result		result = Result.Success;

			// When the address child applet exists, its OnValidate result is returned as is. Save
			// reads the severity of that result to decide whether to go on.
			VisualDelegate vd = FindChild("Welririx.Property.AddressFullApplet");
			if (vd != null)
			{
				return CallChildApplet(vd, "OnValidate");
			}

			return result;
		}

		/// <summary>
		/// Popup system search for Property ID
		/// </summary>
		/// <returns></returns>
		public Result PropertyIDPopupSearch()
		{
			Result		result = Result.Success;

			// The single true argument is passed to the property search popup, as in the other
			// popups here.
			object[] info = new object[1];
			info[0] = true;

			result = CallChildApplet("Welririx.CDR.PropertySearchPopupApplet", new EventDelegate(PropertyIDPopupClosed), info);

			return result;
		}

		/// <summary>
		/// called when the property id popup is closed
		/// </summary>
		/// <param name="val"></param>
		/// <returns></returns>
		public Result PropertyIDPopupClosed(params object[] val)
		{
			// Starts by setting the property key to 1, so closing the popup with no choice clears
			// the primary property. A selected key above 1 is loaded, and the linked rows and
			// grids are rebuilt only when the load found data. The first value must be a GridState
			// whose SelectedKey is an int.
			Result result = Result.Success;

			IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID("PlanningApplication");

			// set property key to 1 by default
			// if no property is selected, primary site will be cleared
			planAppl.Property.PropertyKey = 1;

			if (val != null && val.Length > 0 && val[0].ToString() != "null")
			{
				int selectedKey = (int)((GridState)(val[0])).SelectedKey;
				if(selectedKey > 1)
				{
					planAppl.Property.PropertyKey = selectedKey;
					result = planAppl.Property.LoadByKey();

					if (result.IsSuccess && !result.IsNoDataFound)
					{
						result = FillLinkedLocation(ApplicationSiteOption.Property, selectedKey);

						if (result.IsSuccess)
						{
							result = LoadSitesGrids();
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Reads the site type dropdown and removes the linked rows. It then keeps only the chosen
		/// kind of site on the application, clearing the other site components and, outside the
		/// asset branch, zeroing the floor, room and linear values. Child applets that belong to
		/// other kinds are cleared. The info panel is swapped at the end.
		/// </summary>
		public void OnSelectSiteRule()
		{
			string siteType = (string)GetControlValue("ddbSiteType");
			IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID("PlanningApplication");

			if (planAppl != null)
			{
				ClearLinkedLocation();

				if (siteType == "address")
				{
					// Address keeps the address child applet and removes only the attached asset
					// control applets.
					ClearChildAsset(); //only clear asset control

					PrimarySite = "address";

					planAppl.Parcel.Clear();
					planAppl.Property.Clear();
					planAppl.Asset.Clear();
					planAppl.BuildingFloor.Clear();
					planAppl.BuildingRoom.Clear();

					planAppl.LinearFromFeet = 0;
					planAppl.LinearFromMeters = 0;
					planAppl.LinearToFeet = 0;
					planAppl.LinearToMeters = 0;
				}
				else
				{
					// Every choice other than address clears the address child. An unknown value
					// does this and nothing else before the info panel swap.
					ClearChildAddress();

					if (siteType == "parcel")
					{
						ClearChildAsset();

						PrimarySite = "parcel";

						planAppl.Address.Clear();
						planAppl.Property.Clear();
						planAppl.Asset.Clear();
						planAppl.BuildingFloor.Clear();
						planAppl.BuildingRoom.Clear();

						planAppl.LinearFromFeet = 0;
						planAppl.LinearFromMeters = 0;
						planAppl.LinearToFeet = 0;
						planAppl.LinearToMeters = 0;
					}
					else if (siteType == "property")
					{
						ClearChildAsset();

						PrimarySite = "property";

						planAppl.Parcel.Clear();
						planAppl.Address.Clear();
						planAppl.Asset.Clear();
						planAppl.BuildingFloor.Clear();
						planAppl.BuildingRoom.Clear();

						planAppl.LinearFromFeet = 0;
						planAppl.LinearFromMeters = 0;
						planAppl.LinearToFeet = 0;
						planAppl.LinearToMeters = 0;
					}
					else if (siteType == "asset")
					{
						// The asset branch leaves the asset key, floor, room and linear values as
						// they are, so an asset chosen earlier survives the type change.
						PrimarySite = "asset";

						planAppl.Parcel.Clear();
						planAppl.Address.Clear();
						planAppl.Property.Clear();

						//if use has changed site type to asset as a result of copying from existing application,
						//restore the asset from the original asset, so original asset and original database state
						//can be restored
						if (DisableAssetControl)
						{
							// Restores the snapshot taken in InitialLoad, so the asset from the
							// stored application comes back unchanged while its control stays
							// disabled.
							planAppl.Asset.AssetKey = OriginalAsset.Asset.AssetKey;
							planAppl.LinearFromFeet = OriginalAsset.LinearFromFeet;
							planAppl.LinearFromMeters = OriginalAsset.LinearFromMeters;
							planAppl.LinearToFeet = OriginalAsset.LinearToFeet;
							planAppl.LinearToMeters = OriginalAsset.LinearToMeters;
							planAppl.BuildingFloor.FloorDetailKey = OriginalAsset.BuildingFloor.FloorDetailKey;
							planAppl.BuildingRoom.RoomDetailKey = OriginalAsset.BuildingRoom.RoomDetailKey;

							// Its result is ignored; the linked rows are rebuilt from the restored
							// asset key.
							FillLinkedLocation(); //creates the linked location that will persist in the database

							//refresh the linked site display grid
							LoadSitesGrids();
						}
						
					}
				}

				SwapInfoControl();
			}
			else
			{
				OpenMessageBox("Unable to get PlanningApplication from the CompList.");
			}
		}

		#endregion

		#region Child Applet methods

		/// <summary>
		/// clear address child
		/// </summary>
		/// <returns></returns>
		private Result ClearChildAddress()
		{
			// Calls the address child's ClearAddress with false when that child is present.
			// Otherwise it returns Success.
			Result		result = Result.Success;

			VisualDelegate vd = FindChild("Welririx.Property.AddressFullApplet");
			if (vd != null)
			{
				result = this.CallChildApplet(vd, "ClearAddress", false);
			}
			return result;
		}

		/// <summary>
		/// Removes every child applet whose id contains the AssetControl name. The ids are gathered
		/// first and removed afterwards, so ChildDelegates is not changed while it is being looped
		/// over.
		/// </summary>
		private void ClearChildAsset()
		{
			//Will remove all the asset controls that may be attached
			System.Collections.ArrayList aRemovedAssetApplets = new System.Collections.ArrayList();

			foreach (VisualDelegate oChild in ChildDelegates)
			{
				if (oChild.AppletID.Contains("Welririx.AssetManagement.AssetControl"))
				{
					aRemovedAssetApplets.Add(oChild.AppletID);
				}
			}

			foreach (object oKey in aRemovedAssetApplets)
			{
				RemoveChild(oKey.ToString());
			}
		}

		#endregion

		/// <summary>
		/// Swaps the applet information aspx and ucl pages
		/// </summary>
		/// <returns></returns>
		private Result SwapInfoControl()
		{
			// Loads the info control for the current PrimarySite. The asset path is built with
			// UrlCombine; the others are joined with a slash. An unmatched or null PrimarySite
			// swaps nothing. The dropdown is always set to PrimarySite afterwards so the two stay
			// in step.
			Result		result = Result.Success;

			if (PrimarySite == "property")
			{
				// planning info
				result = this.SwapView("ctlInfo", PagePath + "/PlanningInfoProperty.ascx");
			}
			else if (PrimarySite == "address")
			{
				// planning info
				result = this.SwapView("ctlInfo", PagePath + "/PlanningInfoAddress.ascx");
			}
			else if (PrimarySite == "parcel")
			{
				// planning info
				result = this.SwapView("ctlInfo", PagePath + "/PlanningInfoParcel.ascx");
			}
			else if (PrimarySite == "asset")
			{
				string path = Utilities.UrlCombine(PagePath, "InfoAsset.ascx");
				result = this.SwapView("ctlInfo", path);
			}
			else if (PrimarySite == "blank")
			{
				result = result + this.SwapView("ctlInfo", PagePath + "/PlanDetailBlankPage.ascx");
			}

			SetControlValue("ddbSiteType", PrimarySite);

			return result;
		}

		#region Sites Drawer

		/// <summary>
		/// continues by adding an associated site
		/// </summary>
		/// <returns></returns>
		public Result Continue()
		{	
			// Moves on to adding an associated site by running OnAssocPropAdd.
			Result result = Result.Success;

			result += OnAssocPropAdd();

			return result;
		}

		/// <summary>
		/// Refreshes the Associated Property Grid to display the new data
		/// </summary>
		/// <returns>Returns Result.Success on a successful refresh.</returns>
		public Result RefreshAssocPropGrid()
		{

			// Both site grids are refreshed through LoadSitesGrids, and that result replaces the
			// initial NoDataFound.
			Result tempResult = Result.NoDataFound;

			tempResult = LoadSitesGrids();

			return tempResult;
		}

		/// <summary>
		/// Each component selected on the map becomes a new associated property of the matching
		/// type and goes through OnAssocPopupClosed, which validates it and adds it. Assets are
		/// only taken when asset support is on. A component of another kind is passed on without a
		/// key, and OnAssocPopupClosed only adds rows whose key for their type is above 1.
		/// </summary>
		public Result OnSelectFromMapDrawer(ComponentList complist)
		{
			Result result = Result.Success;

			IDictionaryEnumerator compListenumerator = (IDictionaryEnumerator) complist.GetEnumerator();

			if (compListenumerator != null)
			{
				while (compListenumerator.MoveNext())
				{
					// A new one-element argument array is built for each map component.
					object[] oDelegateInfo = new object[1];

					// Take the component from the enumerator
					IComponent oComp = compListenumerator.Value as IComponent;
					IAssociatedProperty appl = NewComponent<IAssociatedProperty>();

					if (oComp != null)
					{
						if (oComp is IAddress)
						{
							appl.Address.AddressKey = ((IAddress)oComp).AddressKey;
							appl.Type = ApplicationSiteOption.Address;
						}
						else if (oComp is IParcel)
						{
							appl.Parcel.ParcelKey = ((IParcel)oComp).ParcelKey;
							appl.Type = ApplicationSiteOption.Parcel;
						}
						else if (oComp is IPropertyInformation)
						{
							appl.Property.PropertyKey = ((IPropertyInformation)oComp).PropertyKey;
							appl.Type = ApplicationSiteOption.Property;
						}
						else if (oComp is IBaseAsset && HasAsset)
						{
							appl.Asset.AssetKey = ((IBaseAsset)oComp).AssetKey;
							appl.Type = ApplicationSiteOption.Asset;
						}

						oDelegateInfo[0] = appl;

						OnAssocPopupClosed(oDelegateInfo);
					}
					else
					{
						OpenMessageBox("Unable to get Component from the CompList.");
					}
				}
			}

			return result;
		}

		/// <summary>
		/// For each component removed on the map, gathers the associated rows whose type and key
		/// match it, removes them from the application, and refreshes the grid. The gathering
		/// collection is created once before the loop, so it keeps rows from earlier components.
		/// </summary>
		public Result OnRemoveFromMapDrawer(ComponentList complist)
		{
			Result result = Result.Success;

			IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID("PlanningApplication");

			IDictionaryEnumerator compListenumerator = (IDictionaryEnumerator) complist.GetEnumerator();

			if (compListenumerator != null)
			{

				IAssociatedPropertyCollection assocProperties = (IAssociatedPropertyCollection)NewComponent("Welririx.CDR.Planning.AssociatedPropertyCollection");

				while (compListenumerator.MoveNext())
				{
				
					// Take the component from the enumerator
					IComponent oComp = compListenumerator.Value as IComponent;

					if (oComp != null)
					{
						foreach(IAssociatedProperty assocProp in planAppl.AssociatedProperties)
						{
							switch (assocProp.Type)
							{
								case ApplicationSiteOption.Address:
							
									if (oComp is IAddress && assocProp.Address.AddressKey == ((IAddress)oComp).AddressKey)
									{
										assocProperties.Add(assocProp);
									}
							
									break;

								case ApplicationSiteOption.Parcel:

									if (oComp is IParcel && assocProp.Parcel.ParcelKey == ((IParcel)oComp).ParcelKey)
									{
										assocProperties.Add(assocProp);
									}

									break;

								case ApplicationSiteOption.Property:

									if (oComp is IPropertyInformation && assocProp.Property.PropertyKey == ((IPropertyInformation)oComp).PropertyKey)
									{
										assocProperties.Add(assocProp);
									}

									break;

								case ApplicationSiteOption.Asset:

									if (oComp is IBaseAsset && assocProp.Asset.AssetKey == ((IBaseAsset)oComp).AssetKey)
									{
										assocProperties.Add(assocProp);
									}

									break;
							}
						}
					}
					else
					{
						OpenMessageBox("Unable to get PlanningApplication from the CompList.");
					}
					foreach(IAssociatedProperty assocProp in assocProperties)
					{
						planAppl.AssociatedProperties.Remove(assocProp);
					}

					result = RefreshAssocPropGrid();
				}
			}

			return result;
		}

		/// <summary>
		/// Called when set as primary hit. Sets the selected primary site
		/// </summary>
		/// <param name="SelectedComp"></param>
		/// <returns></returns>
		public Result OnMapDrawerSetLocation(IComponent SelectedComp)
		{
			// Makes a map selection the primary site. The component must be loaded and have an int
			// primary key above 1. The dropdown is set first because OnSelectSiteRule reads it to
			// decide which sites to clear. FillLinkedProperties then regenerates the linked rows,
			// and the grids reload only on success.
			Result result = Result.Success;

			IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID("PlanningApplication");

			// check for planning application
			if (planAppl == null)
			{
				OpenMessageBox("Unable to get Application from the CompList.");
				return result;
			}

			if (SelectedComp != null && SelectedComp.IsLoaded && SelectedComp.PrimaryKey is int && Converter.CastToInt(SelectedComp.PrimaryKey) > 1)
			{
				if (SelectedComp is IAddress)
				{
					SetControlValue("ddbSiteType", "address");

					int key = ((IAddress)SelectedComp).AddressKey;
					planAppl.Address.AddressKey = key;
				}
				else if (SelectedComp is IParcel)
				{

					SetControlValue("ddbSiteType", "parcel");

					planAppl.Parcel.ParcelKey = ((IParcel)SelectedComp).ParcelKey;
				}
				else if (SelectedComp is IPropertyInformation)
				{
					SetControlValue("ddbSiteType", "property");

					planAppl.Property.PropertyKey = ((IPropertyInformation)SelectedComp).PropertyKey;
	
				}
				else if (SelectedComp is IBaseAsset && HasAsset)
				{
					// An asset only becomes primary with asset support on. Otherwise no key is
					// written, but OnSelectSiteRule still runs with the dropdown's current value.
					SetControlValue("ddbSiteType", "asset");

					planAppl.Asset.AssetKey = ((IBaseAsset)SelectedComp).AssetKey;
				}

				OnSelectSiteRule(); // clears fields and load buildings and rooms
				result += planAppl.FillLinkedProperties();

				if (result.IsSuccess)
				{
					// Select primary grid
					result += LoadSitesGrids();
				}
			}
			
			return result;
		}

		/// <summary>
		/// Removes from memory each key the grid marked as deleted. The stored rows are deleted
		/// later, when ProcessSiteUpdate finds them missing from the in-memory collection during
		/// save.
		/// </summary>
		public Result OnAssocPropDelete()
		{
			Result result = Result.Success;

			IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID("PlanningApplication");
			if (planAppl != null)
			{
				GridState ogrAssocProp = (GridState)GetControlValueContaining("grAssocProp");
				if (ogrAssocProp != null)
				{
					foreach (int assocPropKey in ogrAssocProp.DeletedKeys)
					{
						planAppl.AssociatedProperties.RemoveByKey(assocPropKey);
					}
				}
				else
				{
					OpenMessageBox("Could not get GridState.");
				}
			}
			else
			{
				OpenMessageBox("Could not get Planning Application from CompList.");
			}

			RefreshAssocPropGrid();

			return result;
		}

		/// <summary>
		/// Returns true only when isAssocPropADuplicate reports NoDataFound and the row does not
		/// equal the primary site. isNotPrimary becomes true when the row matches the primary site,
		/// using the same field and rounding rules as the save check. Each rejection shows a
		/// localized message; with no application, false is returned with no message.
		/// </summary>
		private bool ValidateAssociatedSite(IAssociatedProperty oProp)
		{
			bool		isOkay = false;
			string		sLinkedSite = "AssocLinked";
			string		sAssocAsPrimary = "AssocAsPrimary";
			
			//check for planning application object
			IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID("PlanningApplication");
			if (planAppl != null)
			{
				// check against duplicate
				if (planAppl.isAssocPropADuplicate(oProp).IsNoDataFound)
				{
					// dont associate with itself
					bool isNotPrimary = false;
					switch (oProp.Type)
					{
						case ApplicationSiteOption.Address:
							if (planAppl.Address.AddressKey == oProp.Address.AddressKey)
							{
								isNotPrimary = true;
							}
							break;

						case ApplicationSiteOption.Parcel:
							if (planAppl.Parcel.ParcelKey == oProp.Parcel.ParcelKey)
							{
								isNotPrimary = true;
							}
							break;

						case ApplicationSiteOption.Property:
							if (planAppl.Property.PropertyKey == oProp.Property.PropertyKey)
							{
								isNotPrimary = true;
							}
							break;

						case ApplicationSiteOption.Asset:
							// make sure linear is not duplicate
							if (planAppl.Asset.AssetKey == oProp.Asset.AssetKey &&
								planAppl.BuildingFloor.FloorDetailKey == oProp.BuildingFloor.FloorDetailKey &&
								planAppl.BuildingRoom.RoomDetailKey == oProp.BuildingRoom.RoomDetailKey &&
								Math.Round(planAppl.LinearFromFeet, 4) == Math.Round(oProp.LinearFromFeet, 4) &&
								Math.Round(planAppl.LinearFromMeters, 4) == Math.Round(oProp.LinearFromMeters, 4) &&
								Math.Round(planAppl.LinearToFeet, 4) == Math.Round(oProp.LinearToFeet, 4) &&
								Math.Round(planAppl.LinearToMeters, 4) == Math.Round(oProp.LinearToMeters, 4))
							{
								isNotPrimary = true;
							}
							break;
					}

					// show error
					if (!isNotPrimary)
					{
						isOkay = true;
					}
					else
					{
						OpenMessageBox(LoadLocalString(sAssocAsPrimary));
					}
				}
				else
				{
					OpenMessageBox(LoadLocalString(sLinkedSite));
				}
			}

			return isOkay;
		}

		/// <summary>
		/// obj[0] holds the row key. The row is found and copied into a fresh component, so edits
		/// in the select applet do not touch the grid row until OnAssocChangeClosed accepts them.
		/// </summary>
		public Result OnAssocPropChange(params object[] obj)
		{
			IPlanningApplication _applan = (IPlanningApplication)CompList.GetByID(m_APPLAN);
			
			Result tempResult = Result.Success;

			// Validate any applets loaded on this view
			tempResult = ValidateChildApplets();

			if (tempResult.IsSuccess && _applan != null)
			{
				IAssociatedProperty oAssociatedPropertyToBeUpdated = NewComponent<IAssociatedProperty>();

				tempResult = _applan.AssociatedProperties.FindByKey(obj[0], ref oAssociatedPropertyToBeUpdated);

				IAssociatedProperty oCleanComponent = NewComponent<IAssociatedProperty>();
				// The copy result is added to the find result, which is returned if the popup call
				// is not reached.
				tempResult += oCleanComponent.CopyFrom(oAssociatedPropertyToBeUpdated);

				tempResult += CallChildApplet("Welririx.CDR.Planning.PlanAssociatedPropertySelectApplet", new EventDelegate(OnAssocChangeClosed), oCleanComponent);
			}
			return tempResult;
		}

		/// <summary>
		/// After validation, the original row is found by key and its fields are overwritten one by
		/// one, so the grid row is updated in place rather than added again. Floor and room are
		/// assigned as whole objects, while the other sites copy only their keys.
		/// </summary>
		public Result OnAssocChangeClosed(params object[] obj)
		{
			Result result = Result.Success;

			if (obj.Length > 0)
			{
				IAssociatedProperty appl = (IAssociatedProperty)obj[0];
				if (appl != null)
				{
					//The current application
					IPlanningApplication _applan = (IPlanningApplication)CompList.GetByID("PlanningApplication");

					if (_applan != null && ValidateAssociatedSite(appl))
					{
						IAssociatedProperty oOriginalAssociatedProperty = NewComponent<IAssociatedProperty>();
						result = _applan.AssociatedProperties.FindByKey(appl.AssociatedPropertyKey, ref oOriginalAssociatedProperty);

						//update associated property properly in the grid, not just 'append'
						oOriginalAssociatedProperty.Type = appl.Type;
						oOriginalAssociatedProperty.SiteRelationship = appl.SiteRelationship;
						oOriginalAssociatedProperty.SiteStatus = appl.SiteStatus;
						oOriginalAssociatedProperty.StartDateTime = appl.StartDateTime;
						oOriginalAssociatedProperty.EndDateTime = appl.EndDateTime;
						oOriginalAssociatedProperty.Comments = appl.Comments;
						oOriginalAssociatedProperty.Address.AddressKey = appl.Address.AddressKey;
						oOriginalAssociatedProperty.Asset.AssetKey = appl.Asset.AssetKey;
						oOriginalAssociatedProperty.Property.PropertyKey = appl.Property.PropertyKey;
						oOriginalAssociatedProperty.Parcel.ParcelKey = appl.Parcel.ParcelKey;
						oOriginalAssociatedProperty.BuildingFloor = appl.BuildingFloor;
						oOriginalAssociatedProperty.BuildingRoom = appl.BuildingRoom;
						oOriginalAssociatedProperty.LinearFromFeet = appl.LinearFromFeet;
						oOriginalAssociatedProperty.LinearToFeet = appl.LinearToFeet;
						oOriginalAssociatedProperty.LinearFromMeters = appl.LinearFromMeters;
						oOriginalAssociatedProperty.LinearToMeters = appl.LinearToMeters;

						result += RefreshAssocPropGrid();
					}	
				}
			}

			return result;
		}

		/// <summary>
		/// Only opens the select applet when child validation succeeds and is not Cancel. The null
		/// argument asks for a new row, which OnAssocPopupClosed receives.
		/// </summary>
		public Result OnAssocPropAdd()
		{
			Result		result = Result.Success;

			// Validate any applets loaded on this view
			result = ValidateChildApplets();

			if (result.IsSuccess && result.Severity != ResultSeverity.Cancel)
			{
				result = this.CallChildApplet("Welririx.CDR.Planning.PlanAssociatedPropertySelectApplet", new EventDelegate(OnAssocPopupClosed), null);
			}

			return result;
		}

		/// <summary>
		/// Adds the returned row only when the key for its type is above 1. It gets the
		/// collection's next available key and is marked as not a linked location, and it is added
		/// and the grid refreshed only if ValidateAssociatedSite accepts it.
		/// </summary>
		public Result OnAssocPopupClosed(params object[] obj)
		{
			Result		result = Result.Success;

			if (obj.Length > 0)
			{
				IAssociatedProperty appl = (IAssociatedProperty)obj[0];
				if (appl != null)
				{
					//only save site that has a key
					if ((appl.Type == ApplicationSiteOption.Address && appl.Address.AddressKey > 1)
						|| (appl.Type == ApplicationSiteOption.Asset && appl.Asset.AssetKey > 1)
						|| (appl.Type == ApplicationSiteOption.Parcel && appl.Parcel.ParcelKey > 1)
						|| (appl.Type == ApplicationSiteOption.Property && appl.Property.PropertyKey > 1))
					{
						//The current application
						IPlanningApplication _applan = (IPlanningApplication)CompList.GetByID("PlanningApplication");

						if (_applan != null)
						{
							// add new associated property key
							appl.AssociatedPropertyKey = _applan.AssociatedProperties.NextAvailableKey;
							appl.isLinkedLocation = false;

							if (ValidateAssociatedSite(appl))
							{
								// add dummy record to collection
								_applan.AssociatedProperties.Add(appl);

								result = RefreshAssocPropGrid();
							}
						}
					}	
				}
			}

			return result;
		}

		#endregion

		#region [1]Init Load Sites Page- Presets
		#region Parcel & Property

		/// <summary>
		/// When Parcel popup is called...
		/// </summary>
		/// <returns></returns>
		public Result OnParcelPopup()
		{
			Result result = Result.Success;

			// The system search is bound to the application's Parcel.ParcelID field, and
			// OnParcelPopupClosed handles the choice.
			result = SystemPopupSearch("Welririx.CDR.Planning.PlanningApplication", "PlanningApplication.Parcel.ParcelID", new EventDelegate(OnParcelPopupClosed));

			return result;
		}

		/// <summary>
		/// When popup is closed, call FilLinkedLocation
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public Result OnParcelPopupClosed(params object[] obj)
		{
			// The key defaults to 1 and otherwise comes from the grid's SelectedKey, which must be
			// an int. SystemPopupClosed runs before the refill. With key 1 the parcel key is
			// unchanged, but the linked rows are still rebuilt.
			Result result = Result.Success;

			int key = 1;

			if (obj != null && obj.Length > 0)
			{
				if (obj[0] is GridState)
				{
					GridState grid = obj[0] as GridState;
					if (grid != null)
					{
						key = (int)grid.SelectedKey;
					}

					SystemPopupClosed(obj);

					result = FillLinkedLocation(ApplicationSiteOption.Parcel, key);
					if (result.IsSuccess)
					{
						result = LoadSitesGrids();
					}
				
				}
			}		


			return result;
		}

		/// <summary>
		/// When user enters a "correct" property ID, call fill linked location with new primary key
		/// perform case: it doesnt reload the grid directly, because when the user selects the first site it will
		/// auto load the grid anyway
		/// </summary>
		/// <returns></returns>
		public Result OnPropertyIDChanged()
		{
			// Looks up the typed property ID. If found, the primary property key is set to the
			// found key (1 when that key is not above 1) and the linked rows are rebuilt from it.
			// If not found, the key is set to 1 and the linked rows are cleared directly.
			Result result = Result.Success;

			string propertyID = (string)GetControlValueContaining("hebPropertyID");

			IPropertyInformation	_property = (IPropertyInformation)ServerApplication.NewComponent("Welririx.Property.PropertyInformation", null, CurrentUser);
			_property.PropertyID = propertyID;

			result = _property.LoadByID();

			if (result.IsSuccess && !result.IsNoDataFound)
			{
				IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID("PlanningApplication");

				// by default, 1 = not found
				planAppl.Property.PropertyKey = 1;

				if (_property.PropertyKey > 1)
				{
					planAppl.Property.PropertyKey = _property.PropertyKey;
				}
				
				// set new assoc property
				result = FillLinkedLocation(ApplicationSiteOption.Property, _property.PropertyKey);
				if (result.IsSuccess)
				{
					result = LoadSitesGrids();
				}
			}
			else
			{
				IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID("PlanningApplication");

				if (planAppl != null)
				{
					planAppl.Property.PropertyKey = 1;
				}

				// Fill linked location will fail because primary key is not set to 1, it is blank. So clear it manually
				result = ClearLinkedLocation();
				result += LoadSitesGrids();
			}
			
			return result;
		}
		/// <summary>
		/// Same flow as OnPropertyIDChanged, for the parcel ID typed into ebParcelID.
		/// </summary>
		public Result OnParcelIDChanged()
		{
			Result result = Result.Success;

			string parcelID = (string)GetControlValueContaining("ebParcelID");

			IParcel _parcel = (IParcel)ServerApplication.NewComponent("Welririx.Property.Parcel", null, CurrentUser);
			_parcel.ParcelID = parcelID;

			result = _parcel.LoadByID();

			if (result.IsSuccess && !result.IsNoDataFound)
			{
				IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID("PlanningApplication");

				// by default, 1 = not found
				planAppl.Parcel.ParcelKey = 1;

				if (_parcel.ParcelKey > 1)
				{
					planAppl.Parcel.ParcelKey = _parcel.ParcelKey;
				}
				
				// set new assoc property
				result = FillLinkedLocation(ApplicationSiteOption.Parcel, _parcel.ParcelKey);
				if (result.IsSuccess)
				{
					result = LoadSitesGrids();
				}
			}
			else
			{
				IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID("PlanningApplication");

				if (planAppl != null)
				{
					planAppl.Parcel.ParcelKey = 1;
				}

				// Fill linked location will fail because primary key is not set to 1, it is blank. So clear it manually
				result = ClearLinkedLocation();
				result += LoadSitesGrids();
			}
			
			return result;
		}

		#endregion

		#region Address

		/// <summary>
		/// Called when an address has been selected; fills the linked
		/// locations for the address and refreshes the site grids
		/// </summary>
		/// <param name="key">selected address key</param>
		public Result OnAddressPopupClosed(int key)
		{
			// The address key is handed to FillLinkedLocation, which only stores it when it is
			// above 1. The grids reload after a successful rebuild.
			Result result = Result.Success;

			result = FillLinkedLocation(ApplicationSiteOption.Address, key);
			if (result.IsSuccess)
			{
				result = LoadSitesGrids();
			}

			return result;
		}

		#endregion

		#region Asset

		/// <summary>
		/// Override the base implementation for Planning, sets the primary
		/// </summary>
		/// <returns></returns>
		public Result OnAssetIDChanged()
		{
			// Runs only when the asset is the primary kind. It uses the parameterless
			// FillLinkedLocation, so an address, property or parcel key above 1 would take
			// priority; in asset mode OnSelectSiteRule has already cleared those.
			Result tempResult = Result.Success;

			tempResult = this.ValidateChildApplets();

			if (tempResult.IsSuccess && tempResult.Severity != ResultSeverity.Cancel)
			{
				if (PrimarySite == "asset")
				{
					tempResult = FillLinkedLocation();

					if (tempResult.IsSuccess)
					{
						tempResult = LoadSitesGrids();
					}
				}
			}

			return tempResult;
		}

		public Result OnAssetPopupClosed(params object[] val)
		{
			Result result = Result.Success;

			if (val.Length > 0 && val[0] is GridState)
			{
				// The selected key is converted with Converter.CastToInt before it becomes the
				// asset key. The grids reload only after a successful rebuild.
				result = FillLinkedLocation(ApplicationSiteOption.Asset, Converter.CastToInt(((GridState)val[0]).SelectedKey));

				if (result.IsSuccess)
				{
					result = LoadSitesGrids();
				}
			}

			return result;
		}

		#endregion

		#region Linked/Associated Sites Info

		/// <summary>
		/// obj[0] must be an int row key. The matching row opens the viewer for its type. An asset
		/// with both linear values at or below zero opens the asset viewer; otherwise, for example
		/// from 0 to 120.5, the roadway viewer opens with the feet range.
		/// </summary>
		public Result OnLocationInfoViewer(params object[] obj)
		{
			Result result = Result.Success;

			if (obj != null && obj.Length >= 1)
			{
				int nAssocPropKey = (int)obj[0];

				IPlanningApplication _applan = (IPlanningApplication)CompList.GetByID("PlanningApplication");
				if (_applan != null)
				{
					foreach (IAssociatedProperty oAssocProp in _applan.AssociatedProperties)
					{
						if (oAssocProp.AssociatedPropertyKey == nAssocPropKey)
						{
							switch (oAssocProp.Type)
							{
								case ApplicationSiteOption.Address:
									result = CallChildApplet("Welririx.Property.AddressViewerApplet", null, oAssocProp.Address.AddressKey, true);
									break;
								case ApplicationSiteOption.Parcel:
									result = CallChildApplet("Welririx.Property.ParcelViewerApplet", null, oAssocProp.Parcel.ParcelKey, true);
									break;
								case ApplicationSiteOption.Property:
									result = CallChildApplet("Welririx.Property.PropertyViewerApplet", null, oAssocProp.Property.PropertyKey, true);
									break;
								case ApplicationSiteOption.Asset:
									//check if its a linear asset
									if (oAssocProp.LinearFromFeet <= 0 && oAssocProp.LinearToFeet <= 0)
									{
										result = CallChildApplet("Welririx.AssetManagement.AssetInfoViewerApplet", null, oAssocProp.Asset.AssetKey, true);
									}
									else
									{
										result = CallChildApplet("Welririx.AssetManagement.Roadway.RoadwayInfoViewerApplet", null, oAssocProp.Asset.AssetKey, oAssocProp.LinearFromFeet, oAssocProp.LinearToFeet, true, true);
									}
									break;
								default:
									break;
							}
							// Leaves the loop after the first row with that key.
							break;
						}
					}
				}
			}

			return result;
		}

		#endregion
		#endregion
		#region SetAccess

		/// <summary>
		/// Sets the associated grid's add, delete, edit and view rights. Each right is checked with
		/// two access paths, one under the application type and one under the status code. The map
		/// drawer button is enabled only when both the type path and the status path for View Map
		/// pass.
		/// </summary>
		protected Result SetAccess()
		{
			Result result = Result.Success;

			IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID("PlanningApplication");

			if (planAppl != null)
			{

				string appType = planAppl.ApplicationType.ApplicationType;

				#region Associated Sites Grid

				// You must check if each control exists because some controls might
				// not exist at runtime based on process settings.
				Grid grid = (Grid)FindControl(GetDecoratedName("grAssocProp"));
				if (grid != null)
				{
					grid.CanAdd = 	CurrentUser.HaveAccRight(
										"CDR/Planning/Application Types/" + appType + "/Application/View Application/Action Menu/Change Sites/Associated Sites/Add",
										"CDR/Planning/Status Codes/Application/View Application/Action Menu/Change Sites/Associated Sites/Add/Status/" + planAppl.PlanApplicationStatus.Code);

					grid.CanDelete = 	CurrentUser.HaveAccRight(
											"CDR/Planning/Application Types/" + appType + "/Application/View Application/Action Menu/Change Sites/Associated Sites/Delete",
											"CDR/Planning/Status Codes/Application/View Application/Action Menu/Change Sites/Associated Sites/Delete/Status/" + planAppl.PlanApplicationStatus.Code);

					grid.CanEdit = 	CurrentUser.HaveAccRight(
										"CDR/Planning/Application Types/" + appType + "/Application/View Application/Action Menu/Change Sites/Associated Sites/Update",
										"CDR/Planning/Status Codes/Application/View Application/Action Menu/Change Sites/Associated Sites/Update/Status/" + planAppl.PlanApplicationStatus.Code);
	                    
					grid.Visible = 	CurrentUser.HaveAccRight(
										"CDR/Planning/Application Types/" + appType + "/Application/View Application/Action Menu/Change Sites/Associated Sites/View",
										"CDR/Planning/Status Codes/Application/View Application/Action Menu/Change Sites/Associated Sites/View/Status/" + planAppl.PlanApplicationStatus.Code);
				}

				#endregion

				bool map;
				
				if(CurrentUser.HasAccess(new string[] { "CDR", "Planning", "Application Types", planAppl.ApplicationType.ApplicationType, "Application", "View Application", "Action Menu", "Change Sites", "View Map" }))
				{
					map =CurrentUser.HasAccess(new string[] { "CDR", "Planning", "Status Codes", "Application", "View Application", "Action Menu", "Change Sites", "View Map", "View", "Status", planAppl.PlanApplicationStatus.Code });
				}
				else
				{
					map =false;
				}

				// The command takes a disabled flag, so a missing map right disables the button.
				result += Page.AddCommand(new CmdSetInternalButtonDisabled("btnMapDrawer", !map));
			}

			return result;
		}					

		#endregion

		#region InitialLoadCheckConstraints

		/// <summary>
		/// Loads the constraint for the current process state twice: first the primary-site
		/// constraint, then the associated-site one. Enabled or Off only resets the required flag.
		/// Required, DisplayOnly and Never change flags and controls as shown, and a missing
		/// associated grid ends the method early.
		/// </summary>
		private Result InitialLoadCheckConstraints()
		{
			Result result = Result.Success;

			IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID("PlanningApplication");

			if (planAppl != null && planAppl.ProcessState.ProcessStateKey > 1)
			{
				IConstraint oConstraint = (IConstraint)ServerApplication.NewComponent("Welririx.CDR.Planning.Constraint", null, CurrentUser);

				if (oConstraint != null)
				{
					#region Stops Change Primary Site

					DBOperativeCollection collection = new DBOperativeCollection();

					// ConstraintControlType
					collection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.Primary));
					collection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, planAppl.ProcessState.ProcessStateKey));

					result = oConstraint.Load(collection);

					if (result.IsSuccess && !result.IsNoDataFound)
					{
						if (oConstraint.Setting != CDRConstraintsEnum.Enabled && oConstraint.Setting != CDRConstraintsEnum.Off)
						{
							Grid planAssocProperties = (Grid)FindControl("grLinkSite");
							DropDownBox planningProperties = (DropDownBox)FindControl(GetDecoratedName("ddbSiteType"));
							// The primary constraint is only applied when both the linked site
							// grid and the site type dropdown are on the page.
							if (planAssocProperties != null && planningProperties != null)
							{
								switch (oConstraint.Setting)
								{
									// hide site selection due to required status
									case CDRConstraintsEnum.Required:
										PrimarySiteRequired = true;
										planningProperties.Required = true;
										break;

									// Display primary site only
									case CDRConstraintsEnum.DisplayOnly:
										PrimarySiteDisplayOnly = true;
										planningProperties.Enabled = false;
										break;

									// no primary location
									case CDRConstraintsEnum.Never:
										planningProperties.IsVisible = false;
										// "blank" makes the later SwapInfoControl show the blank
										// page, with no primary location to choose.
										PrimarySite = "blank";
										planAssocProperties.Visible = false;
										break;
								}
							}
						}
						else
						{
							PrimarySiteRequired = false;
						}
					}

					#endregion

					#region Stops Associated Site

					collection = new DBOperativeCollection();
					// The component is cleared so the second load does not start from the primary
					// constraint's values. Results are added with += from here on.
					result += oConstraint.Clear();

					// ConstraintControlType
					collection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.Associated));
					collection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, planAppl.ProcessState.ProcessStateKey));

					result += oConstraint.Load(collection);

					if (result.IsSuccess && !result.IsNoDataFound)
					{
						if (oConstraint.Setting != CDRConstraintsEnum.Enabled && oConstraint.Setting != CDRConstraintsEnum.Off)
						{
							Grid assocGrid = (Grid)FindControl("grAssocProp");
							if (assocGrid == null)
							{
								return result;
							}

							switch (oConstraint.Setting)
							{
								// hide site selection due to required status
								case CDRConstraintsEnum.Required:
									AssociatedSiteRequired = true;
									break;

								// Display primary site only
								case CDRConstraintsEnum.DisplayOnly:
									assocGrid.Enabled = false;
									break;

								// no primary location
								case CDRConstraintsEnum.Never:
									assocGrid.Visible = false;
									break;
							}
						}
						else
						{
							AssociatedSiteRequired = false;
						}
					}
					#endregion
				}
			}

			return result;
		}

		#endregion

		#region Billing Account Change validation

		/// <summary>
		/// Opens the supervisor approval page as a modal window and pushes its name, so InitialLoad
		/// can hide the supervisor fields when no approval is needed.
		/// </summary>
		public void OpenChangeBillAccountApproval()
		{
			// set title and load page as a modal view
			string	sTitle = "Change Associated Account";
			LoadLocalString(ref sTitle, "PlanPrimaryChkBillAcctChngTitle");
			OpenModalWindow(
				PagePath + "/PlanPrimaryChkBillAcctChng.aspx",
				650,
				616,
				sTitle);

			AddCurrentPage("PlanPrimaryChkBillAcctChng.aspx");
		}

		/// <summary>
		/// Returns true only when every check passes in order: page controls valid, approval
		/// component present, a user name that is not empty or a single space, the supervisor
		/// loads, is flagged as a supervisor, a separate access user loads with a matching
		/// password, and that user holds the change-billing-account right. Each failure returns
		/// false, most with a field message.
		/// </summary>
		private bool HasBillingAccountChangeBeenApproved()
		{
			bool	isSuccess = true;
			Result	tempResult = Result.Success;
			ISupervisorApproval supApprovalComp = (ISupervisorApproval)CompList.GetByID("SupervisorApproval");

			if (ValidatePageControls())
			{
				// Validate and load supervisor
				if (supApprovalComp != null)
				{
					if (supApprovalComp.Supervisor.UserName.Length > 0 && 
						supApprovalComp.Supervisor.UserName.CompareTo(" ") != 0)
					{
						// load comp using username
						tempResult = supApprovalComp.Supervisor.Load();
						if (tempResult.IsSuccess && !tempResult.IsNoDataFound)
						{
							if (!supApprovalComp.Supervisor.Employee.IsSupervisor)
							{
								// Not a supervisor
								string	sValMsgNoSupApproval = "This user name does not belong to a supervisor";
								LoadLocalString(ref sValMsgNoSupApproval, "BillAcctChangeApprovalInvalidSupervisor");
								SetValidationMessage("ebSupUserName", sValMsgNoSupApproval);
								isSuccess = false;
							}
							else
							{
								// create another copy of access user applet 
								// so we do not corrupt the original user in the CompList
								// set primary key to the user's key and load
								IAccessUser		supAU = (IAccessUser)ServerApplication.NewComponent("Welririx.Core.AccessControl.AccessUser", null, CurrentUser);
								if (supAU != null)
								{
									string	sUserPassword = "";

									sUserPassword = (string)GetControlValue("ebSupPassword");
									supAU.UserName = supApprovalComp.Supervisor.UserName;

									tempResult += supAU.Load();

									// Verify password of supervisor
									bool	isSame = true;

									// isSame is filled by ComparePassword. A failed compare call
									// returns false without a message.
									tempResult += supAU.ComparePassword(sUserPassword, ref isSame);
									if (tempResult.IsSuccess)
									{
										if (isSame)
										{
											// Validate this supervisor has the approve acc right
											if (!supAU.HaveAccRight("CDR/Planning/Supervisor Approval/CDR Billing/Change Billing Account"))
											{
												string	sValMsgSupApproval = "This user does not have sufficient privileges to change the associated Billing Account.";
												LoadLocalString(ref sValMsgSupApproval, "BillAcctChangeApprovalNoPermission");
												OpenMessageBox(sValMsgSupApproval, CmdShowMessageBox.MessageBoxType.Critical);
												isSuccess = false;
											}
										}
										else
										{
											// passwords didnt match
											string	sInvalidPassword = "Invalid Password";
											LoadLocalString(ref sInvalidPassword, "BillAcctChangeApprovalInvalidPassword");
											SetValidationMessage("ebSupPassword", sInvalidPassword);
											isSuccess = false;
										}
									}
									else
									{
										isSuccess = false;
									}
								}
							}
						}
						else
						{
							//invalid username. 
							// user name required
							string	sRequiredUsername = "User name is required";
							LoadLocalString(ref sRequiredUsername, "BillAcctChangeApprovalUserNameRequired");
							SetValidationMessage("ebSupUserName", sRequiredUsername);
							isSuccess = false;
						}
					}
					else
					{
						// user name required
						string	sRequiredUsername = "User name is required";
						LoadLocalString(ref sRequiredUsername, "BillAcctChangeApprovalUserNameRequired");
						SetValidationMessage("ebSupUserName", sRequiredUsername);
						isSuccess = false;
					}
				}
				else
				{
					isSuccess = false;
				}
			}
			else
			{
				isSuccess = false;
			}

			return isSuccess;
		}

		/// <summary>
		/// Supervisor approval is only checked when the transfer requires it. On success the modal
		/// is closed with the name of the final prompt method.
		/// </summary>
		public void OnPrimaryCheckAndBillingAccountChangeOk()
		{	
			bool isOk = false;
			if (TransferRequiresApproval())
			{
				isOk = HasBillingAccountChangeBeenApproved();
			}
			else
			{
				isOk = true;
			}

			if (isOk)
			{
				CloseModalView("OpenFinalBillingAccountChangePrompt");
			}
		}

		public void OnPrimaryCheckAndBillingAccountChangeCancel()
		{
			CloseView(false);
		}

		/// <summary>
		/// Picks the confirmation text for the chosen transfer type; an unmatched type leaves the
		/// message empty. An OK/Cancel critical box then sends the answer to
		/// OnFinalBillingAccountChangePrompt.
		/// </summary>
		public void OpenFinalBillingAccountChangePrompt()
		{
			// prompt user of billing account change
			// get message to display from the transfer type value
			string sMessage = "";
			switch (ChangeAccountTransferType)
			{
				case BillingAccountChangeTransferType.All:
					sMessage = "You are about to change the account associated with this application. In addition, all fee transactions will be moved from the current account to the new account. This action cannot be undone. Are you sure you want to continue?";
					LoadLocalString(ref sMessage, "BillAcctChangeWithTransferConfirmPromptMsg");
					break;
				case BillingAccountChangeTransferType.NoTransfer:
					sMessage = "You are about to change the account associated with this application. No fee transactions will be moved from the current account to the new account. Are you sure you want to continue?";
					LoadLocalString(ref sMessage, "BillAcctChangeConfirmPromptMsg");
					break;
				case BillingAccountChangeTransferType.MoveUnpaidBalances:
					sMessage = "You are about to change the account associated with this application. In addition, unpaid fee balances will be moved from the current account to the new account. This action cannot be undone. Are you sure you want to continue?";
					sMessage = LoadLocalString("BillAcctChangeMoveUnpdBalConfirmPromptMsg");
					break;
			}

			OpenMessageBox(sMessage, CmdShowMessageBox.MessageBoxType.Critical, new EventDelegate(OnFinalBillingAccountChangePrompt), CmdShowMessageBox.MessageBoxButton.OkCancel);
		}

		/// <summary>
		/// Only an "Ok" answer goes on. The site update and the billing transfer run inside one
		/// named transaction on the application; it is committed if both succeed and rolled back
		/// otherwise. Only after a commit is the navigation stack adjusted and the view closed into
		/// the application viewer. Exceptions go to an error box.
		/// </summary>
		public Result OnFinalBillingAccountChangePrompt(params object[] obj)
		{
			Result result = Result.Success;
			IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID("PlanningApplication");
			ISupervisorApproval supApproval = (ISupervisorApproval)CompList.GetByID("SupervisorApproval");

			// If "Ok" was selected, continue with primary site and
			// billing account change
			if (obj.Length > 0 && obj[0].ToString().Equals("Ok"))
			{
				try
				{
					// Inner transaction
					if (result.IsSuccess && planAppl != null)
					{
						const string cName = "PlanChangePrimarySiteAccount";

						// Start inner trans
						result = planAppl.BeginTransaction(cName);

						// Do the Primary Site Update
						if (result.IsSuccess)
						{
							// False keeps ProcessSiteUpdate from closing the view, so the billing
							// transfer can run in the same transaction and the view is closed here
							// afterwards.
							result += ProcessSiteUpdate(planAppl, false);

							if (result.IsSuccess)
							{
								// process billing account change						
								result += planAppl.ProcessBillingAccountTransfer(supApproval, ChangeAccountTransferType);
							}
							if (result.IsSuccess)
							{
								result += planAppl.CommitTransaction(cName);
							}
							else
							{
								result += planAppl.RollBackTransaction(cName);
							}

							if (result.IsSuccess)
							{
								//load previous page and keep it in the navigation structure
								string sPreviousPage = GetPreviousPage();
								// The previous page name returned by GetPreviousPage is pushed
								// again, so it stays on the navigation stack.
								if(sPreviousPage.Length > 0)
									AddCurrentPage(sPreviousPage);

								object[] oArgs = new object[10];
								oArgs[0] = planAppl.PlanningApplicationKey;
								oArgs[1] = null;
								oArgs[2] = true;
								oArgs[3] = true;
								oArgs[4] = planAppl.PlanningApplicationKey;
								oArgs[5] = "Successfully changed sites for Application #";
								oArgs[6] = planAppl.ApplicationNumber;
								oArgs[7] = "";
								oArgs[8] = "Welririx.CDR.Planning.PlanApplicationViewerApplet";
								oArgs[9] = planAppl.PlanningApplicationKey;
								CloseView(oArgs);
							}
						}
					}
				}
				catch (Exception ex)
				{
					OpenErrorBox(ex);
				}
			}

			return result;
		}

		#endregion
	}
}
