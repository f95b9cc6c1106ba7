/*
 * A list-view item standing for one member. It keeps the member's code (also placed in Tag) and
 * its display text, fixed at construction, plus Used and Writeable flags. selectUIItem selects the
 * combo entry whose code matches the given text.
 */
using System;

using System.Windows.Forms;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
	public class MemberTracker : ListViewItem
	{
	    private String _memString;
        private String _memCode;
        private bool _used;
        private bool _writeable;

        public string MemCode
        {
            get
            {
                return _memCode;
            }
            set { _memCode = value; }
        }

        public bool Used
        {
            get { return _used; }
            set { _used = value; }
        }

        public bool Writeable
        {
            get { return _writeable; }
            set { _writeable = value; }
        }

        /// <summary>
        /// This overload leaves Writeable at false.
        /// </summary>
        public MemberTracker(Com.Garretra.Quasator.OfficeIntegration.Model.Member  member, Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode mode)
		{
            _memCode = member.Code;
            // The display text is fixed here, so a later change to MemCode does not change what
            // ToString shows.
            _memString = member.getDisplayString(mode, false);
			// The code is placed in Tag as well, so code that only sees a ListViewItem can still
			// read it.
			Tag = _memCode;
		}
        public MemberTracker(Com.Garretra.Quasator.OfficeIntegration.Model.Member member, Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode mode, bool writeable)
        {
            _writeable = writeable;
            _memCode = member.Code;
            _memString = member.getDisplayString(mode, false);
            Tag = _memCode;
        }

		/// <summary>
		/// Controls that list these objects show this display text rather than the code.
		/// </summary>
		public override string ToString()
		{
            return _memString;
		}

		/// <summary>
		/// Every combo item must be a MemberTracker, or the cast throws. String.CompareTo compares
		/// using the current culture. The first matching item is selected, and when nothing matches
		/// the selection is left unchanged.
		/// </summary>
		public static void selectUIItem(ComboBox cb, String text)
		{
			for (int i = 0; i < cb.Items.Count; i++)
			{
				if (((MemberTracker)cb.Items[i]).MemCode.CompareTo(text) == 0)
				{
					cb.SelectedIndex = i;
					return;
				}
			}
		}

	}
}
