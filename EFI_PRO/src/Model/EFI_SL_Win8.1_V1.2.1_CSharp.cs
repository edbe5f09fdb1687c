/*
 * Defines serializable ModelBase types that hold engine settings: AjusteRapidoInjecao, AntiLag,
 * Bico, Bobina, Booster, CheckControl and Cilindro. Every validated setter follows the same order:
 * return if the value is unchanged, store it in the backing field, pass the new value with its
 * minimum, maximum and default (or, for enums, the value alone) to ValidateRange or ValidateEnum,
 * then raise the property-change notification. Because the field is written before validation, the
 * check reads the new value through the getter. Pressure and temperature bounds are static
 * readonly values taken from EFISettings.Default, and the remaining bounds are constants.
 */
using EFI_PRO.Settings;
using ValidationHelpers;
using ALMETO.Core;
using System;
using System.Linq.Expressions;
using System.Collections.ObjectModel;

#region General Enums and Classes

namespace EFI_PRO.Model
{
	#region AjusteRapidoInjecao
	/// <summary>
	/// Holds two signed values, BancaA and BancaB, each checked against -100..100 with default 0;
	/// both fields have no initializer and so start at 0.
	/// </summary>
	[Serializable]
	class AjusteRapidoInjecao : ModelBase
	{
		#region Constants
		public const sbyte MinimoAjusteRapido = -100;
		public const sbyte MaximoAjusteRapido = 100;
		public const sbyte DefaultAjusteRapido = 0;
		#endregion

		#region Fields
		private sbyte _bancaA;
		private sbyte _bancaB;
		#endregion

		#region Properties
		public sbyte BancaA
		{
			get
			{
				return _bancaA;
			}

			set
			{
				// Assigning the current value returns here, so no validation and no change
				// notification happen for a repeated assignment.
				if (_bancaA == value)
					return;

				// The field is updated first so that ValidateRange, which receives BancaA through
				// its getter, sees the new value; the notification comes last, after validation
				// has run.
				_bancaA = value;
				this.ValidateRange(() => BancaA, BancaA, MinimoAjusteRapido, MaximoAjusteRapido, DefaultAjusteRapido);
				RaisePropertyChanged(() => BancaA);
			}
		}
		public sbyte BancaB
		{
			get
			{
				return _bancaB;
			}

			set
			{
				if (_bancaB == value)
					return;

				_bancaB = value;
				// Same assign, validate, notify order as BancaA, with the same shared bounds and
				// default.
				this.ValidateRange(() => BancaB, BancaB, MinimoAjusteRapido, MaximoAjusteRapido, DefaultAjusteRapido);
				RaisePropertyChanged(() => BancaB);
			}
		}
		#endregion
	}
	#endregion

	#region AntiLag
	[Serializable]
	class AntiLag : ModelBase
	{
		#region Constants
		/// <summary>
		/// Static readonly, so these bounds are computed once from EFISettings.Default.GetPressure
		/// when the type is initialized; later changes to the settings do not move them.
		/// </summary>
		public static readonly decimal MaximoPressaoMinima = EFI_PRO.Settings.EFISettings.Default.GetPressure(new decimal(6));
		public static readonly decimal MinimoPressaoMinima = EFI_PRO.Settings.EFISettings.Default.GetPressure(-1);

		/// <summary>
		/// Static field initializers run in textual order, so MinimoPressaoMinima is already set
		/// here; placing this line above it would leave the default at 0.
		/// </summary>
		public static readonly decimal DefaultPressaoMinima = MinimoPressaoMinima;

		public const byte DefaultAntiLagTpsAtivacao = 0;
		public const byte MaximoAntiLagTpsAtivacao = 100;
		public const byte MinimoAntiLagTpsAtivacao = 0;

		public static readonly decimal DefaultTempoMaximoAtivacao = 0.1m;
		public static readonly decimal MaximoTempoMaximoAtivacao = 25m;
		public static readonly decimal MinimoTempoMaximoAtivacao = 0.1m;

		public static readonly decimal DefaultPontoIgnicao = -20m;
		public static readonly decimal MaximoPontoIgnicao = 50m;
		public static readonly decimal MinimoPontoIgnicao = -20m;

		public static readonly decimal DefaultTempoInjecao = 0m;
		public static readonly decimal MaximoTempoInjecao = 25.5m;
		public static readonly decimal MinimoTempoInjecao = 0m;
		#endregion
		#region Fields
		private byte _antiLagTpsAtivacao;
		private bool _ativo;
		/// <summary>
		/// RotacaoMinima is accepted from 1000 to 8000, with the default at the lower end.
		/// </summary>
		public const ushort MaximoRotacaoMinima = 8000;
		public const ushort MinimoRotacaoMinima = 1000;
		
