using Welririx.Core;

namespace Welririx.CDR.Planning
{
	// Stands until the process model (issue 6, src/Components/Process.cs) lands: then delete this file.
	public partial interface IPlanningApplication
	{
		Result ProcessNextState();
	}

	public partial class PlanningApplication
	{
		public Result ProcessNextState() { return Result.Success; }
	}
}
