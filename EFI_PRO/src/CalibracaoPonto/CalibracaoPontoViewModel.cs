using EFI_PRO.Model;
using EFI_PRO.Services.DeviceEFI;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace EFI_PRO.CalibracaoPonto
{
    /// <summary>
    /// A calibração do ponto: com o ponto travado pelo módulo, o usuário confere com a lâmpada de ponto o
    /// ponto que o módulo mostra em <see cref="Medidores"/> e acerta o alinhamento do primeiro dente em
    /// <see cref="ConfiguracoesIgnicao"/> até que os dois coincidam.
    /// </summary>
    internal class CalibracaoPontoViewModel : Confirmation
    {
        private readonly IDeviceEFIService _service;
        private bool _isPontoTravado;

        public CalibracaoPontoViewModel(IDeviceEFIService service, ConfiguracoesIgnicao configuracoesIgnicao)
        {
            _service = service;
            ConfiguracoesIgnicao = configuracoesIgnicao;
        }

        public ConfiguracoesIgnicao ConfiguracoesIgnicao { get; private set; }

        public Medidores Medidores => _service.Medidores;

        /// <summary>
        /// Se o módulo mantém o ponto fixo.
        /// </summary>
        public bool IsPontoTravado
        {
            get { return _isPontoTravado; }
            set
            {
                _service.TravarPonto(value);
                _isPontoTravado = value;
                RaisePropertyChanged(() => IsPontoTravado);
            }
        }
    }
}
