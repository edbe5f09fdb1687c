/*
 * Holds the injection and ignition configuration view models for the configurations tab; both
 * start null and are replaced as whole objects through setters that hand the backing field by ref
 * to PropertyNotifier.SetAndRaiseIfNecessary.
 */
using Almeto.Mvvm;
using EFI_PRO.ConfigIgnicao;
using EFI_PRO.ConfigInjecao;

namespace EFI_PRO
{
    /// <summary>
    /// A aba de configurações: as configurações de injeção e de ignição do mapa.
    /// </summary>
    internal class ConfiguracoesContentViewModel : PropertyNotificationObject
    {
        private ConfiguracoesInjecaoViewModel _configuracoesInjecao;
        private ConfiguracoesIgnicaoViewModel _configuracoesIgnicao;

        /// <summary>
        /// Replacing this instance is what makes the tab rebind to new injection settings.
        /// </summary>
        public ConfiguracoesInjecaoViewModel ConfiguracoesInjecao
        {
            get { return _configuracoesInjecao; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _configuracoesInjecao, value); }
        }

        public ConfiguracoesIgnicaoViewModel ConfiguracoesIgnicao
        {
            get { return _configuracoesIgnicao; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _configuracoesIgnicao, value); }
        }
    }
}
