using System;

namespace ALMETO.Core
{
    /// <summary>
    /// Representa a classe base para os itens do mapa.
    /// </summary>
    /// <typeparam name="TData">
    /// O tipo do dado nas celulas da linha.
    /// </typeparam>
    /// <typeparam name="TCarga">
    /// O tipo da carga das celulas.
    /// </typeparam>
    /// <typeparam name="TLinha">
    /// O tipo da linha das celulas.
    /// </typeparam>
    [Serializable]
    public class MapaItem<TData, TCarga, TLinha> 
        : IMapaItem<TData, TCarga, TLinha>
    {
        public MapaItem(TLinha linha, TCarga carga, TData data)
        {
            Linha = linha;
            Carga = carga;
            Data = data;
        }

        /// <summary>
        /// Obtém valor tipado da linha.
        /// </summary>
        public TLinha Linha { get; protected set; }

        /// <summary>
        /// Obtém valor tipado da carga.
        /// </summary>
        public TCarga Carga { get; protected set; }

        /// <summary>
        /// Obtém o valor tipado.
        /// </summary>
        public TData Data { get; protected set; }

        object IMapaItem.Linha
        {
            get { return Linha; }
        }

        object IMapaItem.Carga
        {
            get { return Carga; }
        }

        object IMapaItem.Data
        {
            get { return Data; }
        }
    }
}
