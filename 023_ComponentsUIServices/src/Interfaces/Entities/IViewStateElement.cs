/*
 * Defines a view-state tree node holding a string Value, named attributes read through the indexer
 * or typed accessors, and children fetched by name, with loading and dirty flags.
 */
using System;

namespace Components.UI.Services.Interfaces.Entities
{
    public interface IViewStateElement
    {
        bool IsLoading { get;set; }
        bool IsDirty { get; }
        string Value { get; set; }
        IViewStateElement GetChild(string name, bool create);
        string this[string attribute] { get; set; }
        void SetValue(object value);
        object GetValue(Type valueType);
        /// <summary>
        /// Each typed read has a Type-argument form and a generic form, for values and attributes
        /// alike.
        /// </summary>
        T GetValue<T>();
        void SetAttribute(string attribute, object value);
        object GetAttribute(string attribute, Type valueType);
        T GetAttribute<T>(string attribute);
        void PropertyChanged(string properyName);
        void AddObject(object component, bool mapUnmarkedMembers, params string[] membersName);
        void AddObject(string prefix, object component, bool mapUnmarkedMembers, params string[] membersName);
        void Clear();
        void ClearChildren();
        void ClearAttributes();
        void Delete();
    }
}
