using System;

namespace LINQRelations.Example
{
	/// <summary>
	/// A caller of the library: stores two movies and two categories, gives each movie a
	/// category and prints what is stored.
	/// </summary>
	public class Example
	{
		public static void Main()
		{
			Movie first = new Movie();
			first.Title = "The Third Man";
			Movie second = new Movie();
			second.Title = "Casablanca";
			Category drama = new Category();
			Category thriller = new Category();
			Program.DataContext.Movies.Add(first);
			Program.DataContext.Movies.Add(second);
			Program.DataContext.Categories.Add(drama);
			Program.DataContext.Categories.Add(thriller);
			Program.DataContext.SubmitChanges();

			first.Categories.Add(thriller);
			second.Categories.Add(drama);
			Program.DataContext.SubmitChanges();

			foreach (Movie movie in Program.DataContext.Movies)
			{
				Console.Write("{0} {1}:", movie.MovieID, movie.Title);
				foreach (Category category in movie.Categories)
				{
					Console.Write(" {0}", category.CategoryID);
				}
				Console.WriteLine();
			}
		}
	}
}
