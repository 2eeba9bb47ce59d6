/*
 * Exposes the movie, category and link tables of one context; each property calls GetTable on
 * every read instead of keeping its own field.
 */
using System;
using System.Data.DLinq;

namespace LINQRelations
{
	public class MovieDataContext : DataContext
	{
		public Table<Movie> Movies
		{
			get { return this.GetTable<Movie>(); }
		}

		public Table<Category> Categories
		{
			get { return this.GetTable<Category>(); }
		}

		public Table<MovieCategory> MovieCategories
		{
			get { return this.GetTable<MovieCategory>(); }
		}
	}
}
