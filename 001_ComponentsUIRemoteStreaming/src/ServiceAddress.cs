namespace Components.UI.RemoteStreaming
{
    /// <summary>
    /// Where a streaming service's web API or sign-in page is reached: the setting
    /// "/streaming/services/&lt;name&gt;" (scheme and host, such as "https://api.vimeo.com"), and this
    /// machine, where nothing answers, while that is unset. The plug-ins build their request addresses on it.
    /// </summary>
    public static class ServiceAddress
    {
        public const string Default = "http://localhost:8090";

        public static string Of(string name)
        {
            string address = FrameWork.Versions.CLR.Access.Setting("/streaming/services/" + name);
            return string.IsNullOrEmpty(address) ? Default : address.TrimEnd('/');
        }
    }
}
