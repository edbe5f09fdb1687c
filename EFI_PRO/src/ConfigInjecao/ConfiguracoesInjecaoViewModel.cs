/*
 * Wraps a ConfiguracoesInjecao model object for the view, adding nothing to ModelViewModel.
 */
using EFI_PRO.Common;
using EFI_PRO.Model;

namespace EFI_PRO.ConfigInjecao
{
	internal class ConfiguracoesInjecaoViewModel
		: ModelViewModel<ConfiguracoesInjecao>
	{
		public ConfiguracoesInjecaoViewModel(ConfiguracoesInjecao modelObject)
			: base(modelObject)
		{
		}
	}
}
