// Stand-in for the Welririx host framework (see README.md): business components persisted
// in the in-memory Store, the signed-in user and the server application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
	public interface IReadOnlyComponent
	{
		Result Load();
	}

	public partial interface IComponent : IReadOnlyComponent
	{
		Result LoadByKey();
		Result LoadByID();
		Result Save();
		Result Delete();
		bool IsLoaded { get; }
		Result Clear();
	}

	public interface IComponentCollection : IReadOnlyComponent, IEnumerable
	{
		int Count { get; }
		Result Add(object item);
	}

	/// <summary>
	/// A component kept in the Store: its table is its class name, its key the integer field
	/// KeyField (given the next number on its first save) and its code the field IDField.
	/// </summary>
	[Serializable]
	public abstract partial class Component : IComponent
	{
		[NonSerialized] private UserContext user;

		public UserContext User { get { return user; } set { user = value; } }

		protected virtual string TableName { get { return GetType().Name; } }
		protected virtual string KeyField { get { return TableName + "Key"; } }
		protected virtual string IDField { get { return "Code"; } }

		protected object FieldValue(string field) { return Store.GetValue(this, field); }

		protected bool HasKey
		{
			get { object k = FieldValue(KeyField); return k != null && Convert.ToInt64(k) > 0; }
		}

		protected static Result Loaded(bool found) { return found ? Result.Success : Result.NoDataFound; }

		public virtual Result LoadByKey()
		{
			return Loaded(Store.Load(TableName, KeyField, FieldValue(KeyField), this));
		}

		public virtual Result LoadByID()
		{
			return Loaded(Store.Load(TableName, IDField, FieldValue(IDField), this));
		}

		/// <summary>Loads the first row of its table that the criteria match.</summary>
		public virtual Result Load(DBOperativeCollection where)
		{
			object row = Store.Find(TableName, where).FirstOrDefault();
			if (row != null) Store.CopyInto(row, this);
			return Loaded(row != null);
		}

		public virtual Result Load() { return HasKey ? LoadByKey() : LoadByID(); }

		public virtual Result Save()
		{
			if (!HasKey) Store.SetValue(this, KeyField, Store.NextKey(TableName));
			Store.Save(TableName, KeyField, this);
			return Result.Success;
		}

		public virtual Result Delete()
		{
			return Store.Delete(TableName, KeyField, FieldValue(KeyField)) ? Result.Success : Result.NoDataFound;
		}
	}

	/// <summary>A list of components, loaded by the criteria in Where.</summary>
	[Serializable]
	public partial class ComponentCollection<T> : List<T>, IComponentCollection
	{
		[NonSerialized] public DBOperativeCollection Where;

		public Result Add(object item) { base.Add((T)item); return Result.Success; }

		public virtual Result Load()
		{
			Clear();
			string name = typeof(T).Name.TrimStart('I');
			// a code-table row becomes a component of the collection's type
			AddRange(Store.Find(name, Where).Select(r => r is T ? (T)r : (T)Store.FromRecord(r, ServerApplication.FindType(typeof(T).Namespace + "." + name))));
			return Count == 0 ? Result.NoDataFound : Result.Success;
		}
	}
}

namespace Welririx.Core
{
	/// <summary>The one signed-in user, named in the site's settings, with every access right and no licence.</summary>
	[Serializable]
	public partial class UserContext
	{
		public string UserName = ConfigurationManager.AppSettings["Welririx.UserName"] ?? "planner";
		public string UsersDefaultProvider = "Memory";

		public UserContext UserInfo { get { return this; } }
		public Welririx.Resources.IEmployee Employee { get { return new Welririx.Resources.Employee { EmployeeID = UserName, IsSupervisor = true }; } }

		public bool HaveAccRight(params string[] paths) { return true; }
		public bool HasAccess(params object[] path) { return true; }
		public string GetAccessPath(params object[] parts) { return string.Join("/", parts); }
		public int GetAccessId(params object[] parts) { return 1; }

		/// <summary>Licences are never granted by the stand-in.</summary>
		public bool HasLicense(params object[] license) { return false; }
		/// <summary>Licences are never granted by the stand-in.</summary>
		public bool HasPurchasedServerLicense(params object[] license) { return false; }
	}

	public static partial class ServerApplication
	{
		private static Dictionary<string, string> strings;

		/// <summary>Creates a component by its full type name; null when no loaded assembly has it.</summary>
		public static object NewComponent(string typeName, object key = null, object user = null)
		{
			Type t = FindType(typeName);
			if (t == null || t.IsAbstract) return null;
			object o = Activator.CreateInstance(t);
			Business.Component c = o as Business.Component;
			if (c != null) c.User = user as UserContext;
			return o;
		}

		private static bool binLoaded;

		/// <summary>Where the application's assemblies and data files are: its base folder and bin/.</summary>
		public static IEnumerable<string> BinDirectories
		{
			get
			{
				return new[] { AppDomain.CurrentDomain.BaseDirectory, AppDomain.CurrentDomain.RelativeSearchPath, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin") }
					.Where(d => !string.IsNullOrEmpty(d) && Directory.Exists(d)).Select(d => Path.GetFullPath(d).TrimEnd('/', '\\')).Distinct();
			}
		}

		/// <summary>The type of that full name in the loaded assemblies, or in the assemblies beside them.</summary>
		public static Type FindType(string typeName)
		{
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(typeName, false);
				if (t != null) return t;
			}
			if (binLoaded) return null;
			binLoaded = true;
			foreach (string dir in BinDirectories)
				foreach (string file in Directory.GetFiles(dir, "Welririx*.dll"))
					try { System.Reflection.Assembly.LoadFrom(file); } catch (BadImageFormatException) { }
			return FindType(typeName);
		}

		public static DateTime GetDateNow() { return DateTime.Now; }
		public static DateTime GetDateToday() { return DateTime.Today; }

		/// <summary>The local strings of the Strings.xml files beside the assemblies, by id.</summary>
		public static Dictionary<string, string> Strings
		{
			get
			{
				if (strings == null)
				{
					Dictionary<string, string> s = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					foreach (string dir in BinDirectories)
						foreach (string file in Directory.GetFiles(dir, "*Strings.xml"))
						{
							XmlDocument doc = new XmlDocument();
							doc.Load(file);
							foreach (XmlElement e in doc.DocumentElement.SelectNodes("String")) s[e.GetAttribute("id")] = e.InnerText;
						}
					strings = s;
				}
				return strings;
			}
		}
	}
}
