// Stand-in for the Welririx host framework (see README.md): the Property module's parcel and property.
using System;
using Welririx.Core.Business;

namespace Welririx.Property
{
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
		public string ParcelID { get; set; }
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
		protected override string KeyField { get { return "PropertyKey"; } }
		protected override string IDField { get { return "PropertyID"; } }
		public int PropertyKey { get; set; }
		public string PropertyID { get; set; }
	}
}
