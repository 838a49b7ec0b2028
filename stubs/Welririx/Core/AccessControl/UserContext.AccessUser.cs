// Stand-in for the host's access control (see README.md): the signed-in user is an access
// user too (a supervisor approving a step may be the user himself), with every access right.
using Welririx.Core.AccessControl;

namespace Welririx.Core.AccessControl
{
	public partial interface IAccessUser
	{
		bool HasAccess(params object[] path);
	}

	public partial class AccessUser
	{
		public bool HasAccess(params object[] path) { return HaveAccRight(string.Join("/", path)); }
	}
}

namespace Welririx.Core
{
	public partial class UserContext : IAccessUser
	{
		string IAccessUser.UserName { get { return UserName; } set { UserName = value; } }
		Result IAccessUser.ComparePassword(string password, ref bool same) { same = false; return Result.Success; }
		bool IAccessUser.HaveAccRight(string path) { return true; }
		Result Business.IReadOnlyComponent.Load() { return Result.Success; }
		Result Business.IComponent.LoadByKey() { return Result.Success; }
		Result Business.IComponent.LoadByID() { return Result.Success; }
		Result Business.IComponent.Save() { return Result.Success; }
		Result Business.IComponent.Delete() { return Result.Success; }
		bool Business.IComponent.IsLoaded { get { return true; } }
		Result Business.IComponent.Clear() { return Result.Success; }
	}
}

namespace Welririx.Core
{
	public partial class UserContext
	{
		/// <summary>The signed-in user has every access right.</summary>
		public bool HaveAccRight(string path, string path2) { return true; }
	}
}
