/*
 * Holds four true/false flags, one each for the site, applicant, description and details tab
 * pages. Each flag starts false, and callers can set it through its property. ResetTabPages clears
 * all four at once.
 */
namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Keeps track of which tab pages have been loaded.
	/// </summary>
	public class TabPageState
	{
        private bool _SiteIsLoaded;
        private bool _ApplicantIsLoaded;
        private bool _DescriptionIsLoaded;
        private bool _DetailsIsLoaded;

        #region Public Interface

		public TabPageState()
		{
			// Every new instance starts in the same all-false state that ResetTabPages restores
			// later.
			ResetTabPages();
		}
        public bool SiteIsLoaded
        {
            get { return _SiteIsLoaded; }
            set { _SiteIsLoaded = value; }
        }

        public bool ApplicantIsLoaded
        {
            get { return _ApplicantIsLoaded; }
            set { _ApplicantIsLoaded = value; }
        }

        public bool DescriptionIsLoaded
        {
            get { return _DescriptionIsLoaded; }
            set { _DescriptionIsLoaded = value; }
        }

        public bool DetailsIsLoaded
        {
            get { return _DetailsIsLoaded; }
            set { _DetailsIsLoaded = value; }
        }

        #endregion Public Interface
              

        // Mark all tab pages as not loaded
        public void ResetTabPages()
        {
            // A flag added to this class must also be cleared here, or a reset would leave it set.
            this._SiteIsLoaded                  = false;
            this._ApplicantIsLoaded             = false;
            this._DescriptionIsLoaded           = false;
            this._DetailsIsLoaded               = false;
        }

	}
}
