/*
 * Holds the idle-speed settings as a serializable model whose seven values all pass through their
 * property setters, including from the constructor. Every setter returns early when the value is
 * unchanged. Otherwise it stores the value, runs the ModelBase range check for the five numeric
 * properties that have limits, and raises a change notification. IntervaloRetesteRotacao and
 * ArCondicionadoAtivado are stored and notified with no range check.
 */
using System;
using ALMETO.Core;
using EFI_PRO.Settings;

namespace EFI_PRO.Model
{
	[Serializable]
	class MarchaLenta : ModelBase
	{
		#region Constants
		public const decimal DefaultTempoAcionamentoPartida = 0M;
		public const decimal MinimoTempoAcionamentoPartida = 0M;
		public const decimal MaximoTempoAcionamentoPartida = 25.5M;
		/// <summary>
		/// These three are static readonly rather than const because each comes from a call to
		/// EFISettings.Default.GetTemperature. They are computed once, when the type is first
		/// initialized, so a later settings change does not alter them.
		/// </summary>
		public static readonly decimal DefaultTemperaturaAtivacao = EFISettings.Default.GetTemperature(60M);
		public static readonly decimal MinimoTemperaturaAtivacao = EFISettings.Default.GetTemperature(0M);
		public static readonly decimal MaximoTemperaturaAtivacao = EFISettings.Default.GetTemperature(180M);
		public const ushort DefaultRPMAtivacao = 980;
		public const ushort MinimoRPMAtivacao = 0;
		public const ushort MaximoRPMAtivacao = 16000;
		public const byte DefaultEnriquecimento = 0;
		public const byte MinimoEnriquecimento = 0;
		public const byte MaximoEnriquecimento = 100;
		public const decimal DefaultAtuacaoPontoMaximo = 0M;
		public const decimal MinimoAtuacaoPontoMaximo = 0M;
		public const decimal MaximoAtuacaoPontoMaximo = 25.5M;
		#endregion

		#region Fields
		/// <summary>
		/// Fields start at their Default values, so a constructor argument equal to its default
		/// hits the setter's early return. For example, new MarchaLenta(0M, …) never runs
		/// ValidateRange or raises PropertyChanged for TempoAcionamentoPartida.
		/// </summary>
		private decimal _tempoAcionamentoPartida = DefaultTempoAcionamentoPartida;
		private decimal _temperaturaAtivacao = DefaultTemperaturaAtivacao;
		private ushort _rpmAtivacao = DefaultRPMAtivacao;
		/// <summary>
		/// Starts at 0, the byte default, and has no Default, Minimo or Maximo constants, so any
		/// byte is accepted.
		/// </summary>
		private byte _intervaloRetesteRotacao;
		private byte _enriquecimento = DefaultEnriquecimento;
		private decimal _atuacaoPontoMaximo = DefaultAtuacaoPontoMaximo;
		private bool _arCondicionadoAtivado;
		#endregion

		#region Constructors
		public MarchaLenta(decimal tempoAcionamentoPartida, decimal temperaturaAtivacao, ushort rpmAtivacao, byte intervaloRetesteRotacao, byte enriquecimento, decimal atuacaoPontoMaximo, bool arCondicionadoAtivado)
		{
			// Assigning through the properties rather than the fields gives every argument the
			// same check and notification as a later edit.
			TempoAcionamentoPartida = tempoAcionamentoPartida;
			TemperaturaAtivacao = temperaturaAtivacao;
			RPMAtivacao = rpmAtivacao;
			IntervaloRetesteRotacao = intervaloRetesteRotacao;
			Enriquecimento = enriquecimento;
			AtuacaoPontoMaximo = atuacaoPontoMaximo;
			ArCondicionadoAtivado = arCondicionadoAtivado;
		}
		#endregion

		#region Properties
		public decimal TempoAcionamentoPartida
		{
			get
			{
				return _tempoAcionamentoPartida;
			}

			set
			{
				if (_tempoAcionamentoPartida == value)
					return;

				// The value is stored before ValidateRange runs, so the check sees the new value
				// together with the minimum, maximum and default constants.
				_tempoAcionamentoPartida = value;
				this.ValidateRange(() => TempoAcionamentoPartida, TempoAcionamentoPartida, MinimoTempoAcionamentoPartida, MaximoTempoAcionamentoPartida, DefaultTempoAcionamentoPartida);
				RaisePropertyChanged(() => TempoAcionamentoPartida);
			}
		}

		public decimal TemperaturaAtivacao
		{
			get
			{
				return _temperaturaAtivacao;
			}

			set
			{
				if (_temperaturaAtivacao == value)
					return;

				_temperaturaAtivacao = value;
				this.ValidateRange(() => TemperaturaAtivacao, TemperaturaAtivacao, MinimoTemperaturaAtivacao, MaximoTemperaturaAtivacao, DefaultTemperaturaAtivacao);
				RaisePropertyChanged(() => TemperaturaAtivacao);
			}
		}

		public ushort RPMAtivacao
		{
			get
			{
				return _rpmAtivacao;
			}

			set
			{
				if (_rpmAtivacao == value)
					return;

				_rpmAtivacao = value;
				this.ValidateRange(() => RPMAtivacao, RPMAtivacao, MinimoRPMAtivacao, MaximoRPMAtivacao, DefaultRPMAtivacao);
				RaisePropertyChanged(() => RPMAtivacao);
			}
		}

		public byte IntervaloRetesteRotacao
		{
			get
			{
				return _intervaloRetesteRotacao;
			}

			set
			{
				if (_intervaloRetesteRotacao == value)
					return;

				_intervaloRetesteRotacao = value;
				RaisePropertyChanged(() => IntervaloRetesteRotacao);
			}
		}

		public byte Enriquecimento
		{
			get
			{
				return _enriquecimento;
			}

			set
			{
				if (_enriquecimento == value)
					return;

				_enriquecimento = value;
				// Enriquecimento is a byte, so only 101 to 255 lie outside the 0 to 100 bounds
				// passed here.
				this.ValidateRange(() => Enriquecimento, Enriquecimento, MinimoEnriquecimento, MaximoEnriquecimento, DefaultEnriquecimento);
				RaisePropertyChanged(() => Enriquecimento);
			}
		}

		public decimal AtuacaoPontoMaximo
		{
			get
			{
				return _atuacaoPontoMaximo;
			}

			set
			{
				if (_atuacaoPontoMaximo == value)
					return;

				_atuacaoPontoMaximo = value;
				this.ValidateRange(() => AtuacaoPontoMaximo, AtuacaoPontoMaximo, MinimoAtuacaoPontoMaximo, MaximoAtuacaoPontoMaximo, DefaultAtuacaoPontoMaximo);
				RaisePropertyChanged(() => AtuacaoPontoMaximo);
			}
		}

		public bool ArCondicionadoAtivado
		{
			get
			{
				return _arCondicionadoAtivado;
			}

			set
			{
				if (_arCondicionadoAtivado == value)
					return;

				_arCondicionadoAtivado = value;
				RaisePropertyChanged(() => ArCondicionadoAtivado);
			}
		}
		#endregion
	}
}
