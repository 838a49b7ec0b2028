// Stand-in for the Welririx host framework (see README.md): message boxes that ask a question
// (the page shows the answer buttons; the answer calls the applet's delegate back), and
// local strings with arguments.
using System;
using System.Linq;
using System.Web;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web
{
	public abstract partial class VisualApplet
	{
		/// <summary>The delegate the answer to the open question goes to, and the answers offered.</summary>
		public EventDelegate Question;
		public CmdShowMessageBox.MessageBoxButton[] QuestionButtons;

		/// <summary>Shows the message with a button for each answer; the one pressed is passed to the delegate by name.</summary>
		public Result OpenMessageBox(string text, CmdShowMessageBox.MessageBoxType type, EventDelegate onAnswer, CmdShowMessageBox.MessageBoxButton first, CmdShowMessageBox.MessageBoxButton second, params CmdShowMessageBox.MessageBoxButton[] more)
		{
			Question = onAnswer;
			QuestionButtons = new[] { first, second }.Concat(more).ToArray();
			return OpenMessageBox(text);
		}

		/// <summary>The user's answer to the open question.</summary>
		public Result OnMessageBoxAnswer(string button)
		{
			EventDelegate d = Question;
			Question = null;
			QuestionButtons = null;
			return d == null ? Result.Success : d.Invoke(button);
		}

		/// <summary>The answer buttons of the open question, for the page.</summary>
		public string QuestionHtml()
		{
			if (QuestionButtons == null) return "";
			System.IO.StringWriter s = new System.IO.StringWriter();
			System.Web.UI.HtmlTextWriter w = new System.Web.UI.HtmlTextWriter(s);
			// the OK button answers "Ok", as the applets compare it
			foreach (CmdShowMessageBox.MessageBoxButton b in QuestionButtons) Html.EventButton(w, InstanceId, "OnMessageBoxAnswer", "", b == CmdShowMessageBox.MessageBoxButton.OK ? "Ok" : b.ToString(), b == CmdShowMessageBox.MessageBoxButton.OK ? "OK" : b.ToString(), "wx-button");
			return "<li>" + s + "</li>";
		}

		public Result LoadLocalString(ref string text, string id, params object[] args)
		{
			Result r = LoadLocalString(ref text, id);
			if (r.IsSuccess && !r.IsNoDataFound && args.Length > 0) text = string.Format(text, args);
			return r;
		}
	}
}
