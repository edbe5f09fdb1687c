/*
 * Injection time in milliseconds, validated against 0..20, plus an unvalidated DeadTime. Tempo
 * plus DeadTime is converted to a percentage of one revolution's duration at a given rpm, and
 * back. ValidateAgainst checks that percentage against 0..100 (Required) and then 20..80
 * (Warning), and returns the error without storing it.
 */
using System;
using ValidationHelpers;

namespace ALMETO.Core {
	[Serializable]
	public class TempoInjecao : ModelBase {
		public static readonly decimal DefaultTempo = 1;
		public static readonly decimal MaximoTempo = 20;
		public static readonly decimal MinimoTempo = 0;
		public static readonly decimal MaximoPorcentagem = 100;
		public static readonly decimal MinimoPorcentagem = 0;
		public static readonly decimal MaximoRecomendadoPorcentagem = 80;
		public static readonly decimal MinimoRecomendadoPorcentagem = 20;
		private decimal _deadTime = 0;
		private decimal _tempo = DefaultTempo;

		public TempoInjecao() { }

		public TempoInjecao(decimal tempo) {
			Tempo = tempo;
		}

		public decimal Tempo {
			get { return _tempo; }
			set {
				if (_tempo == value)
					return;
				_tempo = value;

				ValidateTempo(_tempo);
				RaisePropertyChanged(() => Tempo);
			}
		}

		/// <summary>
		/// Overridable hook. The base version validates the stored _tempo against 0..20.
		/// </summary>
		protected virtual void ValidateTempo(decimal newValue) {
			ValidateRange(() => Tempo, _tempo, MinimoTempo, MaximoTempo, DefaultTempo, ErrorLevel.Required);
		}

		public decimal DeadTime {
			get { return _deadTime; }
			set {
				if (_deadTime == value)
					return;
				_deadTime = value;
				RaisePropertyChanged(() => DeadTime);
			}
		}

		public decimal GetPercentageRelativeTo(ushort rpm) {
			return GetPercentage((Tempo + DeadTime), rpm);
		}

		public void SetTempoFromPorcentageRelativeTo(decimal porcentagemBicoAberto, ushort rpm) {
			// DeadTime is subtracted, so Tempo + DeadTime equals the computed time, reversing
			// GetPercentageRelativeTo. Example: 50% at 3000 rpm gives 10 ms, and with a DeadTime
			// of 1, Tempo becomes 9.
			Tempo = CalcularTempo(porcentagemBicoAberto, rpm) - DeadTime;
		}

		public ValidationError ValidateAgainst(ushort rpm) {
			var percentValue = GetPercentageRelativeTo(rpm);
			// Example: at 3000 rpm, 18 ms gives 90%, which passes the first check and gets a
			// Warning for being above 80.
			return GetRangeValidationError(percentValue, MinimoTempo, MaximoPorcentagem, 10, ErrorLevel.Required)
				?? GetRangeValidationError(percentValue, MinimoRecomendadoPorcentagem, MaximoRecomendadoPorcentagem, 10, ErrorLevel.Warning);
		}

		public static decimal CalcularTempo(decimal porcentagemBicoAberto, ushort rpm) {
			if (rpm == 0)
				return 0;
			// One revolution lasts 60000 / rpm ms. For example, 3000 rpm gives 20 ms, and 50% of
			// that is 10 ms. Zero rpm returns 0.
			return (1m/rpm)*60*1000*porcentagemBicoAberto/100m;
		}

		public static decimal GetPercentage(decimal tempoBicoAberto, ushort rpm) {
			if (rpm == 0)
				return 0;
			var porcPor1Milisegundo = (1m/rpm)*60*1000;
			// Example: 10 ms at 3000 rpm gives 10 * 100 / 20 = 50%.
			return ((tempoBicoAberto*100m)/porcPor1Milisegundo);
		}

		/// <summary>
		/// Uses no instance state and applies no DeadTime: the new object's Tempo is the full
		/// computed time.
		/// </summary>
		public TempoInjecao FromPorcentagem(byte porcentagemBicoAberto, ushort rpm) {
			return new TempoInjecao(CalcularTempo(porcentagemBicoAberto, rpm));
		}
	}
}
