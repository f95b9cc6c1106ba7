using Com.Garretra.Quasator.OfficeIntegration.Model;
using static Com.Garretra.Quasator.OfficeIntegration.Model.Constants;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /**
     * If the user is modifying a specific rule as opposed to starting over, we've got
     * to populate userInfo with: 
     * <li> query and its original selectors
     * <li> rule
     * <li> offending selectors
     */ 
    public class RankFilterInfo
    {
        /**
        * Because the Comparator wizard uses a lot of the same information as
        * the Rank wizard (we're in fact using ONE of the Rank steps for this), 
        * sometimes we show this wizard with only the comparator step showing. Set
        * to true, and this wizard only shows the one step.
        */
        public bool beginAtComparatorStep;

        /**
         * original selector string, for comparing
         */
        public string selectorString;

        /**
         * only used if xings.Count > 0 -- tells us what query
         * the crossings reside in
         */ 
        public Axis axisSelected;

        /**
         * crossings currently in violation
         */
        public List<TupleHM> xings = new List<TupleHM>();

        // just to get around matching hashcodes across IApplication.IQueryManager
        // and OfficeIntegration_Core.Controllers.AbstractQueryManager
        public List<int> excludedDims;
    }

    /**
     * abstract cells-selector wizard that requires additional information
     * because of "edit" workflows
     */ 
    public abstract class DataFilterUserInfo : CellSelectorData
    {
        // query
        public Query query;

        // additional information for editing an existing rule
        public RankFilterInfo userInfo;

        public FilterSelectorHelperInterface fshi;
    }

    public class DataFilter : DataFilterUserInfo, INotifyPropertyChanged
    {
        public ObservableCollection<DataFilterInfo> filters;
        public DataFilterInfo currentFilter;
        
        /**
         * if editRule is true, we expect at least the first two of these to be non-null
         * prepopulateEditedRule is only true if the user wants to start over
         * when editing a rule
         */ 
        public bool editRule, prepopulateEditedRule;
        public int editIndex;
        
        private string _logicalOperator; // or, and, NOT or
       
       /**
        * AND/OR
        */ 
        public string logicalOperator
        {
            set 
            { 
                // Change is raised on every assignment, including a repeat of the same value.
                _logicalOperator = value;
                OnPropertyChanged("logicalOperator");
            }
            get { return _logicalOperator; }
        }

        /**
        * logical operators
        */ 
        public static List<string> LogicalOperators
        {
            get
            {
                // Static cache shared by every DataFilter. It is filled once, on the first read,
                // with one localized string per enum name in declaration order. Later reads return
                // the same list, so the strings keep the culture in effect at that first read.
                if (logicalOperators.Count > 0)
                {
                    return logicalOperators;
                }

                // get localized string resources
                foreach (string logicOper in System.Enum.GetNames(typeof(SliceTransformsLogicalOperator.LogicalOperator)))
                {
                    // The resource key is "LogicalOperator_" followed by the enum name. If no
                    // resource has that key, GetString returns null and null is added.
                    string resMsg = DataFilterWizard.ResMgr.GetString("LogicalOperator_" + logicOper);
                    logicalOperators.Add(resMsg);
                }

                return logicalOperators;
            }
            // Assignments are ignored, so the list can only come from the enum and resources.
            set { }
        }
        private static List<string> logicalOperators = new List<string>(); // stored here


        /// <summary>
        /// Arguments are stored as given. filters and currentFilter stay null, and editIndex stays
        /// 0, until the caller sets them.
        /// </summary>
        public DataFilter(Query q, FilterSelectorHelperInterface fshi, RankFilterInfo userInfo)
            : base()
        {
            this.query = q;
            this.fshi = fshi;
            this.userInfo = userInfo;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // The handler is copied to a local so that an unsubscribe between the check and the
            // call cannot leave it null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
