// Stand-in for the Welririx host framework (see README.md): the host's own pages: the start
// page (a menu of the module's starts), the page that starts an applet by type name, and the
// batch-task set-up screen that embeds a task's configuration applet.
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.BatchProcessing;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web.Host
{
	/// <summary>Starts the applet named in the query (applet=type name, key=its argument) and shows its view.</summary>
	public partial class StartPage : System.Web.UI.Page
	{
		protected override void OnLoad(EventArgs e)
		{
			AppletSession session = Welririx.UI.Web.Controls.Page.SessionOf(Context);
			session.Stack.Clear();
			string key = Request.QueryString["key"];
			VisualApplet applet;
			Result r = AppletHost.Start(session, Request.QueryString["applet"] ?? "", out applet, string.IsNullOrEmpty(key) ? new object[0] : new object[] { key });
			if (applet == null || applet.ViewPage == null)
			{
				Response.Write("<html><body><p class=\"wx-error\">" + HttpUtility.HtmlEncode(r.Description.Length > 0 ? r.Description : "Nothing to show") + "</p><p><a href=\"" + ResolveUrl("~/Default.aspx") + "\">Start page</a></p></body></html>");
				return;
			}
			Response.Redirect(AppletHost.Url(session), false);
			Context.ApplicationInstance.CompleteRequest();
		}
	}

	/// <summary>Stand-in for the host's batch-task maintenance: embeds the configuration applet of a task and validates it.</summary>
	public partial class TaskMaintenanceApplet : ChildVisualApplet
	{
		public override Result InitView()
		{
			SetControlValue("ebTask", "Welririx.CDR.Planning.ProcessNextStateControlApplet");
			SetControlValue("ebConfig", "");
			Result r = SetViewPage("/Host/BatchTask.aspx");
			return r + OnLoadTask();
		}

		/// <summary>Embeds the task's applet with the configuration string.</summary>
		public Result OnLoadTask()
		{
			foreach (VisualDelegate d in ChildDelegates.ToArray()) RemoveChild(d.AppletID);
			SetControlValue("lblConfig", "");
			return AddChildAppletEx(null, GetControlValue("ebTask").ToString(), "uccTask", GetControlValue("ebConfig").ToString());
		}

		public Result OnValidate()
		{
			VisualDelegate d = ChildDelegates.Count == 0 ? null : ChildDelegates[0];
			ITaskApplet task = d == null ? null : d.Target as ITaskApplet;
			if (task == null) return new Result(1, ResultSeverity.Error, "No task applet is loaded.");
			Result r = task.OnValidate();
			if (r.IsSuccess)
			{
				SetControlValue("ebConfig", task.TaskConfig);
				SetControlValue("lblConfig", "Valid. TaskConfig: " + task.TaskConfig);
			}
			else SetControlValue("lblConfig", "");
			return r;
		}
	}
}
