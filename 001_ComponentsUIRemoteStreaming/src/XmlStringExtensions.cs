using Components.UI.Config;

namespace Components.UI.RemoteStreaming
{
    /// <summary>
    /// The engine's XML escaping (XMLValidator.EncodeXML) as a string extension, as the stream
    /// commands call it.
    /// </summary>
    internal static class XmlStringExtensions
    {
        public static string EncodeXML(this string text)
        {
            return XMLValidator.EncodeXML(text);
        }
    }
}
