/*
 * Serializable settings for a batch run: commit count, application type, work type and priority.
 */
using System;

namespace Welririx.CDR.Planning
{
	[Serializable()]
	public class PlanningApplicationNextStateBatchConfig
	{
		public int nNumOfRecsToCommit;
		public string ApplicationType = String.Empty;
		public string WorkType = String.Empty;
		public string Priority = String.Empty;
	}
}
