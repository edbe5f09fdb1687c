/*
 * Holds a variable-command setting made of a rotation, a TPS activation point and a frequency.
 * Each field starts at its default and changes only through a setter that returns on an equal
 * value; otherwise the setter stores the value, passes it with its minimum, maximum and default to
 * ValidateRange, and then raises the change.
 */
using System;
using ALMETO.Core;

namespace EFI_PRO.Model
{
	[Serializable]
	class ComandoVariavel : ModelBase
	{
		#region Constants
		public const ushort DefaultRotacao = 1000;
		public const ushort MinimoRotacao = 0;
		public const ushort MaximoRotacao = 16000;
		public const byte DefaultAtivarTPSEm = 0;
		public const byte MinimoAtivarTPSEm = 0;
		public const byte MaximoAtivarTPSEm = 100;
		public const decimal DefaultFrequencia = 10M;
		public const decimal MinimoFrequencia = 0M;
		public const decimal MaximoFrequencia = 255M;
		#endregion

		#region Fields
		private ushort _rotacao = DefaultRotacao;
		private byte _ativarTPSEm = DefaultAtivarTPSEm;
		private decimal _frequencia = DefaultFrequencia;
		#endregion

		#region Constructors
		/// <summary>
		/// Frequencia is not a parameter, so it stays at 10. Passing 1000 and 0 equals both
		/// defaults, so each setter returns at its equality check and nothing is validated or
		/// raised.
		/// </summary>
		public ComandoVariavel(ushort rpm, byte tps)
		{
			Rotacao = rpm;
			AtivarTPSEm = tps;
		}
		#endregion

		#region Properties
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
				this.ValidateRange(() => Rotacao, Rotacao, MinimoRotacao, MaximoRotacao, DefaultRotacao);
				RaisePropertyChanged(() => Rotacao);
			}
		}

		public byte AtivarTPSEm
		{
			get
			{
				return _ativarTPSEm;
			}

			set
			{
				if (_ativarTPSEm == value)
					return;

				_ativarTPSEm = value;
				this.ValidateRange(() => AtivarTPSEm, AtivarTPSEm, MinimoAtivarTPSEm, MaximoAtivarTPSEm, DefaultAtivarTPSEm);
				RaisePropertyChanged(() => AtivarTPSEm);
			}
		}

		public decimal Frequencia
		{
			get
			{
				return _frequencia;
			}

			set
			{
				if (_frequencia == value)
					return;

				_frequencia = value;
				this.ValidateRange(() => Frequencia, Frequencia, MinimoFrequencia, MaximoFrequencia, DefaultFrequencia);
				RaisePropertyChanged(() => Frequencia);
			}
		}
		#endregion
	}
}
