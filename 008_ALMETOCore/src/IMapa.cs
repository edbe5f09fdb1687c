using System.Collections;
using System.Collections.Generic;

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
    public interface IMapaItem<TData, TCarga, TLinha> : IMapaItem
    {
        #region Properties

        /// <summary>
        /// Obtém valor tipado da linha.
        /// </summary>
        new TLinha Linha { get; }

        /// <summary>
        /// Obtém valor tipado da carga.
        /// </summary>
        new TCarga Carga { get; }

        /// <summary>
        /// Obtém o valor tipado.
        /// </summary>
        new TData Data { get; }

        #endregion
    }

    /// <summary>
    /// Representa a classe base para os itens do mapa.
    /// </summary>
    public interface IMapaItem
    {
        /// <summary>
        /// Obtém o valor da linha.
        /// </summary>
        object Linha { get; }

        /// <summary>
        /// Obtém o valor da carga.
        /// </summary>
        object Carga { get; }

        /// <summary>
        /// Obtém o valor.
        /// </summary>
        object Data { get; }
    }

    /// <summary>
    /// <para>
    /// Represents one basic cell of Mapa object that encapsulates the dictionary with its data.
    /// </para>
    /// <para>
    /// Also provides pasivity methods that returns IEnumerable typed variables with the data
    /// on this item.
    /// </para>
    /// </summary>
    /// <typeparam name="TData">
    /// The type of the column items time.
    /// </typeparam>
    /// <typeparam name="TCarga">
    /// The column carga.
    /// </typeparam>
    /// <typeparam name="TLinha">
    /// The row carga.
    /// </typeparam>
    public interface IMapaLinhaItem<TData, TCarga, TLinha> : IMapaLinhaItem
    {
        #region Properties

        /// <summary>
        /// Obtém valor tipado da linha.
        /// </summary>
        new TLinha Linha { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Obtém ou atribui o dado.
        /// </summary>
        /// <param name="carga">
        /// A carga que identifica o dado.
        /// </param>
        /// <returns>
        /// O dado associado em <paramref name="carga"/>.
        /// </returns>
        new TData this[TCarga carga] { get; set; }

        /// <summary>
        /// Obtém a enumeração dos valores da linha.
        /// </summary>
        /// <returns>
        /// Uma enumeração onde cada valor da linha é representado por uma instância de um objeto <see cref="IMapaItem"/>.
        /// </returns>
        new IEnumerator<IMapaItem<TData, TCarga, TLinha>> GetEnumerator();

        #endregion
    }

    /// <summary>
    /// Representa a classe base para as linhas do mapa.
    /// </summary>
    public interface IMapaLinhaItem : IEnumerable<IMapaItem>
    {
        #region Properties

        /// <summary>
        /// Obtém o valor da linha.
        /// </summary>
        object Linha { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Obtém ou atribui o dado.
        /// </summary>
        /// <param name="carga">
        /// A carga que identifica o dado.
        /// </param>
        /// <returns>
        /// O dado associado em <paramref name="carga"/>.
        /// </returns>
        object this[object carga] { get; set; }

        #endregion
    }

    /// <summary>
    /// Representa a interface para um mapa de dados com duas cargas.
    /// </summary>
    /// <typeparam name="TData">
    /// O tipo do dado.
    /// </typeparam>
    /// <typeparam name="TCarga">
    /// O tipo da coluna de carga.
    /// </typeparam>
    /// <typeparam name="TLinha">
    /// O tipo da coluna de linha.
    /// </typeparam>
    public interface IMapa<TData, TCarga, TLinha> : IMapa, IEnumerable<IMapaLinhaItem<TData, TCarga, TLinha>>
    {
        #region Properties

        /// <summary>
        /// Obtém ou atribui o dado.
        /// </summary>
        /// <param name="linha">
        /// O tempo que identifica a linha.
        /// </param>
        /// <param name="carga">
        /// A carga que identifica a coluna.
        /// </param>
        /// <returns>
        /// O dado na interseção da linha e a coluna especifica pelas cargas.
        /// </returns>
        new TData this[TLinha linha, TCarga carga] { get; set; }

        /// <summary>
        /// Obtém um item que representa uma linha da mapa.
        /// </summary>
        /// <param name="linha">
        /// O tempo que identifica a linha.
        /// </param>
        /// <returns>
        /// Uma instância de <see cref="IMapaLinhaItem"/> que representa a linha.
        /// </returns>
        new IMapaLinhaItem<TData, TCarga, TLinha> this[TLinha linha] { get; }

        #endregion
    }

    /// <summary>
    /// Representa a interface para um mapa de dados com duas cargas.
    /// </summary>
    public interface IMapa : IEnumerable<IMapaLinhaItem>
    {
        #region Properties

        /// <summary>
        /// Obtém ou atribui o dado.
        /// </summary>
        /// <param name="linha">
        /// O tempo que identifica a linha.
        /// </param>
        /// <param name="carga">
        /// A carga que identifica a coluna.
        /// </param>
        /// <returns>
        /// O dado na interseção da linha e a coluna especifica pelas cargas.
        /// </returns>
        object this[object linha, object carga] { get; set; }

        /// <summary>
        /// Obtém um item que representa uma linha da mapa.
        /// </summary>
        /// <param name="linha">
        /// O tempo que identifica a linha.
        /// </param>
        /// <returns>
        /// Uma instância de <see cref="IMapaLinhaItem"/> que representa a linha.
        /// </returns>
        IMapaLinhaItem this[object linha] { get; }

        #endregion
    }
}
