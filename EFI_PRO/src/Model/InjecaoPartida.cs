/*
 * Holds three bounded decimal settings with no constructor arguments. All start at their defaults
 * and change later through setters that skip equal values, store, run ValidateRange and raise
 * PropertyChanged. The two partida values share the range 0..25.5, while the temperature bounds
 * come from EFISettings.
 */
using System;
using ALMETO.Core;
using EFI_PRO.Settings;

namespace EFI_PRO.Model
{
	[Serializable]
	class InjecaoPartida : ModelBase
	{
		#region Constants
		public const decimal DefaultPartidaFrio = 0M;
		public const decimal MinimoPartidaFrio = 0M;
		public const decimal MaximoPartidaFrio = 25.5M;
		public const decimal DefaultPartidaQuente = 0M;
		public const decimal MinimoPartidaQuente = 0M;
		public const decimal MaximoPartidaQuente = 25.5M;
		/// <summary>
		/// GetTemperature runs once for each bound at type initialization, converting 80, 0 and
		/// 180. A setting changed later doesn't move these bounds.
		/// </summary>
		public static readonly decimal DefaultTemperaturaQuente = EFISettings.Default.GetTemperature(80M);
		public static readonly decimal MinimoTemperaturaQuente = EFISettings.Default.GetTemperature(0M);
		public static readonly decimal MaximoTemperaturaQuente = EFISettings.Default.GetTemperature(180M);
		#endregion

		#region Fields
		private decimal _partidaFrio = DefaultPartidaFrio;
		private decimal _partidaQuente = DefaultPartidaQuente;
		private decimal _temperaturaQuente = DefaultTemperaturaQuente;
		#endregion

		#region Constructors
		/// <summary>
		/// Leaves every field at its initializer, so no validation or notification happens at
		/// construction.
		/// </summary>
		public InjecaoPartida()
		{
		}
		#endregion

		#region Properties
		public decimal PartidaFrio
		{
			get
			{
				return _partidaFrio;
			}

			set
			{
				if (_partidaFrio == value)
					return;

				_partidaFrio = value;
				this.ValidateRange(() => PartidaFrio, PartidaFrio, MinimoPartidaFrio, MaximoPartidaFrio, DefaultPartidaFrio);
				RaisePropertyChanged(() => PartidaFrio);
			}
		}

		public decimal PartidaQuente
		{
			get
			{
				return _partidaQuente;
			}

			set
			{
				if (_partidaQuente == value)
					return;

				_partidaQuente = value;
				this.ValidateRange(() => PartidaQuente, PartidaQuente, MinimoPartidaQuente, MaximoPartidaQuente, DefaultPartidaQuente);
				RaisePropertyChanged(() => PartidaQuente);
			}
		}

		public decimal TemperaturaQuente
		{
			get
			{
				return _temperaturaQuente;
			}

			set
			{
				if (_temperaturaQuente == value)
					return;

				_temperaturaQuente = value;
				this.ValidateRange(() => TemperaturaQuente, TemperaturaQuente, MinimoTemperaturaQuente, MaximoTemperaturaQuente, DefaultTemperaturaQuente);
				RaisePropertyChanged(() => TemperaturaQuente);
			}
		}
		#endregion
	}
}
