namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// How deep a member tree is loaded at once; the rest loads as nodes expand.
    /// </summary>
    public class MemberStringsLoader
    {
        /// <summary>
        /// The target depth of a members-as-tree request: the top members for a tree to select
        /// from, one level more for a tree shown expanded.
        /// </summary>
        public enum SubTreeTraversalMode { SELECTION = 1, EXPANSION = 2 }
    }
}
