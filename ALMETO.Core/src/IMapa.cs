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
        /// Obtém a linha associada a este <see cref="IMapaItem{TData, TCarga, TLinha}"/>.
        /// </summary>
        new TLinha Linha { get; }

        /// <summary>
        /// Obtém valor tipado da carga.
        /// Obtém a carga associada a este <see cref="IMapaItem{TData, TCarga, TLinha}"/>.
        /// </summary>
        new TCarga Carga { get; }

        /// <summary>
        /// Obtém o valor tipado.
        /// Obtém o valor associado ao conjunto <see cref="Linha"/> e <see cref="Carga"/> deste <see cref="IMapaItem{TData, TCarga, TLinha}"/>.
        /// </summary>
        new TData Data { get; }

        #endregion
    }

    /// <summary>
    /// Representa a classe base para os itens do mapa.
    /// Representa um link entre uma <see cref="IMapaLinhaItem"/> e outro objeto do tipo <see cref="object"/> que representa a carga.
    /// </summary>
    public interface IMapaItem
    {
        /// <summary>
        /// Obtém o valor da linha.
        /// Obtém a linha associada a este <see cref="IMapaItem"/>.
        /// </summary>
        object Linha { get; }

        /// <summary>
        /// Obtém o valor da carga.
        /// Obtém a carga associada a este <see cref="IMapaItem"/>.
        /// </summary>
        object Carga { get; }

        /// <summary>
        /// Obtém o valor.
        /// Obtém o valor associado ao conjunto <see cref="Linha"/> e <see cref="Carga"/> deste <see cref="IMapaItem"/>.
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
    ///Representa uma linha. As <see cref="IMapaItem{TData, TCarga, TLinha}"/> desta linha podem ser percorridas com um <see cref="IEnumerator"/>.
    ///Cada linha possue um objeto Linha identificador único.
    /// </summary>
    /// <typeparam name="TData">
    /// The type of the column items time.
    /// Representa o valor de uma célula do mapa (Tempo injeção, Avanço de ignição).
    /// </typeparam>
    /// <typeparam name="TCarga">
    /// The column carga.
    /// Representa uma carga na forma (x, y).
    /// </typeparam>
    /// <typeparam name="TLinha">
    /// The row carga.
    /// Representa uma linha do mapa na forma (y, x).
    /// </typeparam>
    public interface IMapaLinhaItem<TData, TCarga, TLinha> : IMapaLinhaItem, IEnumerable<IMapaItem>, IEnumerable, IEnumerable<IMapaItem<TData, TCarga, TLinha>>
    {
        #region Properties

        /// <summary>
        /// Obtém valor tipado da linha.
        /// A linha ao qual este <see cref="IMapaLinhaItem{TData, TCarga, TLinha}"/> se refere. (x, carga)
        /// </summary>
        new TLinha Linha { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Obtém ou atribui o dado.
        /// Recupera uma referencia a um <see cref="IMapaItem"/> no enumerador
        /// deste <see cref="IMapaLinhaItem{TData, TCarga, TLinha}"/> com a carga igual ao valor especificado.
        /// </summary>
        /// <param name="carga">
        /// A carga que identifica o dado.
        /// O tipo da carga é livre.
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
    ///Representa uma linha. As <see cref="IMapaItem"/> desta linha podem ser percorridas com um <see cref="IEnumerator"/>.
    ///Cada linha possue um objeto Linha identificador único.
    /// </summary>
    public interface IMapaLinhaItem : IEnumerable<IMapaItem>
    {
        #region Properties

        /// <summary>
        /// Obtém o valor da linha.
        /// A linha ao qual este <see cref="IMapaLinhaItem"/> se refere. (x, carga)
        /// </summary>
        object Linha { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Obtém ou atribui o dado.
        /// Recupera uma referencia a um <see cref="IMapaItem"/> no enumerador
        /// deste <see cref="IMapaLinhaItem"/> com a carga igual ao valor especificado.
        /// </summary>
        /// <param name="carga">
        /// A carga que identifica o dado.
        /// O tipo da carga é livre.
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
    public interface IMapa<TData, TCarga, TLinha> : IMapa, IEnumerable<IMapaLinhaItem>, IEnumerable, IEnumerable<IMapaLinhaItem<TData, TCarga, TLinha>>
    {
        #region Properties

        /// <summary>
        /// Obtém ou atribui o dado.
        /// Obtém ou define um valor associado a linha e carga deste <see cref="IMapa{TData, TCarga, TLinha}"/>.
        /// </summary>
        /// <param name="linha">
        /// O tempo que identifica a linha.
        /// Linha x
        /// </param>
        /// <param name="carga">
        /// A carga que identifica a coluna.
        /// Carga y
        /// </param>
        /// <returns>
        /// O dado na interseção da linha e a coluna especifica pelas cargas.
        /// </returns>
        new TData this[TLinha linha, TCarga carga] { get; set; }

        /// <summary>
        /// Obtém um item que representa uma linha da mapa.
        /// Retorna um <see cref="IMapaLinhaItem{TData, TCarga, TLinha}"/> relacionado com a linha (x; y) especificada. 
        /// </summary>
        /// <param name="linha">
        /// O tempo que identifica a linha.
        /// Representação de uma linha (x; y)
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
