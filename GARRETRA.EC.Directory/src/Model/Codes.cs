namespace GARRETRA.EC.Directory.Model
{
    /// <summary>What kind of operation of the directory model failed.</summary>
    public enum eErrorCode
    {
        None,
        GARRETRAOperation,
        MaxTextLineLengthExceeded
    }

    public enum eDetailCode
    {
        None
    }

    /// <summary>An item of the directory model (what a search returns).</summary>
    public abstract class Base
    {
    }
}
