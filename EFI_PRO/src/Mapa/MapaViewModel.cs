/*
 * Declares the map view models, each fixing the three type arguments of MapaViewModel: the cell
 * data, the column axis and the row axis. Maps with RPM on both axes share MapaRpmRpmViewModel,
 * and the temperature maps also record whether they use air or engine temperature.
 * MapaTempoInjecaoViewModel adds injection-time maps that switch their cells between time and PWM
 * percentage through ChangeTempoPwm and toggle the inherited VerificarValores flag. Apart from
 * these flags and that conversion, the classes only forward their map to the base constructor.
 */
using ALMETO.Core;
using ALMETO.Infrastructure.Models;
using EFI_PRO.Model;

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

    /// <summary>
    /// Um mapa com a RPM nas colunas e uma única linha.
    /// </summary>
    internal class MapaRpmRpmViewModel<TData> : MapaViewModel<TData, RPM, RPM> where TData : ModelBase
    {
        /// <summary>
        /// RPM is passed as both axis type arguments of MapaViewModel, so columns and the single
        /// row share one axis type.
        /// </summary>
        public MapaRpmRpmViewModel(IMapa<TData, RPM, RPM> mapa)
            : base(mapa)
        {
        }
    }

    internal class MapaIgnicaoSimplificadoViewModel : MapaRpmRpmViewModel<OperablePontoIgnicao>
    {
        public MapaIgnicaoSimplificadoViewModel(IMapa<OperablePontoIgnicao, RPM, RPM> mapa)
            : base(mapa)
        {
        }
    }

    internal class MapaSimplificadoPontoViewModel : MapaRpmRpmViewModel<OperablePontoIgnicao>
    {
        public MapaSimplificadoPontoViewModel(IMapa<OperablePontoIgnicao, RPM, RPM> mapa)
            : base(mapa)
        {
        }
    }

    internal class MapaCorrecaoRpmViewModel : MapaRpmRpmViewModel<OperableCorrecao>
    {
        public MapaCorrecaoRpmViewModel(IMapa<OperableCorrecao, RPM, RPM> mapa)
            : base(mapa)
        {
        }
    }

    /// <summary>
    /// From here on the row axis is RPM and the column axis is the load or correction quantity,
    /// such as MAP, TPS, Temperatura or Bateria.
    /// </summary>
    internal class MapaIgnicaoMapViewModel : MapaViewModel<OperablePontoIgnicao, MAP, RPM>
    {
        public MapaIgnicaoMapViewModel(IMapa<OperablePontoIgnicao, MAP, RPM> mapa)
            : base(mapa)
        {
        }
    }

    internal class MapaIgnicaoTpsViewModel : MapaViewModel<OperablePontoIgnicao, TPS, RPM>
    {
        public MapaIgnicaoTpsViewModel(IMapa<OperablePontoIgnicao, TPS, RPM> mapa)
            : base(mapa)
        {
        }
    }

    internal class MapaIgnicaoTemperaturaViewModel : MapaViewModel<OperablePontoIgnicao, Temperatura, RPM>
    {
        /// <summary>
        /// isAr is fixed for the object's lifetime, because the setter is private and only this
        /// constructor assigns it.
        /// </summary>
        public MapaIgnicaoTemperaturaViewModel(IMapa<OperablePontoIgnicao, Temperatura, RPM> mapa, bool isAr)
            : base(mapa)
        {
            IsAr = isAr;
        }

        /// <summary>
        /// Verdadeiro para a temperatura do ar, falso para a do motor.
        /// </summary>
        public bool IsAr { get; private set; }
    }

    internal class MapaCorrecaoTemperaturaViewModel : MapaViewModel<OperableCorrecao, Temperatura, RPM>
    {
        /// <summary>
        /// Same air-or-engine flag as the ignition temperature map, here for a correction map.
        /// </summary>
        public MapaCorrecaoTemperaturaViewModel(IMapa<OperableCorrecao, Temperatura, RPM> mapa, bool isAr)
            : base(mapa)
        {
            IsAr = isAr;
        }

        /// <summary>
        /// Verdadeiro para a temperatura do ar, falso para a do motor.
        /// </summary>
        public bool IsAr { get; private set; }
    }

    internal class MapaCorrecaoBateriaViewModel : MapaViewModel<OperableCorrecaoBateria, Bateria, RPM>
    {
        public MapaCorrecaoBateriaViewModel(IMapa<OperableCorrecaoBateria, Bateria, RPM> mapa)
            : base(mapa)
        {
        }
    }

    internal class MapaCorrecaoTpsViewModel : MapaViewModel<OperableCorrecao, TPS, RPM>
    {
        public MapaCorrecaoTpsViewModel(IMapa<OperableCorrecao, TPS, RPM> mapa)
            : base(mapa)
        {
        }
    }

    internal class MapaCorrecaoMapViewModel : MapaViewModel<OperableCorrecao, MAP, RPM>
    {
        public MapaCorrecaoMapViewModel(IMapa<OperableCorrecao, MAP, RPM> mapa)
            : base(mapa)
        {
        }
    }

    /// <summary>
    /// Um mapa de tempo de injeção por RPM (linhas) e carga (colunas). O mapa da saída PWM mostra, em vez do tempo,
    /// a porcentagem de abertura na RPM da linha.
    /// </summary>
    internal abstract class MapaTempoInjecaoViewModel<TCarga> : MapaViewModel<AlternableTempoInjecao, TCarga, RPM>
        where TCarga : ModelBase, new()
    {
        /// <summary>
        /// isPwm only records that this is the PWM output's map; the constructor converts no cells,
        /// which is left to ChangeTempoPwm.
        /// </summary>
        protected MapaTempoInjecaoViewModel(IMapa<AlternableTempoInjecao, TCarga, RPM> mapa, bool isPwm)
            : base(mapa)
        {
            IsPwm = isPwm;
        }

        /// <summary>
        /// Verdadeiro para o mapa da saída PWM.
        /// </summary>
        public bool IsPwm { get; private set; }

        /// <summary>
        /// Clears the inherited VerificarValores flag; EnableMaxAndMinVerification below sets it
        /// back.
        /// </summary>
        public void DisableMaxAndMinVerification()
        {
            VerificarValores = false;
        }

        public void EnableMaxAndMinVerification()
        {
            VerificarValores = true;
        }

        /// <summary>
        /// Converte cada célula do tempo de injeção para a porcentagem de abertura na RPM da linha
        /// (<paramref name="toPwm"/>), ou da porcentagem de volta para o tempo.
        /// </summary>
        public void ChangeTempoPwm(bool toPwm)
        {
            // Rows form the outer loop because the conversion reference is the row's RPM, read
            // from linha.Linha.Rotacoes and used for every cell in that row.
            foreach (var linha in Mapa.AsGenericEnumerable())
            {
                foreach (var item in linha.AsGenericEnumerable())
                {
                    // While the map is in PWM form, Tempo holds the percentage: going to PWM
                    // overwrites it with the percentage, and going back reads it as the percentage
                    // to rebuild the time. Each call assumes the cells are in the other form, so
                    // two calls with the same argument must not follow each other.
                    if (toPwm)
                        item.Data.Tempo = item.Data.GetPercentageRelativeTo(linha.Linha.Rotacoes);
                    else
                        item.Data.SetTempoFromPorcentageRelativeTo(item.Data.Tempo, linha.Linha.Rotacoes);
                }
            }
        }
    }

    internal class MapaInjecaoTpsViewModel : MapaTempoInjecaoViewModel<TPS>
    {
        public MapaInjecaoTpsViewModel(IMapa<AlternableTempoInjecao, TPS, RPM> mapa, bool isPwm)
            : base(mapa, isPwm)
        {
        }
    }

    internal class MapaInjecaoMapViewModel : MapaTempoInjecaoViewModel<MAP>
    {
        public MapaInjecaoMapViewModel(IMapa<AlternableTempoInjecao, MAP, RPM> mapa, bool isPwm)
            : base(mapa, isPwm)
        {
        }
    }
}
