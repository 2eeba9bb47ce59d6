/*
 * Maps a row of the Category table; its only column is an identity key that the store fills on
 * insert.
 */
using System;
using System.Data.DLinq;

namespace LINQRelations
{
	[Table(Name="Category")]
	public class Category
	{
		private int _CategoryID;

		[Column(Storage="_CategoryID", DBType="Int NOT NULL IDENTITY", Id=true, AutoGen=true)]
		public int CategoryID
		{
			get { return this._CategoryID; }
			set { this._CategoryID = value; }
		}
	}
}
