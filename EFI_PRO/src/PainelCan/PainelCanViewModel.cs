/*
 * Exposes a PainelCan model to the view together with its TipoPainelCan options in a reordered
 * list.
 */
using EFI_PRO.Common;
using EFI_PRO.Model;
using Almeto.Mvvm;
using UIInteractionService.Interfaces;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace EFI_PRO.PainelCan
{
	internal class PainelCanViewModel
		: ModelViewModel<Model.PainelCan>
	{
		public PainelCanViewModel(Model.PainelCan modelObject)
			: base(modelObject)
		{
			ObservableCollection<TipoPainelCan> collection = new ObservableCollection<TipoPainelCan>(GetEnumValues<TipoPainelCan>());
			// On [a,b,c,d] these moves give [a,c,b,d], then [a,c,d,b]; with fewer than four values
			// Move throws.
			collection.Move(2, 1);
			collection.Move(3, 2);
			TipoPainelCanOptions = collection;
		}

		public IEnumerable<TipoPainelCan> TipoPainelCanOptions { get; private set; }
	}
}
