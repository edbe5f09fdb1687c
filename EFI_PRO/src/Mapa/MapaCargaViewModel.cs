/*
 * Picks how a load-axis entry is displayed and wraps load models for editing.
 * MapaCargaTemplateSelector reads the first generic argument of the bound item's type and returns
 * the matching template property. MapaCargaViewModel<TCarga> only passes its model to the editable
 * base class, and its single type argument is what the selector reads when such a view model is
 * the item; for example, TPS in MapaCargaViewModel<TPS> selects TpsTemplate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EFI_PRO.Common;
using EFI_PRO.Model;
using ALMETO.Core;
using Almeto.Mvvm;
using ALMETO.Infrastructure.Models;
using Bico = ALMETO.Core.Bico;

namespace EFI_PRO.Mapa
{
    class MapaCargaTemplateSelector : DataTemplateSelector
    {
     
        public DataTemplate TpsTemplate { get; set; }
        public DataTemplate MapTemplate { get; set; }
        public DataTemplate TemperaturaTemplate { get; set; }
        public DataTemplate RpmTemplate { get; set; }
        public DataTemplate BateriaTemplate { get; set; }
        public DataTemplate BicoTemplate { get; set; }
        public DataTemplate BobinaTemplate { get; set; }
        public DataTemplate IntegerFieldTemplate { get; set; }
        public DataTemplate SequenciaTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
            {
                return base.SelectTemplate(null, container);
            }
            // The item must be of a constructed generic type, because a non-generic type has no
            // arguments and this index throws IndexOutOfRangeException. Matching below is by exact
            // type, so a subclass of TPS falls through to the base selector.
            Type type = item.GetType().GetGenericArguments()[0];
            if (type == typeof(TPS))
            {
                return TpsTemplate;
            }
            if (type == typeof(MAP))
            {
                return MapTemplate;
            }
            if (type == typeof(Temperatura))
            {
                return TemperaturaTemplate;
            }
            if (type == typeof(RPM))
            {
                return RpmTemplate;
            }
            if (type == typeof(Bateria))
            {
                return BateriaTemplate;
            }
            if (type == typeof(Bico))
            {
                return BicoTemplate;
            }
            if (type == typeof(Bobina))
            {
                return BobinaTemplate;
            }
            if (type == typeof(IntegerField))
            {
                return IntegerFieldTemplate;
            }
            if (type == typeof(Sequencia))
            {
                return SequenciaTemplate;
            }

            // Unlisted types go to DataTemplateSelector's base implementation, which returns null.
            return base.SelectTemplate(item, container);
        }
    }
    
    internal class MapaCargaViewModel<TCarga> : EditableModelViewModel<TCarga> where TCarga : ModelBase, new()
    {
        public MapaCargaViewModel(TCarga carga):base(carga)
        {
            
        }
    }
}
