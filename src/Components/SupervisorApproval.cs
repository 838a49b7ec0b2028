using System;
using Welririx.Core.AccessControl;

namespace Welririx.CDR.Planning
{
	public partial interface ISupervisorApproval
	{
		IAccessUser Supervisor { get; set; }
	}

	[Serializable]
	public partial class SupervisorApproval : ISupervisorApproval
	{
		public IAccessUser Supervisor { get; set; } = new AccessUser();
	}
}
