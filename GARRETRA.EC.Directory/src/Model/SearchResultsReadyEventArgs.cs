/*
 * Carries one batch of search results to event handlers. Both properties are set only through the
 * constructor, and the parameterless one leaves Results null and SearchComplete false.
 */
using System.Collections.ObjectModel;
using  System;

namespace GARRETRA.EC.Directory.Model
{
    public class SearchResultsReadyEventArgs : EventArgs
    {
        public SearchResultsReadyEventArgs()
        {
        }

        public SearchResultsReadyEventArgs(ReadOnlyCollection<Base> results, bool searchComplete)
        {
            Results = results;
            SearchComplete = searchComplete;
        }
    	
        public ReadOnlyCollection<Base> Results { get; private set; }
    
        // indicates if this is the last event call in a search
        public bool SearchComplete { get; private set; }
    }
}
