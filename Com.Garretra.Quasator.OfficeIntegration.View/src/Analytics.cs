/*
 * Holds the analytics settings attached to one named table: the table name, an id and the
 * BookAnalytics model. Book keeps these records in its analytics array and finds them by table
 * name.
 */
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System.Diagnostics.Contracts;
using System.Resources;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class Analytics
    {
        private string _tableName;
        private int _id;
        private BookAnalytics _bookAnalytics;
        private System.Resources.ResourceManager _rmT;
        public string tableName
        {
            get { return _tableName; }
            set { _tableName = value; }
        }
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        public BookAnalytics bookAnalytics
        {
            get { return _bookAnalytics; }
            set { _bookAnalytics = value; }
        }
        /// <summary>
        /// Loads the translation resources from this class's assembly.
        /// </summary>
        public Analytics()
        {
            _rmT = new System.Resources.ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", this.GetType().Assembly);
        }
        /// <summary>
        /// Sets only the three data fields. No resource manager is created here.
        /// </summary>
        public Analytics(string tableName, int fId, BookAnalytics bkAnalytics)
        {
            _tableName = tableName;
            _bookAnalytics = bkAnalytics;
            _id = fId;
        }
    }
}
