// Stand-in for the host's Resources module (see README.md): a contact (person or company)
// that applicants link to, kept in the Store by its key.
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	public partial interface IIdentity
	{
		string FirstName { get; set; }
		string LastName { get; set; }
		string ContractorId { get; set; }
	}

	[Serializable]
	public partial class Identity : IIdentity
	{
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string ContractorId { get; set; }
	}

	public partial interface IContact : IComponent
	{
		int ContactKey { get; set; }
		IIdentity Identity { get; }
		Result Clear();
		Result CopyFrom(IContact other);
	}

	[Serializable]
	public partial class Contact : Component, IContact
	{
		private Identity identity = new Identity();
		public int ContactKey { get; set; }
		public IIdentity Identity { get { return identity; } }
		/// <summary>The contact's name as lists show it.</summary>
		public string Name
		{
			get
			{
				// a contact known only by its key (an applicant's link) shows the stored contact's name
				if (string.IsNullOrEmpty(identity.FirstName) && string.IsNullOrEmpty(identity.LastName) && ContactKey > 1) LoadByKey();
				return ((identity.FirstName ?? "") + " " + (identity.LastName ?? "")).Trim();
			}
		}
		public Result Clear() { ContactKey = 0; identity = new Identity(); return Result.Success; }
		public Result CopyFrom(IContact other) { Core.Data.Store.CopyInto(other, this); return Result.Success; }
	}
}
