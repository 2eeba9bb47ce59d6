// Stand-in for the LINQ preview's System.Data.DLinq and System.Query, which no registry serves.
// It keeps rows in memory in place of the SQL Server database: the objects are the rows. Only
// the members that the project calls are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace System.Data.DLinq
{
	public delegate void Notification<T>(T arg);

	public enum UpdateCheck { Never }

	public interface INotifyPropertyChanging
	{
		event PropertyChangedEventHandler PropertyChanging;
	}

	public class TableAttribute : Attribute
	{
		public string Name;
	}

	public class ColumnAttribute : Attribute
	{
		public string Storage;
		public string DBType;
		public bool Id;
		public bool AutoGen;
		public UpdateCheck UpdateCheck;
	}

	public class AssociationAttribute : Attribute
	{
		public string Name;
		public string Storage;
		public string OtherKey;
	}

	public class EntitySet<T> : IEnumerable<T>
	{
		private List<T> _Entities = new List<T>();
		private Notification<T> _OnAdd;
		private Notification<T> _OnRemove;

		public EntitySet(Notification<T> onAdd, Notification<T> onRemove)
		{
			this._OnAdd = onAdd;
			this._OnRemove = onRemove;
		}

		public void Add(T entity)
		{
			if (!this._Entities.Contains(entity))
			{
				this._Entities.Add(entity);
				this._OnAdd(entity);
			}
		}

		public void Remove(T entity)
		{
			if (this._Entities.Remove(entity))
			{
				this._OnRemove(entity);
			}
		}

		public void Assign(IEnumerable<T> source)
		{
			List<T> entities = new List<T>(source);
			foreach (T entity in new List<T>(this._Entities))
			{
				this.Remove(entity);
			}
			foreach (T entity in entities)
			{
				this.Add(entity);
			}
		}

		public void SetSource(IEnumerable<T> source)
		{
			this._Entities = new List<T>(source);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return this._Entities.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}

	internal interface ITable
	{
		void SubmitChanges();
	}

	public class Table<T> : System.Query.IQueryable<T>, ITable
	{
		private List<T> _Rows = new List<T>();
		private List<T> _Inserts = new List<T>();
		private List<T> _Deletes = new List<T>();
		private int _Identity;

		public void Add(T entity)
		{
			this._Inserts.Add(entity);
		}

		public void Remove(T entity)
		{
			this._Deletes.Add(entity);
		}

		void ITable.SubmitChanges()
		{
			foreach (T entity in this._Inserts)
			{
				foreach (PropertyInfo property in typeof(T).GetProperties())
				{
					ColumnAttribute column = property.GetCustomAttribute<ColumnAttribute>();
					if (column != null && column.AutoGen)
					{
						// Identities come from a counter kept in each Table instance that starts
						// at 1, not from the database that the real DataContext writes to; each
						// AutoGen column of a queued row takes the next number.
						property.SetValue(entity, ++this._Identity);
					}
				}
				this._Rows.Add(entity);
			}
			foreach (T entity in this._Deletes)
			{
				this._Rows.Remove(entity);
			}
			this._Inserts.Clear();
			this._Deletes.Clear();
		}

		public IEnumerator<T> GetEnumerator()
		{
			return this._Rows.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}

	public class DataContext
	{
		private Dictionary<Type, ITable> _Tables = new Dictionary<Type, ITable>();

		public Table<T> GetTable<T>()
		{
			if (!this._Tables.ContainsKey(typeof(T)))
			{
				this._Tables.Add(typeof(T), new Table<T>());
			}
			return (Table<T>)this._Tables[typeof(T)];
		}

		/// <summary>
		/// Only queued inserts and deletes are applied; unlike the real DataContext, changes to
		/// properties of objects already stored are neither tracked nor written.
		/// </summary>
		public void SubmitChanges()
		{
			foreach (ITable table in this._Tables.Values)
			{
				table.SubmitChanges();
			}
		}
	}
}

namespace System.Query
{
	public interface IQueryable<T> : IEnumerable<T>
	{
	}

	internal class Query<T> : IQueryable<T>
	{
		private IEnumerable<T> _Source;

		public Query(IEnumerable<T> source)
		{
			this._Source = source;
		}

		public IEnumerator<T> GetEnumerator()
		{
			return this._Source.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}

	public static class Queryable
	{
		/// <summary>
		/// Unlike the real Queryable, which takes expression trees and turns them into SQL, these
		/// methods run the delegates in memory through Enumerable.
		/// </summary>
		public static IQueryable<TResult> Join<TOuter, TInner, TKey, TResult>(this IQueryable<TOuter> outer, IEnumerable<TInner> inner, Func<TOuter, TKey> outerKeySelector, Func<TInner, TKey> innerKeySelector, Func<TOuter, TInner, TResult> resultSelector)
		{
			return new Query<TResult>(System.Linq.Enumerable.Join(outer, inner, outerKeySelector, innerKeySelector, resultSelector));
		}

		public static IQueryable<T> Where<T>(this IQueryable<T> source, Func<T, bool> predicate)
		{
			return new Query<T>(System.Linq.Enumerable.Where(source, predicate));
		}

		public static IQueryable<TResult> Select<T, TResult>(this IQueryable<T> source, Func<T, TResult> selector)
		{
			return new Query<TResult>(System.Linq.Enumerable.Select(source, selector));
		}
	}
}
