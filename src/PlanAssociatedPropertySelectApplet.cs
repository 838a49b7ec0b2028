/*
 * Runs a modal dialog in which the user picks or edits the site tied to a planning application: an
 * address, a parcel, a property or an asset. The InitView overloads set the mode and the
 * primary-site flag, then open the window. They also decide, from the template setup and the asset
 * license, whether the asset option is offered. InitialLoad reads those values from state to pick
 * the site type, add the asset item to the dropdown and load the matching info control.
 * OnSelectSiteTypeRule handles a change of type, and OnSiteSelect checks the chosen site before it
 * closes the window and returns the component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.CDR;
using Welririx.Core.Business;
using Welririx.Core;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.CDR.Planning
{
	public class PlanAssociatedPropertySelectApplet : ChildVisualApplet
	{
		#region Class Fields

		/// <summary>
		/// IDs under which the planning application and associated property components are stored
		/// in CompList.
		/// </summary>
		private const string m_CDRPlanning = "PlanningApplication";
		/// <summary>
		/// License name checked with HasPurchasedServerLicense before the asset option can be
		/// shown.
		/// </summary>
		private const string m_Asset = "Asset Management";
		private const string m_ASSOCPROP = "AssociatedProperty";

		#endregion

		#region Constructor

		public PlanAssociatedPropertySelectApplet()
		{
		}

		#endregion

		#region State and PostBack Values

		/// <summary>
		/// Select is for choosing a new site; Update is set by InitView(IAssociatedProperty) when
		/// an existing site is being edited.
		/// </summary>
		private enum UpdateMode
		{
			Update,
			Select
		}

		/// <summary>
		/// Reads the nullable form first, so an unsaved value gives Select rather than reaching the
		/// non-nullable read.
		/// </summary>
		private UpdateMode Mode
		{
			get
			{
				if (this.GetStateValue<UpdateMode?>("Mode") == null)
					return UpdateMode.Select;
				return this.GetStateValue<UpdateMode>("Mode");
			}
			set
			{
				this.SaveStateValue("Mode", value);
			}
		}

		/// <summary>
		/// Defaults to false when nothing has been saved.
		/// </summary>
		private bool IsPrimary
		{
			get
			{
				if (this.GetStateValue<bool?>("IsPrimary") == null)
					return false;
				return this.GetStateValue<bool>("IsPrimary");
			}
			set
			{
				this.SaveStateValue("IsPrimary", value);
			}
		}

		/// <summary>
		/// Holds one of "address", "parcel", "property" or "asset"; SwapInfoControl and the
		/// ddbSiteType dropdown compare against these exact strings.
		/// </summary>
		protected string siteType
		{
			get { return (string)this.GetStateValue("siteType"); }
			set { this.SaveStateValue("siteType", value); }
		}

		/// <summary>
		/// Set by InitView(bool, CDRProductFamily); when true, InitialLoad adds the Asset item to
		/// the site type dropdown.
		/// </summary>
		protected bool HasAsset
		{
			get { return (bool)this.GetStateValue("HasAsset"); }
			set { this.SaveStateValue("HasAsset", value); }
		}

		/// <summary>
		/// True only when an existing asset site is edited while asset display is switched off;
		/// InitialLoad then disables the asset control, and OnSelectSiteTypeRule restores the saved
		/// asset values.
		/// </summary>
		protected bool DisableAssetControl
		{
			get 
			{
				if (this.GetStateValue<bool?>("DisableAssetControl") == null)
					return false;
				return this.GetStateValue<bool>("DisableAssetControl");
			}
			set { this.SaveStateValue("DisableAssetControl", value); }
		}

		/// <summary>
		/// Created empty and saved on first read, so the copies written in InitView always have a
		/// target; it keeps the asset key, the linear range and the floor and room keys of the site
		/// being edited.
		/// </summary>
		protected IAssociatedProperty OriginalAsset
		{
			get 
			{ 
				if (this.GetStateValue("OriginalAsset") == null)
				{
					IAssociatedProperty comp = NewComponent<IAssociatedProperty>();
					this.SaveStateValue("OriginalAsset", comp);
					return comp;
				}
				return this.GetStateValue("OriginalAsset") as IAssociatedProperty;
			}
		}

		#endregion

		#region Applet Events and Methods

		/// <summary>
		/// Resets the component list, then adds a planning application and an associated property
		/// whose type starts as Address.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			result += base.SetDefaultValues();

			CompList.Clear();

			if (CompList.GetByID(m_CDRPlanning) == null) // Add default Planning Application component
			{
				IPlanningApplication comp = (IPlanningApplication)ServerApplication.NewComponent(
					"Welririx.CDR.Planning.PlanningApplication", null, CurrentUser);
				if (comp != null)
				{
					// The application is set to process its collections recursively and not to
					// load itself automatically.
					comp.ProcessCollectionsRecursively = true;
					comp.Application.ProcessCollectionsRecursively = true;
					comp.AutoLoad = false;
					CompList.Add(comp, m_CDRPlanning);
				}
			}

			if (CompList.GetByID(m_ASSOCPROP) == null)
			{
				IAssociatedProperty comp = NewComponent<IAssociatedProperty>();
				if (comp != null)
				{
					comp.Type = ApplicationSiteOption.Address;
					CompList.Add(comp, m_ASSOCPROP);
				}
			}

			return result;
		}

		/// <summary>
		/// When DisableAssetControl is set, turns off the asset control (found by its decorated
		/// name) and shows a localized notice in lbAssetDisable; a control that is not found is
		/// skipped.
		/// </summary>
		protected override Result InitialLoad(string id)
		{
			Result result = Result.Success;

			if (this.DisableAssetControl)
			{
				AssetControl ctlAsset = (AssetControl)FindControl(GetDecoratedName("AssetControl1"));
				if (ctlAsset != null)
				{
					ctlAsset.AssetControlEnabled = false;
				}

				Label lb = (Label)FindControl("lbAssetDisable");
				if (lb != null)
				{
					lb.Text = LoadLocalString("AssetIsCurrentlyDisabled");
				}
			}

			return result;
		}

		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			SetViewTabTitle("Select an Associated Site");

			// New selections and primary sites always start as address; only a non-primary update
			// takes its type from the existing component, and any other type also stays address.
			this.siteType = "address";
			if (!this.IsPrimary && this.Mode == UpdateMode.Update)
			{
				IAssociatedProperty oParent = CompList.GetById<IAssociatedProperty>(PlanAssociatedPropertySelectApplet.m_ASSOCPROP);
				switch (oParent.Type)
				{
					case ApplicationSiteOption.Asset:
						this.siteType = "asset";
						break;

					case ApplicationSiteOption.Parcel:
						this.siteType = "parcel";
						break;

					case ApplicationSiteOption.Property:
						this.siteType = "property";
						break;
					default:
						break;
				}
			}

			result += base.InitialLoad();

			// The Asset item exists only when InitView allowed it; otherwise the dropdown keeps
			// only the page's own items.
			if (this.HasAsset)
			{
				DropDownBox ddb = (DropDownBox)this.FindControl("ddbSiteType");
				DropDownItem ddi = new DropDownItem();
				if (ddb != null && ddi != null)
				{
					ddi.ID = "ddiAsset";
					ddi.Value = "asset";
					ddi.Text = "Asset";
					ddi.Image = "";
					ddb.AddItem(ddi);
				}
			}

			// Loads the info control for siteType and sets the dropdown to match.
			result += this.SwapInfoControl();

			// Primary-site mode hides the comment, relationship, status and date fields, but only
			// if the earlier steps succeeded.
			if (result.IsSuccess && this.IsPrimary)
			{
				result = this.HideExtraFields();
			}

			return result;
		}

		/// <summary>
		/// Opens as a non-primary selection in whatever mode is already saved.
		/// </summary>
		public override Result InitView()
		{
			return InitView(false);
		}

		/// <summary>
		/// Replaces the associated property with the caller's component and switches to Update
		/// before opening the window, so the title, the asset checks and InitialLoad all see the
		/// existing site.
		/// </summary>
		public Result InitView(IAssociatedProperty oAssociatedProperty)
		{
			CompList.RemoveByID(PlanAssociatedPropertySelectApplet.m_ASSOCPROP);
			CompList.Add(oAssociatedProperty, PlanAssociatedPropertySelectApplet.m_ASSOCPROP);
			this.Mode = UpdateMode.Update;

			Result result = InitView(false);
			return result;
		}

		public Result InitView(Boolean primarySite)
		{
			return this.InitView(primarySite, CDRProductFamily.Planning);
		}

		/// <summary>
		/// Mode must be set before this runs, because both the title and the asset checks depend on
		/// it.
		/// </summary>
		public Result InitView(Boolean primarySite, CDRProductFamily prodfam)
		{
			Result result = Result.Success;

			this.IsPrimary = primarySite;
			string sTitle = "";
			if (this.Mode == UpdateMode.Select)
			{
				sTitle = (primarySite ? LoadLocalString("SelectPrimary") : LoadLocalString("SelectAssociated"));
			}
			else
			{
				sTitle = LoadLocalString("UpdateAssociated");
			}
			// The window is 985 pixels wide; a primary site gets the 291-pixel height instead of
			// 503, to match the fields that HideExtraFields hides.
			int height = 503;
			if (primarySite)
			{
				height = 291;
			}
			result = OpenModalWindow(PagePath + "/PlanAssociatedPropertySelect.aspx", 985, height, sTitle);

			// show asset only when asset integration is configured.
			if (result.IsSuccess)
			{
				// If the template setup fails to load, that failure becomes the return value and
				// HasAsset is left as it was.
				ITemplateSetup comp = NewComponent<ITemplateSetup>();
				comp.CDRProductFamily = prodfam;
				result = comp.LoadByKey();
				if (result.IsSuccess)
				{
					// HasAsset is true when the license is held and ShowAsset is on, or when
					// ShowAsset is off but an existing asset site is being updated; in that second
					// case the asset is shown but disabled.
					this.HasAsset = false;
					if (this.CurrentUser.HasPurchasedServerLicense(PlanAssociatedPropertySelectApplet.m_Asset))
					{
						if (comp.ShowAsset)
						{
							this.HasAsset = true;
						}
						else
						{
							// when asset management is disabled
							if (this.Mode == UpdateMode.Update)
							{
								IAssociatedProperty oAssoc = CompList.GetById<IAssociatedProperty>(PlanAssociatedPropertySelectApplet.m_ASSOCPROP);
								if (oAssoc.Type == ApplicationSiteOption.Asset)
								{
									this.HasAsset = true;
									DisableAssetControl = true;

									// Copies the existing asset details so that
									// OnSelectSiteTypeRule can put them back if the user switches
									// to another type and then returns to Asset.
									IAssociatedProperty oAsset = CompList.GetById<IAssociatedProperty>(PlanAssociatedPropertySelectApplet.m_ASSOCPROP);
									OriginalAsset.Asset.AssetKey = oAsset.Asset.AssetKey;
									OriginalAsset.LinearFromFeet = oAsset.LinearFromFeet;
									OriginalAsset.LinearFromMeters = oAsset.LinearFromMeters;
									OriginalAsset.LinearToFeet = oAsset.LinearToFeet;
									OriginalAsset.LinearToMeters = oAsset.LinearToMeters;
									OriginalAsset.BuildingFloor.FloorDetailKey = oAsset.BuildingFloor.FloorDetailKey;
									OriginalAsset.BuildingRoom.RoomDetailKey = oAsset.BuildingRoom.RoomDetailKey;
								}
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Clears every state value this applet saves, including the cached OriginalAsset.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			this.ClearStateValue("siteType");
			this.ClearStateValue("HasAsset");
			this.ClearStateValue("Mode");
			this.ClearStateValue("IsPrimary");
			this.ClearStateValue("DisableAssetControl");
			this.ClearStateValue("OriginalAsset");
		}

		/// <summary>
		/// Sets the component's Type and siteType from the dropdown, then clears the fields of the
		/// other types. For example, choosing "parcel" clears the address (also in the child
		/// address applet), the property, the asset, the floor and the room, and sets all four
		/// linear values to 0, but keeps the parcel.
		/// </summary>
		public void OnSelectSiteTypeRule()
		{
			IAssociatedProperty comp = (IAssociatedProperty)CompList.GetByID(PlanAssociatedPropertySelectApplet.m_ASSOCPROP);
			string asitetype = (string)GetControlValue("ddbSiteType");
			if (asitetype == "address")
			{
				comp.Type = ApplicationSiteOption.Address;
				this.siteType = "address";
				if (comp != null)
				{
					comp.Parcel.Clear();
					comp.Property.Clear();
					comp.Asset.Clear();
					comp.BuildingFloor.Clear();
					comp.BuildingRoom.Clear();
					comp.LinearFromFeet = 0;
					comp.LinearFromMeters = 0;
					comp.LinearToFeet = 0;
					comp.LinearToMeters = 0;
				}
			}
			else if (asitetype == "parcel")
			{
				comp.Type = ApplicationSiteOption.Parcel;
				this.siteType = "parcel";
				if (comp != null)
				{
					comp.Address.Clear();
					this.ClearChildAddress();
					comp.Property.Clear();
					comp.Asset.Clear();
					comp.BuildingFloor.Clear();
					comp.BuildingRoom.Clear();
					comp.LinearFromFeet = 0;
					comp.LinearFromMeters = 0;
					comp.LinearToFeet = 0;
					comp.LinearToMeters = 0;
				}
			}
			else if (asitetype == "property")
			{
				comp.Type = ApplicationSiteOption.Property;
				this.siteType = "property";
				if (comp != null)
				{
					comp.Address.Clear();
					this.ClearChildAddress();
					comp.Parcel.Clear();
					comp.Asset.Clear();
					comp.BuildingFloor.Clear();
					comp.BuildingRoom.Clear();
					comp.LinearFromFeet = 0;
					comp.LinearFromMeters = 0;
					comp.LinearToFeet = 0;
					comp.LinearToMeters = 0;
				}
			}
			else if (asitetype == "asset")
			{
				comp.Type = ApplicationSiteOption.Asset;
				this.siteType = "asset";
				// Asset keeps its own asset, floor, room and linear values; when the control is
				// disabled, they are overwritten with the originals saved in InitView.
				if (comp != null)
				{
					comp.Parcel.Clear();
					comp.Address.Clear();
					this.ClearChildAddress();
					comp.Property.Clear();

					if (this.DisableAssetControl)
					{
						comp.Asset.AssetKey = this.OriginalAsset.Asset.AssetKey;
						comp.LinearFromFeet = this.OriginalAsset.LinearFromFeet;
						comp.LinearFromMeters = this.OriginalAsset.LinearFromMeters;
						comp.LinearToFeet = this.OriginalAsset.LinearToFeet;
						comp.LinearToMeters = this.OriginalAsset.LinearToMeters;
						comp.BuildingFloor.FloorDetailKey = this.OriginalAsset.BuildingFloor.FloorDetailKey;
						comp.BuildingRoom.RoomDetailKey = this.OriginalAsset.BuildingRoom.RoomDetailKey;
					}
				}
			}
			// Runs even for an unrecognised dropdown value, reloading the control for the existing
			// siteType.
			this.SwapInfoControl();
		}

		/// <summary>
		/// Asks the child address applet to clear its fields if that applet is present; otherwise
		/// returns Success.
		/// </summary>
		private Result ClearChildAddress()
		{
			Result result = Result.Success;
			VisualDelegate child = FindChild("Welririx.Property.AddressFullApplet");
			if (child != null)
			{
				result = CallChildApplet(child, "ClearAddress", false);
			}
			return result;
		}

		/// <summary>
		/// A siteType that matches none of the four values leaves ctlInfo unchanged, but the
		/// dropdown is still set.
		/// </summary>
		private Result SwapInfoControl()
		{
			Result result = Result.Success;
			if (this.siteType == "property")
			{
				result = SwapView("ctlInfo", PagePath + "/PlanSelectProperty.ascx");
			}
			else if (this.siteType == "address")
			{
				result = SwapView("ctlInfo", PagePath + "/PlanSelectAddress.ascx");
			}
			else if (this.siteType == "parcel")
			{
				result = SwapView("ctlInfo", PagePath + "/PlanSelectParcel.ascx");
			}
			else if (this.siteType == "asset")
			{
				result = SwapView("ctlInfo", PagePath + "/PlanSelectAsset.ascx");
			}
			SetControlValue("ddbSiteType", siteType);
			return result;
		}

		/// <summary>
		/// Child applets are validated only for address and asset. Each type then needs its own
		/// key: for example, an AddressKey of 1 fails the "&gt; 1" test and shows AddressRequired.
		/// On success, the fields of other types are cleared and the component is returned through
		/// CloseModalView; on failure, a message is set on the dropdown and the window stays open.
		/// </summary>
		public Result OnSiteSelect()
		{
			Result result = Result.Success;
			// Used when the component's Type matches none of the cases.
			string sValMsg = "Site Required";
			string asitetype = (string)GetControlValue("ddbSiteType");
			if (asitetype.Equals("address") || asitetype.Equals("asset"))
			{
				result = ValidateChildApplets();
			}
			// Failed validation leaves this as Success, so the caller gets Success even though the
			// window was not closed.
			Result result2 = Result.Success;
			IAssociatedProperty comp = CompList.GetById<IAssociatedProperty>(m_ASSOCPROP);
			if (result.IsSuccess && comp != null && ValidatePageControls() && result.Severity != ResultSeverity.Error)
			{
				Boolean bSuccess = false;
				switch (comp.Type)
				{
					case ApplicationSiteOption.Address:
						if (comp.Address.AddressKey > 1)
						{
							bSuccess = true;
							comp.Parcel.Clear();
							comp.Property.Clear();
							comp.Asset.Clear();
							comp.BuildingFloor.Clear();
							comp.BuildingRoom.Clear();
							comp.LinearFromFeet = 0;
							comp.LinearFromMeters = 0;
							comp.LinearToFeet = 0;
							comp.LinearToMeters = 0;
						}
						else
						{
							sValMsg = LoadLocalString("AddressRequired");
						}
						break;
					// An asset site keeps its floor, room and linear values, unlike the other
					// types.
					case ApplicationSiteOption.Asset:
						if (comp.Asset.AssetKey > 1)
						{
							bSuccess = true;
							comp.Parcel.Clear();
							comp.Property.Clear();
							comp.Address.Clear();
						}
						else
						{
							sValMsg = LoadLocalString("AssetRequired");
						}
						break;
					case ApplicationSiteOption.Parcel:
						// Parcel and property are identified by text IDs, so a blank or
						// whitespace-only ID counts as missing.
						if (!string.IsNullOrEmpty(comp.Parcel.ParcelID.Trim()))
						{
							bSuccess = true;
							comp.Property.Clear();
							comp.Address.Clear();
							comp.Asset.Clear();
							comp.BuildingFloor.Clear();
							comp.BuildingRoom.Clear();
							comp.LinearFromFeet = 0;
							comp.LinearFromMeters = 0;
							comp.LinearToFeet = 0;
							comp.LinearToMeters = 0;
						}
						else
						{
							sValMsg = LoadLocalString("ParcelRequired");
						}
						break;
					case ApplicationSiteOption.Property:
						if (!string.IsNullOrEmpty(comp.Property.PropertyID.Trim()))
						{
							bSuccess = true;
							comp.Parcel.Clear();
							comp.Address.Clear();
							comp.Asset.Clear();
							comp.BuildingFloor.Clear();
							comp.BuildingRoom.Clear();
							comp.LinearFromFeet = 0;
							comp.LinearFromMeters = 0;
							comp.LinearToFeet = 0;
							comp.LinearToMeters = 0;
						}
						else
						{
							sValMsg = LoadLocalString("PropertyRequired");
						}
						break;
				}
				if (bSuccess)
				{
					result2 = this.CloseModalView(true, comp);
				}
				else
				{
					this.SetValidationMessage("ddbSiteType", sValMsg);
				}
			}
			return result2;
		}

		/// <summary>
		/// Closes the window without returning a component.
		/// </summary>
		public Result OnSiteClosed()
		{
			return this.CloseModalView(true, null);
		}

		public Result PropertyIDPopupSearch()
		{
			Result result = Result.Success;
			// PropertyIDPopupClosed receives the popup's result.
			result = CallChildApplet("Welririx.CDR.PropertySearchPopupApplet", PropertyIDPopupClosed, true);
			return result;
		}

		public Result PropertyIDPopupClosed(params object[] val)
		{
			Result result = Result.Success;

			IAssociatedProperty AssociatedProperty = CompList.GetById<IAssociatedProperty>(PlanAssociatedPropertySelectApplet.m_ASSOCPROP);
			// Resets the key to 1 first, so a cancelled or empty popup leaves no property
			// selected.
			AssociatedProperty.Property.PropertyKey = 1;
			// A first value whose text is "null" means nothing was chosen; otherwise it is read as
			// GridState, and only a SelectedKey above 1 loads the property.
			if (val != null && val.Length > 0 && val[0].ToString() != "null")
			{
				GridState state = (GridState)val[0];
				int iKey = ((int)state.SelectedKey);
				if (iKey > 1)
				{
					AssociatedProperty.Property.PropertyKey = iKey;
					result = AssociatedProperty.Property.LoadByKey();
				}
			}
			return result;
		}

		/// <summary>
		/// Compacts the form for a primary site. The save button stops validating page controls,
		/// the group box shrinks to 38 pixels and the info container moves to top 37px. The
		/// comment, relationship, status, start and end fields are hidden, and each control that is
		/// not found is skipped.
		/// </summary>
		private Result HideExtraFields()
		{
			Result result = Result.Success;

			Button aButton = this.FindControl<Button>("btnSave");
			if (aButton != null)
			{
				aButton.ValidatesPageControls = false;
			}
			GroupBox grpbox = this.FindControl<GroupBox>("GroupBox1");
			if (grpbox != null)
			{
				grpbox.Height = 38;
			}
			Label lblComment = this.FindControl<Label>("labelComments");
			if (lblComment != null)
			{
				lblComment.Visible = false;
			}
			UserControlContainer uccInfo = this.FindControl<UserControlContainer>("ctlInfo");
			if (uccInfo != null)
			{
				uccInfo.Style.Remove("TOP");
				uccInfo.Style.Add("TOP", "37px");
			}
			HTMLComments htmlComments = this.FindControl<HTMLComments>("htmlComments");
			if (htmlComments != null)
			{
				htmlComments.Visible = false;
			}
			EditBox ebRelation = this.FindControl<EditBox>("ebRelationship");
			if (ebRelation != null)
			{
				ebRelation.Visible = false;
			}
			EditBox ebStatus = this.FindControl<EditBox>("ebStatus");
			if (ebStatus != null)
			{
				ebStatus.Visible = false;
			}
			EditBox ebStart = this.FindControl<EditBox>("ebStart");
			if (ebStart != null)
			{
				ebStart.Visible = false;
			}
			EditBox ebEnd = this.FindControl<EditBox>("ebEnd");
			if (ebEnd != null)
			{
				ebEnd.Visible = false;
			}

			return result;
		}

		#endregion
	}
}
