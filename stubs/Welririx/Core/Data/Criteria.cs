// Stand-in for the Welririx host framework (see README.md): search criteria, evaluated by
// the in-memory Store over the stored objects by following their property paths.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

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
			if (string.Compare(Table, table, StringComparison.OrdinalIgnoreCase) != 0) return true;
			List<object> values = new List<object>();
			Store.CollectValues(record, Path, values);
			if (values.Count == 0) values.Add(null);
			if (Operator == ComparisonOperator.NotEqual || Operator == ComparisonOperator.NotIn)
				return values.TrueForAll(v => Compare(v));
			return values.Exists(v => Compare(v));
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

		public override bool Matches(string table, object record)
		{
			bool result = true;
			for (int i = 0; i < Count; i++)
			{
				bool m = this[i].Matches(table, record);
				if (i == 0) result = m;
				else if (this[i].Concat == Concatinator.OR) result = result || m;
				else result = result && m;
			}
			return result;
		}
	}
}
