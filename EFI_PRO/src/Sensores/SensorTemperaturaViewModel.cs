/*
 * Exposes a SensorTemperatura to the UI through the generic ModelViewModel base.
 */
using EFI_PRO.Common;
using EFI_PRO.Model;

namespace EFI_PRO.Sensores
{
	internal class SensorTemperaturaViewModel
		: ModelViewModel<SensorTemperatura>
	{
		public SensorTemperaturaViewModel(SensorTemperatura modelObject)
			: base(modelObject)
		{
		}
	}
}
