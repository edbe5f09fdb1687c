using System;
using ValidationHelpers;

namespace ALMETO.Core
{
    /// <summary>
    /// Representa um bico do módulo.
    /// </summary>
    [Serializable]
    public class Bico : ModelBase
    {
        /// <summary>
        /// Representa o màximo valor que pode ser atribuido para o número do bico.
        /// </summary>
        public const byte MaximoNumeroBico = 12;

        /// <summary>
        /// Representa o mínimo valor que pode for atribuido para o número do bico.
        /// </summary>
        public const byte MinimoNumeroBico = 0;

        /// <summary>
        /// Representa o valor padrão que será definido para o número do bico.
        /// </summary>
        public const byte DefaultNumeroBico = 0;

        /// <summary>
        /// Armazena o valor atual.
        /// </summary>
        private byte _numero;

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="Bico"/>.
        /// </summary>
        public Bico() { }

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="Bico"/>.
        /// </summary>
        /// <param name="numero">
        /// O novo número do bico utilizado como o valor inicial.
        /// </param>
        public Bico(byte numero)
        {
            Numero = numero;
        }

        /// <summary>
        /// Obtém ou atribui o valor atual.
        /// </summary>
        public byte Numero
        {
            get { return _numero; }
            set
            {
                if (_numero == value) return;
                _numero = value;
                this.ValidateRange(() => Numero, Numero, MinimoNumeroBico, MaximoNumeroBico, DefaultNumeroBico);
                RaisePropertyChanged(() => Numero);
            }
        }
    }
}
