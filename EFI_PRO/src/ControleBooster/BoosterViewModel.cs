using EFI_PRO.Common;
using EFI_PRO.Model;

namespace EFI_PRO.ControleBooster
{
	/// <summary>
	/// O booster, que só se usa quando a saída da banca 3 o aciona (<see cref="IsEnabled"/>).
	/// </summary>
	internal class BoosterViewModel
		: ModelViewModel<Booster>
	{
		private bool _isEnabled;

		public BoosterViewModel(Booster modelObject)
			: base(modelObject)
		{
		}

		public bool IsEnabled
		{
			get { return _isEnabled; }
			set
			{
				if (_isEnabled == value)
					return;

				_isEnabled = value;
				RaisePropertyChanged(() => IsEnabled);
			}
		}
	}
}
