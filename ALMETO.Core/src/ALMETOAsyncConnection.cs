namespace ALMETO.Core
{
    /// <summary>
    /// Representa um objeto que encapsula a conexão com o modulo INJE-PRO
    /// mediante uma comunicação assíncrona.
    /// </summary>
    public abstract class ALMETOAsyncConnection : ALMETOConnection
    {
        private bool _isAsyncEnabled;

        #region AsyncDataMethods

        protected abstract void ActivateReceiveDataEvent();
        protected abstract void DeactivateReceiveDataEvent();

        public bool IsAsyncEnabled
        {
            get { return _isAsyncEnabled; }
            set
            {
                if (_isAsyncEnabled == value)
                    return;

                _isAsyncEnabled = value;

                if (_isAsyncEnabled)
                {
                    ActivateReceiveDataEvent();
                    return;
                }

                DeactivateReceiveDataEvent();
            }
        }

        /// <summary>
        /// Raised when data for receive is in input buffer.
        /// </summary>
        protected virtual void OnDataReceived() { }

        #endregion

    }
}