		public const ushort DefaultRotacaoMinima = 1000;

		private decimal _pressaoMinima = DefaultPressaoMinima;
		/// <summary>
		/// Starts at MinimoRotacaoMinima, which equals DefaultRotacaoMinima, so both name the same
		/// starting value of 1000.
		/// </summary>
		private ushort _rotacaoMinima = MinimoRotacaoMinima;
		private decimal _tempoMaximoAtivacao = DefaultTempoMaximoAtivacao;
		private decimal _pontoIgnicao = DefaultPontoIgnicao;
		/// <summary>
		/// No initializer, so it starts at 0, which matches DefaultTempoInjecao.
		/// </summary>
		private decimal _tempoInjecao;

		#endregion

		#region Constructors
		/// <summary>
		/// Assigns through the properties so each value is validated and announced; an argument
		/// equal to the field's starting value hits the early return instead, e.g. rotacaoMinima
		/// 1000 or pontoIgnicao -20 causes no ValidateRange call and no notification.
		/// </summary>
		public AntiLag(bool ativo, decimal pressaoMinima, ushort rotacaoMinima, decimal tempoMaximoAtivacao, decimal pontoIgnicao, decimal tempoInjecao, byte antiLagTps)
		{
		    Ativo = ativo;
		    PressaoMinima = pressaoMinima;
		    RotacaoMinima = rotacaoMinima;
		    TempoMaximoAtivacao = tempoMaximoAtivacao;
		    PontoIgnicao = pontoIgnicao;
		    TempoInjecao = tempoInjecao;
		    AntiLagTpsAtivacao = antiLagTps;
		}

		/// <summary>
		/// Leaves every field at its initializer: Ativo false, PressaoMinima at its minimum,
		/// RotacaoMinima 1000, TempoMaximoAtivacao 0.1, PontoIgnicao -20, TempoInjecao 0 and
		/// AntiLagTpsAtivacao 0.
		/// </summary>
		public AntiLag()
		{
		}
		#endregion

		#region Properties
		public byte AntiLagTpsAtivacao
		{
			get
			{
				return _antiLagTpsAtivacao;
			}

			set
			{
				if (value == _antiLagTpsAtivacao)
					return;

				_antiLagTpsAtivacao = value;
				this.ValidateRange(() => AntiLagTpsAtivacao, AntiLagTpsAtivacao, MinimoAntiLagTpsAtivacao, MaximoAntiLagTpsAtivacao, DefaultAntiLagTpsAtivacao);
				RaisePropertyChanged(() => AntiLagTpsAtivacao);
			}
		}

		/// <summary>
		/// The only property in this class set without a range check, since a bool has no range to
		/// enforce.
		/// </summary>
		public bool Ativo
		{
			get
			{
				return _ativo;
			}

			set
			{
				if (value == _ativo)
					return;

				_ativo = value;
				RaisePropertyChanged(() => Ativo);
			}
		}

		public decimal PressaoMinima
		{
			get
			{
				return _pressaoMinima;
			}

			set
			{
				if (value == _pressaoMinima)
					return;

				_pressaoMinima = value;
				// The bounds here are the settings-derived static values, so the accepted range is
				// whatever EFISettings.Default gave when the type was initialized.
				this.ValidateRange(() => PressaoMinima, PressaoMinima, MinimoPressaoMinima, MaximoPressaoMinima, DefaultPressaoMinima);
				RaisePropertyChanged(() => PressaoMinima);
			}
		}
	
		public ushort RotacaoMinima
		{
			get
			{
				return _rotacaoMinima;
			}

			set
			{
				if (value == _rotacaoMinima)
					return;

				_rotacaoMinima = value;
				this.ValidateRange(() => RotacaoMinima, RotacaoMinima, MinimoRotacaoMinima, MaximoRotacaoMinima, DefaultRotacaoMinima);
				RaisePropertyChanged(() => RotacaoMinima);
			}
		}

		public decimal TempoMaximoAtivacao
		{
			get
			{
				return _tempoMaximoAtivacao;
			}

			set
			{
				if (value == _tempoMaximoAtivacao)
					return;

				_tempoMaximoAtivacao = value;
				// Minimum and default are both 0.1, so 0 lies below the accepted range of 0.1 to
				// 25.
				this.ValidateRange(() => TempoMaximoAtivacao, TempoMaximoAtivacao, MinimoTempoMaximoAtivacao, MaximoTempoMaximoAtivacao, DefaultTempoMaximoAtivacao);
				RaisePropertyChanged(() => TempoMaximoAtivacao);
			}
		}

