/*
 * Maps a row of the MovieCategory link table, which pairs one movie with one category; the two IDs
 * together form the row's key.
 */
using System;
using System.Data.DLinq;

namespace LINQRelations
{
	[Table(Name="MovieCategory")]
	public class MovieCategory
	{
		private int _MovieID;
		private int _CategoryID;
		private Movie _Movie;
		private Category _Category;

		[Column(Storage="_MovieID", DBType="Int NOT NULL", Id=true)]
		public int MovieID
		{
			// Once a Movie is attached, its current MovieID wins over the stored field, so a link
			// made before the movie is stored reports the ID generated later at SubmitChanges;
			// CategoryID below follows the same rule.
			get { return this._Movie != null ? this._Movie.MovieID : this._MovieID; }
			set { this._MovieID = value; }
		}

		[Column(Storage="_CategoryID", DBType="Int NOT NULL", Id=true)]
		public int CategoryID
		{
			get { return this._Category != null ? this._Category.CategoryID : this._CategoryID; }
			set { this._CategoryID = value; }
		}

		[Association(Name="FK_MovieCategory_Movie", Storage="_Movie")]
		public Movie Movie
		{
			get { return this._Movie; }
			set { this._Movie = value; }
		}

		[Association(Name="FK_MovieCategory_Category", Storage="_Category")]
		public Category Category
		{
			get { return this._Category; }
			set { this._Category = value; }
		}
	}
}
