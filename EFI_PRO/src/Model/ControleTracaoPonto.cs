/*
 * Holds one group of bounded settings: a mode, an observable list of stage objects and five
 * numeric values, each with Default, Minimo and Maximo constants. Every setter returns early on an
 * equal value, stores the new one, passes it with its bounds and default to ValidateRange
 * (ValidateEnum for the mode), and then raises PropertyChanged, so a bound view is told once per
 * accepted change. The constructor fills everything except Rotacao, which keeps its default of 0.
 */
using System;
using System.Collections.ObjectModel;
using ALMETO.Core;
using EFI_PRO.Settings;

namespace EFI_PRO.Model
{
	[Serializable]
	class ControleTracaoPonto : ModelBase
	{
		#region Constants
		public const byte DefaultAtrasoPonto = 0;
		public const byte MinimoAtrasoPonto = 0;
		public const byte MaximoAtrasoPonto = 255;
		public const ushort DefaultRotacao = 0;
		public const ushort MinimoRotacao = 0;
		public const ushort MaximoRotacao = 16000;
		/// <summary>
		/// The speed bounds are converted through EFISettings.Default.GetSpeed once, when the type
		/// is initialized. Changing the settings afterwards leaves these static readonly values as
		/// they were.
		/// </summary>
		public static readonly decimal DefaultMaximoDestracionamento = EFISettings.Default.GetSpeed(0M);
		public static readonly decimal MinimoMaximoDestracionamento = EFISettings.Default.GetSpeed(0M);
		public static readonly decimal MaximoMaximoDestracionamento = EFISettings.Default.GetSpeed(255M);
		public static readonly decimal DefaultVelocidadeMinimaPonto = EFISettings.Default.GetSpeed(40M);
		public static readonly decimal MinimoVelocidadeMinimaPonto = EFISettings.Default.GetSpeed(0M);
		public static readonly decimal MaximoVelocidadeMinimaPonto = EFISettings.Default.GetSpeed(255M);
		public const decimal DefaultTempoTroca = 500M;
		public const decimal MinimoTempoTroca = 0M;
		public const decimal MaximoTempoTroca = 2550M;
		#endregion

		#region Fields
		/// <summary>
		/// The field initializers equal the Default constants. A setter called with the default
		/// value therefore returns early, with no validation and no notification.
		/// </summary>
		private byte _atrasoPonto = DefaultAtrasoPonto;
		private ushort _rotacao = DefaultRotacao;
		/// <summary>
		/// No initializer, so _modo starts at the enum's first member, Tempo (0).
		/// </summary>
		private ModoControleTracaoPonto _modo;
		private decimal _maximoDestracionamento = DefaultMaximoDestracionamento;
		private decimal _velocidadeMinimaPonto = DefaultVelocidadeMinimaPonto;
		private decimal _tempoTroca = DefaultTempoTroca;
		#endregion

		#region Constructors
		/// <summary>
		/// Each argument lands in a differently named property: velocidadeControle goes to
		/// VelocidadeMinimaPonto, violacoesMaximasPorReferencia to AtrasoPonto, histerese to
		/// MaximoDestracionamento and tempoReverter to TempoTroca.
		/// </summary>
		public ControleTracaoPonto(ModoControleTracaoPonto modo, decimal velocidadeControle, byte violacoesMaximasPorReferencia, decimal histerese, EstagioControleTracaoPonto[] estagios, ushort tempoReverter)
		{
			// The collection is built from the array's elements, so later changes to the array
			// itself don't reach Estagios. A null array makes the ObservableCollection constructor
			// throw.
			Estagios = new ObservableCollection<EstagioControleTracaoPonto>(estagios);
			Modo = modo;
			VelocidadeMinimaPonto = velocidadeControle;
			AtrasoPonto = violacoesMaximasPorReferencia;
			MaximoDestracionamento = histerese;
			// The ushort tempoReverter widens implicitly to decimal. For example, 3000 is stored
			// and then checked against the range 0..2550.
			TempoTroca = tempoReverter;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Only the reference is fixed after construction. Stages can still be added, removed or
		/// replaced through the collection.
		/// </summary>
		public ObservableCollection<EstagioControleTracaoPonto> Estagios
		{
			get;
			private set;
		}

		public byte AtrasoPonto
		{
			get
			{
				return _atrasoPonto;
			}

			set
			{
				// This equality guard keeps repeated assignments of the same value from being
				// validated and announced again.
				if (_atrasoPonto == value)
					return;

				_atrasoPonto = value;
				// The bounds 0..255 span every byte value, so no AtrasoPonto can lie outside this
				// range.
				this.ValidateRange(() => AtrasoPonto, AtrasoPonto, MinimoAtrasoPonto, MaximoAtrasoPonto, DefaultAtrasoPonto);
				RaisePropertyChanged(() => AtrasoPonto);
			}
		}

		public ushort Rotacao
		{
			get
			{
				return _rotacao;
			}

			set
			{
				if (_rotacao == value)
					return;

				_rotacao = value;
				// A ushort can exceed MaximoRotacao. A value such as 17000 is stored first and
				// only then checked against 0..16000.
				this.ValidateRange(() => Rotacao, Rotacao, MinimoRotacao, MaximoRotacao, DefaultRotacao);
				RaisePropertyChanged(() => Rotacao);
			}
		}

		public ModoControleTracaoPonto Modo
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
				// The enum is byte-backed, so a cast such as (ModoControleTracaoPonto)5 compiles
				// and reaches this setter; ValidateEnum is the only check it gets.
				this.ValidateEnum(() => Modo, Modo);
				RaisePropertyChanged(() => Modo);
			}
		}

		public decimal MaximoDestracionamento
		{
			get
			{
				return _maximoDestracionamento;
			}

			set
			{
				if (_maximoDestracionamento == value)
					return;

				_maximoDestracionamento = value;
				this.ValidateRange(() => MaximoDestracionamento, MaximoDestracionamento, MinimoMaximoDestracionamento, MaximoMaximoDestracionamento, DefaultMaximoDestracionamento);
				RaisePropertyChanged(() => MaximoDestracionamento);
			}
		}

		public decimal VelocidadeMinimaPonto
		{
			get
			{
				return _velocidadeMinimaPonto;
			}

			set
			{
				if (_velocidadeMinimaPonto == value)
					return;

				_velocidadeMinimaPonto = value;
				this.ValidateRange(() => VelocidadeMinimaPonto, VelocidadeMinimaPonto, MinimoVelocidadeMinimaPonto, MaximoVelocidadeMinimaPonto, DefaultVelocidadeMinimaPonto);
				RaisePropertyChanged(() => VelocidadeMinimaPonto);
			}
		}

		public decimal TempoTroca
		{
			get
			{
				return _tempoTroca;
			}

			set
			{
				if (_tempoTroca == value)
					return;

				_tempoTroca = value;
				this.ValidateRange(() => TempoTroca, TempoTroca, MinimoTempoTroca, MaximoTempoTroca, DefaultTempoTroca);
				RaisePropertyChanged(() => TempoTroca);
			}
		}
		#endregion
	}
}
