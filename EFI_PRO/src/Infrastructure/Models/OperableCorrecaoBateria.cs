/*
 * Exposes a battery correction time as the decimal Value, with step sizes and limits for map
 * editing controls.
 */
using System;
using ALMETO.Core;

namespace ALMETO.Infrastructure.Models
{
    /// <summary>
    /// Uma <see cref="CorrecaoBateria"/> que pode ser editada pelos controles de mapa.
    /// </summary>
    [Serializable]
    public class OperableCorrecaoBateria : CorrecaoBateria, IOperable
    {
        public OperableCorrecaoBateria() { }

        public OperableCorrecaoBateria(decimal tempo) : base(tempo) { }

        public decimal Value
        {
            get { return Tempo; }
            // Passes the decimal through without rounding or clamping.
            set { Tempo = value; }
        }

        public decimal Step { get { return 0.01M; } }

        public decimal MediumStep { get { return 0.1M; } }

        /// <summary>
        /// The coarsest step is 0.5, finer than the 1 used for plain injection times.
        /// </summary>
        public decimal HighStep { get { return 0.5M; } }

        public decimal Maximo { get { return MaximoTempo; } }

        public decimal Minimo { get { return MinimoTempo; } }

        /// <summary>
        /// A Tempo change also raises Value, so controls bound to Value refresh.
        /// </summary>
        protected override void RaisePropertyChanged(string propertyName)
        {
            base.RaisePropertyChanged(propertyName);
            if (propertyName == nameof(Tempo))
                base.RaisePropertyChanged(nameof(Value));
        }
    }
}
