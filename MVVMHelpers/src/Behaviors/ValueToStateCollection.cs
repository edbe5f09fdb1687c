/*
 * Keeps ValueToStateItem entries together with a lookup from converted values to state names.
 * Items can be added before the key type is known. PrepareToKeyType picks the type's TypeConverter
 * and rebuilds the lookup from every item; after that, each insert, removal or replacement updates
 * the lookup as it changes the list. GetStateName needs a prepared key type and returns null for
 * values with no entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace MVVMHelpers.Behaviors
{
    public class ValueToStateCollection : Collection<ValueToStateItem>
    {
        #region variables
        private readonly Dictionary<object, string> _valueToStateMap = new Dictionary<object, string>();
        /// <summary>
        /// Remembers the key computed for each item, so removal uses that key even if the item's
        /// Value has changed since it was added.
        /// </summary>
        private readonly Dictionary<ValueToStateItem, object> _itemToKeyMap = new Dictionary<ValueToStateItem, object>();
        private Type _keyType;
        private TypeConverter _keyConverter;
        #endregion variables

        #region Overrides

        protected override void InsertItem(int index, ValueToStateItem item)
        {
            // Null values are refused at insertion, whether or not a key type is known yet.
            if (item.Value == null)
            {
                throw new ArgumentException("The property Value of item cant have a null value!", "item");
            }

            base.InsertItem(index, item);

            if (_keyType != null)
            {
                AddItemToDictionary(item);
            }
        }

        protected override void RemoveItem(int index)
        {
            if (_keyType != null)
            {
                RemoveItemFromDictionary(this[index]);
            }

            base.RemoveItem(index);
        }

        protected override void SetItem(int index, ValueToStateItem item)
        {
            if (_keyType != null)
            {
                RemoveItemFromDictionary(this[index]);
            }

            base.SetItem(index, item);

            if (_keyType != null)
            {
                AddItemToDictionary(item);
            }
        }

        protected override void ClearItems()
        {
            // The key type and converter survive a clear, so items added afterwards go straight
            // into the lookup.
            base.ClearItems();

            _valueToStateMap.Clear();
            _itemToKeyMap.Clear();
        }

        #endregion

        public void PrepareToKeyType(Type keyType)
        {
            if (keyType == null)
            {
                throw new ArgumentNullException("keyType");
            }

            // Calling again with the same type does nothing; a different type discards all keys
            // and converts every item anew.
            if (_keyType == keyType)
            {
                return;
            }

            _keyType = keyType;
            _keyConverter = TypeDescriptor.GetConverter(keyType);

            #region prepare

            _valueToStateMap.Clear();
            _itemToKeyMap.Clear();
            foreach (var item in this)
            {
                AddItemToDictionary(item);
            }

            #endregion
        }

        public string GetStateName(object value)
        {
            if (_keyType == null)
            {
                throw new Exception("Must prepare to a key type before getting state names!");
            }

            string stateName;
            return _valueToStateMap.TryGetValue(value, out stateName) ? stateName : null;
        }

        private void AddItemToDictionary(ValueToStateItem item)
        {
            var key = _keyConverter.ConvertFrom(item.Value);
            if (key == null)
            {
                throw new Exception("Cant convert value to specified type!");
            }

            _itemToKeyMap[item] = key;
            // If two items convert to the same key, the one written last decides the state name.
            _valueToStateMap[key] = item.StateName;
        }

        private void RemoveItemFromDictionary(ValueToStateItem item)
        {
            object key = _itemToKeyMap[item];

            _itemToKeyMap.Remove(item);
            _valueToStateMap.Remove(key);
        }
    }
}
