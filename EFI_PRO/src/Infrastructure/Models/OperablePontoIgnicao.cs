/*
 * Exposes an ignition timing value as Value, with step sizes and limits for map editing controls.
 */
using System;
using ALMETO.Core;

namespace ALMETO.Infrastructure.Models
{
    /// <summary>
    /// Um <see cref="PontoIgnicao"/> que pode ser editado pelos controles de mapa.
    /// </summary>
    [Serializable]
    public class OperablePontoIgnicao : PontoIgnicao, IOperable
    {
        public OperablePontoIgnicao() { }

        public OperablePontoIgnicao(decimal ponto) : base(ponto) { }

        public decimal Value
        {
            get { return Ponto; }
            // Stored as given, with no rounding or clamping here.
            set { Ponto = value; }
        }

        /// <summary>
        /// Steps of 0.1, 1 and 5, from fine to coarse.
        /// </summary>
        public decimal Step { get { return 0.1M; } }

        public decimal MediumStep { get { return 1M; } }

        public decimal HighStep { get { return 5M; } }

        public decimal Maximo { get { return MaximoPonto; } }

        public decimal Minimo { get { return MinimoPonto; } }

        /// <summary>
        /// A Ponto change also raises Value, so bindings to Value refresh.
        /// </summary>
        protected override void RaisePropertyChanged(string propertyName)
        {
            base.RaisePropertyChanged(propertyName);
            if (propertyName == nameof(Ponto))
                base.RaisePropertyChanged(nameof(Value));
        }
    }
}
