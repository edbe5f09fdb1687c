using System.Collections.Generic;

namespace UIInteractionService.Interfaces
{
    /// <summary>
    /// Define um contrato para interação com o usuário
    /// </summary>
    public interface IUIInteractionService
    {
        /// <summary>
        /// Exibe uma mensagem informativa ao usuário
        /// </summary>
        /// <param name="title">Título</param>
        /// <param name="message">Mensagem</param>
        void ShowMessage(string title, string message);

        /// <summary>
        /// Exibe uma mensagem informativa ao usuário
        /// </summary>
        /// <param name="title">Título</param>
        /// <param name="message">Mensagem</param>
        /// <param name="icon">Ícone</param>
        void ShowMessage(string title, string message, MessageIcon icon);

        /// <summary>
        /// Confirma uma operação com o usuário
        /// </summary>
        /// <param name="title">Título</param>
        /// <param name="message">Mensagem</param>
        bool ConfirmOperation(string title, string message);

        /// <summary>
        /// Confirma uma operação com o usuário
        /// </summary>
        /// <param name="title">Título</param>
        /// <param name="message">Mensagem</param>
        /// <param name="icon">Ícone</param>
        bool ConfirmOperation(string title, string message, MessageIcon icon);

        /// <summary>
        /// Solicita uma confirmação ao usuário, caso na operação estiver setada como cancelável, a mesma pode não ser confirmada (nula).
        /// </summary>
        /// <param name="title">Título</param>
        /// <param name="message">Mensagem</param>
        bool? ConfirmCancelableOperation(string title, string message);

        /// <summary>
        /// Solicita uma confirmação ao usuário, caso na operação estiver setada como cancelável, a mesma pode não ser confirmada (nula).
        /// </summary>
        /// <param name="title">Título</param>
        /// <param name="message">Mensagem</param>
        /// <param name="icon">Ícone</param>
        bool? ConfirmCancelableOperation(string title, string message, MessageIcon icon);

        /// <summary>
        /// Solicita um valor numérico ao usuário
        /// </summary>
        /// <param name="title">Título</param>
        /// <param name="message">Mensagem</param>
        decimal NumericInput(string title, string message);

        /// <summary>
        /// Solicita uma mensagem ao usuário
        /// </summary>
        /// <param name="title">Título</param>
        /// <param name="message">Mensagem</param>
        string StringInput(string title, string message);

        /// <summary>
        /// Abre uma tela para o usuário abrir um arquivo
        /// </summary>
        /// <param name="initialDirectory">Diretório inicial a ser aberto</param>
        /// <param name="filters">Filtros</param>
        string OpenFile(string initialDirectory = null, params FileFilter[] filters);

        string OpenDirectory();

        /// <summary>
        /// Abre uma tela para o usuário abrir diversos arquivos
        /// </summary>
        /// <param name="initialDirectory">Diretório inicial a ser aberto</param>
        /// <param name="filters">Filtros</param>
        IList<string> OpenFiles(string initialDirectory = null, params FileFilter[] filters);

        /// <summary>
        /// Abre uma tela para o usuário salvar um arquivo
        /// </summary>
        /// <param name="initialDirectory">Diretório inicial a ser aberto</param>
        /// <param name="fileName">Nome do arquivo</param>
        /// <param name="filters">Filtros</param>
        string SaveFile(string initialDirectory = null, string fileName = null, params FileFilter[] filters);

        /// <summary>
        /// Envia um E-Mail para o usuário solicitar contato.
        /// </summary>
        /// <param name="subject">Assunto do E-Mail</param>
        /// <param name="body">Corpo do E-Mail</param>
        /// <param name="destinations">Destinatários</param>
        void SendMail(string subject, string body, IEnumerable<string> destinations);

        /// <summary>
        /// Envia um E-Mail para o usuário solicitar contato.
        /// </summary>
        /// <param name="subject">Assunto do E-Mail</param>
        /// <param name="body">Corpo do E-Mail</param>
        /// <param name="destinations">Destinatários</param>
        /// <param name="attachments">Anexos para o E-Mail</param>
        void SendMail(string subject, string body, IEnumerable<string> destinations, IEnumerable<string> attachments);
    }

    /// <summary>
    /// Ícone da mensagem a ser exibida ao usuário
    /// </summary>
    public enum MessageIcon
    {
        None = 0,
        Error = 1,
        Question = 2,
        Warning = 3,
        Information = 4
    }
}
