using System;
using System.Collections.Generic;


namespace GARRETRA.FM.Common {
    /// <summary>
    /// A parameter passed in from the command line.
    /// </summary>
    public class CommandLineParameter {
        private string _original;
        private string _name;
        private string _value;
        private bool _handled;

        public string original {
            get {
                return _original;
            }
        }

        public string name {
            get {
                return _name;
            }
        }

        public string value {
            get {
                return _value;
            }
        }

        public bool handled {
            get {
                return _handled;
            }
        }

        /// <summary>
        /// An unnamed parameter keeps its whole text as the value and has a null name.
        /// </summary>
        public CommandLineParameter(string original)
            : this (original, null,  original) {
        }

        public CommandLineParameter(string original, string name, string value) {
            _original = original;
            _name = name;
            _value = value;
        }

        public void handle() {
            _handled = true;
        }
    }

    /// <summary>
    /// The last instance constructed becomes the static Instance.
    /// </summary>
    public class CommandLineArgs {
        static CommandLineArgs _commandLineArgs = null;

        private string _commandLine = null;
        private string[] _arguments = null;

        // For simplicity, keep named parameters as a simple string dictionary (no real hierarchy).
        private Dictionary<string, CommandLineParameter> _namedParameters = null;

        // And keep up with the parsed parameters (not dependent on the need for a name) as a list.
        private List<CommandLineParameter> _parsedParameters = null;

        public static CommandLineArgs Instance {
            get {
                return CommandLineArgs._commandLineArgs;
            }
        }
        public Dictionary<string, CommandLineParameter> namedParameters {
            get {
                return _namedParameters;
            }
        }
        public List<CommandLineParameter> parsedParameters {
            get {
                return _parsedParameters;
            }
        }

        /// <summary>
        /// Construct and initialize the command line argument set.
        /// </summary>
        public CommandLineArgs() {
            this._commandLine = Environment.CommandLine;
            this._arguments = Environment.GetCommandLineArgs();
            this.initialize();
            CommandLineArgs._commandLineArgs = this;
        }

        /// <summary>
        /// Parse each supplied argument from the command line.
        /// </summary>
        private void initialize() {
            _parsedParameters = new List<CommandLineParameter>();   // create the parsed parameter list and initialize to empty
            _namedParameters = new Dictionary<string, CommandLineParameter>();  // create the named parameter list and initialize to empty

            if (_arguments == null || _arguments.Length == 0)
                return;

            // Only arguments starting with the block indicator are parsed. Two characters are then
            // cut off, so the indicator is assumed to be two characters long.
            foreach( string argument in _arguments) {

                // look for our parameters
                if (argument != null && argument.Length > 0 && argument.StartsWith(Constants.ParameterBloc_Indicator)) {

                    // found something so get it parsed
                    // trim off the FM prefix
                    parse(argument.Substring(2));
                }
            }
        }

