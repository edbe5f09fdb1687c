using System;
using ValidationHelpers;

namespace ALMETO.Core
{
    /// <summary>
    /// Representa um valor de porcentagem decimal.
    /// </summary>
    [Serializable]
    public class CorrecaoDecimal : ModelBase
    {
        /// <summary>
        /// Representa o màximo valor que pode ser atribuido para o porcentagem.
        /// </summary>
        public static readonly decimal MaximoPorcentagem = 100M;

        /// <summary>
        /// Representa o mínimo valor que pode for atribuido para o porcentagem.
        /// </summary>
        public static readonly decimal MinimoPorcentagem = -100M;

        /// <summary>
        /// Representa o valor padrão que será definido para o porcentagem.
        /// </summary>
        public static readonly decimal DefaultPorcentagem = 0;

        /// <summary>
        /// Armazena o valor atual.
        /// </summary>
        private decimal _porcentagem;

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="CorrecaoDecimal"/>.
        /// </summary>
        public CorrecaoDecimal() { }

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="CorrecaoDecimal"/>.
        /// </summary>
        /// <param name="porcentagem">
        /// O novo porcentagem utilizada como o valor inicial.
        /// </param>
        public CorrecaoDecimal(decimal porcentagem)
        {
            Porcentagem = porcentagem;
        }

        /// <summary>
        /// Obtém ou atribui o valor atual.
        /// </summary>
        public decimal Porcentagem
        {
            get { return _porcentagem; }
            set
            {
                if (_porcentagem == value) return;
                _porcentagem = value;
                this.ValidateRange(() => Porcentagem, Porcentagem, MinimoPorcentagem, MaximoPorcentagem, DefaultPorcentagem);
                RaisePropertyChanged(() => Porcentagem);
            }
        }
    }
}
