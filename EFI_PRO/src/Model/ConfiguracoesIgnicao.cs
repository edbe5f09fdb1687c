/*
 * Holds ignition settings made of bounded numbers, each with minimum, maximum and default
 * constants, and of enumerated choices. Every setter returns early on an equal value. Otherwise it
 * stores the new value, validates it (numbers through ValidateRange with their three constants,
 * enums through ValidateEnum) and only then raises the change, so the check sees the stored value
 * and listeners hear of it afterwards. The constructor sets eighteen of the twenty properties;
 * SensibilidadeSensorRotacao and TipoMotor keep their field initial values.
 */
using System;
using ALMETO.Core;

namespace EFI_PRO.Model
{
	[Serializable]
	class ConfiguracoesIgnicao : ModelBase
	{
		#region Constants
		/// <summary>
		/// A byte cannot exceed 255, so a maximum of 255 spans the whole upper byte range. With a
		/// minimum of 1 for NumeroDentesFonica, 0 is the only byte outside its range.
		/// </summary>
		public const byte DefaultNumeroDentesFonica = 60;
		public const byte MinimoNumeroDentesFonica = 1;
		public const byte MaximoNumeroDentesFonica = 255;
		/// <summary>
		/// NumeroFalhasFonica is the narrowest byte range here, 0 to 10, so a value of 11 through
		/// 255 fits the field but not the constants.
		/// </summary>
		public const byte DefaultNumeroFalhasFonica = 2;
		public const byte MinimoNumeroFalhasFonica = 0;
		public const byte MaximoNumeroFalhasFonica = 10;
		public const byte DefaultAlinhamentoRoda = 15;
		public const byte MinimoAlinhamentoRoda = 0;
		public const byte MaximoAlinhamentoRoda = 255;
		/// <summary>
		/// AlinhamentoPrimeiroDente and JanelaDistribuidor accept 0 through 360, while
		/// AjusteDistribuidor also accepts negatives down to -360.
		/// </summary>
		public const decimal DefaultAlinhamentoPrimeiroDente = 0M;
		public const decimal MinimoAlinhamentoPrimeiroDente = 0M;
		public const decimal MaximoAlinhamentoPrimeiroDente = 360M;
		public const decimal DefaultAjusteDistribuidor = 12M;
		public const decimal MinimoAjusteDistribuidor = -360M;
		public const decimal MaximoAjusteDistribuidor = 360M;
		public const decimal DefaultJanelaDistribuidor = 65M;
		public const decimal MinimoJanelaDistribuidor = 0M;
		public const decimal MaximoJanelaDistribuidor = 360M;
		public const byte DefaultNumeroCilindros = 4;
		public const byte MinimoNumeroCilindros = 1;
		public const byte MaximoNumeroCilindros = 16;
		/// <summary>
		/// Both dwell values share the 0 to 25.5 range but have different defaults. They are
		/// decimals, so fractional values are stored as given.
		/// </summary>
		public const decimal DefaultDwellInicial = 3.6M;
		public const decimal MinimoDwellInicial = 0M;
		public const decimal MaximoDwellInicial = 25.5M;
		public const decimal DefaultDwellFinal = 3.3M;
		public const decimal MinimoDwellFinal = 0M;
		public const decimal MaximoDwellFinal = 25.5M;
		/// <summary>
		/// The only byte setting bounded to 0 through 100; it is not a constructor argument, so it
		/// starts at 0 unless set later.
		/// </summary>
		public const byte DefaultSensibilidadeSensorRotacao = 0;
		public const byte MinimoSensibilidadeSensorRotacao = 0;
		public const byte MaximoSensibilidadeSensorRotacao = 100;
		#endregion

