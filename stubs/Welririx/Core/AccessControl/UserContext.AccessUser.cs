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
	public partial class UserContext : Business.Component, IAccessUser
	{
		string IAccessUser.UserName { get { return UserName; } set { UserName = value; } }
		Result IAccessUser.ComparePassword(string password, ref bool same) { same = IsPassword(password); return Result.Success; }

		/// <summary>The one user's password: the site's setting Welririx.UserPassword (none set, none matches).</summary>
		public static bool IsPassword(string password)
		{
			string set = System.Configuration.ConfigurationManager.AppSettings["Welririx.UserPassword"];
			return !string.IsNullOrEmpty(set) && password == set;
		}
		bool IAccessUser.HaveAccRight(string path) { return true; }
		public override Result Load() { return Result.Success; }

		/// <summary>The signed-in user has every access right.</summary>
		public bool HaveAccRight(string path, string path2) { return true; }
	}
}
