/*
 * Exposes a SensorExterno3 to the UI through ModelViewModel, passing the model object to the base
 * constructor.
 */
using EFI_PRO.Common;
using EFI_PRO.Model;
using UIInteractionService.Interfaces;

namespace EFI_PRO.Sensores
{
	internal class SensorExterno3ViewModel
		: ModelViewModel<SensorExterno3>
	{
		public SensorExterno3ViewModel(IUIInteractionService uiService, SensorExterno3 modelObject)
			: base(modelObject)
		{
		}
	}
}
