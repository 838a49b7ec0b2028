using System.Collections.Generic;
using System.Linq;
using Welririx.Core.Data;

namespace Welririx.CDR.Planning
{
	public partial class PlanningApplication
	{
		/// <summary>The application's status log (the viewer's Logs tab), oldest first, read from the store each time.</summary>
		public List<StatusLog> StatusLogs { get { return Store.Table("StatusLog").Cast<StatusLog>().Where(l => l.PlanningApplicationKey == PlanningApplicationKey).ToList(); } }
	}
}
