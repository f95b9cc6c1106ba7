/*
 * Holds one adjustment setting: a type, a numeric value and a proportional flag, each with a
 * public read-write property. A new instance starts as MULTIPLIER with a value of 0 and
 * proportional switched off.
 */
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class AdjustData
    {
        public AdjustData()
        {
            adjustType = AdjustType.MULTIPLIER;
            adjustValue = 0;
            adjustProportional = false;

        }

        AdjustType              _adjustType;
        double                 _adjustValue;
        bool                   _adjustProportional;

        public AdjustType adjustType
        {
            get => _adjustType;
            set => _adjustType = value;
        }

        public double adjustValue
        {
            get => _adjustValue;
            set => _adjustValue = value;
        }

        public bool adjustProportional
        {
            get => _adjustProportional;
            set => _adjustProportional = value;
        }
    }
}
