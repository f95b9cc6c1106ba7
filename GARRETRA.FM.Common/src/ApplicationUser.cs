using GARRETRA.Shared;

namespace GARRETRA.FM.Common {
	/// <summary>
    /// Definition of an application user.
	/// </summary>
	public abstract class ApplicationUser {
        #region Methods

        /// <summary>
        /// Retrieve there requested command.
        /// </summary>
        public abstract CommandIDs getCommandId();

        /// <summary>
        /// Retrieve a LogonUser object.
        /// </summary>
        public abstract LogonUser getLogonUser();

        #endregion
    }

    /// <summary>
    /// Batch user not logged with their real ID
    /// </summary>
    public class BatchUser : ApplicationUser {
        private string _username;
        private string _password;
        private string _environment;
        private CommandIDs _request;
        private bool _logonBatchUser;

        /// <summary>
        /// Marks this user as a batch logon. If any of the three values is null, getLogonUser falls
        /// back to the existing logon information.
        /// </summary>
        public BatchUser(string environment, string username, string password) {
            _environment = environment;
            _username = username;
            _password = password;
            _request = CommandIDs.LogOn;
            _logonBatchUser = true;
        }

        /// <summary>
        /// Carries only a command. The credentials stay null and _logonBatchUser stays false.
        /// </summary>
        public BatchUser(CommandIDs request) {
            _request = request;
        }

        #region ApplicationUserDefinition Implementation
        public override CommandIDs getCommandId() {
            return _request;
        }

        /// <summary>
        /// Returns null when credentials are incomplete for a batch logon and there is no usable
        /// online logon information. Otherwise it may build a user from null values.
        /// </summary>
        public override LogonUser getLogonUser() {
            if (_environment == null || _username == null || _password == null) {
                if (_logonBatchUser) {
                    //Use the MasterServer credentials otherwise.
                    GARRETRA.FM.ExcelAddin.LogonInformation li = null;
                    li = GARRETRA.FM.ExcelAddin.Singleton.Instance.LogonInformation;

                    if (li == null || li.OffLine) {
                        //We can't build the logon object from a null logon information object, so abort.
                        return null;
                    }
                    return new LogonUser(new LogonUser.AuthenticationType[] { LogonUser.AuthenticationType.AuthExistingInfo });
                }
            }
            return new LogonUser(new LogonUser.AuthenticationType[] { LogonUser.AuthenticationType.AuthEnvSpecified }, this._environment, this._username, this._password);
        }

        #endregion //ApplicationUserDefinition Implementation
    }
}