		public decimal PontoIgnicao
		{
			get
			{
				return _pontoIgnicao;
			}

			set
			{
				if (value == _pontoIgnicao)
					return;

				_pontoIgnicao = value;
				// Accepted range is -20 to 50, with the default at the lower end.
				this.ValidateRange(() => PontoIgnicao, PontoIgnicao, MinimoPontoIgnicao, MaximoPontoIgnicao, DefaultPontoIgnicao);
				RaisePropertyChanged(() => PontoIgnicao);
			}
		}

		public decimal TempoInjecao
		{
			get
			{
				return _tempoInjecao;
			}

			set
			{
				if (value == _tempoInjecao)
					return;

				_tempoInjecao = value;
				// Accepted range is 0 to 25.5, with the default at 0.
				this.ValidateRange(() => TempoInjecao, TempoInjecao, MinimoTempoInjecao, MaximoTempoInjecao, DefaultTempoInjecao);
				RaisePropertyChanged(() => TempoInjecao);
			}
		}

		#endregion
	}
	#endregion
	
	#region Bico
	/// <summary>
	/// Numbers run 0..12 with default 0, so new Bico(0) stops at the setter's early return and
	/// never calls ValidateRange.
	/// </summary>
	[Serializable]
	class Bico : ModelBase
	{
		#region Constants
		public const byte DefaultNumeroBico = 0;
		public const byte MinimoNumeroBico = 0;
		public const byte MaximoNumeroBico = 12;
		#endregion

		#region Fields
		private byte _numero;
		#endregion

		#region Constructors
		public Bico()
		{
		}

		public Bico(byte numero)
		{
			Numero = numero;
		}
		#endregion

		#region Properties
		public byte Numero
		{
			get
			{
				return _numero;
			}

			set
			{
				if (_numero == value)
					return;

				_numero = value;
				this.ValidateRange(() => Numero, Numero, MinimoNumeroBico, MaximoNumeroBico, DefaultNumeroBico);
				RaisePropertyChanged(() => Numero);
			}
		}
		#endregion
	}
	#endregion

	#region Bobina
	/// <summary>
	/// Unlike Bico and Cilindro, numbering starts at 1: the field is initialized to 1 and the range
	/// is 1..12, so new Bobina() and new Bobina(1) both end with Numero 1 without calling
	/// ValidateRange.
	/// </summary>
	[Serializable]
	class Bobina : ModelBase
	{
		#region Constants
		public const byte DefaultNumeroBobina = 1;
		public const byte MinimoNumeroBobina = 1;
		public const byte MaximoNumeroBobina = 12;
		#endregion

		#region Fields
		private byte _numero = DefaultNumeroBobina;
		#endregion

		#region Constructors
		public Bobina()
		{
		}

		public Bobina(byte numero)
		{
			Numero = numero;
		}
		#endregion

		#region Properties
		public byte Numero
		{
			get
			{
				return _numero;
			}

			set
			{
				if (_numero == value)
					return;

				_numero = value;
				this.ValidateRange(() => Numero, Numero, MinimoNumeroBobina, MaximoNumeroBobina, DefaultNumeroBobina);
				RaisePropertyChanged(() => Numero);
			}
		}
		#endregion
	}
	#endregion

	#region Booster
	/// <summary>
	/// Holds a mode and an actuation setting, both checked with ValidateEnum rather than a numeric
	/// range, plus a collection of EstagioBooster items.
	/// </summary>
	[Serializable]
	class Booster : ModelBase
	{
		#region Constants
		public const ModoBooster DefaultModo = ModoBooster.Desativado;
		#endregion
		#region Fields
		private ModoBooster _modo;
		private AcionamentoBooster _acionamento;
		#endregion

		#region Constructors
		public Booster()
		{
			// The collection is created once here and its setter is private, so callers change
			// stages by adding or removing items, which ObservableCollection reports through its
			// own change events, rather than by replacing the list.
			Estagios = new ObservableCollection<EstagioBooster>();
		}
		#endregion

		#region Properties
		public ModoBooster Modo
		{
			get
			{
				return _modo;
			}

			set
			{
				if (_modo == value)
					return;

				_modo = value;
				// ValidateEnum receives only the property and its value, with no bounds or
				// default.
				this.ValidateEnum(() => Modo, Modo);
				RaisePropertyChanged(() => Modo);
			}
		}
		