		#region Fields
		/// <summary>
		/// The enum fields have no initializer and start at the enum's zero value. A constructor
		/// argument equal to that value returns at the setter's equality check, so ValidateEnum is
		/// not called for it.
		/// </summary>
		private TipoIgnicao _tipoIgnicao;
		/// <summary>
		/// Numeric fields start at their defaults, so a constructor argument equal to a default is
		/// neither validated nor raised.
		/// </summary>
		private byte _numeroDentesFonica = DefaultNumeroDentesFonica;
		private byte _numeroFalhasFonica = DefaultNumeroFalhasFonica;
		private byte _alinhamentoRoda = DefaultAlinhamentoRoda;
		private decimal _alinhamentoPrimeiroDente = DefaultAlinhamentoPrimeiroDente;
		private decimal _ajusteDistribuidor = DefaultAjusteDistribuidor;
		private decimal _janelaDistribuidor = DefaultJanelaDistribuidor;
		private byte _numeroCilindros = DefaultNumeroCilindros;
		private decimal _dwellInicial = DefaultDwellInicial;
		private decimal _dwellFinal = DefaultDwellFinal;
		private SensorRodaFonica _sensorRodaFonica;
		private FaseComando _faseComando;
		private Borda _bordaSensorRotacao;
		private BordaFaseComando _bordaFaseComando;
		private TipoSaidaIgnicao _tipoSaidaIgnicao;
		private SinalIgnicao _sinalIgnicao;
		private SaidaIgnicao _saidaIgnicao;
		private SincronismoFase _sincronismoFase;
		private byte _sensibilidadeSensorRotacao = DefaultSensibilidadeSensorRotacao;
		private TipoMotor _tipoMotor;
		#endregion

		#region Constructors
		/// <summary>
		/// Assigns through the setters in parameter order, so each differing value is stored,
		/// validated and raised during construction. For example, numeroCilindros 6 takes the full
		/// path, while 4, the default, stops at the equality check.
		/// </summary>
		public ConfiguracoesIgnicao(TipoIgnicao tipoIgnicao, byte numeroDentesFonica, byte numeroFalhasFonica, byte alinhamentoRoda, decimal alinhamentoPrimeiroDente, decimal ajusteDistribuidor, decimal janelaDistribuidor, byte numeroCilindros, decimal dwellInicial, decimal dwellFinal, SensorRodaFonica sensorRodaFonica, FaseComando faseComando, Borda bordaSensorRotacao, BordaFaseComando bordaFaseComando, TipoSaidaIgnicao tipoSaidaIgnicao, SinalIgnicao sinalIgnicao, SaidaIgnicao saidaIgnicao, SincronismoFase sincronismoFase)
		{
			TipoIgnicao = tipoIgnicao;
			NumeroDentesFonica = numeroDentesFonica;
			NumeroFalhasFonica = numeroFalhasFonica;
			AlinhamentoRoda = alinhamentoRoda;
			AlinhamentoPrimeiroDente = alinhamentoPrimeiroDente;
			AjusteDistribuidor = ajusteDistribuidor;
			JanelaDistribuidor = janelaDistribuidor;
			NumeroCilindros = numeroCilindros;
			DwellInicial = dwellInicial;
			DwellFinal = dwellFinal;
			SensorRodaFonica = sensorRodaFonica;
			FaseComando = faseComando;
			BordaSensorRotacao = bordaSensorRotacao;
			BordaFaseComando = bordaFaseComando;
			TipoSaidaIgnicao = tipoSaidaIgnicao;
			SinalIgnicao = sinalIgnicao;
			SaidaIgnicao = saidaIgnicao;
			SincronismoFase = sincronismoFase;
		}
		#endregion

		#region Properties
		public TipoIgnicao TipoIgnicao
		{
			get
			{
				return _tipoIgnicao;
			}

			set
			{
				if (_tipoIgnicao == value)
					return;

				_tipoIgnicao = value;
				// The check runs after the field is written, so it validates the new value, not
				// the old one.
				this.ValidateEnum(() => TipoIgnicao, TipoIgnicao);
				RaisePropertyChanged(() => TipoIgnicao);
			}
		}

		public byte NumeroDentesFonica
		{
			get
			{
				return _numeroDentesFonica;
			}

			set
			{
				if (_numeroDentesFonica == value)
					return;

				_numeroDentesFonica = value;
				// Validated against 1 to 255 with 60 as the default.
				this.ValidateRange(() => NumeroDentesFonica, NumeroDentesFonica, MinimoNumeroDentesFonica, MaximoNumeroDentesFonica, DefaultNumeroDentesFonica);
				RaisePropertyChanged(() => NumeroDentesFonica);
			}
		}

