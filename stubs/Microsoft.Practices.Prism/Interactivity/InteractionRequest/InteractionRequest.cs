// Stand-in for Prism 4's InteractionRequest<T>, written from this repository's callers: the view model
// raises a request with its context, and the view that listens to Raised shows it (a modal dialog, so
// the context holds the user's answer when Raise returns).
using System;

namespace Microsoft.Practices.Prism.Interactivity.InteractionRequest
{
    public class InteractionRequest<T> where T : Notification
    {
        public event EventHandler<InteractionRequestedEventArgs> Raised;

        public void Raise(T context)
        {
            var handler = Raised;
            if (handler != null)
                handler(this, new InteractionRequestedEventArgs(context));
        }
    }

    public class InteractionRequestedEventArgs : EventArgs
    {
        public InteractionRequestedEventArgs(Notification context)
        {
            Context = context;
        }

        public Notification Context { get; private set; }
    }
}
