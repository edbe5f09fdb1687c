/*
 * Holds one stage made of two decimals: a correction from -30 to 60 and a time from 0 to 25.5.
 * Both are set through setters that skip equal values, store, run ValidateRange and raise
 * PropertyChanged. ControleTracaoPonto keeps a collection of these.
 */
using System;
using ALMETO.Core;

namespace EFI_PRO.Model
{
	[Serializable]
	class EstagioControleTracaoPonto : ModelBase
	{
		#region Constants
		public const decimal DefaultCorrecao = 0M;
		/// <summary>
		/// The correction range is asymmetric: it goes down to -30 but up to 60.
		/// </summary>
		public const decimal MinimoCorrecao = -30M;
		public const decimal MaximoCorrecao = 60M;
		public const decimal DefaultTempo = 0M;
		public const decimal MinimoTempo = 0M;
		public const decimal MaximoTempo = 25.5M;
		#endregion

		#region Fields
		private decimal _correcao = DefaultCorrecao;
		private decimal _tempo = DefaultTempo;
		#endregion

		#region Constructors
		public EstagioControleTracaoPonto(decimal correcao, decimal tempo)
		{
			Correcao = correcao;
			Tempo = tempo;
		}
		#endregion

		#region Properties
		public decimal Correcao
		{
			get
			{
				return _correcao;
			}

			set
			{
				if (_correcao == value)
					return;

				_correcao = value;
				this.ValidateRange(() => Correcao, Correcao, MinimoCorrecao, MaximoCorrecao, DefaultCorrecao);
				RaisePropertyChanged(() => Correcao);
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