		public byte NumeroFalhasFonica
		{
			get
			{
				return _numeroFalhasFonica;
			}

			set
			{
				if (_numeroFalhasFonica == value)
					return;

				_numeroFalhasFonica = value;
				// Bounded 0 to 10 with 2 as the default.
				this.ValidateRange(() => NumeroFalhasFonica, NumeroFalhasFonica, MinimoNumeroFalhasFonica, MaximoNumeroFalhasFonica, DefaultNumeroFalhasFonica);
				RaisePropertyChanged(() => NumeroFalhasFonica);
			}
		}

		public byte AlinhamentoRoda
		{
			get
			{
				return _alinhamentoRoda;
			}

			set
			{
				if (_alinhamentoRoda == value)
					return;

				_alinhamentoRoda = value;
				// The range 0 to 255 equals the full byte range.
				this.ValidateRange(() => AlinhamentoRoda, AlinhamentoRoda, MinimoAlinhamentoRoda, MaximoAlinhamentoRoda, DefaultAlinhamentoRoda);
				RaisePropertyChanged(() => AlinhamentoRoda);
			}
		}

		public decimal AlinhamentoPrimeiroDente
		{
			get
			{
				return _alinhamentoPrimeiroDente;
			}

			set
			{
				if (_alinhamentoPrimeiroDente == value)
					return;

				_alinhamentoPrimeiroDente = value;
				// A decimal, so any fraction between 0 and 360 is in range.
				this.ValidateRange(() => AlinhamentoPrimeiroDente, AlinhamentoPrimeiroDente, MinimoAlinhamentoPrimeiroDente, MaximoAlinhamentoPrimeiroDente, DefaultAlinhamentoPrimeiroDente);
				RaisePropertyChanged(() => AlinhamentoPrimeiroDente);
			}
		}

		public decimal AjusteDistribuidor
		{
			get
			{
				return _ajusteDistribuidor;
			}

			set
			{
				if (_ajusteDistribuidor == value)
					return;

				_ajusteDistribuidor = value;
				// The only setting here whose range starts below zero.
				this.ValidateRange(() => AjusteDistribuidor, AjusteDistribuidor, MinimoAjusteDistribuidor, MaximoAjusteDistribuidor, DefaultAjusteDistribuidor);
				RaisePropertyChanged(() => AjusteDistribuidor);
			}
		}

		public decimal JanelaDistribuidor
		{
			get
			{
				return _janelaDistribuidor;
			}

			set
			{
				if (_janelaDistribuidor == value)
					return;

				_janelaDistribuidor = value;
				this.ValidateRange(() => JanelaDistribuidor, JanelaDistribuidor, MinimoJanelaDistribuidor, MaximoJanelaDistribuidor, DefaultJanelaDistribuidor);
				RaisePropertyChanged(() => JanelaDistribuidor);
			}
		}

		public byte NumeroCilindros
		{
			get
			{
				return _numeroCilindros;
			}

			set
			{
				if (_numeroCilindros == value)
					return;

				_numeroCilindros = value;
				// Bounded 1 to 16 with 4 as the default; 0 and 17 through 255 fit the byte but not
				// the range.
				this.ValidateRange(() => NumeroCilindros, NumeroCilindros, MinimoNumeroCilindros, MaximoNumeroCilindros, DefaultNumeroCilindros);
				RaisePropertyChanged(() => NumeroCilindros);
			}
		}

		public decimal DwellInicial
		{
			get
			{
				return _dwellInicial;
			}

			set
			{
				if (_dwellInicial == value)
					return;

				_dwellInicial = value;
				// Validated independently of DwellFinal; no rule between the two is kept here.
				this.ValidateRange(() => DwellInicial, DwellInicial, MinimoDwellInicial, MaximoDwellInicial, DefaultDwellInicial);
				RaisePropertyChanged(() => DwellInicial);
			}
		}

		public decimal DwellFinal
		{
			get
			{
				return _dwellFinal;
			}

			set
			{
				if (_dwellFinal == value)
					return;

				_dwellFinal = value;
				this.ValidateRange(() => DwellFinal, DwellFinal, MinimoDwellFinal, MaximoDwellFinal, DefaultDwellFinal);
				RaisePropertyChanged(() => DwellFinal);
			}
		}