        /// <summary>
        /// Parse a single argument, record for later access.
        /// </summary>
        /// <param name="argument"></param>
        private void parse(string argument) {

            foreach (string subargument in argument.Split(Constants.Parameter_Separator)) {
                // make sure we have a valid argument
                if (subargument != null && subargument.Length > 0) {

                    // remember what it originally was (unparsed)
                    string original = subargument;

                    // does it have a name associated with it?
                    int indx = subargument.IndexOf(Constants.NamedParameter_Separator);
                    // Text with no name separator goes only into the list, never into the name
                    // lookup.
                    if (indx == -1) {

                        // nothing to worry about
                        // all we know about this one it what it originally was
                        _parsedParameters.Add(new CommandLineParameter(original));
                        // don't add to the named dictionary, so it won't be accessible by
                        // name

                    } else {

                        string strName = subargument.Substring(0, indx);
                        // A separator at the very start means an empty name, so the text is kept
                        // as unnamed.
                        if (strName == null || strName.Length <= 0) {

                            // not a valid name for the parameter
                            // save it anyway as a simple parameter only, then
                            // don't add to the named dictionary, so it won't be accessible by
                            // name

                            // all we know about this one it what it originally was
                            _parsedParameters.Add(new CommandLineParameter(original));

                        } else {
                            // strName should be the name of the parameter and
                            // strValue should be it's value

                            // parse out the parameter name
                            string strValue = "";
                            // A trailing separator gives an empty value. Otherwise the space
                            // placeholder in the value is turned back into real spaces.
                            if (subargument.Length > (indx + 1)) {
                                strValue = subargument.Substring(indx + 1);

                                // replace the value space character with an actual space
                                strValue = strValue.Replace(Constants.Character_Space, Constants.SpaceChar);
                            }

                            // create the new parameter and save it
                            CommandLineParameter param = new CommandLineParameter(original, strName, strValue);
                            _parsedParameters.Add(param);    // add it to the simple list
                            // Names are matched case-insensitively by upper-casing them. The first
                            // occurrence wins, and later duplicates only reach the list.
                            if (!_namedParameters.ContainsKey(strName.ToUpper())) {
                                _namedParameters.Add(strName.ToUpper(), param);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retrieve a named parameter.
        /// </summary>
        /// <param name="parameterName"></param>
        /// <returns></returns>
        public CommandLineParameter getParameter(string parameterName, bool excludeFMReserved = false) {
            if (parameterName == null || parameterName.Length <= 0) {
                return null;
            }
            if (excludeFMReserved && isFMReserved(parameterName)) {
                return null;
            }
            if (_namedParameters == null) {
                return null;
            }

            CommandLineParameter requestedParameter = null;
            if (!_namedParameters.TryGetValue(parameterName.ToUpper(), out requestedParameter)) {
                return null;
            }

            return requestedParameter;
        }

        /// <summary>
        /// Retrieve the value of a named parameter only.
        /// </summary>
        /// <param name="parameterName"></param>
        /// <returns></returns>
        public string getParameterValue(string parameterName, bool excludeFMReserved = false) {
            CommandLineParameter parameter = getParameter(parameterName, excludeFMReserved);
            if (parameter == null) {
                return null;
            }

            return parameter.value;
        }

        /// <summary>
        /// Retrieve a list of original parameter strings supplied.
        /// </summary>
        /// <returns></returns>
        public List<string> getOriginalParameterStrings() {
            // Returns null, not an empty list, when nothing was parsed.
            if (_parsedParameters == null || _parsedParameters.Count <= 0) {
                return null;
            }

            List<string> originalParameters = new List<string>(_parsedParameters.Count);
            foreach(CommandLineParameter param in _parsedParameters) {
                originalParameters.Add (param.original);
            }

            return originalParameters;
        }

        /// <summary>
        /// Determine whether or not this parameter is an FM parameter.
        /// </summary>
        /// <param name="parameterName"></param>
        /// <returns></returns>
        public bool isFMReserved(string parameterName) {
            // Throws on a null name, since Trim is called on it directly.
            if (parameterName.Trim().ToUpper().StartsWith (Constants.NamedParms_FM_Prefix.ToUpper())) {
                return true;
            }
            return false;
        }
    }

    public class BatchPublishArgs {
        public enum BatchPublishType {
            Embedded,
            File,
            Unknown
        }

        static BatchPublishArgs _batchPublishInputs = null;

        private bool _performBatchPublish;
        private BatchPublishType _type;
        private string _settingsFile;

        public static BatchPublishArgs Instance {
            get {
                return BatchPublishArgs._batchPublishInputs;
            }
        }

        public bool performBatchPublish {
            get {
                return _performBatchPublish;
            }
        }

        public BatchPublishType type {
            get {
                return this._type;
            }
        }
        public string settingsFile {
            get {
                return this._settingsFile;
            }
        }

        public BatchPublishArgs() {
            initialize();
            BatchPublishArgs._batchPublishInputs = this;
        }

        private void initialize() {
            _performBatchPublish = false;
            _type = BatchPublishType.Unknown;
            _settingsFile = null;

            // An operation parameter that another reader has already handled is skipped, so the
            // batch run starts only once.
            CommandLineParameter param = CommandLineArgs.Instance.getParameter(Constants.NamedParms_FM_Operation);
            if (param == null || param.handled) {
                return;
            }
            if (param.value == null || param.value.ToUpper().CompareTo(Constants.BatchPublish.ToUpper()) != 0) {
                return;
            }

            string embedded = CommandLineArgs.Instance.getParameterValue(Constants.NamedParms_FM_BatchPublish_SettingsEmbedded);
            string settings = CommandLineArgs.Instance.getParameterValue(Constants.NamedParms_FM_BatchPublish_SettingsFile);

            // must be either embedded or a settings file but not both
            if (embedded != null && embedded.ToUpper().CompareTo(Constants.NamedParms_Value_True.ToUpper()) == 0) {
                _type = BatchPublishType.Embedded;
            } else if (settings != null && settings.CompareTo("") != 0) {
                _type = BatchPublishType.File;
                _settingsFile = settings;
            } else {
                return;
            }

            param.handle();
            _performBatchPublish = true;
        }

        /// <summary>
        /// Clears only the flag; type and settingsFile keep their values.
        /// </summary>
        public void complete() {
            _performBatchPublish = false;
        }
    }
}
