using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using UIInteractionService.Interfaces;

namespace UIInteractionService.Implementation
{
    /// <summary>
    /// Interação com o usuário pelas janelas do Windows: mensagens, confirmações, entrada de texto e de
    /// número, escolha de arquivos e pastas, e e-mail pelo programa de e-mail do usuário.
    /// </summary>
    public class UIInteractionService : IUIInteractionService
    {
        public void ShowMessage(string title, string message)
        {
            ShowMessage(title, message, MessageIcon.Information);
        }

        public void ShowMessage(string title, string message, MessageIcon icon)
        {
            MessageBox.Show(message, title, MessageBoxButton.OK, ToImage(icon));
        }

        public bool ConfirmOperation(string title, string message)
        {
            return ConfirmOperation(title, message, MessageIcon.Question);
        }

        public bool ConfirmOperation(string title, string message, MessageIcon icon)
        {
            return MessageBox.Show(message, title, MessageBoxButton.YesNo, ToImage(icon)) == MessageBoxResult.Yes;
        }

        public bool? ConfirmCancelableOperation(string title, string message)
        {
            return ConfirmCancelableOperation(title, message, MessageIcon.Question);
        }

        public bool? ConfirmCancelableOperation(string title, string message, MessageIcon icon)
        {
            switch (MessageBox.Show(message, title, MessageBoxButton.YesNoCancel, ToImage(icon)))
            {
                case MessageBoxResult.Yes:
                    return true;
                case MessageBoxResult.No:
                    return false;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Solicita um valor numérico ao usuário; zero quando ele cancela ou não digita um número.
        /// </summary>
        public decimal NumericInput(string title, string message)
        {
            decimal value;
            decimal.TryParse(StringInput(title, message), out value);
            return value;
        }

        public string StringInput(string title, string message)
        {
            return Interaction.InputBox(message, title);
        }

        /// <summary>
        /// Abre uma tela para o usuário abrir um arquivo; nulo quando ele cancela.
        /// </summary>
        public string OpenFile(string initialDirectory = null, params FileFilter[] filters)
        {
            var dialog = new OpenFileDialog { InitialDirectory = initialDirectory, Filter = ToFilter(filters) };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        /// <summary>
        /// Abre uma tela para o usuário escolher uma pasta; nulo quando ele cancela.
        /// </summary>
        public string OpenDirectory()
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.SelectedPath : null;
            }
        }

        /// <summary>
        /// Abre uma tela para o usuário abrir diversos arquivos; nenhum quando ele cancela.
        /// </summary>
        public IList<string> OpenFiles(string initialDirectory = null, params FileFilter[] filters)
        {
            var dialog = new OpenFileDialog { InitialDirectory = initialDirectory, Filter = ToFilter(filters), Multiselect = true };
            return dialog.ShowDialog() == true ? dialog.FileNames : new string[0];
        }

        /// <summary>
        /// Abre uma tela para o usuário salvar um arquivo; nulo quando ele cancela.
        /// </summary>
        public string SaveFile(string initialDirectory = null, string fileName = null, params FileFilter[] filters)
        {
            var dialog = new SaveFileDialog { InitialDirectory = initialDirectory, FileName = fileName, Filter = ToFilter(filters) };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        public void SendMail(string subject, string body, IEnumerable<string> destinations)
        {
            Process.Start("mailto:" + string.Join(";", destinations) + "?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(body));
        }

        /// <summary>
        /// Abre a mensagem no programa de e-mail do usuário e, como um link mailto não leva anexos, mostra
        /// cada anexo na sua pasta para que o usuário o junte à mensagem.
        /// </summary>
        public void SendMail(string subject, string body, IEnumerable<string> destinations, IEnumerable<string> attachments)
        {
            SendMail(subject, body, destinations);
            foreach (var attachment in attachments)
            {
                Process.Start("explorer.exe", "/select,\"" + attachment + "\"");
            }
        }

        private static MessageBoxImage ToImage(MessageIcon icon)
        {
            return new[] { MessageBoxImage.None, MessageBoxImage.Error, MessageBoxImage.Question, MessageBoxImage.Warning, MessageBoxImage.Information }[(int)icon];
        }

        // O filtro das telas de arquivo: "descrição|*.a;*.b|...", com o padrão como descrição quando ela falta.
        private static string ToFilter(IEnumerable<FileFilter> filters)
        {
            return string.Join("|", filters.Select(filter =>
            {
                var pattern = string.Join(";", filter.Extensions.Select(extension => "*." + extension.TrimStart('.')));
                return (filter.Description ?? pattern) + "|" + pattern;
            }));
        }
    }
}
