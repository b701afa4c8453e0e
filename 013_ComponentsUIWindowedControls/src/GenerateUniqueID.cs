namespace Components.UI.WindowedControls {
    using System;

    public enum eUniqueIDFormat {
        /// <summary>A space, then a new Guid in 22 base-64 characters.</summary>
        Short_With_Space_Between
    }

    public static class GenerateUniqueID {
        public static string ReturnUniqueID(eUniqueIDFormat format) {
            string shortId = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=');
            return " " + shortId;
        }
    }
}
