// Stand-in for the host's access control (see README.md): a user of the system found by
// user name. The stand-in knows the one signed-in user, whose password is the site's setting
// Welririx.UserPassword (the sign-in service's check of a supervisor's password).
using System;
using Welririx.Core.Business;

namespace Welririx.Core.AccessControl
{
	public partial interface IAccessUser : IComponent
	{
		string UserName { get; set; }
		Result ComparePassword(string password, ref bool same);
		bool HaveAccRight(string path);
	}

	[Serializable]
	public partial class AccessUser : Component, IAccessUser
	{
		public string UserName { get; set; }
		public override Result Load() { return UserName == new UserContext().UserName ? Result.Success : Result.NoDataFound; }
		public Result ComparePassword(string password, ref bool same) { same = Load().IsSuccess && UserContext.IsPassword(password); return Result.Success; }
		public bool HaveAccRight(string path) { return UserName == new UserContext().UserName; }
	}
}
