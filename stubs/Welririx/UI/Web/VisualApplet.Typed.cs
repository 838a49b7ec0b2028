// Stand-in for the Welririx host framework (see README.md): the typed helpers of applets
// (state, control values, components and controls by type) and message boxes with answers.
using System;
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web.Events;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web
{
	public abstract partial class VisualApplet
	{
		public T GetStateValue<T>(string name)
		{
			object v = GetStateValue(name);
			return v is T ? (T)v : default(T);
		}

		public T GetControlValue<T>(string id)
		{
			object v = GetControlValue(id);
			return v is T ? (T)v : (T)Store.ConvertTo(v, typeof(T));
		}

		public T GetControlValContaining<T>(string part)
		{
			object v = GetControlValueContaining(part);
			return v is T ? (T)v : default(T);
		}

		/// <summary>Creates the component of an interface type: the class of the same name without the leading I.</summary>
		public T NewComponent<T>()
		{
			Type t = typeof(T);
			string name = t.IsInterface && t.Name.StartsWith("I") ? t.Name.Substring(1) : t.Name;
			return (T)NewComponent(t.Namespace + "." + name);
		}

		public T FindControl<T>(string id) where T : class { return FindControl(id) as T; }

		public string LoadLocalString(string id)
		{
			string text = id;
			LoadLocalString(ref text, id);
			return text;
		}

		public Result SetViewTabTitle(string title) { DefaultTitle = title; return Result.Success; }

		public Result OpenMessageBox(string text, CmdShowMessageBox.MessageBoxType type) { return OpenMessageBox(text); }

		/// <summary>A message box with OK/Cancel: the stand-in shows the message and answers "Ok" at once.</summary>
		public Result OpenMessageBox(string text, CmdShowMessageBox.MessageBoxType type, EventProc onAnswer, CmdShowMessageBox.MessageBoxButton button)
		{
			OpenMessageBox(text);
			return onAnswer == null ? Result.Success : onAnswer("Ok") ?? Result.Success;
		}

		public Result OpenMessageBox(string text, CmdShowMessageBox.MessageBoxType type, EventDelegate onAnswer, CmdShowMessageBox.MessageBoxButton button)
		{
			OpenMessageBox(text);
			return onAnswer == null ? Result.Success : onAnswer.Invoke("Ok");
		}
	}

	public partial class ComponentList
	{
		public T GetById<T>(string id) { object o = GetByID(id); return o is T ? (T)o : default(T); }

		/// <summary>Adds a new component of the full type name under that name's last part.</summary>
		public Result Add(string typeName) { return Add(typeName, typeName.Substring(typeName.LastIndexOf('.') + 1)); }

		/// <summary>Adds a new component of the full type name under the id.</summary>
		public Result Add(string typeName, string id) { return Add((object)ServerApplication.NewComponent(typeName), id); }

		public Result Remove(object component, string id) { return RemoveByID(id); }

		public System.Collections.IDictionaryEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}
}
