// Stand-in for the host's common CDR types (see README.md): the product families and the
// kinds of site an application can have.
namespace Welririx.CDR
{
	public enum CDRProductFamily
	{
		None = 0,
		Building = 1, BLD = Building,
		Case = 2, CE = Case,
		Planning = 3, PLANNING = Planning, PLN = Planning, PlanningAndDevelopment = Planning,
		Project = 4, PRJ = Project,
		Licensing = 5, LI = Licensing,
		Use = 6, USE = Use,
		TradeLicense = 7, TRN = TradeLicense,
		AssetManagement = 8,
		PlanningCondition = 9,
		PLANNINGRESULTS = 10
	}

	public enum ApplicationSiteOption
	{
		NotSet = 0, Address, Parcel, Property, Asset, Street,
		LikePrimaryParcel, LikePrimaryProperty,
		PRIMARYADDRESS, PRIMARYPARCEL, PRIMARYPROPERTY, PRIMARYASSET, PrimarySiteInfoOnly
	}
}
