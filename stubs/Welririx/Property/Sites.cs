// Stand-in for the host's Property module (see README.md): addresses, parcels and properties,
// the sites an application is made for, kept in the Store (the register ships as
// Property.CodeTables.xml) and found by key or by their ID.
using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Property
{
	public partial interface IAddress : IComponent
	{
		int AddressKey { get; set; }
		string FullAddress { get; }
		Result Clear();
	}

	[Serializable]
	public partial class Address : Component, IAddress
	{
		public int AddressKey { get; set; }
		public string HouseNumber { get; set; }
		public string StreetName { get; set; }
		public string City { get; set; }
		public string FullAddress { get { return ((HouseNumber ?? "") + " " + (StreetName ?? "") + (string.IsNullOrEmpty(City) ? "" : ", " + City)).Trim(); } }
		public Result Clear() { AddressKey = 0; HouseNumber = StreetName = City = null; return Result.Success; }
	}

	public partial interface IParcel : IComponent
	{
		int ParcelKey { get; set; }
		string ParcelID { get; set; }
		Result Clear();
	}

	[Serializable]
	public partial class Parcel : Component, IParcel
	{
		protected override string IDField { get { return "ParcelID"; } }
		private string parcelID;
		public int ParcelKey { get; set; }
		/// <summary>The parcel's ID: a known ID gives the parcel's key.</summary>
		public string ParcelID { get { return parcelID; } set { parcelID = value; int key = Register.KeyOf("Parcel", "ParcelID", value); if (key > 1) ParcelKey = key; } }
		public string Description { get; set; }
		public Result Clear() { ParcelKey = 0; ParcelID = ""; Description = null; return Result.Success; }
	}

	public partial interface IPropertyInformation : IComponent
	{
		int PropertyKey { get; set; }
		string PropertyID { get; set; }
		Result Clear();
	}

	[Serializable]
	public partial class PropertyInformation : Component, IPropertyInformation
	{
		protected override string IDField { get { return "PropertyID"; } }
		protected override string KeyField { get { return "PropertyKey"; } }
		private string propertyID;
		public int PropertyKey { get; set; }
		/// <summary>The property's ID: a known ID gives the property's key.</summary>
		public string PropertyID { get { return propertyID; } set { propertyID = value; int key = Register.KeyOf("PropertyInformation", "PropertyID", value); if (key > 1) PropertyKey = key; } }
		public string Description { get; set; }
		public Result Clear() { PropertyKey = 0; PropertyID = ""; Description = null; return Result.Success; }
	}

	/// <summary>The Property register: a site's key by its ID.</summary>
	internal static class Register
	{
		public static int KeyOf(string table, string idField, string id)
		{
			if (string.IsNullOrEmpty(id)) return 0;
			object row = Core.Data.Store.Table(table).FirstOrDefault(r => Core.Data.Store.ValuesEqual(Core.Data.Store.GetValue(r, idField), id.Trim()));
			return row == null ? 0 : Convert.ToInt32(Core.Data.Store.GetValue(row, table == "Parcel" ? "ParcelKey" : "PropertyKey"));
		}
	}

	/// <summary>How the address control shows its address.</summary>
	public partial class AddressControlBase
	{
		public enum ControlType { Full, ChangeSite, ReadOnly }
	}

	public partial class AddressControl
	{
		public bool Required { get; set; }
		public AddressControlBase.ControlType Type { get; set; }
	}
}

namespace Welririx.AssetManagement
{
	/// <summary>An asset of Asset Management (not purchased here: the asset branches stay closed).</summary>
	public partial interface IBaseAsset : IComponent
	{
		int AssetKey { get; set; }
		Result Clear();
	}

	[Serializable]
	public partial class BaseAsset : Component, IBaseAsset
	{
		public int AssetKey { get; set; }
		public Result Clear() { AssetKey = 0; return Result.Success; }
	}
}

namespace Welririx.AssetManagement.Building
{
	[Serializable]
	public partial class BuildingFloor : Welririx.Core.Business.Component
	{
		public int FloorDetailKey { get; set; }
		public Result Clear() { FloorDetailKey = 0; return Result.Success; }
	}

	[Serializable]
	public partial class BuildingRoom : Welririx.Core.Business.Component
	{
		public int RoomDetailKey { get; set; }
		public Result Clear() { RoomDetailKey = 0; return Result.Success; }
	}
}

namespace Welririx.UI.Web.Controls
{
	public partial class AssetControl
	{
		public bool AssetRequired { get; set; }
		public bool AssetControlEnabled { get; set; }
	}
}
