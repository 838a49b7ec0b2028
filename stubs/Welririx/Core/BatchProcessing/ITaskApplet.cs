// Stand-in for the Welririx host framework (see README.md): what the batch-task set-up screen
// asks of the configuration applet of a task.
using Welririx.Core;

namespace Welririx.Core.BatchProcessing
{
	public interface ITaskApplet
	{
		/// <summary>The task's settings, as the XML the task reads.</summary>
		string TaskConfig { get; set; }
		string TaskConfigPageName { get; }
		Result InitViewEx(object key, string id, string config);
		Result OnValidate();
	}
}
