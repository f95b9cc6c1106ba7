using System.Collections.Generic;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Dialogs;
using Xunit;

namespace Garretra.Tests.Dialogs
{
    // Windows Forms under Mono does not bear two threads at once: these run with the other WinForms tests
    [Collection("Addin")]
    public class FindDialogTests
    {
        // a member list the dialog searches, as a member panel does
        private class MemberList : FindSourceInterface
        {
            public List<string> members = new List<string> { "Net Sales", "Sales", "Salaries" };
            public string found;

            public bool goToMember(string member, bool matchWholeWord, bool ignoreCase)
            {
                foreach (string m in members)
                {
                    string a = ignoreCase ? m.ToLowerInvariant() : m;
                    string b = ignoreCase ? member.ToLowerInvariant() : member;
                    if (matchWholeWord ? a == b : a.Contains(b))
                    {
                        found = m;
                        return true;
                    }
                }
                return false;
            }
        }

        private static T control<T>(Form f, string name) where T : Control
        {
            return (T)f.Controls.Find(name, true)[0];
        }

        [Fact]
        public void FindingAMemberSelectsItAndOffersFindNext()
        {
            MemberList list = new MemberList();
            using (FindDialog dialog = new FindDialog(list))
            {
                dialog.Show();
                control<TextBox>(dialog, "_text").Text = "sales";
                control<CheckBox>(dialog, "_bWhole").Checked = true;
                Button find = control<Button>(dialog, "_bFind");
                find.PerformClick();

                // whole word, case ignored: "Net Sales" is passed over for "Sales"
                Assert.Equal("Sales", list.found);
                Assert.Equal("Find next", find.Text);

                // new search text brings back the dialog's own Find label
                control<TextBox>(dialog, "_text").Text = "sal";
                Assert.Equal("Find", find.Text);
            }
        }
    }
}
