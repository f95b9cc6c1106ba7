/*
 * XML-serializable settings for time roll-up write-back. The enum choices are stored as strings in
 * XML attributes, while the XmlIgnore enum properties parse those strings and fall back to
 * defaults. getSpecifiedAnalysisMemberId turns the analysis member code into a member id against a
 * given cube.
 */
using System;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class WritableTimeRollUp
    {
        bool _enabled;  // default false
        string _spreadPattern, _predefinedPattern, _analysisMemberCode;
        bool _editableOptions;

        [System.Xml.Serialization.XmlAttribute(AttributeName = "enabled")]
        public bool enabled { get { return _enabled; } set { _enabled = value; } }

        public enum SpreadPattern { SpreadProportional, SpreadProportionalPreviousYear, SpreadEvenly, SpreadPredefinedPattern };

        [System.Xml.Serialization.XmlIgnore]
        public SpreadPattern spreadPatternEnum
        {
            get
            {
                // Enum.IsDefined with a string is case-sensitive, so only exact names parse even
                // though Parse ignores case. A null or unmatched string, such as "spreadEvenly",
                // gives SpreadProportional.
                return (spreadPattern != null && Enum.IsDefined(typeof(SpreadPattern), spreadPattern)) ? (SpreadPattern)Enum.Parse(typeof(SpreadPattern), spreadPattern, true) : SpreadPattern.SpreadProportional;
            }
            set
            {
                // The setter stores the enum name, so the choice survives an XML round trip
                // through the string attribute.
                spreadPattern = Enum.GetName(typeof(SpreadPattern), value);
            }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName="spreadPattern")]
        public string spreadPattern { get { return _spreadPattern; } set { _spreadPattern = value; } }

        public enum PredefinedPattern { Pattern445, Pattern454, Pattern544 };

        [System.Xml.Serialization.XmlIgnore]
        public PredefinedPattern predefinedPatternEnum
        {
            get
            {
                // Parsed the same way as spreadPatternEnum, with Pattern445 as the fallback.
                return (predefinedPattern != null && Enum.IsDefined(typeof(PredefinedPattern), predefinedPattern)) ? (PredefinedPattern)Enum.Parse(typeof(PredefinedPattern), predefinedPattern, true) : PredefinedPattern.Pattern445;
            }
            set
            {
                predefinedPattern = Enum.GetName(typeof(PredefinedPattern), value);
            }
        }
        [System.Xml.Serialization.XmlAttribute(AttributeName="predefinedPattern")]
        public string predefinedPattern { get { return _predefinedPattern; } set { _predefinedPattern = value; } }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "analysisMemberCode")]
        public string analysisMemberCode { get { return _analysisMemberCode; } set { _analysisMemberCode = value; } }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "editableOptions")]
        public bool editableOptions { get { return _editableOptions; } set { _editableOptions = value; } }

        public int getSpecifiedAnalysisMemberId(Cube cube, TupleHM[] tuples)
        {
            int specifiedAnalysisMemberId = -1;
            Member analysisMember = null;
            // When the code equals Constants.SAMEASSELECTED, the member comes from the crossing of
            // the given tuples. Any other code is looked up in the cube's analysis hierarchy.
            if (analysisMemberCode.CompareTo(Constants.SAMEASSELECTED) == 0)
                analysisMember = Query.getCrossingAnalysisMember(cube, tuples);
            else
                analysisMember = cube.getAnalysisHierarchy().getMember(analysisMemberCode);
            // Stays -1 when no member resolves.
            if (analysisMember != null)
                specifiedAnalysisMemberId = analysisMember.Id;
            return specifiedAnalysisMemberId;
        }
    }
}
