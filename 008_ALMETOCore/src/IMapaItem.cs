namespace ALMETO.Core
{
    /// <summary>
    /// Representa um link entre uma <see cref="IMapaLinhaItem"/> e outro objeto do tipo <see cref="object"/> que representa a carga.
    /// </summary>
    public interface IMapaItem
    {
        /// <summary>
        /// Obtém a linha associada a este <see cref="IMapaItem"/>.
        /// </summary>
        object Linha { get;}
        /// <summary>
        /// Obtém a carga associada a este <see cref="IMapaItem"/>.
        /// </summary>
        object Carga { get;}
        /// <summary>
        /// Obtém o valor associado ao conjunto <see cref="Linha"/> e <see cref="Carga"/> deste <see cref="IMapaItem"/>.
        /// </summary>
        object Data { get;}
    }
}
