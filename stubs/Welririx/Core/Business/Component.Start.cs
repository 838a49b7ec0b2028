// Stand-in for the Welririx host framework (see README.md): a component's key, its copies and
// loading flags, and the typed component collections (found and removed by their items' keys).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
	public partial interface IComponent
	{
		/// <summary>The value of the component's key field.</summary>
		object PrimaryKey { get; set; }
		bool AutoLoad { get; set; }
		bool ProcessCollectionsRecursively { get; set; }
		Result CheckInDatabase();
		Result ClearAgencyChildren();
		Result CopyFrom(object source, bool copyKey = true, bool deep = false);
	}

	public abstract partial class Component
	{
		[NonSerialized] private Hashtable children;

		public virtual object PrimaryKey { get { return FieldValue(KeyField); } set { Store.SetValue(this, KeyField, value); } }

		/// <summary>Loading flags of the host's business server; the in-memory store always loads everything at once.</summary>
		public bool AutoLoad { get; set; }
		public bool ProcessCollectionsRecursively { get; set; }

		/// <summary>The agency components attached to this one (none in the stand-in).</summary>
		public Hashtable Children { get { return children ?? (children = new Hashtable()); } }
		public Result RemoveAgencyChildren() { Children.Clear(); return Result.Success; }
		public Result ClearAgencyChildren() { return RemoveAgencyChildren(); }

		/// <summary>Copies every field of the other component into this one, its key too unless copyKey is false.</summary>
		public virtual Result CopyFrom(object source, bool copyKey = true, bool deep = false)
		{
			if (source == null) return Result.NoDataFound;
			object key = PrimaryKey;
			UserContext u = User;
			Store.CopyInto(source, this);
			User = u;
			if (!copyKey) PrimaryKey = key;
			return Result.Success;
		}

		/// <summary>Reloads the component when the store has it by its key.</summary>
		public Result CheckInDatabase() { return HasKey ? LoadByKey() : Result.NoDataFound; }

		/// <summary>True for the host's empty values: null, "", 0, the minimum date.</summary>
		public static bool IsEmptyValue(object value)
		{
			if (value == null || value is DBNull) return true;
			if (value is string) return ((string)value).Trim().Length == 0;
			if (value is DateTime) return (DateTime)value == DateTime.MinValue;
			if (value is int) return (int)value == 0;
			return false;
		}
	}

	/// <summary>A typed component collection: items added, removed and found by their key.</summary>
	public partial interface IComponentCollection<T> : IComponentCollection
	{
		Result Add(T item);
		Result Remove(T item);
		Result Clear();
		T this[int index] { get; }
		bool AutoLoad { get; set; }
		bool AutoPage { get; set; }
		void DisableAutoPage();
		Result RemoveByKey(object key);
		Result FindByKey(object key, ref T item);
		Result FindByKey<TItem>(object key, ref TItem item);
		/// <summary>One more than the highest key of the items (at least 2).</summary>
		int NextAvailableKey { get; }
		Result CopyFrom(IEnumerable items);
	}

	public partial class ComponentCollection<T> : IComponentCollection<T>
	{
		public bool AutoLoad { get; set; }
		public bool AutoPage { get; set; }
		public void DisableAutoPage() { AutoPage = false; }

		public new Result Add(T item) { base.Add(item); return Result.Success; }
		public new Result Remove(T item) { return base.Remove(item) ? Result.Success : Result.NoDataFound; }
		public new Result Clear() { base.Clear(); return Result.Success; }

		private static object KeyOf(object item) { IComponent c = item as IComponent; return c == null ? null : c.PrimaryKey; }

		public Result RemoveByKey(object key)
		{
			return RemoveAll(i => Store.ValuesEqual(KeyOf(i), key) || Convert.ToString(KeyOf(i)) == Convert.ToString(key)) > 0 ? Result.Success : Result.NoDataFound;
		}

		public Result FindByKey(object key, ref T item)
		{
			T found = this.FirstOrDefault(i => Store.ValuesEqual(KeyOf(i), key) || Convert.ToString(KeyOf(i)) == Convert.ToString(key));
			if (found == null) return Result.NoDataFound;
			item = found;
			return Result.Success;
		}

		public Result FindByKey<TItem>(object key, ref TItem item)
		{
			T found = default(T);
			Result r = FindByKey(key, ref found);
			if (r.IsSuccess && !r.IsNoDataFound) item = (TItem)(object)found;
			return r;
		}

		public int NextAvailableKey { get { return Math.Max(1, this.Select(i => Convert.ToInt32(KeyOf(i) ?? 0)).DefaultIfEmpty(0).Max()) + 1; } }

		public Result CopyFrom(IEnumerable items)
		{
			base.Clear();
			foreach (object o in items) base.Add((T)Store.DeepCopy(o));
			return Result.Success;
		}
	}
}
