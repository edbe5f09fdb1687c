/*
 * Exposes a decimal correction percentage as Value, with step sizes and limits for map editing
 * controls.
 */
using System;
using ALMETO.Core;

namespace ALMETO.Infrastructure.Models
{
    /// <summary>
    /// Uma <see cref="CorrecaoDecimal"/> que pode ser editada pelos controles de mapa.
    /// </summary>
    [Serializable]
    public class OperableCorrecaoDecimal : CorrecaoDecimal, IOperable
    {
        public OperableCorrecaoDecimal() { }

        public OperableCorrecaoDecimal(decimal porcentagem) : base(porcentagem) { }

        public decimal Value
        {
            get { return Porcentagem; }
            // Unlike OperableCorrecao, the value is stored as given, with no rounding or clamping.
            set { Porcentagem = value; }
        }

        /// <summary>
        /// Steps of 0.1, 1 and 10 percent, from fine to coarse.
        /// </summary>
        public decimal Step { get { return 0.1M; } }

        public decimal MediumStep { get { return 1M; } }

        public decimal HighStep { get { return 10M; } }

        public decimal Maximo { get { return MaximoPorcentagem; } }

        public decimal Minimo { get { return MinimoPorcentagem; } }

        /// <summary>
        /// A Porcentagem change also raises Value for bindings to it.
        /// </summary>
        protected override void RaisePropertyChanged(string propertyName)
        {
            base.RaisePropertyChanged(propertyName);
            if (propertyName == nameof(Porcentagem))
                base.RaisePropertyChanged(nameof(Value));
        }
    }
}
