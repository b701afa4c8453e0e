namespace Components.UI.VideoControls.PresetDock
{
    public interface I_PresetTabComponent
    {
        /// <summary>
        /// Associates a Rt_API/RtPresetLib XML with the components runtime information.
        /// You should always call ValidateXml or some equivalent 
        /// as the first step within this method.
        /// </summary>
        FrameWork.Communication3.CLR.XmlTree GetComponentXML();
        /// <summary>
        /// Counterpart of GetComponentXML; it takes the same XmlTree shape back to restore the
        /// component.
        /// </summary>
        void SetWithXML(FrameWork.Communication3.CLR.XmlTree x);

        /// <summary>
        /// Set all data to equal default factory settings.
        /// </summary>
        void ResetComponentToDefaults();
    }
}