		public AcionamentoBooster Acionamento
		{
			get
			{
				return _acionamento;
			}

			set
			{
				if (_acionamento == value)
					return;

				_acionamento = value;
				this.ValidateEnum(() =>Acionamento, Acionamento);
				RaisePropertyChanged(() => Acionamento);
			}
		}

		public ObservableCollection<EstagioBooster> Estagios
		{
			get;
			private set;
		}
		#endregion
	}
	#endregion

	#region CheckControl
	/// <summary>
	/// Warning and shutdown limits: pressure and temperature bounds come from EFISettings.Default,
	/// while rotation, injector and shift-light limits are constants.
	/// </summary>
	[Serializable]
	class CheckControl : ModelBase
	{
		#region Constants
		public static readonly decimal MinimoAvisoExcessoPressao = EFI_PRO.Settings.EFISettings.Default.GetPressure(0m);
		public static readonly decimal MaximoAvisoExcessoPressao = EFI_PRO.Settings.EFISettings.Default.GetPressure(7m);

		/// <summary>
		/// As in AntiLag, each settings-derived default is declared after its minimum and equals
		/// it.
		/// </summary>
		public static readonly decimal DefaultAvisoExcessoPressao = MinimoAvisoExcessoPressao;
		
		public static readonly decimal MinimoAvisoTemperaturaMotor = EFI_PRO.Settings.EFISettings.Default.GetTemperature(0);
		public static readonly decimal MaximoAvisoTemperaturaMotor = EFI_PRO.Settings.EFISettings.Default.GetTemperature(180);

		public static readonly decimal DefaultAvisoTemperaturaMotor = MinimoAvisoTemperaturaMotor;
		
		public static readonly decimal MinimoDesligarMotorPressaoOleoMenor = EFI_PRO.Settings.EFISettings.Default.GetPressure(0m);
		public static readonly decimal MaximoDesligarMotorPressaoOleoMenor = EFI_PRO.Settings.EFISettings.Default.GetPressure(7m);

		public static readonly decimal DefaultDesligarMotorPressaoOleoMenor = MinimoDesligarMotorPressaoOleoMenor;
		
		/// <summary>
		/// Default and minimum are both 900, with an upper bound of 16000.
		/// </summary>
		public const ushort DefaultAvisoExcessoRotacao = 900;
		public const ushort MinimoAvisoExcessoRotacao = 900;
		public const ushort MaximoAvisoExcessoRotacao = 16000;
		
		public const byte DefaultAvisoInjetorAberto = 10;
		public const byte MinimoAvisoInjetorAberto = 10;
		public const byte MaximoAvisoInjetorAberto = 250;
		
		/// <summary>
		/// The shift-light default of 6500 sits inside 0..16000 rather than at a bound, unlike the
		/// other defaults in this class.
		/// </summary>
		public const ushort DefaultRotacaoShiftLight = 6500;
		public const ushort MinimoRotacaoShiftLight = 0;
		public const ushort MaximoRotacaoShiftLight = 16000;
		#endregion

		#region Fields
		private ushort _avisoExcessoRotacao = DefaultAvisoExcessoRotacao;
		private decimal _avisoExcessoPressao = DefaultAvisoExcessoPressao;
		private decimal _avisoTemperaturaMotor = DefaultAvisoTemperaturaMotor;
		private byte _avisoInjetorAberto = DefaultAvisoInjetorAberto;
		private decimal _desligarMotorPressaoOleoMenor = DefaultDesligarMotorPressaoOleoMenor;
		private ushort _rotacaoShiftLight = DefaultRotacaoShiftLight;
		#endregion

		#region Constructors
		/// <summary>
		/// Worked case: new CheckControl(900, …, 6500) hits the early return for
		/// AvisoExcessoRotacao and RotacaoShiftLight because the fields already hold 900 and 6500,
		/// so those two are neither validated nor announced.
		/// </summary>
		public CheckControl(ushort avisoExcessoRotacao, decimal avisoExcessoPressao, decimal avisoTemperaturaMotor, byte avisoInjetorAberto, decimal desligarMotorPressaoOleoMenor, ushort rotacaoShiftLight)
		{
		    AvisoExcessoRotacao = avisoExcessoRotacao;
		    AvisoExcessoPressao = avisoExcessoPressao;
		    AvisoTemperaturaMotor = avisoTemperaturaMotor;
		    AvisoInjetorAberto = avisoInjetorAberto;
		    DesligarMotorPressaoOleoMenor = desligarMotorPressaoOleoMenor;
		    RotacaoShiftLight = rotacaoShiftLight;
		}

