using Com.Garretra.Quasator.OfficeIntegration.Model;

using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Java import Conversion for com.garretra.quasator.officeintegration.view.screen.models.releases.utf_8_version package classes.
/// </summary>
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class DataTable : View
    {

        /*============================ Public methods ============================*/
        public DataTable()
        {
        }

        /// <summary>
        /// Reacts only to ViewRefreshEventArgs; any other event, or a null one, is handled by the
        /// base class alone.
        /// </summary>
        protected override void ViewDependencyAttributeChanged(Object sender, EventArgs e)
        {
            base.ViewDependencyAttributeChanged(sender, e);
            if (e == null || !(e is ViewRefreshEventArgs))
                return;
            Global.DebugMessage("Got a view refresh notification. " + this.name, Global.DebugMessageLevel.Info);
            if (!(e is ViewRefreshEventArgs))
                return;

            this.viewNeedsRefresh(false, false, false, false);
        }

        /// <summary>
        /// Used for opening up a view such as when opening and re-opening files. If a view comes in where this
        /// method returns True, then its corresponding query is forced to refresh.
        /// </summary>
        /// <returns></returns>
        public override Boolean shouldViewBeForcedRefreshOnOpen()
        {
            return true;
        }

        /// <summary>
        /// Used for opening up a view such as when opening and re-opening files. This method
        /// allows a view the opportunity to add to the supplied list of views names, the names of other
        /// views that must be included if this view is to be refreshed.
        /// </summary>
        /// <param name="newlyAddedViewNames"></param>
        public override void recurseAddDependentViewsForRefresh(List<String> newlyAddedViewNames)
        {
            base.recurseAddDependentViewsForRefresh(newlyAddedViewNames);
            // When this view must be refreshed on open, its source view is queued too, and only
            // once, so the list never holds the same name twice.
            if (this.forceViewRefreshOnOpen(name))
            {
                if (newlyAddedViewNames.Contains(sourceViewName))
                    return;

                newlyAddedViewNames.Add(sourceViewName);
            }
        }

        /// <summary>
        /// A data table reports the sheet of its source view, and null when no source view can be
        /// resolved from the book.
        /// </summary>
        public override String getSheetName() {
            View sourceView = this.getSourceView(this.book);
            if (sourceView == null) {
                return null;
            }
            return sourceView.sheet;
    }

        /// <summary>
        /// Orders by name, except that the view this table draws from always compares as 1, so this
        /// table sorts after its source view.
        /// </summary>
        private int isSourceView(View viewToCompare)
        {
            int retVal = this.name.CompareTo(viewToCompare.name);
            View sourceView = this.getSourceView(this.book);
            if (sourceView == null)
            {
                return retVal;
            }
            if (sourceView.name.CompareTo(viewToCompare.name) == 0)
            {
                return 1;
            }
            return retVal;
        }

        public override int CompareTo(Object obj)
        {
            // Any object that is not a View, null included, sorts this table first with -1.
            View view = obj as View;
            if (view == null)
            {
                return -1;
            }
            return this.isSourceView(view);
        }

        [XmlAttribute(AttributeName = "nonAnalysisDimensionCt")]
        public int nonAnalysisDimensionCt
        {
            get { return _nonAnalysisDimensionCt; }
            set { _nonAnalysisDimensionCt = value; }
        }
        /// <summary>
        /// A value of -1 means the count has not been set from XML.
        /// </summary>
        private int _nonAnalysisDimensionCt = -1;
    }
}
