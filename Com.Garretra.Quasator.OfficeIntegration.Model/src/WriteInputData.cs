namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// This class is used to package input for a write data call in such a way that it does not need to be re-pointed between calls.
    /// Access is wrapped with public getters to make it immutable outside of creation.
    /// </summary>
    public class WriteInputData
    {
        private string _cubeCode;
        private Crossing _keyedInCrossing;
        private object _keyedInValue;

        public string cubeCode
        {
            get { return _cubeCode; }
        }
        public Crossing keyedInCrossing
        {
            get { return _keyedInCrossing; }
        }
        public object keyedInValue
        {
            get { return _keyedInValue; }
        }

        public WriteInputData(string cubeCode, Crossing keyedInCrossing, object keyedInValue)
        {
            _cubeCode = cubeCode;
            _keyedInCrossing = keyedInCrossing;
            _keyedInValue = keyedInValue;
        }
    }
}
