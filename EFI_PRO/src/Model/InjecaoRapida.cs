/*
 * Holds six settings for this feature. The constructor assigns four of them: PulsoMaximo,
 * PulsoTotal, RPM and MotorFrio. TempoInjecaoRapida and VariacaoCargaRapida keep their default of
 * 0 until they are set. Every setter skips equal values and raises PropertyChanged; all but
 * MotorFrio also run ValidateRange against their constants.
 */
using System;
using ALMETO.Core;

namespace EFI_PRO.Model
{
	[Serializable]
	class InjecaoRapida : ModelBase
	{
		#region Constants
		/// <summary>
		/// RPM defaults to 6000, so an rpm argument of 6000 leaves the field as initialized, with
		/// no notification.
		/// </summary>
		public const ushort DefaultRPM = 6000;
		public const ushort MinimoRPM = 0;
		public const ushort MaximoRPM = 16000;
		public const decimal DefaultPulsoMaximo = 0M;
		public const decimal MinimoPulsoMaximo = 0M;
		public const decimal MaximoPulsoMaximo = 25.5M;
		public const byte DefaultPulsoTotal = 0;
		public const byte MinimoPulsoTotal = 0;
		public const byte MaximoPulsoTotal = 100;
		public const decimal DefaultTempoInjecaoRapida = 0M;
		public const decimal MinimoTempoInjecaoRapida = 0M;
		/// <summary>
		/// TempoInjecaoRapida's range of 0..2.55 is one tenth of PulsoMaximo's 0..25.5.
		/// </summary>
		public const decimal MaximoTempoInjecaoRapida = 2.55M;
		public const byte DefaultVariacaoCargaRapida = 0;
		public const byte MinimoVariacaoCargaRapida = 0;
		public const byte MaximoVariacaoCargaRapida = 100;
		#endregion

		#region Fields
		private ushort _rpm = DefaultRPM;
		private decimal _pulsoMaximo = DefaultPulsoMaximo;
		private byte _pulsoTotal = DefaultPulsoTotal;
		/// <summary>
		/// _motorFrio has no constants and no range check, so any byte from 0 to 255 is kept.
		/// </summary>
		private byte _motorFrio;
		private decimal _tempoInjecaoRapida = DefaultTempoInjecaoRapida;
		private byte _variacaoCargaRapida = DefaultVariacaoCargaRapida;
		#endregion

		#region Constructors
		/// <summary>
		/// TempoInjecaoRapida and VariacaoCargaRapida are not parameters, so they stay at 0 after
		/// construction.
		/// </summary>
		public InjecaoRapida(decimal pulsoMaximo, byte pulsoTotal, ushort rpm, byte motorFrio)
		{
			PulsoMaximo = pulsoMaximo;
			PulsoTotal = pulsoTotal;
			RPM = rpm;
			MotorFrio = motorFrio;
		}
		#endregion

		#region Properties
		public ushort RPM
		{
			get
			{
				return _rpm;
			}

			set
			{
				if (_rpm == value)
					return;

				_rpm = value;
				this.ValidateRange(() => RPM, RPM, MinimoRPM, MaximoRPM, DefaultRPM);
				RaisePropertyChanged(() => RPM);
			}
		}

		public decimal PulsoMaximo
		{
			get
			{
				return _pulsoMaximo;
			}

			set
			{
				if (_pulsoMaximo == value)
					return;

				_pulsoMaximo = value;
				this.ValidateRange(() => PulsoMaximo, PulsoMaximo, MinimoPulsoMaximo, MaximoPulsoMaximo, DefaultPulsoMaximo);
				RaisePropertyChanged(() => PulsoMaximo);
			}
		}

		public byte PulsoTotal
		{
			get
			{
				return _pulsoTotal;
			}

			set
			{
				if (_pulsoTotal == value)
					return;

				_pulsoTotal = value;
				// PulsoTotal is limited to 0..100, so bytes 101..255 are out of range.
				this.ValidateRange(() => PulsoTotal, PulsoTotal, MinimoPulsoTotal, MaximoPulsoTotal, DefaultPulsoTotal);
				RaisePropertyChanged(() => PulsoTotal);
			}
		}

		public byte MotorFrio
		{
			get
			{
				return _motorFrio;
			}

			set
			{
				if (_motorFrio == value)
					return;

				_motorFrio = value;
				// This value is only stored and announced; there is no ValidateRange call for it.
				RaisePropertyChanged(() => MotorFrio);
			}
		}

		public decimal TempoInjecaoRapida
		{
			get
			{
				return _tempoInjecaoRapida;
			}

			set
			{
				if (_tempoInjecaoRapida == value)
					return;

				_tempoInjecaoRapida = value;
				this.ValidateRange(() => TempoInjecaoRapida, TempoInjecaoRapida, MinimoTempoInjecaoRapida, MaximoTempoInjecaoRapida, DefaultTempoInjecaoRapida);
				RaisePropertyChanged(() => TempoInjecaoRapida);
			}
		}

		public byte VariacaoCargaRapida
		{
			get
			{
				return _variacaoCargaRapida;
			}

			set
			{
				if (_variacaoCargaRapida == value)
					return;

				_variacaoCargaRapida = value;
				// Limited to 0..100 within a byte, so 101..255 are out of range.
				this.ValidateRange(() => VariacaoCargaRapida, VariacaoCargaRapida, MinimoVariacaoCargaRapida, MaximoVariacaoCargaRapida, DefaultVariacaoCargaRapida);
				RaisePropertyChanged(() => VariacaoCargaRapida);
			}
		}
		#endregion
	}
}
