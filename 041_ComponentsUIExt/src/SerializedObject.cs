using System.Windows;


namespace Components.UI.Ext
{
    /// <summary>
    /// A serialized structure to be passed around to record creation/attribute setting methods
    /// </summary>
    public struct SerializedObject
    {

        /// <summary>
        /// The Name property
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The FilePath property
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// The SrcType property
        /// </summary>
        public InputSourceType SrcType { get; set; }

        /// <summary>
        /// The ModelType property
        /// </summary>
        public ExternalInputSourceController.ExtInModelType ModelType { get; set; }

        /// <summary>
        /// The MappingIndex property
        /// </summary>
        public int MappingIndex { get; set; }

        /// <summary>
        /// The FormatName property
        /// </summary>
        public string FormatName { get; set; }

    }
}
