using System.Collections.ObjectModel;

namespace WpfControlLibrary1
{
    /// <summary>
    /// What the comment control shows: the comment threads, and the comments set aside (junk).
    /// </summary>
    public class WindowViewModel
    {
        private readonly ObservableCollection<CellCommentThread> _threads = new ObservableCollection<CellCommentThread>();
        private readonly ObservableCollection<CellComment> _junks = new ObservableCollection<CellComment>();

        public ObservableCollection<CellCommentThread> threads
        {
            get { return _threads; }
        }

        public ObservableCollection<CellComment> junks
        {
            get { return _junks; }
        }
    }
}
