namespace ALMETO.Core
{
    /// <summary>
    /// Representa um inteiro.
    /// </summary>
    public class IntegerField : ModelBase
    {
        /// <summary>
        /// Armazena o valor atual.
        /// </summary>
        private int _value;

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="IntegerField"/>.
        /// </summary>
        public IntegerField() { }

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="IntegerField"/>.
        /// </summary>
        /// <param name="value">
        /// O novo valor utilizado como o valor inicial.
        /// </param>
        public IntegerField(int value)
        {
            Value = value;
        }

        /// <summary>
        /// Obtém ou atribui o valor atual.
        /// </summary>
        public int Value
        {
            get { return _value; }
            set
            {
                if (_value == value) return;
                _value = value;
                RaisePropertyChanged(() => Value);
            }
        }

        /// <summary>
        /// Retorna uma string que representa o objeto atual.
        /// </summary>
        /// <returns>
        /// Uma string que representa o objeto atual.
        /// </returns>
        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
