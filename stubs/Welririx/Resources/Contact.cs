// Stand-in for the host's Resources module (see README.md): contacts, kept in the in-memory Store.
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	public partial interface IContactBase : IComponent
	{
		int ContactKey { get; set; }
	}

	public partial interface IContact : IContactBase
	{
		string FirstName { get; set; }
		string LastName { get; set; }
	}

	/// <summary>A person or company: name, phone, e-mail and mailing address.</summary>
	[Serializable]
	public partial class Contact : Component, IContact
	{
		public int ContactKey { get; set; }
		public string FirstName { get; set; } = "";
		public string LastName { get; set; } = "";
		public string Company { get; set; } = "";
		public string DayPhone { get; set; } = "";
		public string Email { get; set; } = "";
		public string Address { get; set; } = "";
		public string City { get; set; } = "";
		public string Name { get { return (FirstName + " " + LastName).Trim(); } }
		public override string ToString() { return Name; }
	}
}
