using System;
using ALMETO.Core;
using ValidationHelpers;

namespace ALMETO.Infrastructure.Models
{
    /// <summary>
    /// Uma célula de mapa de injeção que, quando <see cref="IsPwm"/>, guarda o ciclo de trabalho
    /// (porcentagem) da saída PWM em vez do tempo de injeção.
    /// </summary>
    [Serializable]
    public class TempoInjecaoPwm : AlternableTempoInjecao
    {
        public TempoInjecaoPwm(decimal tempo, bool isPwm)
        {
            IsPwm = isPwm;
            Tempo = tempo;
        }

        public bool IsPwm { get; private set; }

        public override decimal Maximo { get { return IsPwm ? MaximoPorcentagem : base.Maximo; } }

        public override decimal Minimo { get { return IsPwm ? MinimoPorcentagem : base.Minimo; } }

        protected override void ValidateTempo(decimal newValue)
        {
            if (IsPwm)
                ValidateRange(() => Tempo, newValue, MinimoPorcentagem, MaximoPorcentagem, MinimoPorcentagem, ErrorLevel.Required);
            else
                base.ValidateTempo(newValue);
        }
    }
}
