/*
 * View model for an AjusteRapidoInjecao object, which is passed unchanged to ModelViewModel.
 */
using EFI_PRO.Common;
using EFI_PRO.Model;

namespace EFI_PRO.AjRapidoInjecao
{
	internal class AjusteRapidoInjecaoViewModel
		: ModelViewModel<AjusteRapidoInjecao>
	{
		public AjusteRapidoInjecaoViewModel(AjusteRapidoInjecao modelObject)
			: base(modelObject)
		{
		}
	}
}
