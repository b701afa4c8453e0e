/*
 * Describes one link between a view-model property and a data-object property. The constructor
 * finds both properties by case-insensitive name through TypeDescriptor. It then sorts the
 * view-model property's type into one of four kinds: a ViewModel, a generic collection of
 * ViewModel, another generic collection, or anything else. For the collection kinds it also
 * records whether the type raises collection-change events. AreListArgumentsEqual compares the
 * element types of both sides.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Framework.UI.Video
{
    public class Fc4Binding
    {        
        public enum BindingType
        {
            ViewModel,
            ListOfViewModel,
            ListOfOther,
            Other
        }

        private bool _IsViewModelBinding = false;
        private bool _IsObservableCollection = false;
        private PropertyDescriptor _viewModelProperty = null;
        private PropertyDescriptor _dataProperty = null;
        private Type _dataType = null;

        private BindingType _BindingType = BindingType.Other;
        public PropertyDescriptor DataProperty { get { return _dataProperty; } }
        public PropertyDescriptor ViewModelProperty { get { return _viewModelProperty; } }
        public Type DataType { get { return _dataType; } }
        public bool IsViewModelBinding { get { return _IsViewModelBinding; } set { _IsViewModelBinding = value; } }
        public BindingType Type { get { return _BindingType; } set { _BindingType = value; } }
        public bool IsObservableCollection { get { return _IsObservableCollection; } set { _IsObservableCollection = value; } }

        public Fc4Binding(string viewModelPropertyName, Type viewModelType, string dataPropertyName, Type dataType)
        {
            _dataType = dataType;

            foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(viewModelType))
            {
                // The first case-insensitive match wins. A dependency-property descriptor for it
                // is preferred, and the plain descriptor is used when there is none.
                if (String.Equals(prop.Name, viewModelPropertyName, StringComparison.OrdinalIgnoreCase))
                {
                    _viewModelProperty = DependencyPropertyDescriptor.FromProperty(prop);
                    if (_viewModelProperty != null)
                        break;
                    _viewModelProperty = prop;
                    break;
                }
            }
            // If no data property matches, DataProperty stays null.
            foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(dataType))
            {
                if (String.Equals(prop.Name, dataPropertyName, StringComparison.OrdinalIgnoreCase))
                {
                    _dataProperty = prop;
                    break;
                }
            }

            // viewModelPropertyName must match a property, or ViewModelProperty is null here and
            // this check throws. The tests run in order, so a type that is both a ViewModel and
            // enumerable counts as ViewModel.
            if (typeof(ViewModel).IsAssignableFrom(ViewModelProperty.PropertyType))
            {
                //this is a viewmodel
                Type = BindingType.ViewModel;
            }
            else if (typeof(IEnumerable).IsAssignableFrom(ViewModelProperty.PropertyType) && ViewModelProperty.PropertyType.GetGenericArguments().Count() > 0 && typeof(ViewModel).IsAssignableFrom(ViewModelProperty.PropertyType.GetGenericArguments().First()))
            {
                //this is a list of viewmodel
                Type = BindingType.ListOfViewModel;
            }
            else if (typeof(IEnumerable).IsAssignableFrom(ViewModelProperty.PropertyType) && ViewModelProperty.PropertyType.GetGenericArguments().Count() > 0)
            {
                // Only the first generic argument is tested, so List<int> lands here. A
                // non-generic enumerable such as string falls through to Other.
                Type = BindingType.ListOfOther;
            }
            else
            {
                Type = BindingType.Other;
            }

            if (Type == BindingType.ListOfOther || Type == BindingType.ListOfViewModel)
            {
                // ObservableCollection<T> passes this test; List<T> does not.
                if (typeof(System.Collections.Specialized.INotifyCollectionChanged).IsAssignableFrom(ViewModelProperty.PropertyType))
                {
                    IsObservableCollection = true;
                }
            }
        }

        /// <summary>
        /// True only when both types have exactly one generic argument and it is the same type, so
        /// ObservableCollection&lt;int&gt; matches List&lt;int&gt;. DataProperty must have been
        /// found.
        /// </summary>
        public bool AreListArgumentsEqual()
        {
            if (ViewModelProperty.PropertyType.GetGenericArguments().Count() == 1 && DataProperty.PropertyType.GetGenericArguments().Count() == 1
                && ViewModelProperty.PropertyType.GetGenericArguments().First() == DataProperty.PropertyType.GetGenericArguments().First())
            {
                return true;
            }

            return false;
        }

    }
}
