/*
 * Concrete autoconfigure plugin that contributes only its display name, a fixed identifier and the
 * page opened for autoconfiguration; the download, parsing and preset update all come from
 * AutoconfigurePlugin.
 */
#region Using Directives

using System;

#endregion

namespace Components.UI.RemoteStreaming.Plugins
{
    public sealed class ChurchStreamingTV : AutoconfigurePlugin
    {
        #region Public Properties

        /// <summary>
        /// Opened by the inherited Autoconfigure on its background browser thread.
        /// </summary>
        public override string AutoConfigURL
        {
            get
            {
                return "http://www.yourstreamlive.com";
            }
        }
    
        public override string Name
        {
            get
            {
                return "ChurchStreaming.TV";
            }
        }

        public override Guid Identifier
        {
            get
            {
                return new Guid("0D77C51A-2CEB-4434-ABAD-57DB59EB56B3");
            }
        }

        #endregion
        
        #region Constructors

        public ChurchStreamingTV()
        {
        }

        #endregion
    }
}
