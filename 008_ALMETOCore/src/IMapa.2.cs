using System.Collections;
using System.Collections.Generic;

namespace ALMETO.Core
{
    public interface IMapa<TData, TCarga, TLinha> : IMapa, IEnumerable<IMapaLinhaItem>, IEnumerable, IEnumerable<IMapaLinhaItem<TData, TCarga, TLinha>>
    {
        /// <summary>
        /// Obtém ou define um valor associado a linha e carga deste <see cref="IMapa{TData, TCarga, TLinha}"/>.
        /// </summary>
        /// <param name="linha">Linha x</param>
        /// <param name="carga">Carga y</param>
        /// <returns></returns>
        new TData this[TLinha linha, TCarga carga]
        {
            get;
            set;
        }
        /// <summary>
        /// Retorna um <see cref="IMapaLinhaItem{TData, TCarga, TLinha}"/> relacionado com a linha (x; y) especificada. 
        /// </summary>
        /// <param name="linha">Representação de uma linha (x; y)</param>
        /// <returns></returns>
        new IMapaLinhaItem<TData, TCarga, TLinha> this[TLinha linha]
        {
            get;
        }
    }
}
