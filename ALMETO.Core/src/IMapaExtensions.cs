using System.Collections.Generic;

namespace ALMETO.Core
{
    /// <summary>
    /// Contém os métodos de extensão para os mapas.
    /// </summary>
    public static class IMapaExtensions
    {
        /// <summary>
        /// Converte o mapa em um tipo genérico.
        /// </summary>
        /// <typeparam name="TData">
        /// O tipo do dado nas celulas do mapa.
        /// </typeparam>
        /// <typeparam name="TCarga">
        /// O tipo da carga das colunas de carga do mapa.
        /// </typeparam>
        /// <typeparam name="TLinha">
        /// O tipo da linha das celulas do mapa.
        /// </typeparam>
        /// <param name="mapa">
        /// O mapa que será convertido.
        /// </param>
        /// <returns>
        /// O mapa convertido para um tipo genérico.
        /// </returns>
        public static IEnumerable<IMapaLinhaItem<TData, TCarga, TLinha>> AsGenericEnumerable<TData, TCarga, TLinha>(this IMapa<TData, TCarga, TLinha> mapa)
        {
            return mapa;
        }

        /// <summary>
        /// Converte a linha em um tipo genérico.
        /// </summary>
        /// <typeparam name="TData">
        /// O tipo da coluna da linha.
        /// </typeparam>
        /// <typeparam name="TCarga">
        /// O tipo da carga da coluna da linha.
        /// </typeparam>
        /// <typeparam name="TLinha">
        /// O tipo da carga da linha.
        /// </typeparam>
        /// <param name="linha">
        /// A linha que será convertida.
        /// </param>
        /// <returns>
        /// A linha convertida para um tipo genérico.
        /// </returns>
        public static IEnumerable<IMapaItem<TData, TCarga, TLinha>> AsGenericEnumerable<TData, TCarga, TLinha>(this IMapaLinhaItem<TData, TCarga, TLinha> linha)
        {
            return linha;
        }
    }
}
