using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace ALMETO.Infrastructure.InteractionRequests
{
    /// <summary>
    /// O contexto de uma janela de confirmação, que o usuário confirma com o OK da janela ou cancela:
    /// <see cref="Result"/> diz como ele a fechou (cancelar, até que ele confirme).
    /// </summary>
    public class ConfirmationPopupWindowNotication : Confirmation
    {
        public enum ResultOptions
        {
            Cancel,
            Ok
        }

        public ResultOptions Result
        {
            get { return Confirmed ? ResultOptions.Ok : ResultOptions.Cancel; }
            set { Confirmed = value == ResultOptions.Ok; }
        }
    }
}
