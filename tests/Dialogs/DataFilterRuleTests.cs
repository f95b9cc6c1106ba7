/*
 * FilterComparator splits its Hierarchies by each one's chosen-member text. A real member makes
 * the dimension selected, the SelectionRequired marker lists it as required, and the
 * NoMemberSelected marker puts it in neither list.
 */
using System.Collections.ObjectModel;
using Com.Garretra.Quasator.OfficeIntegration.Dialogs;
using Xunit;

namespace Garretra.Tests.Dialogs
{
    public class DataFilterRuleTests
    {
        [Fact]
        public void ComparatorCountsOnlyDimensionsWithAChosenMember()
        {
            HierarchyContainer chosen = new HierarchyContainer(1, "Account", 7, "Sales");
            HierarchyContainer none = new HierarchyContainer(3, "Analysis", 0, DataFilterWizard.NoMemberSelected);
            HierarchyContainer required = new HierarchyContainer(11, "Time", 0, DataFilterWizard.SelectionRequired);
            FilterComparator comparator = new FilterComparator();
            comparator.Hierarchies = new ObservableCollection<HierarchyContainer> { chosen, none, required };

            // Both lists keep the order of Hierarchies.
            Assert.Equal(new[] { chosen }, comparator.SelectedDims);
            Assert.Equal(new[] { required }, comparator.getRequiredDims());

            // choosing a member for the required dimension makes it count
            required.selectedMemDisplayString = "2024";
            // The lists are worked out again from the current containers, so the change shows
            // without reassigning Hierarchies.
            Assert.Equal(new[] { chosen, required }, comparator.SelectedDims);
            Assert.Empty(comparator.getRequiredDims());
        }
    }
}
