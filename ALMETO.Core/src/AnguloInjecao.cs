using System;
using ValidationHelpers;

namespace ALMETO.Core
{
    /// <summary>
    /// Representa uma angulo de injecao.
    /// </summary>
    [Serializable]
    public class AnguloInjecao : ModelBase
    {
        /// <summary>
        /// Representa o màximo valor que pode ser atribuido para o angulo.
        /// </summary>
        public const short MaximoAngulo = 720;

        /// <summary>
        /// Representa o mínimo valor que pode for atribuido para o angulo.
        /// </summary>
        public const short MinimoAngulo = -180;

        /// <summary>
        /// Representa o valor padrão que será definido para o angulo.
        /// </summary>
        public const short DefaultAngulo = 0;

        /// <summary>
        /// Armazena o valor atual.
        /// </summary>
        private short _angulo;

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="AnguloInjecao"/>.
        /// </summary>
        public AnguloInjecao() { }

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="AnguloInjecao"/>.
        /// </summary>
        /// <param name="angulo">
        /// A novo angulo utilizada como o valor inicial.
        /// </param>
        public AnguloInjecao(short angulo)
        {
            Angulo = angulo;
        }

        /// <summary>
        /// Obtém ou atribui o valor atual.
        /// </summary>
        public short Angulo
        {
            get { return _angulo; }
            set
            {
                if (_angulo == value) return;
                _angulo = value;
                this.ValidateRange(() => Angulo, Angulo, MinimoAngulo, MaximoAngulo, DefaultAngulo);
                RaisePropertyChanged(() => Angulo);
            }
        }
    }
}
