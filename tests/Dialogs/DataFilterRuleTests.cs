using System.Collections.ObjectModel;
using System.Globalization;
using Com.Garretra.Quasator.OfficeIntegration.Dialogs;
using Xunit;

namespace Garretra.Tests.Dialogs
{
    public class DataFilterRuleTests
    {
        // The converters are WPF value converters; where WPF is missing (Mono) they cannot load.
        private static bool wpfPresent()
        {
            return System.Type.GetType("System.Windows.Data.IValueConverter, PresentationFramework, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") != null;
        }

        [Fact]
        public void ComparatorCountsOnlyDimensionsWithAChosenMember()
        {
            HierarchyContainer chosen = new HierarchyContainer(1, "Account", 7, "Sales");
            HierarchyContainer none = new HierarchyContainer(3, "Analysis", 0, DataFilterWizard.NoMemberSelected);
            HierarchyContainer required = new HierarchyContainer(11, "Time", 0, DataFilterWizard.SelectionRequired);
            FilterComparator comparator = new FilterComparator();
            comparator.Hierarchies = new ObservableCollection<HierarchyContainer> { chosen, none, required };

            Assert.Equal(new[] { chosen }, comparator.SelectedDims);
            Assert.Equal(new[] { required }, comparator.getRequiredDims());

            // choosing a member for the required dimension makes it count
            required.selectedMemDisplayString = "2024";
            Assert.Equal(new[] { chosen, required }, comparator.SelectedDims);
            Assert.Empty(comparator.getRequiredDims());
        }

        [Fact]
        public void DimensionCountIsSingularOnlyForOne()
        {
            if (wpfPresent())
            {
                dimensionCount();
            }
        }

        // kept apart so the converter type loads only where WPF is present
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void dimensionCount()
        {
            NumToDesConverter converter = new NumToDesConverter();
            Assert.Equal("1 dimension", converter.Convert(1, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal("0 dimensions", converter.Convert(0, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal("3 dimensions", converter.Convert("3", typeof(string), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void AllMembersIsCheckedForAMissingMember()
        {
            if (wpfPresent())
            {
                allMembers();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void allMembers()
        {
            FilterConverter converter = new FilterConverter();
            Assert.Equal(true, converter.Convert(DataFilterWizard.NoMemberSelected, typeof(bool), null, CultureInfo.InvariantCulture));
            Assert.Equal(true, converter.Convert(DataFilterWizard.SelectionRequired, typeof(bool), null, CultureInfo.InvariantCulture));
            Assert.Equal(false, converter.Convert("Sales", typeof(bool), null, CultureInfo.InvariantCulture));
            Assert.Null(converter.Convert(5, typeof(bool), null, CultureInfo.InvariantCulture));
            Assert.Equal(DataFilterWizard.NoMemberSelected, converter.ConvertBack(true, typeof(string), null, CultureInfo.InvariantCulture));
        }
    }
}
