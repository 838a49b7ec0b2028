// Stand-in for the Welririx host framework (see README.md): a component's loaded state and its reset.
using System;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
	public abstract partial class Component
	{
		/// <summary>True once the component has its key (it was loaded from, or saved to, the store).</summary>
		public virtual bool IsLoaded { get { return HasKey; } }

		/// <summary>Puts every field back to a new component's value; the user stays.</summary>
		public virtual Result Clear()
		{
			UserContext u = User;
			Store.CopyInto(Activator.CreateInstance(GetType()), this);
			User = u;
			return Result.Success;
		}
	}
}
