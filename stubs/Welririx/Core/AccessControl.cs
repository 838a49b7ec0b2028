// Stand-in for the Welririx host framework (see README.md): the host's users as access control
// knows them. The stand-in has one user (the signed-in one, named in the site's settings).
using System.Configuration;
using Welririx.Core.Business;

namespace Welririx.Core.AccessControl
{
	public interface IAccessUser
	{
		string UserName { get; set; }
		Result Load();
		Result ComparePassword(string password, ref bool isValid);
		bool HasAccess(params object[] path);
	}

	/// <summary>A user found by name: only the signed-in user exists, with every access right.</summary>
	public partial class AccessUser : UserContext, IAccessUser
	{
		string IAccessUser.UserName { get { return UserName; } set { UserName = value; } }

		public Result Load() { return UserName == new UserContext().UserName ? Result.Success : Result.NoDataFound; }

		/// <summary>The password is the setting Welririx.Password; none set, any password is taken.</summary>
		public Result ComparePassword(string password, ref bool isValid)
		{
			string p = ConfigurationManager.AppSettings["Welririx.Password"];
			isValid = p == null || p == password;
			return Result.Success;
		}
	}
}

namespace Welririx.Core
{
	public partial class UserContext : AccessControl.IAccessUser
	{
		string AccessControl.IAccessUser.UserName { get { return UserName; } set { UserName = value; } }
		Result AccessControl.IAccessUser.Load() { return Result.Success; }
		Result AccessControl.IAccessUser.ComparePassword(string password, ref bool isValid) { isValid = true; return Result.Success; }
	}
}
