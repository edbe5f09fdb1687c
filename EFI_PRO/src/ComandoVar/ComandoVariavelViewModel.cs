/*
 * Wraps a ComandoVariavel model object for the view, adding nothing to ModelViewModel.
 */
using EFI_PRO.Common;
using EFI_PRO.Model;

namespace EFI_PRO.ComandoVar
{
	internal class ComandoVariavelViewModel
		: ModelViewModel<ComandoVariavel>
	{
		public ComandoVariavelViewModel(ComandoVariavel modelObject)
			: base(modelObject)
		{
		}
	}
}
