using ALMETO.Core;

namespace EFI_PRO.Common
{
    /// <summary>
    /// A view model de um objeto do modelo que a tela edita diretamente, como as cargas de um mapa.
    /// </summary>
    internal class EditableModelViewModel<T> : ModelViewModel<T> where T : ModelBase
    {
        public EditableModelViewModel(T modelObject)
            : base(modelObject)
        {
        }
    }
}
