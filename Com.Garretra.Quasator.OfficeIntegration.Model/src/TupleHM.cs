namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// This is the unit to compose a tuple.
    /// A tuple is composed of TupleHM instances.
    /// </summary>
    public class TupleHM
    {
        private Member _member = null;
        public Member member { get { return _member; } }

        private Hierarchy _hierarchy = null;
        public Hierarchy hierarchy { get { return _hierarchy; } }

        private string _qualifier = "";
        /// <summary>
        /// 'Spe' means specified tuple, which is used for interactive charting;
        /// '' (empty) means base cell space hierarchy member;
        /// 'TDS' Transpose Data Selection (TDS) target space hierarchy member;
        /// 'WHR' hierarchy member;
        /// 'PBO' in PartitionDataOn space hierarchy member;
        /// 'VEC' in Vector space hierarchy member.
        /// </summary>
        public string qualifier
        {
            get
            {
                return _qualifier;
            }
            set
            {
                _qualifier = value;
            }
        }

        private string _key = null;

        public TupleHM(Member member, Hierarchy hierarchy, string qualifier = "")
        {
            _member = member;
            _hierarchy = hierarchy;
            _qualifier = qualifier;
        }

        public string getKey()
        {
            if (_key == null)
            {
                // The key is built once and cached. Changing qualifier through the setter after
                // the first call does not change the key.
                _key = string.Concat(_hierarchy.dimensionTypeId,
                    Constants.Key_Separator, _member.Id,
                    Constants.Key_Separator, _qualifier);
            }
            return _key;
        }
    }
}
