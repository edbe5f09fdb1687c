using System;
using ValidationHelpers;

namespace ALMETO.Core
{
    /// <summary>
    /// Representa um valor de MAP.
    /// </summary>
    [Serializable]
    public class MAP : ModelBase, IOperable
    {
        /// <summary>
        /// Representa as possíveis unidades do MAP.
        /// </summary>
        public enum Unit
        {
            /// <summary>
            /// Bar.
            /// </summary>
            Bar,

            /// <summary>
            /// Psi.
            /// </summary>
            Psi,

            /// <summary>
            /// Kpa.
            /// </summary>
            Kpa
        }

        /// <summary>
        /// Representa o màximo valor para a pressão em bar que pode ser atribuido para o MAP.
        /// </summary>
        public static readonly decimal MaximoPressaoBar = 6M;

        /// <summary>
        /// Representa o mínimo valor para a pressão em bar que pode for atribuido para o MAP.
        /// </summary>
        public static readonly decimal MinimoPressaoBar = -1M;

        /// <summary>
        /// Representa o màximo valor para a pressão em psi que pode ser atribuido para o MAP.
        /// </summary>
        public static readonly decimal MaximoPressaoPsi = 87M;

        /// <summary>
        /// Representa o mínimo valor para a pressão em psi que pode for atribuido para o MAP.
        /// </summary>
        public static readonly decimal MinimoPressaoPsi = -15M;

        /// <summary>
        /// Representa o màximo valor para a pressão em kpa que pode ser atribuido para o MAP.
        /// </summary>
        public static readonly decimal MaximoPressaoKpa = 600M;

        /// <summary>
        /// Representa o mínimo valor para a pressão em kpa que pode for atribuido para o MAP.
        /// </summary>
        public static readonly decimal MinimoPressaoKpa = -100M;

        /// <summary>
        /// Representa o valor padrão que será definido para o MAP.
        /// </summary>
        public static readonly decimal DefaultPressao = 0;

        /// <summary>
        /// Armazena o valor da pressão.
        /// </summary>
        private decimal _pressao;

        /// <summary>
        /// Armazena a unidade.
        /// </summary>
        private Unit _unit;

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="MAP"/>.
        /// </summary>
        public MAP() { }

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="MAP"/>.
        /// </summary>
        /// <param name="pressao">
        /// A novo valor inicial da pressão utilizado como o valor inicial.
        /// </param>
        public MAP(decimal pressao)
        {
            Pressao = pressao;
        }

        /// <summary>
        /// Obtém ou atribui o valor da pressão.
        /// </summary>
        public decimal Pressao
        {
            get { return _pressao; }
            set
            {
                if (_pressao == value) return;
                _pressao = value;
                ValidatePressao();
                RaisePropertyChanged(() => Pressao);
                RaisePropertyChanged(() => Value);
            }
        }

        /// <summary>
        /// Obtém a unidade atual.
        /// </summary>
        public Unit ValueUnit
        {
            get { return _unit; }
            set
            {
                if (_unit == value) return;
                _unit = value;
                ValidatePressao();
                RaisePropertyChanged(() => ValueUnit);
            }
        }

        public decimal Value { get { return Pressao; } set { Pressao = value; } }

        public decimal Step
        {
            get
            {
                if (ValueUnit == Unit.Kpa)
                    return 10;

                if (ValueUnit == Unit.Psi)
                    return 1.5M;

                return 0.1M;
            }
        }

        public decimal MediumStep
        {
            get
            {
                if (ValueUnit == Unit.Kpa)
                    return 100;

                if (ValueUnit == Unit.Psi)
                    return 15;

                return 1M;
            }
        }

        public decimal HighStep { get { return MediumStep; } }

        public decimal Maximo
        {
            get
            {
                if (ValueUnit == Unit.Bar)
                    return MaximoPressaoBar;

                if (ValueUnit == Unit.Kpa)
                    return MaximoPressaoKpa;

                return MaximoPressaoPsi;
            }
        }

        public decimal Minimo
        {
            get
            {
                if (ValueUnit == Unit.Bar)
                    return MinimoPressaoBar;

                if (ValueUnit == Unit.Kpa)
                    return MinimoPressaoKpa;

                return MinimoPressaoPsi;
            }
        }

        private void ValidatePressao()
        {
            this.ValidateRange(() => Pressao, Pressao, Minimo, Maximo, DefaultPressao);
        }
    }
}
