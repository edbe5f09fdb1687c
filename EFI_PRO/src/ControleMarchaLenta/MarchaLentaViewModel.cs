using EFI_PRO.Common;
using EFI_PRO.ComandoVar;
using EFI_PRO.Model;

namespace EFI_PRO.ControleMarchaLenta
{
	/// <summary>
	/// O controle de marcha lenta, ao lado do comando variável que a tela mostra com ele.
	/// </summary>
	internal class MarchaLentaViewModel
		: ModelViewModel<MarchaLenta>
	{
		public MarchaLentaViewModel(MarchaLenta modelObject)
			: base(modelObject)
		{
		}

		public ComandoVariavelViewModel ComandoVariavel { get; set; }
	}
}
