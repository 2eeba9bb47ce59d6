/*
 * Maps a row of the Movie table to an object whose setters raise a changing event before and a
 * changed event after each real change, so listeners see every edit. Links to categories go
 * through MovieCategory rows: MovieCategories holds them, and its attach and detach callbacks set
 * or clear each row's Movie. Categories is rebuilt on every read from a join over the shared
 * Program.DataContext. Adding to or removing from that set calls onAddCategory or
 * onRemoveCategory, which queue inserts or deletes of link rows on the same context and mirror
 * them in MovieCategories, so SubmitChanges on that context is needed for them to reach the
 * database.
 */
using System;
using System.ComponentModel;
using System.Data.DLinq;
using System.Query;
using INotifyPropertyChanging = System.Data.DLinq.INotifyPropertyChanging;

namespace LINQRelations
{
	[Table(Name="Movie")]
	public class Movie : INotifyPropertyChanging, INotifyPropertyChanged
	{
        private int _MovieID;
        private string _Title;
        private string _Description;
        private string _Actors;
        private string _Director;
        private string _Genre;
        private System.Nullable<int> _Length;
        private string _Rated;
        private string _YearReleased;
        private string _UPC;
        private string _ImageLink;
        private byte[] _ImageBinary;
        private string _WebPageLink;
        private System.Nullable<int> _MyRating;
        private string _Comments;

        public Movie()
        {
            // The set is created once, here; its two callbacks run whenever a link row is added to
            // or removed from it, keeping each row's Movie reference in step with the set.
            this._MovieCategories = new EntitySet<MovieCategory>(new Notification<MovieCategory>(this.attach_MovieCategories), new Notification<MovieCategory>(this.detach_MovieCategories));
        }

        /// <summary>
        /// Id and AutoGen mark this as the key filled by the database's IDENTITY column, so a new
        /// Movie holds 0 here until its insert is submitted and the generated value is read back.
        /// </summary>
        [Column(Storage = "_MovieID", DBType = "Int NOT NULL IDENTITY", Id = true, AutoGen = true)]
        public int MovieID
        {
            get { return this._MovieID; }
            set
            {
                // Events fire only when the value differs, so assigning the current value raises
                // nothing; changing is raised before the field is written and changed after it.
                // Every column setter below follows this pattern.
                if ((this._MovieID != value))
                {
                    this.OnPropertyChanging("MovieID");
                    this._MovieID = value;
                    this.OnPropertyChanged("MovieID");
                }
            }
        }

