// Stand-in for Prism 4's Notification and Confirmation, written from this repository's callers: the
// context of an interaction request, which the dialog binds to (so it raises PropertyChanged), and
// the one that holds whether the user confirmed.
using Microsoft.Practices.Prism.ViewModel;

namespace Microsoft.Practices.Prism.Interactivity.InteractionRequest
{
    public class Notification : NotificationObject
    {
    }

    public class Confirmation : Notification
    {
        private bool _confirmed;

        public bool Confirmed
        {
            get { return _confirmed; }
            set
            {
                _confirmed = value;
                RaisePropertyChanged(() => Confirmed);
            }
        }
    }
}
