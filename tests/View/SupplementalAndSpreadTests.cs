/*
 * Covers client-side pieces that need no server. The supplemental write-back provider turns an
 * edit into a record and fails a record it cannot deliver. The provider configuration is read from
 * an XML file and cached per path. Spread patterns supply their weights. Only the configuration
 * test touches the file system, and it removes both its file and its cache entry.
 */
using System.Collections.Generic;
using System.IO;
using File = System.IO.File;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using Xunit;

namespace Garretra.Tests.View
{
    /// <summary>
    /// Write-back of supplemental tables, the supplemental provider configuration file and the
    /// spread patterns.
    /// </summary>
    public class SupplementalAndSpreadTests
    {
        [Fact]
        public void EditedSupplementalCellBecomesARecordOfItsProvider()
        {
            Crossing write = new Crossing();
            Crossing keyedIn = new Crossing();
            // The provider name given here is copied onto the record it creates.
            SupplementalWriteBackProvider provider = new SupplementalWriteBackProvider("SuppDataProv_GenericLoans");

            WriteBackData wbd = provider.createWriteBackRecord(
                new WriteBackConsumerInformationSupplemental(write, keyedIn, "SuppCube", 10.0, "new text", true));

            // The record keeps the crossing instance itself and the old and new values as given,
            // here a number and a string.
            WriteBackDataSupplemental record = Assert.IsType<WriteBackDataSupplemental>(wbd);
            Assert.Equal("SuppDataProv_GenericLoans", record.providerName);
            Assert.Same(write, record.writeCrossing);
            Assert.Equal("SuppCube", record.cubeCode);
            Assert.Equal("new text", record.newValue);
            Assert.Equal(10.0, record.oldValue);
            Assert.False(record.applyBolding());
            // Information of another provider makes no record.
            Assert.Null(provider.createWriteBackRecord(new WriteBackConsumerInformationLog()));
        }

        [Fact]
        public void RecordWithoutASupplementalProviderFailsTheWrite()
        {
            SupplementalWriteBackProvider provider = new SupplementalWriteBackProvider("SuppDataProv_GenericLoans");
            // No supplemental data provider is attached to this record's sdpi, unlike in
            // SupplementalWriteTests.
            WriteBackData record = provider.createWriteBackRecord(
                new WriteBackConsumerInformationSupplemental(new Crossing(), new Crossing(), "SuppCube", 1.0, 2.0, false));
            WriteBackResponseHandler wbrh = new WriteBackResponseHandler();

            // The failure comes back through the record's return code and the handler's failure
            // dictionary, keyed by that code, rather than as an exception.
            provider.write(null, wbrh, new List<WriteBackData> { record });

            Assert.Equal(CommonUtils.WriteBackReturn.FailedUnknown, record.writeBackReturnCode);
            Assert.Same(record, wbrh.failureDict[CommonUtils.WriteBackReturn.FailedUnknown][0]);
        }

        [Fact]
        public void ProviderConfigurationGivesNamesPerLanguageAndIsReadOncePerFile()
        {
            // A unique file name keeps this test's cache entry apart from any other path.
            string file = Path.Combine(Path.GetTempPath(), "SuppProviders" + System.Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file,
                "<SupplementalDataProviderConfig><SupplementalProviders>" +
                "<SupplementalProvider ProviderName=\"Loans\" Assembly=\"Loans.dll\" Type=\"Loans.Provider\">" +
                "<DisplayName LanguageCode=\"en\">Loan book</DisplayName><DisplayName LanguageCode=\"fr\">Prêts</DisplayName>" +
                "</SupplementalProvider></SupplementalProviders></SupplementalDataProviderConfig>");
            try
            {
                SupplementalDataProviderConfig config = SupplementalDataProviderConfig.getInstance(file);

                Assert.Single(config.SupplementalProviders);
                Assert.Equal("Loans", config.SupplementalProviders[0].ProviderName);
                // Language codes match regardless of case ('FR' finds 'fr'), and a language with
                // no DisplayName gives null.
                Assert.Equal("Prêts", config.SupplementalProviders[0].getDisplayNameForLanguageCode("FR"));
                Assert.Null(config.SupplementalProviders[0].getDisplayNameForLanguageCode("de"));
                // A provider name that is not in the file makes no provider.
                Assert.Null(config.createProvider(null, "Deposits", "Deposits", null));
                // getInstance returns the same object for the same path until clearCachedInstance
                // drops it.
                Assert.Same(config, SupplementalDataProviderConfig.getInstance(file));
                SupplementalDataProviderConfig.clearCachedInstance(file);
                Assert.NotSame(config, SupplementalDataProviderConfig.getInstance(file));
            }
            finally
            {
                // Clearing again in finally keeps a cached instance of a deleted file away from
                // later tests.
                SupplementalDataProviderConfig.clearCachedInstance(file);
                File.Delete(file);
            }
        }

        [Fact]
        public void EvenSpreadHasOneWeightAndQuarterPatternsTheirWeeks()
        {
            SpreadOptions even = new SpreadOptions();
            even.spreadPattern = SpreadPattern.EVEN;
            SpreadOptions weeks = new SpreadOptions();
            weeks.spreadPattern = SpreadPattern.SP454;
            SpreadOptions custom = new SpreadOptions();
            custom.spreadPattern = SpreadPattern.CUSTOM;

            // EVEN gives a single weight of 1, and SP454 gives the weights 4, 5, 4, one per month
            // of a quarter.
            Assert.Equal(new double[] { 1 }, even.getWeightsBasedOnPattern());
            Assert.Equal(new double[] { 4, 5, 4 }, weeks.getWeightsBasedOnPattern());
            // A custom pattern without weights has none.
            Assert.Empty(custom.getWeightsBasedOnPattern());
        }
    }
}
