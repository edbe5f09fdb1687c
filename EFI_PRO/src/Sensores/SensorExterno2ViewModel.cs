/*
 * Exposes a SensorExterno2 to the UI through ModelViewModel, passing the model object to the base
 * constructor.
 */
using EFI_PRO.Common;
using EFI_PRO.Model;
using UIInteractionService.Interfaces;

namespace EFI_PRO.Sensores
{
	internal class SensorExterno2ViewModel
		: ModelViewModel<SensorExterno2>
	{
		public SensorExterno2ViewModel(IUIInteractionService uiService, SensorExterno2 modelObject)
			: base(modelObject)
		{
		}
	}
}
