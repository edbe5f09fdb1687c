/*
 * Wraps a single SensorSondaChoice. Its setter ignores an unchanged value and otherwise stores it,
 * runs the ModelBase enum check and raises a change notification; the constructor goes through the
 * same setter.
 */
using System;
using ALMETO.Core;

namespace EFI_PRO.Model
{
	[Serializable]
	class SensorSonda : ModelBase
	{
		#region Fields
		private SensorSondaChoice _choice;
		#endregion

		#region Constructors
		public SensorSonda(SensorSondaChoice choice)
		{
			Choice = choice;
		}
		#endregion

		#region Properties
		public SensorSondaChoice Choice
		{
			get
			{
				return _choice;
			}

			set
			{
				if (_choice == value)
					return;

				_choice = value;
				this.ValidateEnum(() => Choice, Choice);
				RaisePropertyChanged(() => Choice);
			}
		}
		#endregion
	}
}
