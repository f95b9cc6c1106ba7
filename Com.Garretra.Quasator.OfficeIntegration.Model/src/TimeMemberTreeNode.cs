namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// A time member node that also records the display block of the time hierarchy it was
    /// built for, so the same member shown in two blocks gives two distinct nodes.
    /// </summary>
    public class TimeMemberTreeNode : MemberTreeNode
    {
        private int _block;
        public int block
        {
            get { return _block; }
        }

        public TimeMemberTreeNode(Member m, MetaDataEntity.DisplayMode displayMode, int block) : base(m, displayMode)
        {
            _block = block;
        }
    }
}
