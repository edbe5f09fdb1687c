/*
 * Exposes a correction percentage, stored as an sbyte, as the decimal Value, with step sizes and
 * limits for map editing controls.
 */
using System;
using ALMETO.Core;

namespace ALMETO.Infrastructure.Models
{
    /// <summary>
    /// Uma <see cref="Correcao"/> que pode ser editada pelos controles de mapa.
    /// </summary>
    [Serializable]
    public class OperableCorrecao : Correcao, IOperable
    {
        public OperableCorrecao() { }

        public OperableCorrecao(sbyte porcentagem) : base(porcentagem) { }

        public decimal Value
        {
            get { return Porcentagem; }
            // Clamps to the sbyte range, then rounds to even: -200 becomes -128 and 2.5 becomes 2;
            // Minimo and Maximo are not applied here.
            set { Porcentagem = (sbyte)Math.Round(Math.Max(sbyte.MinValue, Math.Min(sbyte.MaxValue, value))); }
        }

        public decimal Step { get { return 1M; } }

        public decimal MediumStep { get { return 5M; } }

        public decimal HighStep { get { return 10M; } }

        public decimal Maximo { get { return MaximoPorcentagem; } }

        public decimal Minimo { get { return MinimoPorcentagem; } }

        /// <summary>
        /// A Porcentagem change also raises Value, so bindings to Value refresh.
        /// </summary>
        protected override void RaisePropertyChanged(string propertyName)
        {
            base.RaisePropertyChanged(propertyName);
            if (propertyName == nameof(Porcentagem))
                base.RaisePropertyChanged(nameof(Value));
        }
    }
}
