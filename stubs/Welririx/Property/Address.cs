// Stand-in for the Welririx host framework (see README.md): the Property module's address.
using System;
using Welririx.Core.Business;

namespace Welririx.Property
{
	public partial interface IAddress : IComponent
	{
		int AddressKey { get; set; }
		string StreetNumber { get; set; }
		string StreetName { get; set; }
		string City { get; set; }
		string PostalCode { get; set; }
	}

	[Serializable]
	public partial class Address : Component, IAddress
	{
		public int AddressKey { get; set; }
		public string StreetNumber { get; set; }
		public string StreetName { get; set; }
		public string City { get; set; }
		public string PostalCode { get; set; }
	}
}
