using System.Collections;
using System.Collections.Generic;

namespace ALMETO.Core
{
    /// <summary>
    /// Representa uma enumerador que percorre uma linha da mapa e suporta pasividade tipada.
    /// </summary>
    /// <typeparam name="TData">
    /// O tipo das colunas.
    /// </typeparam>
    /// <typeparam name="TCarga">
    /// O tipo da carga das colunas da linha.
    /// </typeparam>
    /// <typeparam name="TLinha">
    /// O tipo da carga da linha.
    /// </typeparam>
    public class MapaLinhaEnumerator<TData, TCarga, TLinha> : IEnumerator<IMapaItem<TData, TCarga, TLinha>>
    {
        private IEnumerator<TCarga> _cargas;
        private IMapaLinhaItem<TData, TCarga, TLinha> _linha;

        /// <summary>
        /// Inicializa um nova instância da classe <see cref="MapaLinhaEnumerator{TData,TCarga,TLinha}"/>.
        /// </summary>
        /// <param name="cargas">
        /// Uma enumeração das coluna da linha.
        /// </param>
        /// <param name="linha">
        /// A linha para ser enumerada.
        /// </param>
        public MapaLinhaEnumerator(IEnumerable<TCarga> cargas, IMapaLinhaItem<TData, TCarga, TLinha> linha)
        {
            _cargas = cargas.GetEnumerator();
            _linha = linha;
        }

        /// <summary>
        /// Obtém a celula atual.
        /// </summary>
        public IMapaItem<TData, TCarga, TLinha> Current
        {
            get { return GetCurrent(); }
        }

        /// <summary>
        /// Libera o enumerador das cargas.
        /// </summary>
        public void Dispose() { _cargas.Dispose(); }

        object IEnumerator.Current
        {
            get { return GetCurrent(); }
        }

        /// <summary>
        /// Move para a próxima celula da linha.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> se o enumerador foi movido para a próxima celula;
        /// <see langword="false"/> caso não haja mais celulas disponíveis na linha.
        /// </returns>
        public bool MoveNext()
        {
            return _cargas.MoveNext();
        }

        /// <summary>
        /// Redefine o enumerador para a posição do primiero item (posição 0) da linha.
        /// </summary>
        public void Reset()
        {
            _cargas.Reset();
        }

        public IMapaItem<TData, TCarga, TLinha> GetCurrent()
        {
            TCarga c = _cargas.Current;
            return new MapaItem<TData, TCarga, TLinha>(_linha.Linha, c, _linha[c]);
        }
    }
}
