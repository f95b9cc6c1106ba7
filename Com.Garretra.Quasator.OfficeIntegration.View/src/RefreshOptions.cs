/*
 * Carries the settings for one refresh: bit flags for what to refresh, a reason code, writeback
 * state with its response handler, a supplemental-query delay flag and a list of view names.
 * mergeRefreshOptions combines two option sets by OR-ing selected flag and reason bits into the
 * first.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Model;

#endregion

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
	public class RefreshOptions
	{
		private int _refreshparms;
		private int _refreshreason;
		private bool _writeBackInProgress;
        private WriteBackResponseHandler _wbrh;
        private bool _delaySupplementalQuery;
        private List<String> _specifiedViewNameList;
		
		/// <summary>
		/// Reason codes sit on separate bits, so merging can OR them together; None is zero and
		/// adds nothing.
		/// </summary>
		public static int Refresh_Reason_None=0;
		public static int Refresh_Reason_OnWrite=1;
		public static int Refresh_Reason_Unknown=2;
		public int RefreshParms	{
			get { return _refreshparms; }
			set { _refreshparms = value; }
		}
		public int RefreshReason {
			get { return _refreshreason; }
			set { _refreshreason = value; }
		}
		public bool writeBackInProgress {
			get { return _writeBackInProgress; }
			set { _writeBackInProgress = value; }
		}
        public WriteBackResponseHandler wbrh {
            get { return _wbrh; }
            set { _wbrh = value; }
        }
        public bool delaySupplementalQuery {
            get { return _delaySupplementalQuery; }
            set { _delaySupplementalQuery = value; }
        }
        public List<string> specifiedViewNameList {
            get { return _specifiedViewNameList; }
            set { _specifiedViewNameList = value; }
        }

        public RefreshOptions()
		{	
			RefreshParms = Constants.RefreshParms_RefreshAllTabs; 
            RefreshReason = Refresh_Reason_Unknown;		    
		}
		public RefreshOptions(int refreshparms, int refreshcomp) {
			RefreshParms = refreshparms;
			RefreshReason = refreshcomp;
		}
        /// <summary>
        /// Writes into ro1 and returns that same object, because assigning a class reference copies
        /// no object, so callers holding ro1 see the merged values; ro2 is only read.
        /// </summary>
        public static RefreshOptions mergeRefreshOptions(RefreshOptions ro1, RefreshOptions ro2)
        {
            RefreshOptions roresult = ro1;
            // When the check passes, ro2 is masked down to the Requery bit before the OR, so all
            // of ro1's bits survive and no other bit of ro2 is copied; the next two blocks do the
            // same for RefreshAllTabs and BookControlled.
            if (!CommonUtils.optionSet(ro1.RefreshParms, Constants.RefreshParms_Requery))
            {
                roresult.RefreshParms = ro1.RefreshParms | (ro2.RefreshParms & Constants.RefreshParms_Requery);
            }
            if (!CommonUtils.optionSet(ro1.RefreshParms, Constants.RefreshParms_RefreshAllTabs))
            {
                roresult.RefreshParms = ro1.RefreshParms | (ro2.RefreshParms & Constants.RefreshParms_RefreshAllTabs);
            }
            if (!CommonUtils.optionSet(ro1.RefreshParms, Constants.RefreshParms_BookControlled))
            {
                roresult.RefreshParms = ro1.RefreshParms | (ro2.RefreshParms & Constants.RefreshParms_BookControlled);
            }

            // Reasons follow the same pattern: with ro1 OnWrite (1) and ro2 Unknown (2), this step
            // gives 1 | (2 & 2) = 3 if the check finds bit 2 unset in ro1.
            if (!CommonUtils.optionSet(ro1.RefreshReason, Refresh_Reason_Unknown))
            {
                roresult.RefreshReason = ro1.RefreshReason | (ro2.RefreshReason & Refresh_Reason_Unknown);
            }
            if (!CommonUtils.optionSet(ro1.RefreshReason, Refresh_Reason_OnWrite))
            {
                roresult.RefreshReason = ro1.RefreshReason | (ro2.RefreshReason & Refresh_Reason_OnWrite);
            }
            // True if either side had a writeback running; wbrh, delaySupplementalQuery and
            // specifiedViewNameList keep ro1's values.
            roresult.writeBackInProgress = ro1.writeBackInProgress || ro2.writeBackInProgress;
            return roresult;
        }
	}
}