        [Column(Storage = "_Title", DBType = "NVarChar(255)")]
		public string Title
		{
			get { return this._Title; }
			set
			{
				if ((this._Title != value))
				{
					this.OnPropertyChanging("Title");
					this._Title = value;
					this.OnPropertyChanged("Title");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never leaves this long text column out of the optimistic concurrency check
		/// when an update is sent; ImageBinary and Comments are mapped the same way.
		/// </summary>
		[Column(Storage="_Description", DBType="NVarChar(2147483647)", UpdateCheck=UpdateCheck.Never)]
		public string Description
		{
			get { return this._Description; }
			set
			{
				if ((this._Description != value))
				{
					this.OnPropertyChanging("Description");
					this._Description = value;
					this.OnPropertyChanged("Description");
				}
			}
		}
		
		[Column(Storage="_Actors", DBType="NVarChar(255)")]
		public string Actors
		{
			get { return this._Actors; }
			set
			{
				if ((this._Actors != value))
				{
					this.OnPropertyChanging("Actors");
					this._Actors = value;
					this.OnPropertyChanged("Actors");
				}
			}
		}
		
		[Column(Storage="_Director", DBType="NVarChar(255)")]
		public string Director
		{
			get { return this._Director; }
			set
			{
				if ((this._Director != value))
				{
					this.OnPropertyChanging("Director");
					this._Director = value;
					this.OnPropertyChanged("Director");
				}
			}
		}
		
		[Column(Storage="_Genre", DBType="NVarChar(255)")]
		public string Genre
		{
			get { return this._Genre; }
			set
			{
				if ((this._Genre != value))
				{
					this.OnPropertyChanging("Genre");
					this._Genre = value;
					this.OnPropertyChanged("Genre");
				}
			}
		}
		
		[Column(Storage="_Length", DBType="Int")]
		public System.Nullable<int> Length
		{
			get { return this._Length; }
			set
			{
				// Nullable comparison is lifted: null against null counts as equal, null against
				// 120 counts as a change.
				if ((this._Length != value))
				{
					this.OnPropertyChanging("Length");
					this._Length = value;
					this.OnPropertyChanged("Length");
				}
			}
		}
		
		[Column(Storage="_Rated", DBType="NVarChar(50)")]
		public string Rated
		{
			get { return this._Rated; }
			set
			{
				if ((this._Rated != value))
				{
					this.OnPropertyChanging("Rated");
					this._Rated = value;
					this.OnPropertyChanged("Rated");
				}
			}
		}
		
		[Column(Storage="_YearReleased", DBType="NVarChar(50)")]
		public string YearReleased
		{
			get { return this._YearReleased; }
			set
			{
				if ((this._YearReleased != value))
				{
					this.OnPropertyChanging("YearReleased");
					this._YearReleased = value;
					this.OnPropertyChanged("YearReleased");
				}
			}
		}
		
		[Column(Storage="_UPC", DBType="NVarChar(50)")]
		public string UPC
		{
			get { return this._UPC; }
			set
			{
				if ((this._UPC != value))
				{
					this.OnPropertyChanging("UPC");
					this._UPC = value;
					this.OnPropertyChanged("UPC");
				}
			}
		}
		
		[Column(Storage="_ImageLink", DBType="NVarChar(255)")]
		public string ImageLink
		{
			get { return this._ImageLink; }
			set
			{
				if ((this._ImageLink != value))
				{
					this.OnPropertyChanging("ImageLink");
					this._ImageLink = value;
					this.OnPropertyChanged("ImageLink");
				}
			}
		}
		
		[Column(Storage="_ImageBinary", DBType="Image", UpdateCheck=UpdateCheck.Never)]
		public byte[] ImageBinary
		{
			get { return this._ImageBinary; }
			set
			{
				// For an array, != compares references, so a new array with the same bytes raises
				// both events, while editing the stored array in place raises none.
				if ((this._ImageBinary != value))
				{
					this.OnPropertyChanging("ImageBinary");
					this._ImageBinary = value;
					this.OnPropertyChanged("ImageBinary");
				}
			}
		}
		
		[Column(Storage="_WebPageLink", DBType="NVarChar(255)")]
		public string WebPageLink
		{
			get { return this._WebPageLink; }
			set
			{
				if ((this._WebPageLink != value))
				{
					this.OnPropertyChanging("WebPageLink");
					this._WebPageLink = value;
					this.OnPropertyChanged("WebPageLink");
				}
			}
		}
		
		[Column(Storage="_MyRating", DBType="Int")]
		public System.Nullable<int> MyRating
		{
			get { return this._MyRating; }
			set
			{
				if ((this._MyRating != value))
				{
					this.OnPropertyChanging("MyRating");
					this._MyRating = value;
					this.OnPropertyChanged("MyRating");
				}
			}
		}
		
		[Column(Storage="_Comments", DBType="NVarChar(2147483647)", UpdateCheck=UpdateCheck.Never)]
		public string Comments
		{
			get { return this._Comments; }
			set
			{
				if ((this._Comments != value))
				{
					this.OnPropertyChanging("Comments");
					this._Comments = value;
					this.OnPropertyChanged("Comments");
				}
			}
		}	
		
		/// <summary>
		/// OtherKey ties MovieCategory.MovieID to this movie's key, so the set holds the link rows
		/// whose MovieID equals this MovieID.
		/// </summary>
		[Association(Name="FK_MovieCategory_Movie", Storage="_MovieCategories", OtherKey="MovieID")]
		public EntitySet<MovieCategory> MovieCategories
		{
			get { return this._MovieCategories; }
			// The field is never replaced: Assign puts value's rows into the set made in the
			// constructor, so its attach and detach callbacks stay in effect.
			set { this._MovieCategories.Assign(value); }
		}

        #region Extensibility Method Definitions
        private void attach_MovieCategories(MovieCategory entity)
        {
            // Both events are raised with a null property name rather than a specific one around
            // setting the row's back reference to this movie.
            this.OnPropertyChanging(null);
            entity.Movie = this;
            this.OnPropertyChanged(null);
        }

        private void detach_MovieCategories(MovieCategory entity)
        {
            this.OnPropertyChanging(null);
            // Clears the row's back reference when it leaves the set; onRemoveCategory reaches
            // this through MovieCategories.Remove.
            entity.Movie = null;
            this.OnPropertyChanged(null);
        }
        #endregion

        /// <summary>
        /// Backs MovieCategories; filled only through Add or Assign, never reassigned after the
        /// constructor.
        /// </summary>
        private System.Data.DLinq.EntitySet<MovieCategory> _MovieCategories;

		#region INotifyPropertyChanging, INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanging;
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// PropertyChanging uses the same handler and argument types as PropertyChanged; with no
		/// subscribers nothing is raised.
		/// </summary>
		protected virtual void OnPropertyChanging(string PropertyName)
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangedEventArgs(PropertyName));
			}
		}
		
