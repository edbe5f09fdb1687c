/*
 * Wraps a ConfiguracoesIgnicao model object for the view, built with a UI interaction service
 * alongside the model.
 */
using EFI_PRO.Common;
using EFI_PRO.Model;
using UIInteractionService.Interfaces;

namespace EFI_PRO.ConfigIgnicao
{
	internal class ConfiguracoesIgnicaoViewModel
		: ModelViewModel<ConfiguracoesIgnicao>
	{
		public ConfiguracoesIgnicaoViewModel(ConfiguracoesIgnicao modelObject, IUIInteractionService uiService)
			: base(modelObject)
		{
		}
	}
}
