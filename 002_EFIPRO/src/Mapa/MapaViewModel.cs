using ALMETO.Core;
using ALMETO.Infrastructure.Models;

namespace EFI_PRO.Mapa
{
    internal class MapaAjusteRapidoIgnicao : MapaRpmRpmViewModel<OperablePontoIgnicao>
    {
        public MapaAjusteRapidoIgnicao(IMapa<OperablePontoIgnicao, RPM, RPM> mapa) : base(mapa)
        {
            
        }

    }
    internal class MapaAjusteRapidoInjecao : MapaRpmRpmViewModel<OperableCorrecaoDecimal>
    {
        public MapaAjusteRapidoInjecao(IMapa<OperableCorrecaoDecimal, RPM, RPM> mapa) : base(mapa)
        {
            
        }

    }
    internal class MapaAnguloInjecaoRpmViewModel : MapaRpmRpmViewModel<OperableAnguloInjecao>
    {

        public MapaAnguloInjecaoRpmViewModel(IMapa<OperableAnguloInjecao, RPM, RPM> mapa)
            : base(mapa)
        {
            
        }
    }
}