		public SensorRodaFonica SensorRodaFonica
		{
			get
			{
				return _sensorRodaFonica;
			}

			set
			{
				if (_sensorRodaFonica == value)
					return;

				_sensorRodaFonica = value;
				// Like every enum setter here, the equality check comes first, so re-assigning the
				// current choice raises nothing.
				this.ValidateEnum(() => SensorRodaFonica, SensorRodaFonica);
				RaisePropertyChanged(() => SensorRodaFonica);
			}
		}

		public FaseComando FaseComando
		{
			get
			{
				return _faseComando;
			}

			set
			{
				if (_faseComando == value)
					return;

				_faseComando = value;
				this.ValidateEnum(() => FaseComando, FaseComando);
				RaisePropertyChanged(() => FaseComando);
			}
		}

		public Borda BordaSensorRotacao
		{
			get
			{
				return _bordaSensorRotacao;
			}

			set
			{
				if (_bordaSensorRotacao == value)
					return;

				_bordaSensorRotacao = value;
				this.ValidateEnum(() => BordaSensorRotacao, BordaSensorRotacao);
				RaisePropertyChanged(() => BordaSensorRotacao);
			}
		}

		public BordaFaseComando BordaFaseComando
		{
			get
			{
				return _bordaFaseComando;
			}

			set
			{
				if (_bordaFaseComando == value)
					return;

				_bordaFaseComando = value;
				this.ValidateEnum(() => BordaFaseComando, BordaFaseComando);
				RaisePropertyChanged(() => BordaFaseComando);
			}
		}

		public TipoSaidaIgnicao TipoSaidaIgnicao
		{
			get
			{
				return _tipoSaidaIgnicao;
			}

			set
			{
				if (_tipoSaidaIgnicao == value)
					return;

				_tipoSaidaIgnicao = value;
				this.ValidateEnum(() => TipoSaidaIgnicao, TipoSaidaIgnicao);
				RaisePropertyChanged(() => TipoSaidaIgnicao);
			}
		}

		public SinalIgnicao SinalIgnicao
		{
			get
			{
				return _sinalIgnicao;
			}

			set
			{
				if (_sinalIgnicao == value)
					return;

				_sinalIgnicao = value;
				this.ValidateEnum(() => SinalIgnicao, SinalIgnicao);
				RaisePropertyChanged(() => SinalIgnicao);
			}
		}

		public SaidaIgnicao SaidaIgnicao
		{
			get
			{
				return _saidaIgnicao;
			}

			set
			{
				if (_saidaIgnicao == value)
					return;

				_saidaIgnicao = value;
				this.ValidateEnum(() => SaidaIgnicao, SaidaIgnicao);
				RaisePropertyChanged(() => SaidaIgnicao);
			}
		}

		public SincronismoFase SincronismoFase
		{
			get
			{
				return _sincronismoFase;
			}

			set
			{
				if (_sincronismoFase == value)
					return;

				_sincronismoFase = value;
				this.ValidateEnum(() => SincronismoFase, SincronismoFase);
				RaisePropertyChanged(() => SincronismoFase);
			}
		}

		public byte SensibilidadeSensorRotacao
		{
			get
			{
				return _sensibilidadeSensorRotacao;
			}

			set
			{
				if (_sensibilidadeSensorRotacao == value)
					return;

				_sensibilidadeSensorRotacao = value;
				// Same store, validate, notify order; the value reaches this setter only after
				// construction.
				this.ValidateRange(() => SensibilidadeSensorRotacao, SensibilidadeSensorRotacao, MinimoSensibilidadeSensorRotacao, MaximoSensibilidadeSensorRotacao, DefaultSensibilidadeSensorRotacao);
				RaisePropertyChanged(() => SensibilidadeSensorRotacao);
			}
		}

		public TipoMotor TipoMotor
		{
			get
			{
				return _tipoMotor;
			}

			set
			{
				if (_tipoMotor == value)
					return;

				_tipoMotor = value;
				// Only set through this property; the constructor does not take it.
				this.ValidateEnum(() => TipoMotor, TipoMotor);
				RaisePropertyChanged(() => TipoMotor);
			}
		}
		#endregion
	}
}
