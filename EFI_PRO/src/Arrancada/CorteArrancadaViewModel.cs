/*
 * Wraps a CorteArrancada model object for the view, adding nothing to ModelViewModel.
 */
using EFI_PRO.Common;
using EFI_PRO.Model;

namespace EFI_PRO.Arrancada
{
	internal class CorteArrancadaViewModel
		: ModelViewModel<CorteArrancada>
	{
		public CorteArrancadaViewModel(CorteArrancada modelObject)
			: base(modelObject)
		{
		}
	}
}
