// Stand-in for the Welririx host framework (see README.md): what the viewers use of every
// business component: its key under one name, copying another into it.
using System;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
	public abstract partial class Component
	{
		/// <summary>The component's key field, whatever its name.</summary>
		public object PrimaryKey
		{
			get { return FieldValue(KeyField); }
			set { Store.SetValue(this, KeyField, value); }
		}

		public bool ProcessCollectionsRecursively { get; set; }

		/// <summary>Takes the values of another component of the same kind.</summary>
		public virtual Result CopyFrom(object other)
		{
			if (other == null) return Result.NoDataFound;
			UserContext u = User;
			Store.CopyInto(other, this);
			User = u;
			return Result.Success;
		}
	}
}
