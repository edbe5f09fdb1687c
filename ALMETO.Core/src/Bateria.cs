using System;
using ValidationHelpers;

namespace ALMETO.Core
{
    /// <summary>
    /// Representa uma voltagem de bateria.
    /// </summary>
    [Serializable]
    public class Bateria : ModelBase, IOperable
    {
        /// <summary>
        /// Representa o màximo valor que pode ser atribuido para o tensão.
        /// </summary>
        public static readonly decimal MaximoTensao = 15M;

        /// <summary>
        /// Representa o mínimo valor que pode for atribuido para o tensão.
        /// </summary>
        public static readonly decimal MinimoTensao = 8M;

        /// <summary>
        /// Representa o valor padrão que será definido para o tensão.
        /// </summary>
        public static readonly decimal DefaultTensao = 15M;

        /// <summary>
        /// Armazena o valor atual.
        /// </summary>
        private decimal _tensao = DefaultTensao;

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="Bateria"/>.
        /// </summary>
        public Bateria() { }

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="Bateria"/>.
        /// </summary>
        /// <param name="tensao">
        /// A novo tensão utilizada como o valor inicial.
        /// </param>
        public Bateria(decimal tensao)
        {
            Tensao = tensao;
        }

        /// <summary>
        /// Obtém ou atribui o valor atual.
        /// </summary>
        public decimal Tensao
        {
            get { return _tensao; }
            set
            {
                if (_tensao == value) return;
                _tensao = value;
                this.ValidateRange(() => Tensao, Tensao, MinimoTensao, MaximoTensao, DefaultTensao);
                RaisePropertyChanged(() => Tensao);
            }
        }

        public decimal Value { get { return Tensao; } set { Tensao = value; } }

        public decimal Step { get { return 0.1M; } }

        public decimal MediumStep { get { return 1M; } }
        
        public decimal HighStep { get { return 1M; } }

        public decimal Maximo { get { return MaximoTensao; } }

        public decimal Minimo { get { return MinimoTensao; } }
    }
}
