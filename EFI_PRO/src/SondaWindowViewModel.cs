using EFI_PRO.Services.DeviceEFI;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace EFI_PRO
{
    /// <summary>
    /// A janela da sonda: mostra a leitura da sonda dos medidores do módulo enquanto aberta; a tela a confirma,
    /// fechando-a, quando o tempo real acaba.
    /// </summary>
    internal class SondaWindowViewModel : Confirmation
    {
        public SondaWindowViewModel(Medidores medidores)
        {
            Medidores = medidores;
        }

        public Medidores Medidores { get; private set; }
    }
}
