/*
 * Revolutions per minute stored as a ushort, validated against 0..20000, and exposed through
 * IOperable as a decimal. Setting Value clamps the input to the ushort range and rounds it before
 * it reaches Rotacoes. Each change raises notification for both Rotacoes and Value. Static helpers
 * convert between a rate and its period in minutes.
 */
using System;
using ValidationHelpers;

namespace ALMETO.Core {
	[Serializable]
	public class RPM : ModelBase, IOperable {
		public const ushort DefaultRotacao = 400;
		public const ushort MaximoRotacao = 20000;
		public const ushort MinimoRotacao = 0;
		public const ushort MaximoRecomendadoRotacao = 20000;
		/// <summary>
		/// The field starts at 400 without running validation, because the setter is not used.
		/// </summary>
		private ushort _rotacoes = DefaultRotacao;

		public RPM() { }

		public RPM(ushort rotacoes) {
			Rotacoes = rotacoes;
		}

		/// <summary>
		/// Example: RPM(1, 0.5m) gives 1 / 0.5 = 2 rotations. A minutos of zero throws
		/// DivideByZeroException.
		/// </summary>
		public RPM(ushort rotacoes, decimal minutos) : this(GetRotacoes(rotacoes, minutos)) {}

		public ushort Rotacoes {
			get { return _rotacoes; }
			set {
				if (_rotacoes == value)
					return;
				_rotacoes = value;

				ValidateRange(() => Rotacoes, Rotacoes, MinimoRotacao, MaximoRotacao, MinimoRotacao,
					MaximoRecomendadoRotacao, DefaultRotacao, ErrorLevel.Required, ErrorLevel.Recomendation);

				RaisePropertyChanged(() => Rotacoes);
				RaisePropertyChanged(() => Value);
			}
		}

		public decimal GetPeriodo() {
			return GetPeriodo(_rotacoes);
		}

		public decimal GetRotacoesIn(decimal minutos) {
			return Rotacoes*minutos;
		}

		public static decimal GetPeriodo(ushort rpm) {
			if (rpm == 0)
				return 0;
			// Example: 400 rpm gives 0.0025 minutes per revolution. Zero returns 0 instead of
			// dividing.
			return 1m/rpm;
		}

		public static ushort GetRotacoes(ushort rpm, decimal minutos) {
			// The cast truncates, so 5 / 2 = 2.5 becomes 2. A quotient above 65535 throws
			// OverflowException, because decimal-to-integer casts are always checked.
			return (ushort) (rpm/minutos);
		}

		public static RPM FromPeriodo(decimal minutos) {
			// Example: FromPeriodo(0.5m) gives 2 rpm.
			return new RPM(1, minutos);
		}

		public decimal Value {
			get { return Rotacoes; }
			set {
				// Clamping to the ushort limits, not to MaximoRotacao, keeps the cast from
				// overflowing. For example, 70000 becomes 65535 and is then flagged by validation
				// as above 20000.
				if (value > ushort.MaxValue)
					value = ushort.MaxValue;
				else if(value < 0)
					value = 0;
				// Math.Round rounds halves to even, so 150.5 becomes 150 and 151.5 becomes 152.
				Rotacoes = (ushort) Math.Round(value);
			}
		}

		public decimal Step {
			get { return 100; }
		}

		public decimal MediumStep {
			get { return 1000; }
		}

		public decimal HighStep {
			get { return 1000; }
		}

		public decimal Maximo {
			get { return MaximoRotacao; }
		}

		public decimal Minimo {
			get { return MinimoRotacao; }
		}

		public override string ToString() {
			return Rotacoes.ToString();
		}
	}
}
