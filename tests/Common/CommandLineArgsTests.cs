using System.Reflection;
using System.Runtime.Serialization;
using GARRETRA.FM.Common;
using Xunit;

namespace Garretra.Tests.Common
{
    /// <summary>
    /// CommandLineArgs reads the process's own command line; these tests hand it other arguments
    /// and run its parsing, so the rules can be checked without starting a process.
    /// </summary>
    public class CommandLineArgsTests
    {
        internal static CommandLineArgs Parse(params string[] arguments)
        {
            // No constructor or field initializer runs, so every field stays null or zero until it
            // is set below.
            CommandLineArgs args = (CommandLineArgs)FormatterServices.GetUninitializedObject(typeof(CommandLineArgs));
            typeof(CommandLineArgs).GetField("_arguments", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(args, arguments);
            // Runs only after _arguments is set, because it parses them.
            typeof(CommandLineArgs).GetMethod("initialize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(args, null);
            // Makes CommandLineArgs.Instance return this object, which BatchPublishArgs reads;
            // each Parse replaces it.
            typeof(CommandLineArgs).GetField("_commandLineArgs", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, args);
            return args;
        }

        [Fact]
        public void OnlyTheParameterBlockIsParsedAndNamesIgnoreCase()
        {
            // Only the argument starting with FM is parsed. The prefix is cut, so FMFM_Operation
            // is named FM_Operation, values are %-decoded, and original keeps the raw text.
            CommandLineArgs args = Parse("excel.exe", "/e", "FMFM_Operation=BatchPublish;Report=Q1%20Sales");
            Assert.Equal(2, args.parsedParameters.Count);
            Assert.Equal("BatchPublish", args.getParameterValue("fm_operation"));
            Assert.Equal("Q1 Sales", args.getParameterValue("REPORT"));
            Assert.Equal("Report=Q1%20Sales", args.getParameter("Report").original);
            Assert.Null(args.getParameter("e"));
        }

        [Fact]
        public void TextWithoutAUsableNameIsKeptUnnamed()
        {
            // "plain" has no name, "=orphan" keeps its whole text as value, "Empty=" is named with
            // an empty value, and the empty parts are dropped, giving three entries.
            CommandLineArgs args = Parse("FMplain;=orphan;Empty=;;");
            Assert.Equal(new[] { "plain", "=orphan", "Empty=" }, args.getOriginalParameterStrings());
            Assert.Null(args.parsedParameters[0].name);
            Assert.Equal("=orphan", args.parsedParameters[1].value);
            Assert.Equal("", args.getParameterValue("Empty"));
            Assert.Single(args.namedParameters);
        }

        [Fact]
        public void FirstOfTwoNamesWinsAndReservedNamesCanBeHidden()
        {
            // x and X are one name to lookups: all three entries are kept, but "X" gives the first
            // value, 1.
            CommandLineArgs args = Parse("FMX=1;x=2;FM_Secret=s");
            Assert.Equal(3, args.parsedParameters.Count);
            Assert.Equal("1", args.getParameterValue("X"));
            Assert.Equal("s", args.getParameterValue("FM_Secret"));
            // With true as the second argument, FM_Secret comes back null.
            Assert.Null(args.getParameterValue("fm_secret", true));
            Assert.Null(args.getParameter(""));
            // Without an FM argument the list is null, not empty.
            Assert.Null(Parse("excel.exe").getOriginalParameterStrings());
        }

        [Fact]
        public void BatchPublishNeedsTheOperationAndOneSettingsSource()
        {
            Parse("FMFM_Operation=batchpublish;FM_BatchPublishSettingsFile=c:%20\\s.xml");
            BatchPublishArgs file = new BatchPublishArgs();
            Assert.True(file.performBatchPublish);
            Assert.Equal(BatchPublishArgs.BatchPublishType.File, file.type);
            Assert.Equal("c: \\s.xml", file.settingsFile);
            Assert.True(CommandLineArgs.Instance.getParameter("FM_Operation").handled);
            // The operation is taken once: after the first BatchPublishArgs marks it handled, a
            // second sees no batch publish.
            Assert.False(new BatchPublishArgs().performBatchPublish);

            // When both sources are given, embedded wins; TRUE passes in any case.
            Parse("FMFM_Operation=BatchPublish;FM_BatchPublishSettingsEmbedded=TRUE;FM_BatchPublishSettingsFile=s.xml");
            Assert.Equal(BatchPublishArgs.BatchPublishType.Embedded, new BatchPublishArgs().type);

            // Embedded=no and no file leave no settings source, so there is no publish and the
            // operation stays unhandled.
            Parse("FMFM_Operation=BatchPublish;FM_BatchPublishSettingsEmbedded=no");
            BatchPublishArgs none = new BatchPublishArgs();
            Assert.False(none.performBatchPublish);
            Assert.False(CommandLineArgs.Instance.getParameter("FM_Operation").handled);
        }
    }
}
