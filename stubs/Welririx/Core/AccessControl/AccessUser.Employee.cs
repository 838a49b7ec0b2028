// Stand-in for the host's access control (see README.md): the employee of a user. The one
// user the stand-in knows is an employee who is a supervisor.
using Welririx.Resources;

namespace Welririx.Core.AccessControl
{
	public partial interface IAccessUser
	{
		IEmployee Employee { get; }
	}

	public partial class AccessUser
	{
		public IEmployee Employee { get { return Load().IsNoDataFound ? new Employee() : new UserContext().Employee; } }
	}
}
