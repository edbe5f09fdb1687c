using System.Collections;
using System.Collections.Generic;
namespace ALMETO.Core
{
    /// <summary>
    ///Representa uma linha. As <see cref="IMapaItem"/> desta linha podem ser percorridas com um <see cref="IEnumerator"/>.
    ///Cada linha possue um objeto Linha identificador único.
    /// </summary>
    public interface IMapaLinhaItem : IEnumerable<IMapaItem>
    {
        /// <summary>
        /// A linha ao qual este <see cref="IMapaLinhaItem"/> se refere. (x, carga)
        /// </summary>
        object Linha { get; }
        /// <summary>
        /// Recupera uma referencia a um <see cref="IMapaItem"/> no enumerador
        /// deste <see cref="IMapaLinhaItem"/> com a carga igual ao valor especificado.
        /// </summary>
        /// <param name="carga">O tipo da carga é livre.</param>
        /// <returns></returns>
        object this[object carga]
        {
            get;
            set;
        }
    }
}
