using System;
using System.Collections.Generic;
using ObjectExtensions;

namespace UIInteractionService.Interfaces
{
    /// <summary>
    /// Representa um filtro para abrir ou salvar arquivos
    /// </summary>
    /// <remarks>
    /// Você pode setar uma única <see cref="System.String" /> como extensão: new <see cref="FileFilter" />("a", null), ou múltiplas extensões:
    /// new <see cref="FileFilter" />(new[] { "a", "b", "c" }, null)
    /// </remarks> 
    public struct FileFilter
    {
        /// <summary>
        /// Obtém as extensões do arquivo.
        /// </summary>
        public IEnumerable<string> Extensions { get; private set; }

        /// <summary>
        /// Obtém a descrição do filtro.
        /// </summary>
        /// <remarks>
        /// Você pode atribuir um valor nulo caso deseje que a descrição dos filtros sejam setadas pelo sistema.
        /// </remarks>
        public string Description { get; private set; }

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="T:UIInteractionService.Interfaces.FileFilter" />.
        /// </summary>
        /// <exception cref="T:System.ArgumentNullException">
        ///     <para><paramref name="extensions" /> is <see langword="null" />.</para>
        /// </exception>
        /// <param name="extensions">extensões de arquivo a serem filtradas</param>
        /// <param name="description">descrição do filtro</param>
        public FileFilter(IEnumerable<string> extensions, string description) : this()
        {
            if (extensions == null)
            {
                throw new ArgumentNullException(nameof(extensions), "Deve ser setado ao menos uma extensão de arquivo!");
            }

            Extensions = extensions;
            Description = description;
        }

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="T:UIInteractionService.Interfaces.FileFilter" />.
        /// </summary>
        /// <param name="extension">extensão de arquivo a ser filtrada</param>
        /// <param name="description">descrição do filtro</param>
        public FileFilter(string extension, string description)
            : this(extension.ToIEnumerable(), description) { }

        /// <summary>
        /// Cria um novo <see cref="FileFilter" />; O primeiro parâmetro é sempre a descrição.
        /// </summary>
        public static FileFilter Create(string description, params string[] extensions)
        {
            return new FileFilter(extensions, description);
        }
    }
}
