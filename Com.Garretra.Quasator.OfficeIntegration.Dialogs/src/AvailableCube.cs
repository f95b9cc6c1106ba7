using System;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// A model offered in the missing models list; shows as the model's design display string.
    /// </summary>
    public class AvailableCube
    {
        private Cube _cube;

        public AvailableCube(Cube cube)
        {
            _cube = cube;
        }

        public Cube cube
        {
            get { return _cube; }
        }

        public override string ToString()
        {
            return _cube.getDisplayString(MetaDataEntity.DisplayMode.Name, Constants.Character_Null);
        }
    }
}
