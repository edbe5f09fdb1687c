using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace ALMETO.Infrastructure.InteractionRequests
{
    /// <summary>
    /// Mostra o contexto de um pedido de interação numa janela sobre a do elemento, pelo modelo do tipo do
    /// contexto. Modal, o contexto guarda a resposta do usuário quando o pedido volta; não modal (uma janela
    /// que acompanha a tela, como a janela da sonda no tempo real), o pedido volta logo. Só a confirmação da própria
    /// janela (<see cref="ConfirmationPopupWindowNotication"/>) tem OK, que a confirma, e Cancelar; as demais janelas
    /// têm Fechar. A janela fecha assim que o contexto fica confirmado (também pelos comandos do próprio contexto,
    /// como gravar uma calibração, ou pela tela, como a janela da sonda no fim do tempo real).
    /// </summary>
    public class PopupWindowAction : TriggerAction<FrameworkElement>
    {
        public PopupWindowAction()
        {
            IsModal = true;
        }

        public string Title { get; set; }

        public bool IsModal { get; set; }

        protected override void Invoke(object parameter)
        {
            var contexto = ((InteractionRequestedEventArgs)parameter).Context;
            var confirmacao = contexto as Confirmation;
            var botoes = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            var conteudo = new DockPanel { Margin = new Thickness(8) };
            DockPanel.SetDock(botoes, Dock.Bottom);
            conteudo.Children.Add(botoes);
            conteudo.Children.Add(new ContentPresenter { Content = contexto });
            var janela = new Window
            {
                Title = Title,
                Content = conteudo,
                Owner = Window.GetWindow(AssociatedObject),
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            PropertyChangedEventHandler fecharAoConfirmar = (s, e) =>
            {
                if (confirmacao.Confirmed)
                    janela.Close();
            };
            if (confirmacao != null)
                confirmacao.PropertyChanged += fecharAoConfirmar;
            var comOk = contexto is ConfirmationPopupWindowNotication;
            if (comOk)
            {
                var ok = new Button { Content = "OK", IsDefault = true, MinWidth = 80, Margin = new Thickness(4) };
                ok.Click += (s, e) => confirmacao.Confirmed = true;
                botoes.Children.Add(ok);
            }
            var fechar = new Button { Content = comOk ? "Cancelar" : "Fechar", IsCancel = true, MinWidth = 80, Margin = new Thickness(4) };
            if (!IsModal)
                fechar.Click += (s, e) => janela.Close();
            botoes.Children.Add(fechar);

            janela.Closed += (s, e) =>
            {
                if (confirmacao != null)
                    confirmacao.PropertyChanged -= fecharAoConfirmar;
            };

            if (IsModal)
                janela.ShowDialog();
            else
                janela.Show();
        }
    }
}
