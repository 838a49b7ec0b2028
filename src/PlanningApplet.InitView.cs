/*
 * Sets up the start-planning-application view from one of four kinds of input: a list of
 * locations, an asset key, an asset key plus an application type, or an existing planning
 * application to copy. Each entry point writes a false DATAMINERFLAG and a new TabPageState into
 * session state. It then fills the planning application component held in CompList under
 * m_CDRPlanning and records the primary site as a site word plus a suffix, such as "parcel_42".
 * The location-list path also saves the keys of the remaining locations under "htPropKeys". Every
 * path ends by registering and showing StartPlanningApplication.aspx, either in a 932x736 new
 * window or in the current view.
 */
using System;
using System.Collections;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Building;
using Welririx.Property;
using Welririx.CDR;
using Welririx.UI.Web;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// A planning application start applet.
	/// </summary>
	/// <module>PlanningApplication</module>
	
	public partial class PlanningApplet : CDRStartApplicationAppletBase, ILocationBasedStartProcess
	{
		/// <summary>
		/// Initialize a new start planning application window. 		
		/// </summary>
		/// <param name="propList">List of locations that the planning applications should be set to</param>
		/// <param name="isCreateMultiple">sets whether an application should be created for each location or for all</param>
		/// <param name="openNewWindow">sets whether the planning application should be a new window or should use the current window</param>
		/// <returns>Success if able to get a parcel from the parcel key</returns>
        public Result InitView(ComponentList propList, bool isCreateMultiple, bool openNewWindow)
		{
			Result result = Result.Success;
			// sDefaultSite is only assigned in this method; PrimarySite, not this local, carries
			// the chosen site word onward.
			String sDefaultSite = "address";
			// Stays false until the first location has been handled, so the first location fills
			// the application's own site and every later one goes into a key list.
			bool bFirstLocation = false;
			// A 1-based running number given to each associated site in the multi-location branch.
			int associatedPropertyCount = 1;
			// Overwriting these state values means a new start does not carry over the data-miner
			// flag or tab state from an earlier run.
			SaveStateValue(DATAMINERFLAG, false);
			TabPageState tabOptionDisplay = new TabPageState();
            SaveStateValue("TabPageState", tabOptionDisplay);	

			//Planning Application
			IPlanningApplication planningApp = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
			// After the else branch, propKeys maps each ApplicationSiteOption to an ArrayList
			// holding the keys of the second and later locations of that type.
			Hashtable propKeys = new Hashtable();
            ArrayList parcelKeys = new ArrayList();	
		    ArrayList addressKeys = new ArrayList();	
		    ArrayList propertyInfoKeys = new ArrayList();	
		    ArrayList assetKeys = new ArrayList();

            // With more than one location and isCreateMultiple false, every location becomes an
            // associated site of one application. A single location or isCreateMultiple true takes
            // the else branch instead. Example: parcels 10 and 20 with isCreateMultiple false give
            // two associated sites numbered 1 and 2.
            if (propList.Count > 1 && !isCreateMultiple)
			{

                ITemplateSetup setup = (ITemplateSetup)CompList.GetByID(m_TEMPLATESETUP);

				if (setup != null)
				{
					// Defaults to "address" when the template option matches none of the four
					// cases. If setup is null, PrimarySite keeps whatever value it already had.
					PrimarySite = "address";
                    if (setup.PropertyOption == ApplicationSiteOption.Address)
					{
						PrimarySite = "address";
					}
					else if (setup.PropertyOption == ApplicationSiteOption.Parcel)
					{
						PrimarySite = "parcel";
					}
					else if (setup.PropertyOption == ApplicationSiteOption.Property)
					{
						PrimarySite = "property";
					}
					else if (setup.PropertyOption == ApplicationSiteOption.Asset)
					{
						PrimarySite = "asset";
					}					
				}

				// Each value is tested by type. A value matching none of the four types is still
				// added, with its site key and Type left as the new component has them.
				foreach (DictionaryEntry dictProList in propList)
				{
					IAssociatedProperty assocSite = NewComponent<IAssociatedProperty>();

					if (assocSite != null)
					{
						if (dictProList.Value is IParcel)
						{
							assocSite.Parcel.ParcelKey = ((IParcel)dictProList.Value).ParcelKey;
							assocSite.Type = ApplicationSiteOption.Parcel;	
						}
						else if (dictProList.Value is IAddress)
						{
							assocSite.Address.AddressKey = ((IAddress)dictProList.Value).AddressKey;
							assocSite.Type = ApplicationSiteOption.Address;
						}
						else if (dictProList.Value is IPropertyInformation)
						{
							assocSite.Property.PropertyKey = ((IPropertyInformation)dictProList.Value).PropertyKey;
							assocSite.Type = ApplicationSiteOption.Property;
						}
						else if (dictProList.Value is IAsset || dictProList.Value is IBaseAsset)
						{
							// IBaseAsset is tested first, so a value that implements both
							// interfaces supplies its IBaseAsset key.
							if (dictProList.Value is IBaseAsset)
							{
								assocSite.Asset.AssetKey = ((IBaseAsset)dictProList.Value).AssetKey;
							}
							else
							{
								assocSite.Asset.AssetKey = ((IAsset)dictProList.Value).AssetKey;
							}	
							
							
							assocSite.Type = ApplicationSiteOption.Asset;
						}

						// The counter only advances when component creation succeeded, so the
						// numbers stay gap-free from 1.
						assocSite.AssociatedPropertyKey = associatedPropertyCount;
						assocSite.isLinkedLocation = false;
						associatedPropertyCount ++;

						planningApp.AssociatedProperties.Add(assocSite);
					}

				}

				// In this branch the primary key points at the first numbered site rather than a
				// location key, e.g. "parcel_1" when the template option is Parcel.
				PrimarySiteKey = PrimarySite + "_1";
			}
			else
			{
				// Here the first location becomes the application's own site and PrimarySiteKey
				// uses that location's key, e.g. "address_42" for address key 42. Later locations
				// only add their keys to the matching list.
				foreach (DictionaryEntry dictProList in propList)
				{
					if (dictProList.Value is IParcel)
					{
						if (bFirstLocation)
						{
							parcelKeys.Add(((IParcel)dictProList.Value).ParcelKey);
						}
						else
						{
							sDefaultSite = "parcel";
							PrimarySite = sDefaultSite;							
							planningApp.Parcel = (IParcel)dictProList.Value;
							PrimarySiteKey = PrimarySite + "_" + planningApp.Parcel.ParcelKey.ToString();
						}
					}
					else if (dictProList.Value is IAddress)
					{
						if (bFirstLocation)
						{
							addressKeys.Add(((IAddress)dictProList.Value).AddressKey);
						}
						else
						{
							sDefaultSite = "address";
							PrimarySite = sDefaultSite;
							planningApp.Address = (IAddress)dictProList.Value;
							PrimarySiteKey = PrimarySite + "_" + planningApp.Address.AddressKey.ToString();
						}
					}
					else if (dictProList.Value is IPropertyInformation)
					{
						if (bFirstLocation)
						{
							propertyInfoKeys.Add(((IPropertyInformation)dictProList.Value).PropertyKey);
						}
						else
						{
							sDefaultSite = "property";
							PrimarySite = sDefaultSite;
							planningApp.Property = (IPropertyInformation)dictProList.Value;
							PrimarySiteKey = PrimarySite + "_" + planningApp.Property.PropertyKey.ToString();
						}
					}
					else if (dictProList.Value is IAsset || dictProList.Value is IBaseAsset)
					{
                        // The initial 1 is always replaced by one of the two branches below.
                        int assetKey = 1;

						if (dictProList.Value is IBaseAsset)
						{
							assetKey  = ((IBaseAsset)dictProList.Value).AssetKey; 
						}
						else
						{
							assetKey = ((IAsset)dictProList.Value).AssetKey; 
						}

						if (bFirstLocation)
						{
							assetKeys.Add(assetKey);
						}
						else
						{
							sDefaultSite = "asset";
							PrimarySite = sDefaultSite;
							// Unlike the other site types, only the asset key is set here; the
							// asset object itself is not replaced.
							planningApp.Asset.AssetKey = assetKey;
                            PrimarySiteKey = PrimarySite + "_" + planningApp.Asset.AssetKey.ToString();
						}
					}

					// The flag flips after the first location whatever its type. A first value
					// matching no type therefore uses up the primary slot without setting any
					// site.
					if (!bFirstLocation)
					{
						bFirstLocation = true;
					}
				}
			}

			// result has not been changed yet at this point. Each later step runs only if the one
			// before succeeded, and the first failure is returned without showing a page.
			if (result.IsSuccess)
			{
				// FillLinkedProperties and then FillPrimarySiteCurrentOwners run only after the
				// site fields and associated sites above have been set.
				result = planningApp.FillLinkedProperties();

				if (result.IsSuccess)
				{
					result = planningApp.FillPrimarySiteCurrentOwners();

					if (result.IsSuccess)
					{
						//Applicant
						IApplicant primaryApplicant = (IApplicant)CompList.GetByID(m_COMPID_PRIMARYAPPLICANT);

						if (primaryApplicant != null)
						{
							// The shared primary applicant is cleared and defaults to the Login
							// type. The loop below overwrites it only if the application already
							// holds an applicant flagged as primary.
							primaryApplicant.Clear();
							primaryApplicant.ApplicantType = PlanningApplicantType.Login;							
						}

						// If several applicants are flagged as primary, the last one in the
						// collection decides the copied values.
						foreach (IApplicant currApp in planningApp.Applicants)
						{
							if (currApp.IsPrimaryApplicant)
							{
								// copy from retrieved app
								primaryApplicant.ApplicantType = currApp.ApplicantType;
								primaryApplicant.Capacity = currApp.Capacity;
								primaryApplicant.Comments = currApp.Comments;
								primaryApplicant.Contact = currApp.Contact;
								primaryApplicant.EffectiveDate = currApp.EffectiveDate; 
								primaryApplicant.ExpireDate = currApp.ExpireDate;
								primaryApplicant.IsPrimaryApplicant = currApp.IsPrimaryApplicant; 
								primaryApplicant.IsRespAccountHolder = currApp.IsRespAccountHolder;
							}
						}

                        // All four lists are stored, even empty ones. propKeys is created fresh on
                        // each call, so Hashtable.Add never meets a duplicate key here.
                        propKeys.Add(ApplicationSiteOption.Parcel, parcelKeys);
                        propKeys.Add(ApplicationSiteOption.Address, addressKeys);
                        propKeys.Add(ApplicationSiteOption.Property, propertyInfoKeys);
                        propKeys.Add(ApplicationSiteOption.Asset, assetKeys);

						SaveStateValue("htPropKeys", propKeys);
						// isGroup records whether one application per location was requested.
						SaveStateValue("isGroup", isCreateMultiple);

						// LastSiteKey starts out equal to the primary site key.
						LastSiteKey = PrimarySiteKey;

						// The page is registered before it is shown, in both the new-window and
						// current-view cases.
						AddCurrentPage("StartPlanningApplication.aspx");
						if (openNewWindow)
						{
							result = OpenWindow(PagePath + @"/StartPlanningApplication.aspx", 932, 736);
						}
						else
						{
							result = SetViewPage(PagePath + @"/StartPlanningApplication.aspx");
						}
					}
				}
			}

			return result;
		}
        
		/// <summary>
		/// Initialize a planning application from asset details.
		/// </summary>
		/// <param name="iAssetKey">Asset key to get then initialize the planning application with.</param>
		/// <param name="bWndOpen">Set whether the planning application should be a new window or replace the current window</param>
		/// <returns>Result state of the initializing</returns>
		public Result InitView(int iAssetKey, bool bWndOpen)
		{
			// Starts an application whose primary site is the given asset; PrimarySite is set here
			// but PrimarySiteKey is not.
			Result result = Result.Success;

            SaveStateValue(DATAMINERFLAG, false);
			TabPageState tabOptionDisplay = new TabPageState();
			SaveStateValue("TabPageState", tabOptionDisplay);	
			PrimarySite = "asset";

			//Planning Application
			IPlanningApplication planningApp = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);

            if (planningApp != null)
			{
                // The asset key is set before FillLinkedLocation so the application already points
                // at this asset.
                planningApp.Asset.AssetKey = iAssetKey;
			}

			result = FillLinkedLocation(ApplicationSiteOption.Asset, iAssetKey);	

			
			if (bWndOpen)
			{
				// The result from showing the page replaces the earlier result.
				result = OpenWindow(PagePath + @"/StartPlanningApplication.aspx", 932, 736);
			}
			else
			{
				result = SetViewPage(PagePath + @"/StartPlanningApplication.aspx");
			}
			
			AddCurrentPage("StartPlanningApplication.aspx");
			// IsPopup and HasAsset are set for this path. HasAsset later lets SetInitPrimarySite
			// pick an asset site and lets the copy path carry asset fields across.
			IsPopup = true;
			HasAsset = true;
			return result;
		}

		/// <summary>
		/// Initialize a planning application of the given application type from asset details.
		/// </summary>
		/// <param name="sAppType">Application type to set on the planning application</param>
		/// <param name="iAssetKey">Asset key to initialize the planning application with</param>
		/// <returns>Result state of the initializing</returns>
		public Result InitView(string sAppType, int iAssetKey)
		{
			// Builds on the asset-key overload, which always opens a new window, and then applies
			// the named application type.
			Result result = Result.Success;

			SaveStateValue(DATAMINERFLAG, false);
			TabPageState tabOptionDisplay = new TabPageState();
			SaveStateValue("TabPageState", tabOptionDisplay);

			//Planning Application
			IPlanningApplication planningApp = CompList.GetById<IPlanningApplication>(m_CDRPlanning);

			if (planningApp != null)
			{
				result = InitView(iAssetKey, true);

				if (result.IsSuccess)
				{
					IApplicationType appType = NewComponent<IApplicationType>();

					if (appType != null)
					{
						appType.ApplicationType = sAppType;
						// LoadByID looks the type up by its name. The type key is copied only on
						// success with data found, so an unknown name leaves the application type
						// as it was.
						result += appType.LoadByID();

						if (result.IsSuccess && !result.IsNoDataFound)
						{
							planningApp.ApplicationType.ApplicationTypeKey = appType.ApplicationTypeKey;
							// The asset key is set again, after the application type has been
							// applied.
							planningApp.Asset.AssetKey = iAssetKey;
						}
					}
				}
			}

			return result;
		}

       
        /// <summary>
        /// Set the primary site option based on the CDR Template Settings
        /// </summary>
        /// <param name="propType"></param>
        /// <returns></returns>
        private Result SetPrimarySite(ref string propType)
        {
            // Maps the template's site option to a site word through the ref parameter. propType
            // is left unchanged when setup is null or the option matches none of the four. The
            // method always returns Success.
            Result result = Result.Success;
            ITemplateSetup setup = (ITemplateSetup)CompList.GetByID(m_TEMPLATESETUP);
            if (setup != null)
            {
                if (setup.PropertyOption == ApplicationSiteOption.Address)
                {
                    propType = "address";
                }
                else if (setup.PropertyOption == ApplicationSiteOption.Parcel)
                {
                    propType = "parcel";
                }
                else if (setup.PropertyOption == ApplicationSiteOption.Property)
                {
                    propType = "property";
                }
                else if (setup.PropertyOption == ApplicationSiteOption.Asset)
                {
                    propType = "asset";
                }
            }

            return result;
        }

        /// <summary>
		/// Set the initial primary site and check for a last enter site.
		/// </summary>
        /// <remarks>Old code has LastEnteredSite Set to have SiteOption = 0 
        /// But in newer version 1 = Address,2=Parcel.3=Property,4=Asset.
        /// so changed logic to point LastEnteredSite to the new site option.</remarks> 
		/// <param name="oPlan">A planning applicaiton to get the current sites from</param>
		/// <returns>Status on the inital site setting</returns>
		private Result SetInitPrimarySite(IPlanningApplication oPlan)
		{
			// Picks the primary site from the first site key above 1, checked in the order
			// address, parcel, property, asset; keys of 1 or less count as no site. Example:
			// address key 1 and parcel key 57 give "parcel_57".
			Result result = Result.Success;
            SiteStruct objSiteStruct = new SiteStruct();            

			if (oPlan.Address.AddressKey > 1)
			{
				PrimarySite = "address";
				PrimarySiteKey = PrimarySite + "_" + oPlan.Address.AddressKey.ToString();
				objSiteStruct.SiteOption = ApplicationSiteOption.Address;
				objSiteStruct.Key = oPlan.Address.AddressKey;
			}
			else if (oPlan.Parcel.ParcelKey > 1)
			{
				PrimarySite = "parcel";
				PrimarySiteKey = PrimarySite + "_" + oPlan.Parcel.ParcelKey.ToString();
				objSiteStruct.SiteOption = ApplicationSiteOption.Parcel;
				objSiteStruct.Key = oPlan.Parcel.ParcelKey;
			}
			else if (oPlan.Property.PropertyKey > 1)
			{
				PrimarySite = "property";
				PrimarySiteKey = PrimarySite + "_" + oPlan.Property.PropertyKey.ToString();
				objSiteStruct.SiteOption = ApplicationSiteOption.Property;
				objSiteStruct.Key = oPlan.Property.PropertyKey;
			}
			else if (oPlan.Asset.AssetKey > 1 && HasAsset)
			{
				PrimarySite = "asset";
                PrimarySiteKey = PrimarySite + "_" + oPlan.Asset.AssetKey.ToString();
				objSiteStruct.SiteOption = ApplicationSiteOption.Asset;
				objSiteStruct.Key = oPlan.Asset.AssetKey;
			}
			else
			{
				//If no sites related to Planning App, set to site defined in CDR Settings
				Welririx.CDR.ITemplateSetup setup = CompList.GetById<Welririx.CDR.ITemplateSetup>(m_TEMPLATESETUP);

                // With no usable site, the template option picks the site word, defaulting to
                // "address", and the key suffix is "_1".
                PrimarySite = "address";
                if (setup.PropertyOption == ApplicationSiteOption.Address)
                {
                    PrimarySite = "address";
                }
                else if (setup.PropertyOption == ApplicationSiteOption.Parcel)
                {
                    PrimarySite = "parcel";
                }
                else if (setup.PropertyOption == ApplicationSiteOption.Property)
                {
                    PrimarySite = "property";
                }
                else if (setup.PropertyOption == ApplicationSiteOption.Asset)
                {
                    PrimarySite = "asset";
                }
				PrimarySiteKey = PrimarySite + "_1";
			}

			LastSiteKey = PrimarySiteKey;

			// LastEnteredSite is stored only when a real site key above 1 was found; otherwise any
			// saved value is cleared.
			if (objSiteStruct.Key > 1)
			{
                LastEnteredSite = objSiteStruct;
			}
            else
            {
                ClearStateValue("LastEnteredSite");
            }
			
			return result;
		}


		/// <summary>
		/// Create a new planning application from an existing application and copy it into this application.
		/// </summary>
		/// <param name="copyApp">Planning application to copy fro</param>
		/// <param name="copiedDetails">Application details to copy over - added as new records</param>
		/// <param name="objCopiedPlanCopies">Plan copies to copy over - added as new records</param>
		/// <returns>Success is able to copy an existing planning application into this planning application</returns>
		public Result InitView(IPlanningApplication copyApp, IApplicationDetailCollection copiedDetails, IPlanCopyCollection objCopiedPlanCopies)
		{
            // Copies without popup mode; the overload below does the work.
            return InitView(false, copyApp, copiedDetails, objCopiedPlanCopies);
        }

        /// <summary>
        /// Builds a new application from copyApp. Plan copies, associated sites, details,
        /// applicants and attachments are added as new entries, then the primary site is derived
        /// from copyApp and the view is shown in the current window.
        /// </summary>
        public Result InitView(bool isPopup, IPlanningApplication copyApp, IApplicationDetailCollection copiedDetails, IPlanCopyCollection objCopiedPlanCopies)
        {
            Result result = Result.Success;

            // pass isPopup flag, since end process needs this for validation
            IsPopup = isPopup;
            SaveStateValue(DATAMINERFLAG, false);

            TabPageState tabOptionDisplay = new TabPageState();
            SaveStateValue("TabPageState", tabOptionDisplay);	

			//Planning Application
			IPlanningApplication planningApp = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);

			if (planningApp != null)
			{
				//Plan Copies
                IPlanCopyCollection planCopies = (IPlanCopyCollection)CompList.GetByID(m_COMPID_PLANCOPIES);
				// Each plan copy is cloned into a new component. Its keys are reset to 0 and its
				// status time is set to now; the location time is set only when a location code is
				// present.
				if (planCopies != null && objCopiedPlanCopies != null)
				{       
					foreach (IPlanCopy planCopy in objCopiedPlanCopies)
					{
						IPlanCopy newPlanCopy = (IPlanCopy)NewComponent("Welririx.CDR.Planning.PlanCopy");

						result += newPlanCopy.CopyFrom(planCopy);
						result += newPlanCopy.CommonPlanCopy.CopyFrom(planCopy.CommonPlanCopy);

                        newPlanCopy.CommonPlanCopy.CopyStatusDateTime = DateTime.Now;
                        if (newPlanCopy.CommonPlanCopy.CurrentLocation.Code.Trim() != "")
                        {
                            newPlanCopy.CommonPlanCopy.CurrentLocationDateTime = DateTime.Now;
                        }
                        newPlanCopy.PlanCopyKey = 0;// Set Number = equivalent to Key
                        newPlanCopy.CommonPlanCopy.CommonPlanCopyKey = 0;

						result += planCopies.Add(newPlanCopy);
					}

				}

				if (result.IsSuccess)
				{
					// Site and descriptive fields come straight from copyApp by assignment.
					planningApp.ApplicationType = copyApp.ApplicationType;
					planningApp.Address = copyApp.Address;					
					planningApp.BuildingArea = copyApp.BuildingArea;
					planningApp.Parcel = copyApp.Parcel;
					planningApp.Property = copyApp.Property;

					// Asset, floor, room and linear measures are only carried across when this
					// applet has an asset context.
					if (HasAsset)
					{
						planningApp.Asset = copyApp.Asset;
						planningApp.BuildingFloor.FloorDetailKey = copyApp.BuildingFloor.FloorDetailKey;
						planningApp.BuildingRoom.RoomDetailKey = copyApp.BuildingRoom.RoomDetailKey;
						planningApp.LinearFromFeet = copyApp.LinearFromFeet;
						planningApp.LinearFromMeters = copyApp.LinearFromMeters;
						planningApp.LinearToFeet = copyApp.LinearToFeet;
						planningApp.LinearToMeters = copyApp.LinearToMeters;
					}	

					planningApp.GroupKey = copyApp.GroupKey;
					planningApp.PropertyOccupancyKey = copyApp.PropertyOccupancyKey;
					planningApp.WorkType = copyApp.WorkType;
					planningApp.OccupancyType = copyApp.OccupancyType;
					planningApp.Priority = copyApp.Priority;
					planningApp.NumberOfPages = copyApp.NumberOfPages;
					planningApp.NumberOfPlans = copyApp.NumberOfPlans;
					planningApp.DeclaredValuation = copyApp.DeclaredValuation;
					planningApp.ActualValuation = copyApp.ActualValuation;
					planningApp.Comments = copyApp.Comments;
					planningApp.Location = copyApp.Location;


                    // Copied associated sites are numbered again from 1. Linked locations are
                    // skipped, and so are asset sites when HasAsset is false. FillLinkedProperties
                    // then rebuilds the linked locations for the new application.
                    int associatedPropertyKey = 1;
					foreach (IAssociatedProperty copyAssocSite in copyApp.AssociatedProperties)
					{
                        IAssociatedProperty planningAssocSite = (IAssociatedProperty)NewComponent("Welririx.CDR.Planning.AssociatedProperty");

						if (planningAssocSite != null && !copyAssocSite.isLinkedLocation)
						{
							//Do not copy the linked locations
							bool isValid = !(!HasAsset && copyAssocSite.Type == ApplicationSiteOption.Asset);

							if (isValid)
							{
								planningAssocSite.Address = copyAssocSite.Address;
								planningAssocSite.Property = copyAssocSite.Property;
								planningAssocSite.Parcel = copyAssocSite.Parcel;
								planningAssocSite.Asset = copyAssocSite.Asset;
								planningAssocSite.BuildingFloor.FloorDetailKey = copyAssocSite.BuildingFloor.FloorDetailKey;
								planningAssocSite.BuildingRoom.RoomDetailKey = copyAssocSite.BuildingRoom.RoomDetailKey;
								planningAssocSite.LinearFromFeet = copyAssocSite.LinearFromFeet;
								planningAssocSite.LinearFromMeters = copyAssocSite.LinearFromMeters;
								planningAssocSite.LinearToFeet = copyAssocSite.LinearToFeet;
								planningAssocSite.LinearToMeters = copyAssocSite.LinearToMeters;
								planningAssocSite.SiteRelationship.Code = copyAssocSite.SiteRelationship.Code;
								planningAssocSite.SiteStatus.Code = copyAssocSite.SiteStatus.Code;
								planningAssocSite.StartDateTime = copyAssocSite.StartDateTime;
								planningAssocSite.EndDateTime = copyAssocSite.EndDateTime;
								planningAssocSite.Comments = copyAssocSite.Comments;
								planningAssocSite.Type = copyAssocSite.Type;
								planningAssocSite.isLinkedLocation = copyAssocSite.isLinkedLocation;
                                planningAssocSite.AssociatedPropertyKey = associatedPropertyKey++;

								planningApp.AssociatedProperties.Add(planningAssocSite);
							}	
						}
					}

					result += planningApp.FillLinkedProperties();

					// Copy details
                    planningApp.ApplicationDetails.Clear();
					// The current details are cleared first, so a null copiedDetails leaves the
					// application with no details.
					if (copiedDetails != null)
					{
                        foreach (IApplicationDetail detail in copiedDetails)
						{
							planningApp.ApplicationDetails.Add(detail);
						}
					}

					// Copy applicant
                    foreach (IApplicant currApplicant in copyApp.Applicants)
					{
                        // Each applicant is copied into a new component through CopyFrom with
                        // false as its second argument, before being added to the application.
                        IApplicant newApplicant = NewComponent<IApplicant>();
                        if(newApplicant != null)
                        {
                            newApplicant.CopyFrom(currApplicant,false);
                            planningApp.Applicants.Add(newApplicant);
                        }
						
					}

					// Copy primary applicant
					ICommonApplicant newPrimaryApplicant = null;
					// The primary applicant is read from the newly copied applicants and replaces
					// the one held in CompList under m_COMPID_PRIMARYAPPLICANT.
					result += planningApp.GetPrimaryApplicant(ref newPrimaryApplicant);

					if (newPrimaryApplicant != null)
					{
						CompList.RemoveByID(m_COMPID_PRIMARYAPPLICANT);
						CompList.Add(newPrimaryApplicant, m_COMPID_PRIMARYAPPLICANT);
					}

					// Attachments
					foreach (IApplicationAttachment sourceAttachment in copyApp.Application.ApplicationAttachments)
					{
						// Only the attachment ID and key are copied, so the new entries refer to
						// the same stored attachments.
						IApplicationAttachment attachment = (IApplicationAttachment)NewComponent("Welririx.CDR.ApplicationAttachment");

						if (attachment != null)
						{
							attachment.Attachment.AttachmentID = sourceAttachment.Attachment.AttachmentID;
							attachment.Attachment.AttachmentKey = sourceAttachment.Attachment.AttachmentKey;

							planningApp.Application.ApplicationAttachments.Add(attachment);
						}
					}
				}
			}

			// The primary site comes from the source application's site keys, not from the copied
			// component.
			result = SetInitPrimarySite(copyApp);

			result += SetViewPage(PagePath + @"/StartPlanningApplication.aspx");	

			AddCurrentPage("StartPlanningApplication.aspx");
			// APType keeps the copied application type's name for later use.
			APType = planningApp.ApplicationType.ApplicationType;


			return result;
		}
	}
}
