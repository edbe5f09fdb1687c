/*
 * Holds injection settings made of three bounded numbers, seven enumerated choices and two TPS
 * offsets. Setters return on an equal value; otherwise they store, validate through ValidateRange
 * or ValidateEnum, and raise the change. The TPS offsets are stored and raised without validation
 * and are not set by the constructor. MapaViewModel subscribes to these changes, refilters its
 * grid on each one, and reads RotacaoMaxima, PressaoMaximaTurbo and ModoInjecao.
 */
using System;
using ALMETO.Core;
using EFI_PRO.Settings;

namespace EFI_PRO.Model
{
	[Serializable]
	class ConfiguracoesInjecao : ModelBase
	{
		#region Constants
		/// <summary>
		/// Maximum rotation in the range 0 to 16000, default 7500, held as ushort.
		/// </summary>
		public const ushort DefaultRotacaoMaxima = 7500;
		public const ushort MinimoRotacaoMaxima = 0;
		public const ushort MaximoRotacaoMaxima = 16000;
		/// <summary>
		/// Computed once, when the type is first initialized, through
		/// EFISettings.Default.GetPressure. They are static readonly rather than const because they
		/// come from a method call, and a later change to those settings does not move them.
		/// </summary>
		public static readonly decimal DefaultPressaoMaximaTurbo = EFISettings.Default.GetPressure(2M);
		public static readonly decimal MinimoPressaoMaximaTurbo = EFISettings.Default.GetPressure(-1M);
		public static readonly decimal MaximoPressaoMaximaTurbo = EFISettings.Default.GetPressure(24.5M);
		public const decimal DefaultDeadTimeInjetores = 0.6M;
		public const decimal MinimoDeadTimeInjetores = 0M;
		public const decimal MaximoDeadTimeInjetores = 2.55M;
		#endregion

		#region Fields
		private ushort _rotacaoMaxima = DefaultRotacaoMaxima;
		/// <summary>
		/// Starts at the computed default, so a constructor argument equal to it skips validation.
		/// </summary>
		private decimal _pressaoMaximaTurbo = DefaultPressaoMaximaTurbo;
		private decimal _deadTimeInjetores = DefaultDeadTimeInjetores;
		private TipoInjecaoMotor _tipoInjecaoMotor;
		private TipoMarchaLenta _tipoMarchaLenta;
		private TipoInjecaoRapida _tipoInjecaoRapida;
		private TipoBancoInjetores _tipoBancoInjetores;
		private ModoInjecao _modoInjecao;
		private TipoMapa _tipoMapaInjecao;
		private SaidaBanca3 _saidaBanca3;
		/// <summary>
		/// Both offsets start at 0 and can only change through their setters.
		/// </summary>
		private ushort _tpsOffsetBaixo;
		private ushort _tpsOffsetAlto;
		#endregion

		#region Constructors
		/// <summary>
		/// Sets ten properties through their setters in parameter order; arguments equal to the
		/// field defaults stop at the equality checks.
		/// </summary>
		public ConfiguracoesInjecao(ushort rotacaoMaxima, decimal pressaoMaximaTurbo, decimal deadTimeInjetores, TipoInjecaoMotor tipoInjecaoMotor, TipoMarchaLenta tipoMarchaLenta, TipoInjecaoRapida tipoInjecaoRapida, TipoBancoInjetores tipoBancoInjetores, ModoInjecao modoInjecao, TipoMapa tipoMapaInjecao, SaidaBanca3 saidaBanca3)
		{
			RotacaoMaxima = rotacaoMaxima;
			PressaoMaximaTurbo = pressaoMaximaTurbo;
			DeadTimeInjetores = deadTimeInjetores;
			TipoInjecaoMotor = tipoInjecaoMotor;
			TipoMarchaLenta = tipoMarchaLenta;
			TipoInjecaoRapida = tipoInjecaoRapida;
			TipoBancoInjetores = tipoBancoInjetores;
			ModoInjecao = modoInjecao;
			TipoMapaInjecao = tipoMapaInjecao;
			SaidaBanca3 = saidaBanca3;
		}
		#endregion

		#region Properties
		public ushort RotacaoMaxima
		{
			get
			{
				return _rotacaoMaxima;
			}

			set
			{
				if (_rotacaoMaxima == value)
					return;

				_rotacaoMaxima = value;
				// Read by MapaViewModel.DentroDosLimites: RPM rows and columns above it are
				// hidden. With 7500, an 8000 row is hidden, and raising the maximum to 8000 shows
				// it again through the change notification.
				this.ValidateRange(() => RotacaoMaxima, RotacaoMaxima, MinimoRotacaoMaxima, MaximoRotacaoMaxima, DefaultRotacaoMaxima);
				RaisePropertyChanged(() => RotacaoMaxima);
			}
		}

