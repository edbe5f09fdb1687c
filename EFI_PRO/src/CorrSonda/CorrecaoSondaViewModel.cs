using EFI_PRO.Common;
using EFI_PRO.Model;

namespace EFI_PRO.CorrSonda
{
	/// <summary>
	/// A correção pela sonda, com o sensor de sonda escolhido e, vindos das configurações de injeção, o tipo
	/// de injeção do motor e a pressão máxima do turbo, que dizem quais correções se aplicam.
	/// </summary>
	internal class CorrecaoSondaViewModel
		: ModelViewModel<CorrecaoSonda>
	{
		private TipoInjecaoMotor _tipoInjecaoMotor;
		private decimal _pressaoMaximaTurbo;

		public CorrecaoSondaViewModel(CorrecaoSonda modelObject, SensorSonda sensorSonda)
			: base(modelObject)
		{
			SensorSonda = sensorSonda;
		}

		public SensorSonda SensorSonda { get; private set; }

		public TipoInjecaoMotor TipoInjecaoMotor
		{
			get { return _tipoInjecaoMotor; }
			set
			{
				if (_tipoInjecaoMotor == value)
					return;

				_tipoInjecaoMotor = value;
				RaisePropertyChanged(() => TipoInjecaoMotor);
			}
		}

		public decimal PressaoMaximaTurbo
		{
			get { return _pressaoMaximaTurbo; }
			set
			{
				if (_pressaoMaximaTurbo == value)
					return;

				_pressaoMaximaTurbo = value;
				RaisePropertyChanged(() => PressaoMaximaTurbo);
			}
		}
	}
}
