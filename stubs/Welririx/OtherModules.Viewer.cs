// Stand-in for other modules of the host (see README.md): the components the planning
// viewer reads or links: contacts, addresses, parcels, properties, assets, building and
// project applications, billing accounts. Plain records kept in the Store.
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	/// <summary>A contact (person or company) of the resources module.</summary>
	public partial interface IContact : IComponent
	{
		int ContactKey { get; set; }
		Result Clear();
		Result CopyFrom(object other);
	}

	[Serializable]
	public partial class Contact : Component, IContact
	{
		public int ContactKey { get; set; }
	}
}

namespace Welririx.Property
{
	public partial interface IAddress : IComponent
	{
		int AddressKey { get; set; }
	}

	[Serializable]
	public partial class Address : Component, IAddress
	{
		public int AddressKey { get; set; }
	}

	public partial interface IParcel : IComponent { int ParcelKey { get; set; } }
	[Serializable] public partial class Parcel : Component, IParcel { public int ParcelKey { get; set; } }

	public partial interface IPropertyInformation : IComponent { int PropertyKey { get; set; } }
	[Serializable] public partial class PropertyInformation : Component, IPropertyInformation { public int PropertyKey { get; set; } }
}

namespace Welririx.AssetManagement
{
	public partial interface IAsset : IComponent { int AssetKey { get; set; } }
	[Serializable] public partial class Asset : Component, IAsset { public int AssetKey { get; set; } }
}

namespace Welririx.CDR.Building
{
	/// <summary>A building application of the building module.</summary>
	public partial interface IBuildingApplication : IComponent
	{
		int BuildingApplicationKey { get; set; }
		string ApplicationNumber { get; set; }
	}

	[Serializable]
	public partial class BuildingApplication : Component, IBuildingApplication
	{
		protected override string IDField { get { return "ApplicationNumber"; } }
		public int BuildingApplicationKey { get; set; }
		public string ApplicationNumber { get; set; }
	}
}

namespace Welririx.CDR.Project
{
	/// <summary>A project application of the project module.</summary>
	public partial interface IProjectApplication : IComponent
	{
		int ProjectApplicationKey { get; set; }
		string ApplicationNumber { get; set; }
	}

	[Serializable]
	public partial class ProjectApplication : Component, IProjectApplication
	{
		protected override string IDField { get { return "ApplicationNumber"; } }
		public int ProjectApplicationKey { get; set; }
		public string ApplicationNumber { get; set; }
	}
}

namespace Welririx.Billing
{
	public partial interface IAccount : IComponent { string Number { get; set; } }
	[Serializable] public partial class Account : Component, IAccount { public int AccountKey { get; set; } public string Number { get; set; } }
}

namespace Welririx.Core.AccessControl
{
	/// <summary>An item of the access tree, by its id.</summary>
	public partial interface IAccessItem { int AccessId { get; set; } }
	[Serializable] public partial class AccessItem : IAccessItem { public int AccessId { get; set; } }
}
