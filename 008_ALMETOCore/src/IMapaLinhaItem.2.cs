using System.Collections;
using System.Collections.Generic;
namespace ALMETO.Core
{
    /// <summary>
    ///Representa uma linha. As <see cref="IMapaItem{TData, TCarga, TLinha}"/> desta linha podem ser percorridas com um <see cref="IEnumerator"/>.
    ///Cada linha possue um objeto Linha identificador único.
    /// </summary>
    /// <typeparam name="TLinha">Representa uma linha do mapa na forma (y, x).</typeparam>
    /// <typeparam name="TCarga">Representa uma carga na forma (x, y).</typeparam>
    /// <typeparam name="TData">Representa o valor de uma célula do mapa (Tempo injeção, Avanço de ignição).</typeparam>
    public interface IMapaLinhaItem<TData, TCarga, TLinha> : IMapaLinhaItem, IEnumerable<IMapaItem>, IEnumerable, IEnumerable<IMapaItem<TData, TCarga, TLinha>>
    {
        /// <summary>
        /// A linha ao qual este <see cref="IMapaLinhaItem{TData, TCarga, TLinha}"/> se refere. (x, carga)
        /// </summary>
        new TLinha Linha { get; }
        /// <summary>
        /// Recupera uma referencia a um <see cref="IMapaItem"/> no enumerador
        /// deste <see cref="IMapaLinhaItem{TData, TCarga, TLinha}"/> com a carga igual ao valor especificado.
        /// </summary>
        /// <param name="carga">O tipo da carga é livre.</param>
        /// <returns></returns>
        new TData this[TCarga carga]
        {
            get;
            set;
        }
    }
}
