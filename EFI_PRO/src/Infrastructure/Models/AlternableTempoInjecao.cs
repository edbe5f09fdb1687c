/*
 * Exposes an injection time as the generic Value, with step sizes and limits, so map editing
 * controls can work on it like the other IOperable cells.
 */
using System;
using ALMETO.Core;

namespace ALMETO.Infrastructure.Models
{
    /// <summary>
    /// Um <see cref="TempoInjecao"/> que pode ser editado pelos controles de mapa.
    /// </summary>
    [Serializable]
    public class AlternableTempoInjecao : TempoInjecao, IOperable
    {
        public AlternableTempoInjecao() { }

        public AlternableTempoInjecao(decimal tempo) : base(tempo) { }

        public decimal Value
        {
            get { return Tempo; }
            set { Tempo = value; }
        }

        public decimal Step { get { return 0.01M; } }

        public decimal MediumStep { get { return 0.1M; } }

        public decimal HighStep { get { return 1M; } }

        /// <summary>
        /// Virtual, unlike the other IOperable wrappers, so TempoInjecaoPwm can switch to
        /// percentage limits.
        /// </summary>
        public virtual decimal Maximo { get { return MaximoTempo; } }

        public virtual decimal Minimo { get { return MinimoTempo; } }

        /// <summary>
        /// A Tempo change also announces Value, so anything bound to Value refreshes.
        /// </summary>
        protected override void RaisePropertyChanged(string propertyName)
        {
            base.RaisePropertyChanged(propertyName);
            if (propertyName == nameof(Tempo))
                base.RaisePropertyChanged(nameof(Value));
        }
    }
}
