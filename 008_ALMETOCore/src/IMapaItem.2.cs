namespace ALMETO.Core
{
    public interface IMapaItem<TData, TCarga, TLinha> : IMapaItem
    {
        /// <summary>
        /// Obtém a linha associada a este <see cref="IMapaItem{TData, TCarga, TLinha}"/>.
        /// </summary>
        new TLinha Linha { get; }
        /// <summary>
        /// Obtém a carga associada a este <see cref="IMapaItem{TData, TCarga, TLinha}"/>.
        /// </summary>
        new TCarga Carga { get; }
        /// <summary>
        /// Obtém o valor associado ao conjunto <see cref="Linha"/> e <see cref="Carga"/> deste <see cref="IMapaItem{TData, TCarga, TLinha}"/>.
        /// </summary>
        new TData Data { get; }
    }
}
