/*
 * Checks three things: that a movie raises change notices only around real changes, that queued
 * rows appear and get identities only at SubmitChanges, and that the link rows behind a movie's
 * categories follow adds, removes and assignment. Every test starts a new Program.DataContext,
 * directly or through Store, because the tables, their queued rows and their identity counters
 * live in it. A context left over from an earlier test would shift the IDs these tests check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LINQRelations;
using Xunit;

public class MovieTests
{
	[Fact]
	public void ChangeNoticesFireAroundARealChangeOnly()
	{
		Program.DataContext = new MovieDataContext();
		Movie movie = new Movie();
		movie.Title = "Old";
		List<string> seen = new List<string>();
		movie.PropertyChanging += (sender, e) => seen.Add("changing " + e.PropertyName + " " + movie.Title);
		movie.PropertyChanged += (sender, e) => seen.Add("changed " + e.PropertyName + " " + movie.Title);
		movie.Title = "New";
		// Assigning the same title again is expected to raise no notices, so it adds nothing to
		// seen.
		movie.Title = "New";
		// Length is expected to start as null, so this set is no change; only the move to 90 shows
		// up.
		movie.Length = null;
		movie.Length = 90;
		// Each changing entry holds the title before the write and each changed entry the title
		// after it, which pins the notices on either side of the field write.
		Assert.Equal(new string[] { "changing Title Old", "changed Title New", "changing Length New", "changed Length New" }, seen);
	}

	[Fact]
	public void SubmitChangesStoresQueuedMoviesWithTheirIdentities()
	{
		Program.DataContext = new MovieDataContext();
		Movie first = new Movie();
		Movie second = new Movie();
		Program.DataContext.Movies.Add(first);
		Program.DataContext.Movies.Add(second);
		// Add only queues the row: it has no ID and the table shows no rows until SubmitChanges.
		Assert.Equal(0, first.MovieID);
		Assert.Empty(Program.DataContext.Movies);
		Program.DataContext.SubmitChanges();
		Assert.Equal(new Movie[] { first, second }, Program.DataContext.Movies);
		// IDs are numbered from 1 within the movie table, in the order the movies were queued.
		Assert.Equal(new int[] { 1, 2 }, new int[] { first.MovieID, second.MovieID });
	}

	[Fact]
	public void LinkRowsPointAtTheMovieWhoseSetHoldsThem()
	{
		Program.DataContext = new MovieDataContext();
		Movie movie = new Movie();
		Movie other = new Movie();
		MovieCategory row = new MovieCategory();
		MovieCategory otherRow = new MovieCategory();
		// Adding to the set is expected to point the row back at the movie, and removing it to
		// clear that link.
		movie.MovieCategories.Add(row);
		Assert.Same(movie, row.Movie);
		movie.MovieCategories.Remove(row);
		Assert.Null(row.Movie);
		movie.MovieCategories.Add(row);
		other.MovieCategories.Add(otherRow);
		// Assigning a set replaces the contents: the old row loses its movie and the rows taken
		// from the other set now point at this movie.
		movie.MovieCategories = other.MovieCategories;
		Assert.Null(row.Movie);
		Assert.Same(movie, otherRow.Movie);
		Assert.Equal(new MovieCategory[] { otherRow }, movie.MovieCategories);
	}

	// Starts a new Program.DataContext and stores the movies and categories in it.
	private static void Store(Movie[] movies, params Category[] categories)
	{
		Program.DataContext = new MovieDataContext();
		foreach (Movie movie in movies)
		{
			Program.DataContext.Movies.Add(movie);
		}
		foreach (Category category in categories)
		{
			Program.DataContext.Categories.Add(category);
		}
		// One SubmitChanges gives every movie and category its identity before a test links them.
		Program.DataContext.SubmitChanges();
	}

	[Fact]
	public void CategoriesAddedToAStoredMovieAreListedAfterSubmitChanges()
	{
		Movie movie = new Movie();
		Category first = new Category();
		Category second = new Category();
		Store(new Movie[] { movie }, first, second);
		movie.Categories.Add(first);
		movie.Categories.Add(second);
		Program.DataContext.SubmitChanges();
		Assert.Equal(new Category[] { first, second }, movie.Categories);
	}

	[Fact]
	public void ReadingCategoriesQueuesNoLinkRows()
	{
		Movie movie = new Movie();
		Category first = new Category();
		Category second = new Category();
		Store(new Movie[] { movie }, first, second);
		movie.Categories.Add(first);
		Program.DataContext.SubmitChanges();
		// Enumerating Categories twice must not queue link rows; the count of 2 below shows that
		// only the two explicit adds made rows.
		movie.Categories.ToList();
		movie.Categories.ToList();
		movie.Categories.Add(second);
		Program.DataContext.SubmitChanges();
		Assert.Equal(2, Program.DataContext.MovieCategories.Count());
		Assert.Equal(new Category[] { first, second }, movie.Categories);
		// Adding a category the movie already has is expected to leave the link count at 2.
		movie.Categories.Add(first);
		Program.DataContext.SubmitChanges();
		Assert.Equal(2, Program.DataContext.MovieCategories.Count());
	}

	[Fact]
	public void CategoriesGivenBeforeTheFirstSubmitChangesKeepTheirGeneratedIDs()
	{
		Category stored = new Category();
		// The two categories stored here take IDs 1 and 2, so stored has 2, and added, queued
		// below, gets 3 at the next SubmitChanges.
		Store(new Movie[0], new Category(), stored);
		Movie movie = new Movie();
		Category added = new Category();
		Program.DataContext.Movies.Add(movie);
		Program.DataContext.Categories.Add(added);
		// The links are made while movie and added still have ID 0; the asserts show that the link
		// rows report the IDs assigned later.
		movie.Categories.Add(stored);
		movie.Categories.Add(added);
		Program.DataContext.SubmitChanges();
		Assert.Equal(new int[] { 2, 3 }, movie.Categories.Select(c => c.CategoryID));
		Assert.Equal(new Movie[] { movie, movie }, movie.MovieCategories.Select(mc => mc.Movie));
		Assert.Equal(new int[] { 2, 3 }, movie.MovieCategories.Select(mc => mc.CategoryID));
	}

	[Fact]
	public void RemovingACategoryDeletesOnlyThatMoviesLinkRow()
	{
		Movie first = new Movie();
		Movie second = new Movie();
		Category shared = new Category();
		Category other = new Category();
		Category unused = new Category();
		Store(new Movie[] { first, second }, shared, other, unused);
		first.Categories.Add(shared);
		first.Categories.Add(other);
		second.Categories.Add(shared);
		Program.DataContext.SubmitChanges();
		first.Categories.Remove(shared);
		// Removing unused, which first never had, is expected to change nothing; removing shared
		// must leave the link from second to the same category.
		first.Categories.Remove(unused);
		Program.DataContext.SubmitChanges();
		Assert.Equal(new Category[] { other }, first.Categories);
		Assert.Equal(new Category[] { shared }, second.Categories);
		// Three links minus the one removed leaves 2.
		Assert.Equal(2, Program.DataContext.MovieCategories.Count());
		Assert.Equal(new int[] { other.CategoryID }, first.MovieCategories.Select(mc => mc.CategoryID));
	}
}
