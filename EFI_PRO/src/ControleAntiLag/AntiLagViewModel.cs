/*
 * Wraps an AntiLag model object for the view, adding nothing more.
 */
using EFI_PRO.Common;
using EFI_PRO.Model;

namespace EFI_PRO.ControleAntiLag
{
	internal class AntiLagViewModel
		: ModelViewModel<AntiLag>
	{
		public AntiLagViewModel(AntiLag modelObject)
			: base(modelObject)
		{
		}
	}
}
