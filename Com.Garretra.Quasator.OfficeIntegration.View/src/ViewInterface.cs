using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    // This interface presents the View object to the Model. This includes
    // things such as cell references that the Model must know about but can
    // get from another (View) module.
    public interface ViewInterface
    {
        string getSheet();
        /// <summary>
        /// View returns the stored value instead when any of these position methods return zero or
        /// less.
        /// </summary>
        int getRow();
        int getColumn();
        int getHeight();
        int getWidth();
        bool isSelected();
        bool forcedRefresh();
        /// <summary>
        /// Returns the client name that View stores after a rename.
        /// </summary>
        string updateClientName(string clientName);
        Constants.UserNameReturnCode clientNameValidation(string clientName);
    }
}
