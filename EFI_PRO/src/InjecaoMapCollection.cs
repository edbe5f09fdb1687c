using System.Collections.ObjectModel;
using EFI_PRO.Mapa;

namespace EFI_PRO
{
    /// <summary>
    /// As abas dos mapas de injeção x MAP, uma por banca.
    /// </summary>
    internal class InjecaoMapCollection : ObservableCollection<TabItemViewModel<MapaInjecaoMapViewModel>>
    {
    }
}
