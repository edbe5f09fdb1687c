using EFI_PRO.Services.DeviceEFI;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace EFI_PRO.CalibracaoTps
{
    /// <summary>
    /// A calibração do pedal: com o pedal solto o usuário calibra a posição baixa e, depois, com o pedal no
    /// fundo, a alta; o módulo guarda as duas e a calibração fica confirmada.
    /// </summary>
    internal class CalibracaoTpsViewModel : Confirmation
    {
        private readonly IDeviceEFIService _service;
        private bool _isPedalBaixoCalibrado;

        public CalibracaoTpsViewModel(IDeviceEFIService service)
        {
            _service = service;
            CalibrarPedalBaixoCommand = new DelegateCommand(CalibrarPedalBaixo, () => true);
            CalibrarPedalAltoCommand = new DelegateCommand(CalibrarPedalAlto, () => _isPedalBaixoCalibrado);
        }

        public Medidores Medidores => _service.Medidores;

        public DelegateCommand CalibrarPedalBaixoCommand { get; private set; }

        public DelegateCommand CalibrarPedalAltoCommand { get; private set; }

        private void CalibrarPedalBaixo()
        {
            _service.CalibrarPedalBaixo();
            _isPedalBaixoCalibrado = true;
            CalibrarPedalAltoCommand.RaiseCanExecuteChanged();
        }

        private void CalibrarPedalAlto()
        {
            _service.CalibrarPedalAlto();
            Confirmed = true;
        }
    }
}
