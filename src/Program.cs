namespace LINQRelations
{
	/// <summary>
	/// Holds the DataContext that Movie reads and writes through.
	/// </summary>
	public static class Program
	{
		public static MovieDataContext DataContext = new MovieDataContext();
	}
}