		public decimal PressaoMaximaTurbo
		{
			get
			{
				return _pressaoMaximaTurbo;
			}

			set
			{
				if (_pressaoMaximaTurbo == value)
					return;

				_pressaoMaximaTurbo = value;
				// Read by MapaViewModel.DentroDosLimites to hide MAP rows and columns above this
				// pressure.
				this.ValidateRange(() => PressaoMaximaTurbo, PressaoMaximaTurbo, MinimoPressaoMaximaTurbo, MaximoPressaoMaximaTurbo, DefaultPressaoMaximaTurbo);
				RaisePropertyChanged(() => PressaoMaximaTurbo);
			}
		}

		public decimal DeadTimeInjetores
		{
			get
			{
				return _deadTimeInjetores;
			}

			set
			{
				if (_deadTimeInjetores == value)
					return;

				_deadTimeInjetores = value;
				this.ValidateRange(() => DeadTimeInjetores, DeadTimeInjetores, MinimoDeadTimeInjetores, MaximoDeadTimeInjetores, DefaultDeadTimeInjetores);
				RaisePropertyChanged(() => DeadTimeInjetores);
			}
		}

		public TipoInjecaoMotor TipoInjecaoMotor
		{
			get
			{
				return _tipoInjecaoMotor;
			}

			set
			{
				if (_tipoInjecaoMotor == value)
					return;

				_tipoInjecaoMotor = value;
				this.ValidateEnum(() => TipoInjecaoMotor, TipoInjecaoMotor);
				RaisePropertyChanged(() => TipoInjecaoMotor);
			}
		}

		public TipoMarchaLenta TipoMarchaLenta
		{
			get
			{
				return _tipoMarchaLenta;
			}

			set
			{
				if (_tipoMarchaLenta == value)
					return;

				_tipoMarchaLenta = value;
				this.ValidateEnum(() => TipoMarchaLenta, TipoMarchaLenta);
				RaisePropertyChanged(() => TipoMarchaLenta);
			}
		}

		public TipoInjecaoRapida TipoInjecaoRapida
		{
			get
			{
				return _tipoInjecaoRapida;
			}

			set
			{
				if (_tipoInjecaoRapida == value)
					return;

				_tipoInjecaoRapida = value;
				this.ValidateEnum(() => TipoInjecaoRapida, TipoInjecaoRapida);
				RaisePropertyChanged(() => TipoInjecaoRapida);
			}
		}

		public TipoBancoInjetores TipoBancoInjetores
		{
			get
			{
				return _tipoBancoInjetores;
			}

			set
			{
				if (_tipoBancoInjetores == value)
					return;

				_tipoBancoInjetores = value;
				this.ValidateEnum(() => TipoBancoInjetores, TipoBancoInjetores);
				RaisePropertyChanged(() => TipoBancoInjetores);
			}
		}

		public ModoInjecao ModoInjecao
		{
			get
			{
				return _modoInjecao;
			}

			set
			{
				if (_modoInjecao == value)
					return;

				_modoInjecao = value;
				// Read by MapaViewModel.IsSemiSequencial, which is true only for SemiSequencial.
				this.ValidateEnum(() => ModoInjecao, ModoInjecao);
				RaisePropertyChanged(() => ModoInjecao);
			}
		}

		public TipoMapa TipoMapaInjecao
		{
			get
			{
				return _tipoMapaInjecao;
			}

			set
			{
				if (_tipoMapaInjecao == value)
					return;

				_tipoMapaInjecao = value;
				this.ValidateEnum(() => TipoMapaInjecao, TipoMapaInjecao);
				RaisePropertyChanged(() => TipoMapaInjecao);
			}
		}

		public SaidaBanca3 SaidaBanca3
		{
			get
			{
				return _saidaBanca3;
			}

			set
			{
				if (_saidaBanca3 == value)
					return;

				_saidaBanca3 = value;
				this.ValidateEnum(() => SaidaBanca3, SaidaBanca3);
				RaisePropertyChanged(() => SaidaBanca3);
			}
		}

		public ushort TpsOffsetBaixo
		{
			get
			{
				return _tpsOffsetBaixo;
			}

			set
			{
				if (_tpsOffsetBaixo == value)
					return;

				_tpsOffsetBaixo = value;
				// No range check, so any ushort from 0 to 65535 is stored.
				RaisePropertyChanged(() => TpsOffsetBaixo);
			}
		}

		public ushort TpsOffsetAlto
		{
			get
			{
				return _tpsOffsetAlto;
			}

			set
			{
				if (_tpsOffsetAlto == value)
					return;

				_tpsOffsetAlto = value;
				RaisePropertyChanged(() => TpsOffsetAlto);
			}
		}
		#endregion
	}
}
