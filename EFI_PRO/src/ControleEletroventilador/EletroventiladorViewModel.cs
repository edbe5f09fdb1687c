/*
 * Wraps an Eletroventilador model in ModelViewModel, adding no members of its own.
 */
using EFI_PRO.Common;
using EFI_PRO.Model;

namespace EFI_PRO.ControleEletroventilador
{
	internal class EletroventiladorViewModel
		: ModelViewModel<Eletroventilador>
	{
		public EletroventiladorViewModel(Eletroventilador modelObject)
			: base(modelObject)
		{
		}
	}
}
