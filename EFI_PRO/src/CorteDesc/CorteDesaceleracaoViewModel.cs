/*
 * Wraps a CorteDesaceleracao model in ModelViewModel, adding no members of its own.
 */
using EFI_PRO.Common;
using EFI_PRO.Model;

namespace EFI_PRO.CorteDesc
{
	internal class CorteDesaceleracaoViewModel
		: ModelViewModel<CorteDesaceleracao>
	{
		public CorteDesaceleracaoViewModel(CorteDesaceleracao modelObject)
			: base(modelObject)
		{
		}
	}
}
