using System;
using System.Collections;
using System.Collections.Generic;

namespace ALMETO.Core
{
    /// <summary>
    /// Representa uma classe que controla linhas de uma mapa.
    /// </summary>
    /// <typeparam name="TData">
    /// O tipo dos dados das colunas.
    /// </typeparam>
    /// <typeparam name="TCarga">
    /// O tipo da carga das colunas.
    /// </typeparam>
    /// <typeparam name="TLinha">
    /// O tipo da carga das linhas.
    /// </typeparam>
    [Serializable]
    public class MapaLinhaItem<TData, TCarga, TLinha>
        : IMapaLinhaItem<TData, TCarga, TLinha>
    {
        private IDictionary<TCarga, TData> _cargaDataMapper;

        /// <summary>
        /// Inicializa uma nova instância da classe
        /// <see cref="MapaLinhaItem{TData,TCarga,TLinha}"/>.
        /// </summary>
        public MapaLinhaItem(TLinha linha)
        {
            Linha = linha;
            _cargaDataMapper = new Dictionary<TCarga, TData>();
        }

        /// <summary>
        /// Obtém o valor da linha.
        /// </summary>
        public TLinha Linha { get; protected set; }

        /// <summary>
        /// Obtém ou atribui a celula correspondente para a carga.
        /// </summary>
        public TData this[TCarga carga]
        {
            get { return _cargaDataMapper[carga]; }
            set { _cargaDataMapper[carga] = value; }
        }

        /// <summary>
        /// Retorna um enumeração que enumera as celulas da linha.
        /// </summary>
        public IEnumerator<IMapaItem<TData, TCarga, TLinha>> GetEnumerator()
        {
            return CreateEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return CreateEnumerator();
        }

        #region Interface Implementations

        object IMapaLinhaItem.Linha
        {
            get { return Linha; }
        }

        public object this[object carga]
        {
            get { return this[(TCarga)carga]; }
            set { this[(TCarga)carga] = (TData)value; }
        }

        System.Collections.Generic.IEnumerator<IMapaItem> System.Collections.Generic.IEnumerable<IMapaItem>.GetEnumerator()
        {
            return CreateEnumerator();
        }

        #endregion

        private IEnumerator<IMapaItem<TData, TCarga, TLinha>> CreateEnumerator()
        {
            return new MapaLinhaEnumerator<TData, TCarga, TLinha>(_cargaDataMapper.Keys, this);
        }
    }
}
