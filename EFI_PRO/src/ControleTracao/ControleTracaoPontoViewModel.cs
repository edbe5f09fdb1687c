/*
 * Wraps a ControleTracaoPonto model in ModelViewModel, adding no members of its own.
 */
using EFI_PRO.Common;
using EFI_PRO.Model;

namespace EFI_PRO.ControleTracao
{
	internal class ControleTracaoPontoViewModel
		: ModelViewModel<ControleTracaoPonto>
	{
		public ControleTracaoPontoViewModel(ControleTracaoPonto modelObject)
			: base(modelObject)
		{
		}
	}
}
