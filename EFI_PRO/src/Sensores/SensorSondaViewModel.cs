/*
 * Exposes a SensorSonda to the UI through the generic ModelViewModel base.
 */
using EFI_PRO.Common;
using EFI_PRO.Model;

namespace EFI_PRO.Sensores
{
	internal class SensorSondaViewModel
		: ModelViewModel<SensorSonda>
	{
		public SensorSondaViewModel(SensorSonda modelObject)
			: base(modelObject)
		{
		}
	}
}
