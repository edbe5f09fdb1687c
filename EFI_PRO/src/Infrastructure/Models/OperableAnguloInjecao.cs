/*
 * Exposes an injection angle as the decimal Value, with step sizes and limits, for the map editing
 * controls.
 */
using System;
using ALMETO.Core;

namespace ALMETO.Infrastructure.Models
{
    /// <summary>
    /// Um <see cref="AnguloInjecao"/> que pode ser editado pelos controles de mapa.
    /// </summary>
    [Serializable]
    public class OperableAnguloInjecao : AnguloInjecao, IOperable
    {
        public OperableAnguloInjecao() { }

        public OperableAnguloInjecao(short angulo) : base(angulo) { }

        public decimal Value
        {
            get { return Angulo; }
            // Clamps to the short range, then rounds to even: 40000 becomes 32767 and 12.5 becomes
            // 12; Minimo and Maximo are not applied here.
            set { Angulo = (short)Math.Round(Math.Max(short.MinValue, Math.Min(short.MaxValue, value))); }
        }

        public decimal Step { get { return 1M; } }

        public decimal MediumStep { get { return 10M; } }

        public decimal HighStep { get { return 90M; } }

        public decimal Maximo { get { return MaximoAngulo; } }

        public decimal Minimo { get { return MinimoAngulo; } }

        /// <summary>
        /// An Angulo change also raises Value, so bindings to Value refresh.
        /// </summary>
        protected override void RaisePropertyChanged(string propertyName)
        {
            base.RaisePropertyChanged(propertyName);
            if (propertyName == nameof(Angulo))
                base.RaisePropertyChanged(nameof(Value));
        }
    }
}
