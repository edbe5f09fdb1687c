/*
 * Wraps one TipoPainelCan whose setter skips unchanged values and otherwise stores, enum-checks
 * and notifies, so a constructor argument equal to the enum's zero value skips the check.
 */
using System;
using ALMETO.Core;

namespace EFI_PRO.Model
{
	[Serializable]
	class PainelCan : ModelBase
	{
		#region Fields
		private TipoPainelCan _tipoPainelCan;
		#endregion

		#region Constructors
		public PainelCan(TipoPainelCan tipoPainelCan)
		{
			TipoPainelCan = tipoPainelCan;
		}
		#endregion

		#region Properties
		public TipoPainelCan TipoPainelCan
		{
			get
			{
				return _tipoPainelCan;
			}

			set
			{
				if (_tipoPainelCan == value)
					return;

				_tipoPainelCan = value;
				this.ValidateEnum(() => TipoPainelCan, TipoPainelCan);
				RaisePropertyChanged(() => TipoPainelCan);
			}
		}
		#endregion
	}
}
