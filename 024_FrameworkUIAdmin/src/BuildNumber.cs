namespace Framework.UI.Admin
{
    /// <summary>
    /// The product's build number, shown after the version id ("5.2-1234") and sent to the
    /// shortcut clients: the build part of the version the product's assemblies are built with.
    /// </summary>
    public static class BuildNumber
    {
        public static string GetBuildNumber()
        {
            return typeof(BuildNumber).Assembly.GetName().Version.Build.ToString();
        }
    }
}
