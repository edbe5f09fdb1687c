using EFI_PRO.Common;
using EFI_PRO.Model;

namespace EFI_PRO.InjRapida
{
	/// <summary>
	/// A injeção rápida, com as configurações de injeção que dizem o seu tipo.
	/// </summary>
	internal class InjecaoRapidaViewModel
		: ModelViewModel<InjecaoRapida>
	{
		public InjecaoRapidaViewModel(InjecaoRapida modelObject, ConfiguracoesInjecao configuracoesInjecao)
			: base(modelObject)
		{
			ConfiguracoesInjecao = configuracoesInjecao;
		}

		public ConfiguracoesInjecao ConfiguracoesInjecao { get; private set; }
	}
}
