using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Data;
using log4net;

namespace ObteDex.Printing
{
    /// <summary>
    /// This class is used to count the number of pages in an existing linked data document.
    /// </summary>
    public class PageCounter
    {
        #region Member Variables

        private static readonly ILog log = LogManager.GetLogger("PageCounter");

        private bool mAbortCount = false;
        private int mPagesNumber = -1;

        #endregion

        #region Constructor

        public PageCounter(BdocLabelDesign pLabelDesign)
        {
            LabelDesign = pLabelDesign;
            Status = CountStatus.Idle;
            PagesNumber = -1;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or Sets the BdocLabelDesign whose number of pages is required
        /// </summary>
        public BdocLabelDesign LabelDesign
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the number of pages required to print the LabelDesign
        /// </summary>
        public int PagesNumber
        {
            get { return mPagesNumber; }
            private set { mPagesNumber = value; }
        }

        /// <summary>
        /// Gets the page count status.
        /// </summary>
        public CountStatus Status
        {
            get;
            set;
        }

        #endregion

        #region Events

        /// <summary>
        /// Event raised to indicate that function completion.
        /// </summary>
        public event System.EventHandler Counted;
        public enum CountStatus
        {
            Idle,
            Counting,
            Finished
        }

        #endregion

        #region Public Functions

        public void RunCount()
        {
            Status = CountStatus.Counting;
            PagesNumber = GetTotalPages();
            Status = CountStatus.Finished;
            // Counted is raised only after PagesNumber and Status are final, so handlers read the
            // finished result.
            if (Counted != null)
            {
                Counted(this, EventArgs.Empty);
            }
        }

        private int GetTotalPages()
        {
            int pagesCount = 0;
            int pageNumber = 1;
            bool nonEmptyPage = true;
            
            // Labels per page is rows times columns; a 4 by 3 grid gives 12.
            int labelsInPage = LabelDesign.documentSettings.LabelRows * LabelDesign.documentSettings.LabelColumns;
            
            // The link returns one page of labels per GetDataPage call, so its page size must
            // match the label grid.
            LabelDesign.databaseLink.PageSize = labelsInPage;

            DataTable pageData = null;

            // Loops until a page comes back empty or AbortCounting sets the flag; an aborted count
            // returns only the pages confirmed so far.
            while (nonEmptyPage && !mAbortCount)
            {
                // Pages are zero-based in the record index. Example: with 12 labels per page, page
                // 3 starts at record 24.
                LabelDesign.databaseLink.CurrentIndex = (pageNumber - 1) * labelsInPage;

                pageData = LabelDesign.databaseLink.GetDataPage(false);

                if (pageData != null && pageData.Rows != null && pageData.Rows.Count > 0)
                {
                    // Post-increment stores the page just read, then moves to the next one.
                    // Example: after three full pages pagesCount is 3 and pageNumber is 4.
                    pagesCount = pageNumber++;
                    // Updated on every non-empty page, so PagesNumber shows the running total
                    // while counting is still in progress.
                    PagesNumber = pagesCount;
                }
                else
                {
                    nonEmptyPage = false;
                }
            }
            // Clears the abort request so the next RunCount starts a full count rather than
            // stopping at once.
            mAbortCount = false;
            return pagesCount;
        }
       
        /// <summary>
        /// determine whether any design element is bound to database
        /// </summary>
        /// <returns>true if the document is bound to database</returns>
        private bool IsDatabaseBound()
        {
            bool isBound = false;
            string columnName = null;
    
            foreach(ControlProxyBase c in LabelDesign.GetDesignElementsZSorted)
            {
                if (c.GetType().Equals(typeof(ControlProxyBarcode)))
                {
                    columnName = ((ControlProxyBarcode)c).DatabaseColumnName;
                }
                else if (c.GetType().Equals(typeof(ControlProxyText)))
                {
                    columnName = ((ControlProxyText)c).DataSourceColumnName;
                }
                else if (c.GetType().Equals(typeof(ControlProxyImage)))
                {
                    columnName = ((ControlProxyImage)c).DatabaseColumnName;
                }

                // columnName carries over between elements whose type matches none of the three
                // checks, so such an element is judged by the previous column name.
                if (columnName != null && columnName.Length > 0)
                {
                    isBound = true;
                    break;
                }
            }

            return isBound;
        }

        /// <summary>
        /// Resets the counter for a new label design
        /// </summary>
        /// <param name="pLabelDesign">New Label Design after load from file</param>
        public void Reset(BdocLabelDesign pLabelDesign)
        {
            LabelDesign = pLabelDesign;
            Status = CountStatus.Idle;
            // -1 marks that no count has been made yet for this design.
            PagesNumber = -1;
        }

        /// <summary>
        /// Stop the page count
        /// </summary>
        public void AbortCounting()
        {
            mAbortCount = true;
        }

        #endregion
    }
}
