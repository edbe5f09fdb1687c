using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ALMETO.Core;
using Estruturas;
using Microsoft.Practices.Prism.ViewModel;

namespace EFI_PRO.Views
{
    /// <summary>
    /// Como um campo se edita: texto, marcação, lista de opções, grupo de campos (um objeto) ou lista de grupos.
    /// </summary>
    internal enum TipoCampo
    {
        Texto,
        Logico,
        Opcao,
        Grupo,
        Lista
    }

    /// <summary>
    /// Um campo da tela: uma propriedade de um objeto do modelo, com o nome da propriedade como rótulo. O campo
    /// lê e escreve a propriedade e avisa a tela quando o objeto a altera.
    /// </summary>
    internal class Campo : NotificationObject
    {
        #region Fields
        private readonly object _dono;
        private readonly PropertyInfo _propriedade;
        #endregion

        #region Constructors
        public Campo(object dono, PropertyInfo propriedade, TipoCampo tipo, IEnumerable opcoes)
        {
            _dono = dono;
            _propriedade = propriedade;
            Tipo = tipo;
            Opcoes = opcoes;
            Nome = Regex.Replace(propriedade.Name, "(?<=[a-z])(?=[A-Z])", " ");
            var notificador = dono as INotifyPropertyChanged;
            if (notificador != null)
                PropertyChangedEventManager.AddHandler(notificador, OnDonoPropertyChanged, propriedade.Name);
        }
        #endregion

        #region Properties
        public string Nome { get; private set; }

        public TipoCampo Tipo { get; private set; }

        /// <summary>
        /// Os valores que um campo de opção aceita.
        /// </summary>
        public IEnumerable Opcoes { get; private set; }

        public object Valor
        {
            get { return _propriedade.GetValue(_dono, null); }
            set { _propriedade.SetValue(_dono, value, null); }
        }

        /// <summary>
        /// O valor como texto na cultura do usuário, convertido para o tipo da propriedade ao ser escrito.
        /// </summary>
        public string Texto
        {
            get { return Convert.ToString(Valor, CultureInfo.CurrentCulture); }
            set { Valor = TypeDescriptor.GetConverter(_propriedade.PropertyType).ConvertFromString(null, CultureInfo.CurrentCulture, value); }
        }
        #endregion

        #region Methods
        private void OnDonoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("Valor");
            RaisePropertyChanged("Texto");
        }
        #endregion
    }

    /// <summary>
    /// Os campos de um objeto do modelo, ou do ModelObject de uma view model que edita um: as propriedades
    /// simples com set público e as que guardam outros objetos ou listas deles. As opções de um enum são as que a
    /// view model oferece em "{propriedade}Options", ou todos os valores do enum.
    /// </summary>
    internal class CamposConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            var viewModel = value;
            var modelObject = value.GetType().GetProperty("ModelObject");
            if (modelObject != null)
                value = modelObject.GetValue(value, null);

            var campos = new List<Campo>();
            foreach (var propriedade in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (propriedade.GetIndexParameters().Length > 0 || propriedade.DeclaringType == typeof(ModelBase))
                    continue;

                var tipo = propriedade.PropertyType;
                if (IsSimples(tipo))
                {
                    if (propriedade.GetSetMethod() == null)
                        continue;
                    var opcoes = viewModel.GetType().GetProperty(propriedade.Name + "Options");
                    campos.Add(new Campo(value, propriedade,
                        tipo == typeof(bool) ? TipoCampo.Logico : tipo.IsEnum ? TipoCampo.Opcao : TipoCampo.Texto,
                        tipo.IsEnum ? (IEnumerable)opcoes?.GetValue(viewModel, null) ?? Enum.GetValues(tipo) : null));
                }
                else if (!typeof(IEnumerable).IsAssignableFrom(tipo))
                {
                    campos.Add(new Campo(value, propriedade, TipoCampo.Grupo, null));
                }
                else if (!tipo.GetGenericArguments().Any(IsSimples))
                {
                    campos.Add(new Campo(value, propriedade, TipoCampo.Lista, null));
                }
            }

            return campos;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static bool IsSimples(Type tipo)
        {
            return tipo.IsPrimitive || tipo.IsEnum || tipo == typeof(decimal) || tipo == typeof(string);
        }
    }

    /// <summary>
    /// Escolhe o modelo de um conteúdo pela chave do recurso: um campo pelo seu tipo ("Campo{Tipo}"), um mapa
    /// (<see cref="IMatrix"/>) pela sua tabela e gráfico ("Mapa"), uma aba pelo seu conteúdo ("Aba") e um objeto
    /// do modelo ou a view model de um pelos seus campos ("Modelo"); o resto pelo modelo do seu tipo.
    /// </summary>
    internal class ConteudoTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var campo = item as Campo;
            var chave = campo != null ? "Campo" + campo.Tipo
                : item is IMatrix ? "Mapa"
                : item is TabItemViewModel ? "Aba"
                : item is ModelBase || (item != null && item.GetType().GetProperty("ModelObject") != null) ? "Modelo"
                : null;
            return chave == null ? null : (DataTemplate)((FrameworkElement)container).FindResource(chave);
        }
    }
}
