/*
 * Holds one stage made of an RPM, a pressure and a time, each bounded. The constructor sets
 * pressure, time and RPM through their setters, which store, range-check and notify. The pressure
 * bounds are converted once through EFISettings.Default.GetPressure.
 */
using System;
using ALMETO.Core;
using EFI_PRO.Settings;

namespace EFI_PRO.Model
{
	[Serializable]
	class EstagioBooster : ModelBase
	{
		#region Constants
		public const ushort DefaultRPM = 4000;
		public const ushort MinimoRPM = 0;
		public const ushort MaximoRPM = 16000;
		/// <summary>
		/// These three bounds are computed from the settings when the type is first initialized, so
		/// later changes to the settings don't move them. The raw minimum handed to GetPressure is
		/// -1.
		/// </summary>
		public static readonly decimal DefaultPressao = EFISettings.Default.GetPressure(1M);
		public static readonly decimal MinimoPressao = EFISettings.Default.GetPressure(-1M);
		public static readonly decimal MaximoPressao = EFISettings.Default.GetPressure(6M);
		public const decimal DefaultTempo = 0M;
		public const decimal MinimoTempo = 0M;
		public const decimal MaximoTempo = 25.5M;
		#endregion

		#region Fields
		/// <summary>
		/// _rpm starts at 4000, so a stage built with rpm 4000 skips validation and notification
		/// for RPM.
		/// </summary>
		private ushort _rpm = DefaultRPM;
		private decimal _pressao = DefaultPressao;
		private decimal _tempo = DefaultTempo;
		#endregion

		#region Constructors
		public EstagioBooster(decimal pressao, decimal tempo, ushort rpm)
		{
			Pressao = pressao;
			Tempo = tempo;
			RPM = rpm;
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
				// A ushort above 16000, such as 20000, is stored before this range check sees it.
				this.ValidateRange(() => RPM, RPM, MinimoRPM, MaximoRPM, DefaultRPM);
				RaisePropertyChanged(() => RPM);
			}
		}

		public decimal Pressao
		{
			get
			{
				return _pressao;
			}

			set
			{
				if (_pressao == value)
					return;

				_pressao = value;
				this.ValidateRange(() => Pressao, Pressao, MinimoPressao, MaximoPressao, DefaultPressao);
				RaisePropertyChanged(() => Pressao);
			}
		}

		public decimal Tempo
		{
			get
			{
				return _tempo;
			}

			set
			{
				if (_tempo == value)
					return;

				_tempo = value;
				this.ValidateRange(() => Tempo, Tempo, MinimoTempo, MaximoTempo, DefaultTempo);
				RaisePropertyChanged(() => Tempo);
			}
		}
		#endregion
	}
}
