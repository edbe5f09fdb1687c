using System;

namespace ALMETO.Core
{
    /// <summary>
    /// Representa um booleano.
    /// </summary>
    [Serializable]
    public class BooleanField : ModelBase
    {
        /// <summary>
        /// Armazena o valor atual.
        /// </summary>
        private bool _value;

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="BooleanField"/>.
        /// </summary>
        public BooleanField() { }

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="BooleanField"/>.
        /// </summary>
        /// <param name="value">
        /// O novo valor utilizado como o valor inicial.
        /// </param>
        public BooleanField(bool value)
        {
            Value = value;
        }

        /// <summary>
        /// Obtém ou atribui o valor atual.
        /// </summary>
        public bool Value
        {
            get { return _value; }
            set
            {
                if (_value == value) return;
                _value = value;
                RaisePropertyChanged(() => Value);
            }
        }
    }
}
