/*
 * Wraps a LimitadorRotacao model in ModelViewModel, adding no members of its own.
 */
using EFI_PRO.Common;
using EFI_PRO.Model;

namespace EFI_PRO.LimRotacao
{
	internal class LimitadorRotacaoViewModel
		: ModelViewModel<LimitadorRotacao>
	{
		public LimitadorRotacaoViewModel(LimitadorRotacao modelObject)
			: base(modelObject)
		{
		}
	}
}
