using Almeto.Mvvm;

namespace EFI_PRO
{
    /// <summary>
    /// Uma aba da tela de ajuste: se aparece e se está ativa (as abas do mapa ficam inativas até que
    /// haja um mapa).
    /// </summary>
    internal class TabItemViewModel : PropertyNotificationObject
    {
        private bool _isVisible = true;
        private bool _isActivated = true;

        public TabItemViewModel(string imagePath, string header)
        {
            ImagePath = imagePath;
            Header = header;
        }

        public string ImagePath { get; private set; }

        public string Header { get; private set; }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _isVisible, value); }
        }

        public bool IsActivated
        {
            get { return _isActivated; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _isActivated, value); }
        }
    }

    /// <summary>
    /// Uma aba que mostra <see cref="Content"/>.
    /// </summary>
    internal class TabItemViewModel<T> : TabItemViewModel
    {
        private T _content;

        public TabItemViewModel(string imagePath, string header, T content)
            : base(imagePath, header)
        {
            _content = content;
        }

        public T Content
        {
            get { return _content; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _content, value); }
        }
    }
}
