using System;
using System.Windows;
using System.Windows.Interactivity;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace ALMETO.Infrastructure.InteractionRequests
{
    /// <summary>
    /// Dispara as suas ações cada vez que o pedido de interação em <see cref="SourceObject"/> é levantado (o
    /// evento Raised de um InteractionRequest), com os argumentos do evento, que trazem o contexto do pedido.
    /// </summary>
    public class InteractionRequestTrigger : System.Windows.Interactivity.TriggerBase
    {
        public static readonly DependencyProperty SourceObjectProperty = DependencyProperty.Register("SourceObject", typeof(object), typeof(InteractionRequestTrigger), new PropertyMetadata(null, OnSourceObjectChanged));

        public object SourceObject
        {
            get { return GetValue(SourceObjectProperty); }
            set { SetValue(SourceObjectProperty, value); }
        }

        private static void OnSourceObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var trigger = (InteractionRequestTrigger)d;
            var handler = new EventHandler<InteractionRequestedEventArgs>(trigger.OnRaised);
            if (e.OldValue != null)
                e.OldValue.GetType().GetEvent("Raised").RemoveEventHandler(e.OldValue, handler);
            if (e.NewValue != null)
                e.NewValue.GetType().GetEvent("Raised").AddEventHandler(e.NewValue, handler);
        }

        private void OnRaised(object sender, InteractionRequestedEventArgs e)
        {
            InvokeActions(e);
        }
    }
}