		public CheckControl()
		{
		}
		#endregion

		#region Properties
		public ushort AvisoExcessoRotacao
		{
			get
			{
				return _avisoExcessoRotacao;
			}

			set
			{
				if (value == _avisoExcessoRotacao)
					return;

				_avisoExcessoRotacao = value;
				this.ValidateRange(() => AvisoExcessoRotacao, AvisoExcessoRotacao, MinimoAvisoExcessoRotacao, MaximoAvisoExcessoRotacao, DefaultAvisoExcessoRotacao);
				RaisePropertyChanged(() => AvisoExcessoRotacao);
			}
		}
		
		public decimal AvisoExcessoPressao
		{
			get
			{
				return _avisoExcessoPressao;
			}

			set
			{
				if (value == _avisoExcessoPressao)
					return;

				_avisoExcessoPressao = value;
				this.ValidateRange(() => AvisoExcessoPressao, AvisoExcessoPressao, MinimoAvisoExcessoPressao, MaximoAvisoExcessoPressao, DefaultAvisoExcessoPressao);
				RaisePropertyChanged(() => AvisoExcessoPressao);
			}
		}
		
		public decimal AvisoTemperaturaMotor
		{
			get
			{
				return _avisoTemperaturaMotor;
			}

			set
			{
				if (value == _avisoTemperaturaMotor)
					return;

				_avisoTemperaturaMotor = value;
				this.ValidateRange(() => AvisoTemperaturaMotor, AvisoTemperaturaMotor, MinimoAvisoTemperaturaMotor, MaximoAvisoTemperaturaMotor, DefaultAvisoTemperaturaMotor);
				RaisePropertyChanged(() => AvisoTemperaturaMotor);
			}
		}
		
		public byte AvisoInjetorAberto
		{
			get
			{
				return _avisoInjetorAberto;
			}

			set
			{
				if (value == _avisoInjetorAberto)
					return;

				_avisoInjetorAberto = value;
				this.ValidateRange(() => AvisoInjetorAberto, AvisoInjetorAberto, MinimoAvisoInjetorAberto, MaximoAvisoInjetorAberto, DefaultAvisoInjetorAberto);
				RaisePropertyChanged(() => AvisoInjetorAberto);
			}
		}
		
		public decimal DesligarMotorPressaoOleoMenor
		{
			get
			{
				return _desligarMotorPressaoOleoMenor;
			}

			set
			{
				if (value == _desligarMotorPressaoOleoMenor)
					return;

				_desligarMotorPressaoOleoMenor = value;
				this.ValidateRange(() => DesligarMotorPressaoOleoMenor, DesligarMotorPressaoOleoMenor, MinimoDesligarMotorPressaoOleoMenor, MaximoDesligarMotorPressaoOleoMenor, DefaultDesligarMotorPressaoOleoMenor);
				RaisePropertyChanged(() => DesligarMotorPressaoOleoMenor);
			}
		}
		
		public ushort RotacaoShiftLight
		{
			get
			{
				return _rotacaoShiftLight;
			}

			set
			{
				if (value == _rotacaoShiftLight)
					return;

				_rotacaoShiftLight = value;
				this.ValidateRange(() => RotacaoShiftLight, RotacaoShiftLight, MinimoRotacaoShiftLight, MaximoRotacaoShiftLight, DefaultRotacaoShiftLight);
				RaisePropertyChanged(() => RotacaoShiftLight);
			}
		}
		#endregion
	}
	#endregion

	#region Cilindro
	/// <summary>
	/// Numbers run 0..15 with default 0; the field has no initializer and so starts at 0.
	/// </summary>
	[Serializable]
	class Cilindro : ModelBase
	{
		#region Constants
		public const byte DefaultNumeroCilindro = 0;
		public const byte MinimoNumeroCilindro = 0;
		public const byte MaximoNumeroCilindro = 15;
		#endregion

		#region Fields
		private byte _numero;
		#endregion

		#region Constructors
		public Cilindro()
		{
		}

		public Cilindro(byte numero)
		{
			Numero = numero;
		}
		#endregion

		#region Properties
		public byte Numero
		{
			get
			{
				return _numero;
			}

			set
			{
				if (_numero == value)
					return;

				_numero = value;
				this.ValidateRange(() => Numero, Numero, MinimoNumeroCilindro, MaximoNumeroCilindro, DefaultNumeroCilindro);
				RaisePropertyChanged(() => Numero);
			}
		}
		#endregion
	}
	#endregion
}
#endregion
