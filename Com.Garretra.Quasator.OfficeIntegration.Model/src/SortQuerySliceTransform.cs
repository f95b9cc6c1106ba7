/*
 * Wraps a sort transform for validation only: it keeps the caller's sort as the original and an
 * XML deep copy as the working tree. Requesting MDX throws NotSupportedException.
 */
using System;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class SortQuerySliceTransform : QuerySliceTransform
    {
        public SortQuerySliceTransform(Query query, SortSliceTransform sort)
            : base(query)
        {
            if (sort != null)
            {
                _sttnOrig = sort;
                _sttn = sort.deepCopyViaXML<SortSliceTransform>();
            }
        }

        internal override string getMDXString(string mdxAxisMemberSet, bool refreshFromQuery = false)
        {
            throw new NotSupportedException();
        }
    }
}
