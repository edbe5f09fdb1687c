using System;
using ValidationHelpers;

namespace ALMETO.Core
{
    /// <summary>
    /// Representa um valor de tempo.
    /// </summary>
    [Serializable]
    public class CorrecaoBateria : ModelBase
    {
        /// <summary>
        /// Representa o màximo valor que pode ser atribuido para o tempo.
        /// </summary>
        public static readonly decimal MaximoTempo = 2.55M;

        /// <summary>
        /// Representa o mínimo valor que pode for atribuido para o tempo.
        /// </summary>
        public static readonly decimal MinimoTempo = 0;

        /// <summary>
        /// Representa o valor padrão que será definido para o tempo.
        /// </summary>
        public static readonly decimal DefaultTempo = 0;

        /// <summary>
        /// Armazena o valor atual.
        /// </summary>
        private decimal _tempo;

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="CorrecaoBateria"/>.
        /// </summary>
        public CorrecaoBateria() { }

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="CorrecaoBateria"/>.
        /// </summary>
        /// <param name="tempo">
        /// O novo tempo utilizada como o valor inicial.
        /// </param>
        public CorrecaoBateria(decimal tempo)
        {
            Tempo = tempo;
        }

        /// <summary>
        /// Obtém ou atribui o valor atual.
        /// </summary>
        public decimal Tempo
        {
            get { return _tempo; }
            set
            {
                if (_tempo == value) return;
                _tempo = value;
                this.ValidateRange(() => Tempo, Tempo, MinimoTempo, MaximoTempo, DefaultTempo);
                RaisePropertyChanged(() => Tempo);
            }
        }
    }
}
