/*
 * Wraps a CheckControl model object for the view, adding nothing to ModelViewModel.
 */
using EFI_PRO.Common;
using EFI_PRO.Model;

namespace EFI_PRO.Alertas
{
	internal class CheckControlViewModel
		: ModelViewModel<CheckControl>
	{
		public CheckControlViewModel(CheckControl modelObject)
			: base(modelObject)
		{
		}
	}
}
