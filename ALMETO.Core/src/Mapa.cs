using System;
using System.Collections;
using System.Collections.Generic;

namespace ALMETO.Core
{
    /// <summary>
    /// Representa uma classe base para a representação de mapas de multi-dimensão
    /// que suporta indexação por carga e retorna dados tipados.
    /// </summary>
    /// <typeparam name="TData">
    /// O tipo do dado da tabela.
    /// </typeparam>
    /// <typeparam name="TCarga">
    /// O tipo da carga da tabela.
    /// </typeparam>
    /// <typeparam name="TLinha">
    /// O tipo da linha da tabela.
    /// </typeparam>
    [Serializable]
    public class Mapa<TData, TCarga, TLinha> 
        : ModelBase, IMapa<TData, TCarga, TLinha>
    {
        #region Fields

        private IDictionary<TLinha, IMapaLinhaItem<TData, TCarga, TLinha>> _linhaMapper;

        #endregion

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="Mapa{TData,TCarga,TLinha}"/>.
        /// </summary>
        public Mapa()
        {
            _linhaMapper = new Dictionary<TLinha, IMapaLinhaItem<TData, TCarga, TLinha>>();
        }

        /// <summary>
        /// Obtém ou atribui o valor completo da tabela.
        /// </summary>
        /// <param name="linha">
        /// A linha que será indexada.
        /// </param>
        /// <param name="carga">
        /// A carga da coluna que será indexada.
        /// </param>
        /// <returns>
        /// O valor contido em [<paramref name="linha"/>, <paramref name="carga"/>].
        /// </returns>
        public TData this[TLinha linha, TCarga carga]
        {
            get { return this[CoerceLinha(linha)][CoerceCarga(carga)]; }
            set
            {
                TLinha l = CoerceLinha(linha);
                if (!_linhaMapper.ContainsKey(l))
                    _linhaMapper[l] = new MapaLinhaItem<TData, TCarga, TLinha>(l);
                this[l][CoerceCarga(carga)] = value;
            }
        }

        /// <summary>
        /// Obtém um item que representa uma linha da mapa.
        /// </summary>
        /// <param name="linha">
        /// O tempo que identifica a linha.
        /// </param>
        /// <returns>
        /// Uma instância de <see cref="IMapaLinhaItem{TData,TCarga,TLinha}"/> que representa a linha.
        /// </returns>
        public IMapaLinhaItem<TData, TCarga, TLinha> this[TLinha linha]
        {
            get { return _linhaMapper[CoerceLinha(linha)]; }
        }

        /// <summary>
        /// Obtém o enumerador que enumera as mapas.
        /// </summary>
        /// <returns>
        /// Um objeto que enumera as linhas.
        /// </returns>
        public IEnumerator<IMapaLinhaItem<TData, TCarga, TLinha>> GetEnumerator()
        {
            return CreateEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return CreateEnumerator();
        }

        #region IFTable Implementation

        /// <summary>
        /// Obtém ou atribui o valor completo da tabela.
        /// </summary>
        /// <param name="linha">
        /// A carga da linha que será indexada.
        /// </param>
        /// <param name="carga">
        /// A carga da coluna que será indexada.
        /// </param>
        /// <returns>
        /// O valor contido em [<paramref name="linha"/>, <paramref name="carga"/>].
        /// </returns>
        public object this[object linha, object carga]
        {
            get { return this[(TLinha)linha, (TCarga)carga]; }
            set { this[(TLinha)linha, (TCarga)carga] = (TData)value; }
        }

        /// <summary>
        /// Obtém um item que representa uma linha da mapa.
        /// </summary>
        /// <param name="linha">
        /// O tempo que identifica a linha.
        /// </param>
        /// <returns>
        /// Uma instância de <see cref="IMapaLinhaItem"/> que representa a linha.
        /// </returns>
        public IMapaLinhaItem this[object linha]
        {
            get { return this[(TLinha)linha]; }
        }

        IEnumerator<IMapaLinhaItem> IEnumerable<IMapaLinhaItem>.GetEnumerator()
        {
            return CreateEnumerator();
        }

        #endregion

        protected virtual TLinha CoerceLinha(TLinha linha)
        {
            return linha;
        }

        protected virtual TCarga CoerceCarga(TCarga carga)
        {
            return carga;
        }

        private IEnumerator<IMapaLinhaItem<TData, TCarga, TLinha>> CreateEnumerator()
        {
            return new MapaEnumerator<TData, TCarga, TLinha>(_linhaMapper.Keys, this);
        }
    }
}
