/*
 * Throttle-style percentage from 0 to 100, validated at Required level and exposed through
 * IOperable with steps of 0.1, 1 and 10. Value passes straight through to Porcentagem without
 * clamping. An out-of-range value is therefore stored and flagged as an error rather than
 * rejected.
 */
using System;
using ValidationHelpers;

namespace ALMETO.Core
{
    [Serializable]
    public class TPS : ModelBase, IOperable
    {
        public static readonly decimal DefaultPorcentagem = 0;
        public static readonly decimal MaximoPorcentagem = 100;
        public static readonly decimal MinimoPorcentagem = 0;

        private decimal _porcentagem;

        public TPS() { }

        public TPS(decimal porcentagem)
            : this()
        {
            Porcentagem = porcentagem;
        }

        public decimal Porcentagem
        {
            get { return _porcentagem; }
            set
            {
                if (_porcentagem == value)
                    return;
                _porcentagem = value;

                // Example: 105 yields an "Acima do range" error with default 0, and setting it
                // back to 50 clears it.
                ValidateRange(() => Porcentagem, Porcentagem, MinimoPorcentagem, MaximoPorcentagem, MinimoPorcentagem, ErrorLevel.Required);

                RaisePropertyChanged(() => Porcentagem);
                // Value mirrors Porcentagem, so bindings to either one are notified.
                RaisePropertyChanged(() => Value);
            }
        }

        public decimal Value {
            get { return Porcentagem; }
            set { Porcentagem = value; }
        }

        public decimal Step {
            get { return .1m; }
        }

        public decimal MediumStep {
            get { return 1; }
        }

        public decimal HighStep {
            get { return 10; }
        }

        public decimal Maximo {
            get { return MaximoPorcentagem; }
        }

        public decimal Minimo {
            get { return MinimoPorcentagem; }
        }
    }
}
