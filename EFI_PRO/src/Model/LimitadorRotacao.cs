/*
 * Holds a mode and three bounded values. The constructor sets only the mode and the cut RPM; the
 * two pre-cut values stay at 0 until set. Each setter skips equal values, stores the new one,
 * validates it (ValidateEnum for the mode, ValidateRange for the rest) and raises PropertyChanged.
 */
using System;
using ALMETO.Core;

namespace EFI_PRO.Model
{
	[Serializable]
	class LimitadorRotacao : ModelBase
	{
		#region Constants
		/// <summary>
		/// The cut RPM defaults to 6800 within 1000..16000, so unlike the pre-cut values its
		/// default is not its minimum.
		/// </summary>
		public const ushort DefaultRotacaoCorte = 6800;
		public const ushort MinimoRotacaoCorte = 1000;
		public const ushort MaximoRotacaoCorte = 16000;
		public const ushort DefaultPreCorteLimitadorRpm = 0;
		public const ushort MinimoPreCorteLimitadorRpm = 0;
		/// <summary>
		/// The pre-cut RPM range of 0..2000 is much narrower than the cut RPM range.
		/// </summary>
		public const ushort MaximoPreCorteLimitadorRpm = 2000;
		public const decimal DefaultPreCorteLimitadorTempo = 0M;
		public const decimal MinimoPreCorteLimitadorTempo = 0M;
		public const decimal MaximoPreCorteLimitadorTempo = 255M;
		#endregion

		#region Fields
		/// <summary>
		/// No initializer, so the mode starts at HardCut, value 0.
		/// </summary>
		private ModoLimitadorRotacao _modoLimitadorRotacao;
		private ushort _rotacaoCorte = DefaultRotacaoCorte;
		private ushort _preCorteLimitadorRpm = DefaultPreCorteLimitadorRpm;
		private decimal _preCorteLimitadorTempo = DefaultPreCorteLimitadorTempo;
		#endregion

		#region Constructors
		public LimitadorRotacao(ModoLimitadorRotacao modoLimitadorRotacao, ushort rotacaoCorte)
		{
			// With HardCut and 6800 as arguments, both setters return early, because those equal
			// the starting values.
			ModoLimitadorRotacao = modoLimitadorRotacao;
			RotacaoCorte = rotacaoCorte;
		}
		#endregion

		#region Properties
		public ModoLimitadorRotacao ModoLimitadorRotacao
		{
			get
			{
				return _modoLimitadorRotacao;
			}

			set
			{
				if (_modoLimitadorRotacao == value)
					return;

				_modoLimitadorRotacao = value;
				// The enum is byte-backed, so a cast byte other than 0 or 1 still compiles and
				// reaches this check.
				this.ValidateEnum(() => ModoLimitadorRotacao, ModoLimitadorRotacao);
				RaisePropertyChanged(() => ModoLimitadorRotacao);
			}
		}

		public ushort RotacaoCorte
		{
			get
			{
				return _rotacaoCorte;
			}

			set
			{
				if (_rotacaoCorte == value)
					return;

				_rotacaoCorte = value;
				this.ValidateRange(() => RotacaoCorte, RotacaoCorte, MinimoRotacaoCorte, MaximoRotacaoCorte, DefaultRotacaoCorte);
				RaisePropertyChanged(() => RotacaoCorte);
			}
		}

		public ushort PreCorteLimitadorRpm
		{
			get
			{
				return _preCorteLimitadorRpm;
			}

			set
			{
				if (_preCorteLimitadorRpm == value)
					return;

				_preCorteLimitadorRpm = value;
				this.ValidateRange(() => PreCorteLimitadorRpm, PreCorteLimitadorRpm, MinimoPreCorteLimitadorRpm, MaximoPreCorteLimitadorRpm, DefaultPreCorteLimitadorRpm);
				RaisePropertyChanged(() => PreCorteLimitadorRpm);
			}
		}

		public decimal PreCorteLimitadorTempo
		{
			get
			{
				return _preCorteLimitadorTempo;
			}

			set
			{
				if (_preCorteLimitadorTempo == value)
					return;

				_preCorteLimitadorTempo = value;
				// PreCorteLimitadorTempo is a decimal, but it is bounded to 0..255.
				this.ValidateRange(() => PreCorteLimitadorTempo, PreCorteLimitadorTempo, MinimoPreCorteLimitadorTempo, MaximoPreCorteLimitadorTempo, DefaultPreCorteLimitadorTempo);
				RaisePropertyChanged(() => PreCorteLimitadorTempo);
			}
		}
		#endregion
	}
}
