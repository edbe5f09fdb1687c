/*
 * Holds two byte settings. Each is stored, range-checked by ValidateRange against its constants
 * and announced through PropertyChanged when it changes. The constructor assigns both through the
 * properties, so the same steps run there.
 */
using System;
using ALMETO.Core;

namespace EFI_PRO.Model
{
	[Serializable]
	class CorrecaoInjecaoAposPartida : ModelBase
	{
		#region Constants
		public const byte DefaultManterPor = 0;
		public const byte MinimoManterPor = 0;
		public const byte MaximoManterPor = 255;
		public const byte DefaultEnriquecimento = 0;
		public const byte MinimoEnriquecimento = 0;
		public const byte MaximoEnriquecimento = 100;
		#endregion

		#region Fields
		/// <summary>
		/// Both fields start at 0, so passing 0 to the constructor leaves a field untouched, with
		/// no validation or notification.
		/// </summary>
		private byte _manterPor = DefaultManterPor;
		private byte _enriquecimento = DefaultEnriquecimento;
		#endregion

		#region Constructors
		public CorrecaoInjecaoAposPartida(byte manterPor, byte enriquecimento)
		{
			ManterPor = manterPor;
			Enriquecimento = enriquecimento;
		}
		#endregion

		#region Properties
		public byte ManterPor
		{
			get
			{
				return _manterPor;
			}

			set
			{
				if (_manterPor == value)
					return;

				_manterPor = value;
				// The range 0..255 is the whole byte range, so no ManterPor value lies outside it.
				this.ValidateRange(() => ManterPor, ManterPor, MinimoManterPor, MaximoManterPor, DefaultManterPor);
				RaisePropertyChanged(() => ManterPor);
			}
		}

		public byte Enriquecimento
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
				// Unlike ManterPor, Enriquecimento tops out at 100, so bytes 101..255 are out of
				// range.
				this.ValidateRange(() => Enriquecimento, Enriquecimento, MinimoEnriquecimento, MaximoEnriquecimento, DefaultEnriquecimento);
				RaisePropertyChanged(() => Enriquecimento);
			}
		}
		#endregion
	}
}
