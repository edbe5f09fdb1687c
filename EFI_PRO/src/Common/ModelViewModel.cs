using System;
using System.Collections.Generic;
using System.Linq;
using ALMETO.Core;
using Microsoft.Practices.Prism.ViewModel;

namespace EFI_PRO.Common
{
    /// <summary>
    /// A view model de um objeto do modelo: a tela edita as propriedades de <see cref="ModelObject"/>.
    /// </summary>
    internal class ModelViewModel<T> : NotificationObject where T : ModelBase
    {
        public ModelViewModel(T modelObject)
        {
            ModelObject = modelObject;
        }

        public T ModelObject { get; private set; }

        /// <summary>
        /// Os valores de um enum, para as opções de uma lista.
        /// </summary>
        protected static IEnumerable<TEnum> GetEnumValues<TEnum>()
        {
            return Enum.GetValues(typeof(TEnum)).Cast<TEnum>();
        }
    }
}
