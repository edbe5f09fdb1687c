/*
 * Holds two serializable settings, AtrasoPonto and Enriquecimento, each with its own bounds. Each
 * setter skips an unchanged value, otherwise stores the new one, runs the ModelBase range check
 * and raises a change notification.
 */
using System;
using ALMETO.Core;

namespace EFI_PRO.Model
{
	[Serializable]
	class Nitro : ModelBase
	{
		#region Constants
		public const decimal DefaultAtrasoPonto = 0M;
		public const decimal MinimoAtrasoPonto = -20M;
		public const decimal MaximoAtrasoPonto = 50M;
		public const sbyte DefaultEnriquecimento = 0;
		/// <summary>
		/// Enriquecimento here is signed, from -100 to 100; as an sbyte it can still hold -128 to
		/// -101 and 101 to 127, which lie outside these bounds.
		/// </summary>
		public const sbyte MinimoEnriquecimento = -100;
		public const sbyte MaximoEnriquecimento = 100;
		#endregion

		#region Fields
		private decimal _atrasoPonto = DefaultAtrasoPonto;
		private sbyte _enriquecimento = DefaultEnriquecimento;
		#endregion

		#region Constructors
		public Nitro(decimal atrasoPonto, sbyte enriquecimento)
		{
			AtrasoPonto = atrasoPonto;
			Enriquecimento = enriquecimento;
		}
		#endregion

		#region Properties
		public decimal AtrasoPonto
		{
			get
			{
				return _atrasoPonto;
			}

			set
			{
				if (_atrasoPonto == value)
					return;

				_atrasoPonto = value;
				this.ValidateRange(() => AtrasoPonto, AtrasoPonto, MinimoAtrasoPonto, MaximoAtrasoPonto, DefaultAtrasoPonto);
				RaisePropertyChanged(() => AtrasoPonto);
			}
		}

		public sbyte Enriquecimento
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
				this.ValidateRange(() => Enriquecimento, Enriquecimento, MinimoEnriquecimento, MaximoEnriquecimento, DefaultEnriquecimento);
				RaisePropertyChanged(() => Enriquecimento);
			}
		}
		#endregion
	}
}
