// Stand-in for the Welririx host framework (see README.md): the business server's database,
// kept in memory for the life of the process. Tables hold copies of saved components and
// the code-table records of the CodeTables.xml files found beside the assemblies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace Welririx.Core.Data
{
	/// <summary>A code-table row: field name to value.</summary>
	[Serializable]
	public partial class Record : Dictionary<string, object>
	{
		public Record() : base(StringComparer.OrdinalIgnoreCase) { }
	}

	public static partial class Store
	{
		private static readonly object Sync = new object();
		private static Dictionary<string, List<object>> tables;
		private static readonly Dictionary<string, int> lastKeys = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

		private static Dictionary<string, List<object>> Tables
		{
			get
			{
				lock (Sync)
				{
					if (tables == null)
					{
						tables = new Dictionary<string, List<object>>(StringComparer.OrdinalIgnoreCase);
						foreach (string dir in ServerApplication.BinDirectories)
							foreach (string file in Directory.GetFiles(dir, "*CodeTables.xml"))
								LoadCodeTables(file);
					}
					return tables;
				}
			}
		}

		/// <summary>Empties the store and loads the code tables again.</summary>
		public static void Reset() { lock (Sync) { tables = null; lastKeys.Clear(); } }

		private static void LoadCodeTables(string file)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(file);
			foreach (XmlNode node in doc.DocumentElement.ChildNodes)
			{
				if (node.NodeType != XmlNodeType.Element) continue;
				Record rec = new Record();
				foreach (XmlAttribute a in node.Attributes)
				{
					// "Part.Field" fills the nested record Part, as a component's property path
					Record r = rec;
					string[] path = a.Name.Split('.');
					for (int i = 0; i < path.Length - 1; i++) r = (Record)(r.ContainsKey(path[i]) ? r[path[i]] : r[path[i]] = new Record());
					r[path[path.Length - 1]] = ParseValue(a.Value);
				}
				Table(node.Name).Add(rec);
			}
		}

		private static object ParseValue(string s)
		{
			int i;
			if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) && !(s.StartsWith("0") && s.Length > 1)) return i;
			if (s == "true" || s == "false") return s == "true";
			return s;
		}

		public static List<object> Table(string name)
		{
			List<object> t;
			if (!Tables.TryGetValue(name, out t)) Tables[name] = t = new List<object>();
			return t;
		}

		public static int NextKey(string table)
		{
			lock (Sync)
			{
				int last;
				if (!lastKeys.TryGetValue(table, out last))
					last = Table(table).Select(r => Convert.ToInt32(GetValue(r, table + "Key") ?? 0)).DefaultIfEmpty(0).Max();
				lastKeys[table] = last = Math.Max(last, 1) + 1; // key 1 is the host's empty record: real rows start at 2
				return last;
			}
		}

		/// <summary>Keeps a copy of the object in its table, replacing the row with the same key field value.</summary>
		public static void Save(string table, string keyField, object obj)
		{
			lock (Sync)
			{
				List<object> t = Table(table);
				object key = GetValue(obj, keyField);
				int i = t.FindIndex(r => ValuesEqual(GetValue(r, keyField), key));
				object copy = DeepCopy(obj);
				if (i >= 0) t[i] = copy; else t.Add(copy);
			}
		}

		public static bool Delete(string table, string field, object value)
		{
			lock (Sync) { return Table(table).RemoveAll(r => ValuesEqual(GetValue(r, field), value)) > 0; }
		}

		/// <summary>Finds the row whose field has the value and copies it into the target; false when there is none.</summary>
		public static bool Load(string table, string field, object value, object target)
		{
			object row;
			lock (Sync) { row = Table(table).FirstOrDefault(r => ValuesEqual(GetValue(r, field), value)); }
			if (row == null) return false;
			CopyInto(row, target);
			return true;
		}

		public static List<object> Find(string table, DBOperativeCollection where)
		{
			lock (Sync)
			{
				return Table(table).Where(r => where == null || where.Matches(table, r)).Select(DeepCopy).ToList();
			}
		}

		public static void CopyInto(object row, object target)
		{
			Record rec = row as Record;
			if (rec != null)
			{
				foreach (KeyValuePair<string, object> kv in rec)
					if (kv.Value is Record && GetValue(target, kv.Key) != null) CopyInto(kv.Value, GetValue(target, kv.Key));
					else SetValue(target, kv.Key, kv.Value);
				return;
			}
			object copy = DeepCopy(row);
			for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.DeclaringType.IsInstanceOfType(copy) && !(f.DeclaringType == typeof(Business.Component) && f.Name == "user")) // a loaded component keeps its user
						f.SetValue(target, f.GetValue(copy));
		}

		/// <summary>A new object of the type with the row's fields.</summary>
		public static object FromRecord(object row, Type type)
		{
			object o = Activator.CreateInstance(type);
			CopyInto(row, o);
			return o;
		}

		public static object DeepCopy(object o) { return DeepCopy(o, new Dictionary<object, object>(ReferenceComparer.Instance)); }

		private static object DeepCopy(object o, Dictionary<object, object> seen)
		{
			if (o == null) return null;
			Type t = o.GetType();
			if (t.IsPrimitive || t.IsEnum || o is string || o is decimal || o is DateTime || o is Type || o is Delegate || o is DBNull || o is Guid || o is TimeSpan) return o;
			object done;
			if (seen.TryGetValue(o, out done)) return done;
			if (t.IsArray)
			{
				Array a = (Array)o, c = (Array)a.Clone();
				seen[o] = c;
				if (!t.GetElementType().IsPrimitive)
					for (int i = 0; i < a.Length; i++) c.SetValue(DeepCopy(a.GetValue(i), seen), i);
				return c;
			}
			object copy = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(t);
			seen[o] = copy;
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(copy, f.IsNotSerialized ? f.GetValue(o) : DeepCopy(f.GetValue(o), seen));
			return copy;
		}

		private class ReferenceComparer : IEqualityComparer<object>
		{
			public static readonly ReferenceComparer Instance = new ReferenceComparer();
			public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}

		// ---- property paths ----

		private static MemberInfo Member(Type t, string name)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase;
			PropertyInfo p = t.GetProperties(flags).Where(x => string.Compare(x.Name, name, StringComparison.OrdinalIgnoreCase) == 0 && x.GetIndexParameters().Length == 0)
				.OrderBy(x => x.DeclaringType == t ? 0 : 1).FirstOrDefault();
			if (p != null) return p;
			foreach (Type i in t.GetInterfaces())
			{
				p = i.GetProperty(name, flags);
				if (p != null) return p;
			}
			return t.GetField(name, flags);
		}

		/// <summary>The value of one member of an object (a Record's field, or a public property or field).</summary>
		public static object GetValue(object o, string name)
		{
			if (o == null) return null;
			IDictionary d = o as IDictionary;
			if (d != null) return d.Contains(name) ? d[name] : null;
			MemberInfo m = Member(o.GetType(), name);
			try
			{
				if (m is PropertyInfo) return ((PropertyInfo)m).GetValue(o, null);
				if (m is FieldInfo) return ((FieldInfo)m).GetValue(o);
			}
			catch (TargetInvocationException) { }
			return null;
		}


		public static bool SetValue(object o, string name, object value)
		{
			if (o == null) return false;
			IDictionary d = o as IDictionary;
			if (d != null) { d[name] = value; return true; }
			MemberInfo m = Member(o.GetType(), name);
			PropertyInfo p = m as PropertyInfo;
			FieldInfo f = m as FieldInfo;
			if (p != null && p.CanWrite) p.SetValue(o, ConvertTo(value, p.PropertyType), null);
			else if (f != null) f.SetValue(o, ConvertTo(value, f.FieldType));
			else return false;
			return true;
		}

		/// <summary>Follows a dotted path; a collection on the way yields each of its elements.</summary>
		public static void CollectValues(object o, string path, List<object> values)
		{
			if (o == null) return;
			if (path.Length == 0) { values.Add(o); return; }
			Record rec = o as Record;
			if (rec != null && rec.ContainsKey(path)) { values.Add(rec[path]); return; }
			int dot = path.IndexOf('.');
			string head = dot < 0 ? path : path.Substring(0, dot), rest = dot < 0 ? "" : path.Substring(dot + 1);
			object v = GetValue(o, head);
			IEnumerable list = v as IEnumerable;
			if (list != null && !(v is string) && !(v is IDictionary))
			{
				foreach (object item in list) CollectValues(item, rest, values);
				return;
			}
			if (v == null && rest.Length == 0) { values.Add(null); return; }
			CollectValues(v, rest, values);
		}

		public static object GetPath(object o, string path)
		{
			foreach (string part in path.Split('.'))
			{
				if (o == null) return null;
				o = GetValue(o, part);
			}
			return o;
		}

		public static bool SetPath(object o, string path, object value)
		{
			int dot = path.LastIndexOf('.');
			if (dot >= 0) o = GetPath(o, path.Substring(0, dot));
			return SetValue(o, dot < 0 ? path : path.Substring(dot + 1), value);
		}

		// ---- values ----

		public static object ConvertTo(object value, Type type)
		{
			if (value == null || value is DBNull) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			Type u = Nullable.GetUnderlyingType(type) ?? type;
			string s = value as string;
			if (s != null)
			{
				s = s.Trim();
				if (s.Length == 0) return type.IsValueType && u == type ? Activator.CreateInstance(type) : (u == typeof(string) ? "" : null);
				if (u.IsEnum) return Enum.Parse(u, s, true);
				if (u == typeof(bool)) return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) || s.Equals("on", StringComparison.OrdinalIgnoreCase) || s.Equals("Y", StringComparison.OrdinalIgnoreCase);
				if (u == typeof(DateTime)) return DateTime.Parse(s, CultureInfo.InvariantCulture);
			}
			if (u.IsEnum) return Enum.ToObject(u, value);
			if (u == typeof(string)) return Convert.ToString(value, CultureInfo.InvariantCulture);
			try { return Convert.ChangeType(value, u, CultureInfo.InvariantCulture); }
			catch (InvalidCastException) { return type.IsValueType ? Activator.CreateInstance(type) : null; }
		}

		public static bool ValuesEqual(object a, object b)
		{
			if (a == null || b == null) return a == null && b == null;
			if (a.GetType() == b.GetType()) return a.Equals(b);
			if (a is string && b is Enum) return Enum.IsDefined(b.GetType(), a) && Convert.ToInt32(Enum.Parse(b.GetType(), (string)a)) == Convert.ToInt32(b);
			if (a is Enum) a = Convert.ToInt32(a);
			if (b is Enum) b = Convert.ToInt32(b);
			return CompareValues(a, b) == 0;
		}

		public static int CompareValues(object a, object b)
		{
			if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
			try
			{
				object bb = ConvertTo(b, a.GetType());
				IComparable ca = a as IComparable;
				if (ca != null && bb != null) return a is string ? string.Compare((string)a, (string)bb, StringComparison.OrdinalIgnoreCase) : ca.CompareTo(bb);
			}
			catch (FormatException) { }
			catch (OverflowException) { }
			return string.Compare(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
		}
	}
}
