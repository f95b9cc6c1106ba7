namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// A table offered in a combo box: shown by the name the user gave it, known by its internal name.
    /// </summary>
    public class SourceComboDetails
    {
        private readonly string _displayName;
        private readonly string _internalName;

        public SourceComboDetails(string displayName, string internalName)
        {
            _displayName = displayName;
            _internalName = internalName;
        }

        public string getInternalName()
        {
            return _internalName;
        }

        public override string ToString()
        {
            return _displayName;
        }
    }
}
