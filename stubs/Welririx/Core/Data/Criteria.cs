// Stand-in for the Welririx host framework (see README.md): search criteria, evaluated by
// the in-memory Store over the stored objects by following their property paths.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Welririx.Core.Data
{
	public enum ComparisonOperator
	{
		Equal, Equals = Equal, EqualsTo = Equal, Equal_To = Equal, Is_Equal_To = Equal,
		NotEqual, IsNot = NotEqual,
		GreaterThan, Greater = GreaterThan, GreaterThanOrEqual,
		LessThan, LessThanOrEqual, LessEqual = LessThanOrEqual,
		StartsWith, Starting = StartsWith, Like, Contains,
		IsNull, IsNotNull, In, NotIn
	}

	public enum Concatinator { AND, And = AND, ADD = AND, OR, Or = OR }

	public partial class ProductFamilyAndTable
	{
		public string sProductFamily;
		public string sTable;
		public ProductFamilyAndTable(string family, string table) { sProductFamily = family; sTable = table; }
	}

	/// <summary>One condition of a search, or a nested group of them.</summary>
	public partial class IDOperative
	{
		public Concatinator Concat = Concatinator.AND;
		public object Value;
		public List<ProductFamilyAndTable> ProductFamilyAndTableArray = new List<ProductFamilyAndTable>();
		public IDOperative() { }
		/// <summary>A column named for ordering; as a condition it matches every record.</summary>
		public IDOperative(string productFamily, string column) { ProductFamilyAndTableArray.Add(new ProductFamilyAndTable(productFamily, column)); }
		public virtual bool Matches(string table, object record) { return true; }
	}

	public partial class IDOperativeByCommonID : IDOperative
	{
		public string CommonID;
		public ComparisonOperator Operator;

		public IDOperativeByCommonID(string productFamily, string commonID, ComparisonOperator op, object value)
		{
			CommonID = commonID; Operator = op; Value = value;
			int dot = commonID.IndexOf('.');
			ProductFamilyAndTableArray.Add(new ProductFamilyAndTable(productFamily, dot < 0 ? commonID : commonID.Substring(0, dot)));
		}
		public IDOperativeByCommonID(string commonID, object value) : this("", commonID, ComparisonOperator.Equal, value) { }

		public string Table { get { return ProductFamilyAndTableArray[0].sTable; } }
		public string Path { get { int dot = CommonID.IndexOf('.'); return dot < 0 ? "" : CommonID.Substring(dot + 1); } }

		public override bool Matches(string table, object record)
		{
			return string.Compare(Table, table, StringComparison.OrdinalIgnoreCase) != 0 || MatchesAt(record, Path);
		}

		/// <summary>True when the values at the path below the object meet the condition.</summary>
		private bool MatchesAt(object o, string path)
		{
			List<object> values = new List<object>();
			Store.CollectValues(o, path, values);
			if (values.Count == 0) values.Add(null);
			if (Operator == ComparisonOperator.NotEqual || Operator == ComparisonOperator.NotIn)
				return values.TrueForAll(v => Compare(v));
			return values.Exists(v => Compare(v));
		}

		/// <summary>
		/// True when the conditions (each with its path below the object) hold together: conditions that go
		/// through the same collection must hold for one element of it, as a database join does.
		/// </summary>
		internal static bool MatchAll(object o, List<KeyValuePair<IDOperativeByCommonID, string>> conditions)
		{
			if (o is Record || o == null) return conditions.TrueForAll(c => c.Key.MatchesAt(o, c.Value));
			foreach (IGrouping<string, KeyValuePair<IDOperativeByCommonID, string>> g in conditions.GroupBy(c => c.Value.Split('.')[0], StringComparer.OrdinalIgnoreCase))
			{
				List<KeyValuePair<IDOperativeByCommonID, string>> below = g.Select(c => new KeyValuePair<IDOperativeByCommonID, string>(c.Key, c.Value.Contains(".") ? c.Value.Substring(c.Value.IndexOf('.') + 1) : "")).ToList();
				if (g.Count() == 1 || below.Exists(c => c.Value.Length == 0)) { if (!g.All(c => c.Key.MatchesAt(o, c.Value))) return false; continue; }
				object v = Store.GetValue(o, g.Key);
				IEnumerable list = v as IEnumerable;
				bool ok = list != null && !(v is string) && !(v is IDictionary) ? list.Cast<object>().Any(item => MatchAll(item, below)) : MatchAll(v, below);
				if (!ok) return false;
			}
			return true;
		}

		private bool Compare(object actual)
		{
			bool isNull = actual == null || actual is DBNull || (actual is string && ((string)actual).Length == 0)
				|| (actual is DateTime && (DateTime)actual == DateTime.MinValue);
			switch (Operator)
			{
				case ComparisonOperator.IsNull: return isNull;
				case ComparisonOperator.IsNotNull: return !isNull;
				case ComparisonOperator.In: return InList(actual);
				case ComparisonOperator.NotIn: return !InList(actual);
			}
			if (Operator == ComparisonOperator.NotEqual) return !Store.ValuesEqual(actual, Value);
			if (isNull) return false;
			string a = Convert.ToString(actual, CultureInfo.InvariantCulture);
			string v = Convert.ToString(Value, CultureInfo.InvariantCulture) ?? "";
			switch (Operator)
			{
				case ComparisonOperator.Equal: return Store.ValuesEqual(actual, Value);
				case ComparisonOperator.StartsWith: return a.StartsWith(v, StringComparison.OrdinalIgnoreCase);
				case ComparisonOperator.Contains: return a.IndexOf(v, StringComparison.OrdinalIgnoreCase) >= 0;
				case ComparisonOperator.Like:
					string pattern = "^" + System.Text.RegularExpressions.Regex.Escape(v).Replace("%", ".*").Replace("_", ".").Replace("\\*", ".*") + (v.IndexOfAny(new[] { '%', '*' }) < 0 ? ".*" : "") + "$";
					return System.Text.RegularExpressions.Regex.IsMatch(a, pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			}
			int c = Store.CompareValues(actual, Value);
			switch (Operator)
			{
				case ComparisonOperator.GreaterThan: return c > 0;
				case ComparisonOperator.GreaterThanOrEqual: return c >= 0;
				case ComparisonOperator.LessThan: return c < 0;
				default: return c <= 0;
			}
		}

		private bool InList(object actual)
		{
			IEnumerable list = Value is string ? ((string)Value).Split(',') : Value as IEnumerable;
			if (list == null) return Store.ValuesEqual(actual, Value);
			foreach (object o in list)
				if (Store.ValuesEqual(actual, o is string ? ((string)o).Trim().Trim('\'') : o)) return true;
			return false;
		}
	}

	/// <summary>A bracketed group: its members joined by Inner, the group joined to the previous by Concat.</summary>
	public partial class IDOpNestCollection : IDOperative
	{
		public DBOperativeCollection Collection;
		public Concatinator Inner;

		public IDOpNestCollection(DBOperativeCollection collection, Concatinator inner, Concatinator outer)
		{
			Collection = collection; Inner = inner; Concat = outer;
			foreach (IDOperative op in collection) op.Concat = inner;
		}

		public override bool Matches(string table, object record) { return Collection.Matches(table, record); }
	}

	/// <summary>Conditions joined by their Concat; itself a condition, so that collections nest.</summary>
	public partial class DBOperativeCollection : IDOperative, IEnumerable<IDOperative>
	{
		private readonly List<IDOperative> items = new List<IDOperative>();

		public int Count { get { return items.Count; } }
		public IDOperative this[int index] { get { return items[index]; } set { items[index] = value; } }
		public void Add(IDOperative op) { items.Add(op); }
		public void RemoveAt(int index) { items.RemoveAt(index); }
		public void Clear() { items.Clear(); }
		public IEnumerator<IDOperative> GetEnumerator() { return items.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }

		/// <summary>The conditions joined by their Concat; a nested collection of ANDed conditions joined by AND stands in their place.</summary>
		private List<KeyValuePair<IDOperative, Concatinator>> Terms()
		{
			List<KeyValuePair<IDOperative, Concatinator>> terms = new List<KeyValuePair<IDOperative, Concatinator>>();
			for (int i = 0; i < Count; i++)
			{
				DBOperativeCollection nested = this[i] as DBOperativeCollection;
				if (nested == null || i > 0 && this[i].Concat == Concatinator.OR || nested.items.Skip(1).Any(x => x.Concat == Concatinator.OR)) { terms.Add(new KeyValuePair<IDOperative, Concatinator>(this[i], this[i].Concat)); continue; }
				List<KeyValuePair<IDOperative, Concatinator>> inner = nested.Terms();
				for (int k = 0; k < inner.Count; k++) terms.Add(new KeyValuePair<IDOperative, Concatinator>(inner[k].Key, k == 0 ? Concatinator.AND : inner[k].Value));
			}
			return terms;
		}

		public override bool Matches(string table, object record)
		{
			List<KeyValuePair<IDOperative, Concatinator>> terms = Terms();
			bool result = true;
			for (int i = 0; i < terms.Count; )
			{
				if (i > 0 && terms[i].Value == Concatinator.OR) { result = result || terms[i].Key.Matches(table, record); i++; continue; }
				// a stretch of conditions joined by AND: the ones on the table's paths are matched together
				int j = i + 1;
				while (j < terms.Count && terms[j].Value != Concatinator.OR) j++;
				List<KeyValuePair<IDOperativeByCommonID, string>> paths = new List<KeyValuePair<IDOperativeByCommonID, string>>();
				bool m = true;
				for (int k = i; k < j; k++)
				{
					IDOperativeByCommonID c = terms[k].Key as IDOperativeByCommonID;
					if (c != null && string.Compare(c.Table, table, StringComparison.OrdinalIgnoreCase) == 0) paths.Add(new KeyValuePair<IDOperativeByCommonID, string>(c, c.Path));
					else m = m && terms[k].Key.Matches(table, record);
				}
				m = m && (paths.Count == 0 || IDOperativeByCommonID.MatchAll(record, paths));
				result = i == 0 ? m : result && m;
				i = j;
			}
			return result;
		}
	}
}
