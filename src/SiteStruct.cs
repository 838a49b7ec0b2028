using System;


namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Holds the site key and site option of an application.
	/// </summary>
	public class SiteStruct
	{
        /// <summary>
        /// Starts at 1, not 0, so a new instance carries key 1 until it is set.
        /// </summary>
        private int _Key = 1;
        private ApplicationSiteOption _SiteOption;

        #region Struct Members

        /// <summary>
        /// This is a class, so assignment shares one instance, and changes show through every
        /// holder.
        /// </summary>
        public Int32 Key
        {
            get { return _Key; }
            set { _Key = value; }
        }

        public ApplicationSiteOption SiteOption
        {
            get { return _SiteOption; }
            set { _SiteOption = value; }
        }

        #endregion Struct Members
    }
}
