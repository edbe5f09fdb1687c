using System.Collections.Generic;
using System.Collections.ObjectModel;
using EFI_PRO.Services.DeviceEFI;

namespace EFI_PRO.Graph
{
    /// <summary>
    /// Uma gravação do módulo: as leituras dos medidores, uma a cada
    /// <see cref="Services.Helpers.EFIProtocol.PackTimeStep"/> segundos.
    /// </summary>
    internal class DataloggerEfi
    {
        public DataloggerEfi(string nome)
        {
            Nome = nome;
            Amostras = new ObservableCollection<Medidores>();
        }

        public string Nome { get; private set; }

        public IList<Medidores> Amostras { get; private set; }
    }
}
