/*
 * Wraps a single SensorTemperaturaChoice. Its setter ignores an unchanged value and otherwise
 * stores it, runs the ModelBase enum check and notifies; the constructor goes through the same
 * path.
 */
using System;
using ALMETO.Core;

namespace EFI_PRO.Model
{
	[Serializable]
	class SensorTemperatura : ModelBase
	{
		#region Fields
		private SensorTemperaturaChoice _choice;
		#endregion

		#region Constructors
		public SensorTemperatura(SensorTemperaturaChoice choice)
		{
			Choice = choice;
		}
		#endregion

		#region Properties
		public SensorTemperaturaChoice Choice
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
