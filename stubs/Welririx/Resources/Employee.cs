// Stand-in for the host's resources module (see README.md): an employee.
using System;

namespace Welririx.Resources
{
	public partial interface IEmployee
	{
		string EmployeeID { get; set; }
		bool IsSupervisor { get; set; }
		DateTime ExpireDate { get; set; }
	}

	[Serializable]
	public partial class Employee : IEmployee
	{
		public string EmployeeID { get; set; } = "";
		public bool IsSupervisor { get; set; }
		public DateTime ExpireDate { get; set; }
	}
}
