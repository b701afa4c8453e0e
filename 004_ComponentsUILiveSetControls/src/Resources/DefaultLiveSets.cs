using System.IO;

namespace Components.UI.LiveSetControls.Resources
{
    /// <summary>
    /// The LiveSet files built into this assembly.
    /// </summary>
    internal static class DefaultLiveSets
    {
        /// <summary>
        /// The bytes of "Default 2 Layer.LiveSet".
        /// </summary>
        internal static byte[] Default_2_Layer_LiveSet
        {
            get
            {
                using (var stream = typeof(DefaultLiveSets).Assembly.GetManifestResourceStream("Components.UI.LiveSetControls.Resources.Default 2 Layer.LiveSet"))
                using (var copy = new MemoryStream())
                {
                    stream.CopyTo(copy);
                    return copy.ToArray();
                }
            }
        }
    }
}
