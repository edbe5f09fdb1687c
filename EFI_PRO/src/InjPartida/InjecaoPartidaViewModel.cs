/*
 * Wraps an InjecaoPartida model in ModelViewModel, adding no own members.
 */
using EFI_PRO.Common;
using EFI_PRO.Model;

namespace EFI_PRO.InjPartida
{
	internal class InjecaoPartidaViewModel
		: ModelViewModel<InjecaoPartida>
	{
		public InjecaoPartidaViewModel(InjecaoPartida modelObject)
			: base(modelObject)
		{
		}
	}
}
