/*
 * Aggregates one complete map: a name, the module version and device, a set of tables typed by
 * IMapa with three type arguments, and one object per settings group. Only Nome raises
 * PropertyChanged. Every other member is a plain auto-property, so replacing a whole table or
 * group sends no notification from EFI, while edits inside those objects notify through their own
 * setters. The constructor creates only the name and the two injection map collections; every
 * other reference stays null until something assigns it.
 */
using System;
using System.Collections.ObjectModel;
using ALMETO.Core;
using ALMETO.Infrastructure.Models;
using EFI_PRO.Services.DeviceEFI;
using Semver;

namespace EFI_PRO.Model
{
	/// <summary>
	/// O mapa de uma EFI: as tabelas de ignição e de injeção e todas as configurações, como são
	/// lidos do módulo ou de um arquivo de mapa.
	/// </summary>
	[Serializable]
	class EFI : ModelBase
	{
		#region Fields
		private string _nome;
		#endregion

		#region Constructors
		public EFI(string nome)
		{
			Nome = nome;
			// Only the TPS and MAP injection tables are collections, so several of each can be
			// held. Every other table is a single reference that starts null.
			MapaInjecaoTPSCollection = new ObservableCollection<IMapa<AlternableTempoInjecao, TPS, RPM>>();
			MapaInjecaoMAPCollection = new ObservableCollection<IMapa<AlternableTempoInjecao, MAP, RPM>>();
		}
		#endregion

		#region Properties
		public string Nome
		{
			get
			{
				return _nome;
			}

			set
			{
				// For strings, == compares by value, so assigning an equal name raises no
				// notification.
				if (_nome == value)
					return;

				_nome = value;
				RaisePropertyChanged(() => Nome);
			}
		}

		/// <summary>
		/// Os bytes da imagem do mapa depois dos campos conhecidos, gravados de volta sem mudança.
		/// </summary>
		public byte[] Extra { get; set; }

		/// <summary>
		/// The auto-properties from here down raise no PropertyChanged when they are replaced.
		/// </summary>
		public SemVersion VersaoModulo { get; set; }

		public AlmetoDevice Device { get; set; }

		public IMapa<OperablePontoIgnicao, RPM, RPM> MapaPontoRPM { get; set; }

		public IMapa<OperablePontoIgnicao, MAP, RPM> MapaPontoMAP { get; set; }

		public IMapa<OperablePontoIgnicao, TPS, RPM> MapaPontoTPS { get; set; }

		public IMapa<OperablePontoIgnicao, Temperatura, RPM> MapaPontoTemperaturaMotor { get; set; }

		public IMapa<OperablePontoIgnicao, Temperatura, RPM> MapaPontoTemperaturaAr { get; set; }

		/// <summary>
		/// The collection reference is fixed. Callers add or remove maps through it, which raises
		/// the collection's CollectionChanged event rather than a property change on EFI.
		/// </summary>
		public ObservableCollection<IMapa<AlternableTempoInjecao, TPS, RPM>> MapaInjecaoTPSCollection { get; private set; }

		public ObservableCollection<IMapa<AlternableTempoInjecao, MAP, RPM>> MapaInjecaoMAPCollection { get; private set; }

		public IMapa<OperableCorrecao, Temperatura, RPM> MapaInjecaoTemperaturaMotor { get; set; }

		public IMapa<OperableCorrecao, Temperatura, RPM> MapaInjecaoTemperaturaAr { get; set; }

		public IMapa<OperableCorrecao, RPM, RPM> CorrecaoInjecaoRPM { get; set; }

		public IMapa<OperableCorrecaoBateria, Bateria, RPM> CorrecaoInjecaoBateria { get; set; }

		public IMapa<OperableCorrecao, TPS, RPM> CorrecaoInjecaoTPS { get; set; }

		public IMapa<OperableCorrecao, MAP, RPM> CorrecaoInjecaoMAP { get; set; }

		/// <summary>
		/// MapaDefasagem uses the same type arguments as MapaPontoRPM: OperablePontoIgnicao, RPM,
		/// RPM.
		/// </summary>
		public IMapa<OperablePontoIgnicao, RPM, RPM> MapaDefasagem { get; set; }

		public Eletroventilador Eletroventilador { get; set; }

		public MarchaLenta ControleMarchaLenta { get; set; }

		public InjecaoRapida InjecaoRapida { get; set; }

		public ConfiguracoesInjecao ConfiguracoesInjecao { get; set; }

		public ConfiguracoesIgnicao ConfiguracoesIgnicao { get; set; }

		public CorteDesaceleracao CorteDesaceleracao { get; set; }

		public CheckControl CheckControl { get; set; }

		public LimitadorRotacao LimitadorRotacao { get; set; }

		public CorteArrancada CorteArrancada { get; set; }

		public AntiLag AntiLag { get; set; }

		public Nitro Nitro { get; set; }

		public Booster Booster { get; set; }

		public ComandoVariavel ComandoVariavel { get; set; }

		public ControleTracaoPonto ControleTracaoPonto { get; set; }

		public CorteAquecimento CorteAquecimento { get; set; }

		public CorrecaoInjecaoAposPartida CorrecaoInjecaoAposPartida { get; set; }

		public SensorSonda SensorSonda { get; set; }

		/// <summary>
		/// Engine and air temperature sensors share the SensorTemperatura type and are
		/// distinguished only by the property they are stored in.
		/// </summary>
		public SensorTemperatura SensorTemperaturaMotor { get; set; }

		public SensorTemperatura SensorTemperaturaAr { get; set; }

		public SensorExterno1 SensorExterno1 { get; set; }

		public SensorExterno2 SensorExterno2 { get; set; }

		public SensorExterno3 SensorExterno3 { get; set; }

		public PontoIgnicao AjusteRapidoIgnicaoTotal { get; set; }

		public AjusteRapidoInjecao AjusteRapidoInjecao { get; set; }

		public CorrecaoSonda CorrecaoSonda { get; set; }

		public InjecaoPartida InjecaoPartida { get; set; }

		public PainelCan PainelCan { get; set; }
		#endregion
	}
}
