using System.Collections.Generic;

namespace ALMETO.Core
{
    /// <summary>
    /// Representa um enumerador imutavel que permite percorrer os dados da tabela.
    /// </summary>
    /// <typeparam name="TData">
    /// O tipo dos dados da tabela.
    /// </typeparam>
    /// <typeparam name="TCarga">
    /// O tipo das cargas da tabela.
    /// </typeparam>
    /// <typeparam name="TLinha">
    /// O tipo da linha da tabela.
    /// </typeparam>
    public class MapaEnumerator<TData, TCarga, TLinha> : IEnumerator<IMapaLinhaItem<TData, TCarga, TLinha>>
    {
        private IEnumerator<TLinha> _linhas;
        private IMapa<TData, TCarga, TLinha> _mapa;

        /// <summary>
        /// Inicializa uma nova instância da classe
        /// <see cref="MapaEnumerator{TData,TCarga,TLinha}"/>.
        /// </summary>
        /// <param name="linhas">
        /// Uma enumeração das linhas.
        /// </param>
        /// <param name="mapa">
        /// O mapa que será enumerado.
        /// </param>
        public MapaEnumerator(IEnumerable<TLinha> linhas, IMapa<TData, TCarga, TLinha> mapa)
        {
            _linhas = linhas.GetEnumerator();
            _mapa = mapa;
        }

        /// <summary>
        /// Obtém a linha atual.
        /// </summary>
        public IMapaLinhaItem<TData, TCarga, TLinha> Current
        {
            get { return GetCurrent(); }
        }

        /// <summary>
        /// Libera o enumerador das linhas.
        /// </summary>
        public void Dispose() { _linhas.Dispose(); }

        object System.Collections.IEnumerator.Current
        {
            get { return GetCurrent(); }
        }

        /// <summary>
        /// Move para a próxima linha do mapa.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> se o enumerador foi movido para a próxima linha;
        /// <see langword="false"/> caso não haja mais linhas no mapa.
        /// </returns>
        public bool MoveNext()
        {
            return _linhas.MoveNext();
        }

        /// <summary>
        /// Redefine o enumerador para a posição do inicio do mapa.
        /// </summary>
        public void Reset()
        {
            _linhas.Reset();
        }

        private IMapaLinhaItem<TData, TCarga, TLinha> GetCurrent()
        {
            return _mapa[_linhas.Current];
        }
    }
}
