/*
 * Declares a contract that builds a formula string and checks a value object.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public interface CalculatedValueInterface
    {
        string getFormula(CalculatedValue cv);
        bool checkCDAValue(object objectValue);
    }
}