		protected virtual void OnPropertyChanged(string PropertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
			}
		}
		#endregion
        
        /// <summary>
        /// Holds the set built by the most recent read of Categories; each read overwrites it.
        /// </summary>
        protected EntitySet<Category> categories;

        #region Extended Property
        public EntitySet<Category> Categories
        {
            // Each read builds a new set, so sets returned by earlier reads stay separate objects
            // and still call onAddCategory and onRemoveCategory when changed.
            get
            {
                //note the setup of the event functions
                categories = new EntitySet<Category>(new Notification<Category>(onAddCategory), new Notification<Category>(onRemoveCategory)); 

                // Categories are reached through the MovieCategory link table, filtered by this
                // movie's current MovieID. SetSource runs the query against Program.DataContext and
                // loads its rows without the add notification, so reading queues no link rows.
                IQueryable<Category> query = from c in Program.DataContext.Categories
                       join mc in Program.DataContext.MovieCategories on c.CategoryID equals mc.CategoryID
                       where mc.MovieID == MovieID
                       select c;

                categories.SetSource(query);

                return categories;
            }
        }
        #endregion

        #region Extended Functions
        /// <summary>
        /// Queues a link row that refers to this movie and the category and takes their IDs from
        /// them when it is read, so a movie or category that is not stored yet has its generated
        /// ID in the row once SubmitChanges has run. The row is added to MovieCategories too.
        /// </summary>
        protected void onAddCategory(Category category)
        {
            MovieCategory mc = new MovieCategory();
            mc.MovieID = MovieID;
            mc.CategoryID = category.CategoryID;
            // The row gets the Category reference as well as its ID; the Movie reference is set by
            // the attach callback when the row joins MovieCategories.
            mc.Category = category;
            Program.DataContext.MovieCategories.Add(mc);
            // Adding here runs attach_MovieCategories, which sets mc.Movie to this movie.
            this.MovieCategories.Add(mc);
        }
        
        /// <summary>
        /// Queues the deletion of this movie's link rows for the category and takes them out of
        /// MovieCategories. Rows of other movies stay.
        /// </summary>
        protected void onRemoveCategory(Category category)
        {
            // The query runs through the shared context when the loop enumerates it; for movie 7
            // and category 3 it yields only rows with MovieID 7 and CategoryID 3, and if there are
            // none nothing is removed.
            IQueryable<MovieCategory> query = from mc in Program.DataContext.MovieCategories
                       where mc.MovieID == this.MovieID && mc.CategoryID == category.CategoryID
                       select mc;

            foreach (MovieCategory mc in query)
            {
                // Remove on the table queues the row's deletion; removing it from MovieCategories
                // then runs detach_MovieCategories, which clears its Movie.
                Program.DataContext.MovieCategories.Remove(mc);
                this.MovieCategories.Remove(mc);
            }
        }
        #endregion
    }

}
