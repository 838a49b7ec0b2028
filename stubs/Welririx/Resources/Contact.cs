// Stand-in for the Welririx host framework (see README.md): the Resources module's contact.
using System;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	public partial interface IContact : IComponent
	{
		int ContactKey { get; set; }
		string LastName { get; set; }
		string FirstName { get; set; }
	}

	[Serializable]
	public partial class Contact : Component, IContact
	{
		public int ContactKey { get; set; }
		public string LastName { get; set; }
		public string FirstName { get; set; }
	}
}
