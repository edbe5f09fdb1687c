/*
 * Exposes a SensorExterno1 to the UI through ModelViewModel, passing the model object to the base
 * constructor.
 */
using EFI_PRO.Common;
using EFI_PRO.Model;
using UIInteractionService.Interfaces;

namespace EFI_PRO.Sensores
{
	internal class SensorExterno1ViewModel
		: ModelViewModel<SensorExterno1>
	{
		public SensorExterno1ViewModel(IUIInteractionService uiService, SensorExterno1 modelObject)
			: base(modelObject)
		{
		}
	}
}
