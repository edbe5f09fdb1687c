using System;
using ValidationHelpers;

namespace ALMETO.Core
{
    /// <summary>
    /// Representa um valor de porcentagem.
    /// </summary>
    [Serializable]
    public class Correcao : ModelBase
    {
        /// <summary>
        /// Representa o màximo valor que pode ser atribuido para o porcentagem.
        /// </summary>
        public const sbyte MaximoPorcentagem = 100;

        /// <summary>
        /// Representa o mínimo valor que pode for atribuido para o porcentagem.
        /// </summary>
        public const sbyte MinimoPorcentagem = -100;

        /// <summary>
        /// Representa o valor padrão que será definido para o porcentagem.
        /// </summary>
        public const sbyte DefaultPorcentagem = 0;

        /// <summary>
        /// Armazena o valor atual.
        /// </summary>
        private sbyte _porcentagem;

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="Correcao"/>.
        /// </summary>
        public Correcao() { }

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="Correcao"/>.
        /// </summary>
        /// <param name="porcentagem">
        /// O novo porcentagem utilizada como o valor inicial.
        /// </param>
        public Correcao(sbyte porcentagem)
        {
            Porcentagem = porcentagem;
        }

        /// <summary>
        /// Obtém ou atribui o valor atual.
        /// </summary>
        public sbyte Porcentagem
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
