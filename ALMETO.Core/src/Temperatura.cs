/*
 * Degree value whose valid range depends on ValueUnit: -20..180 for Celsius and -4..356 otherwise.
 * Changing Graus or ValueUnit reruns ValidateGraus, so the error state always matches the current
 * unit. Switching the unit changes only the bounds and leaves the stored number unconverted.
 */
using System;
using ValidationHelpers;

namespace ALMETO.Core
{
    [Serializable]
    public class Temperatura : ModelBase, IOperable
    {
        public enum Unit
        {
            Celsius = 0,
            Farenheit = 1,
        }

        public static readonly decimal DefaultGraus = 0;
        public static readonly decimal MaximoGrausCelsius = 180;
        public static readonly decimal MinimoGrausCelsius = -20;
        public static readonly decimal MaximoGrausFarenheit = 356;
        public static readonly decimal MinimoGrausFarenheit = -4;

        private decimal _graus = DefaultGraus;
        private Unit _unit;

        public Temperatura() { }

        public Temperatura(decimal graus)
        {
            Graus = graus;
        }


        public decimal Graus
        {
            get { return _graus; }
            set
            {
                if (_graus == value)
                    return;
                _graus = value;

                ValidateGraus();
                RaisePropertyChanged(() => Graus);
                RaisePropertyChanged(() => Value);
            }
        }

        public Unit ValueUnit
        {
            get { return _unit; }
            set
            {
                if (_unit == value)
                    return;

                _unit = value;

                // Example: 200 is invalid under Celsius (above 180) and becomes valid after
                // switching to Farenheit (at most 356), with Graus unchanged.
                ValidateGraus();
                RaisePropertyChanged(() => ValueUnit);
            }
        }

        public decimal Value
        {
            get { return Graus; }
            set
            {
                // Value has no clamping, so out-of-range input is kept and flagged by validation.
                Graus = value;
            }
        }

        public decimal Step
        {
            get { return 1; }
        }

        public decimal MediumStep
        {
            get { return 10; }
        }

        public decimal HighStep
        {
            get { return 20; }
        }

        public decimal Maximo
        {
            get
            {
                switch (ValueUnit)
                {
                    case Unit.Celsius:
                        return MaximoGrausCelsius;
                    // The default branch covers Farenheit and any undefined Unit value.
                    default:
                        return MaximoGrausFarenheit;
                }
            }
        }

        public decimal Minimo
        {
            get
            {
                switch (ValueUnit)
                {
                    case Unit.Celsius:
                        return MinimoGrausCelsius;
                    default:
                        return MinimoGrausFarenheit;
                }
            }
        }

        private void ValidateGraus()
        {
            // Reads the unit-dependent Minimo and Maximo, so the bounds follow ValueUnit at the
            // moment of the call.
            ValidateRange(() => Graus, Graus, Minimo, Maximo, DefaultGraus, ErrorLevel.Required);
        }
    }
}
