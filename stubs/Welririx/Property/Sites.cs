// Stand-in for the host's Property module (see README.md): addresses, parcels and property
// information, kept in the in-memory Store and found by key or by their id.
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Property
{
	public partial interface IAddress : IComponent
	{
		int AddressKey { get; set; }
	}

	/// <summary>An address: its key, and the text a user types (house number, street, city).</summary>
	[Serializable]
	public partial class Address : Component, IAddress
	{
		protected override string IDField { get { return "FullAddress"; } }
		public int AddressKey { get; set; }
		public string HouseNumber { get; set; }
		public string StreetName { get; set; }
		public string City { get; set; }
		public string PostalCode { get; set; }
		public string FullAddress { get; set; }
		public override string ToString() { return FullAddress ?? ""; }
	}

	public partial interface IParcel : IComponent
	{
		int ParcelKey { get; set; }
		string ParcelID { get; set; }
	}

	[Serializable]
	public partial class Parcel : Component, IParcel
	{
		protected override string IDField { get { return "ParcelID"; } }
		public int ParcelKey { get; set; }
		public string ParcelID { get; set; } = "";
	}

	public partial interface IPropertyInformation : IComponent
	{
		int PropertyKey { get; set; }
		string PropertyID { get; set; }
	}

	[Serializable]
	public partial class PropertyInformation : Component, IPropertyInformation
	{
		protected override string TableName { get { return "Property"; } }
		protected override string IDField { get { return "PropertyID"; } }
		public int PropertyKey { get; set; }
		public string PropertyID { get; set; } = "";
	}
}
