/*
 * Holds RouterController's saved mapping string in a dependency property registered as
 * "router_mappings", on a DpSerializer created under the given name. LoadMappings reads the string
 * through UIRouterConfigStr and SaveMappings writes it back.
 */
using System;
using System.Windows;
using Components.UI.Config;

namespace Components.UI.VideoControls
{
	public class UIRouterSerializer : DpSerializer 
	{
        private String m_cfg_tag;

        //custom properties
        public static readonly DependencyProperty RouterConfigStrProperty = DependencyProperty.Register("router_mappings", typeof(string), typeof(UIRouterSerializer), new UIPropertyMetadata(null));

        public UIRouterSerializer(String name) : base(name) 
		{
            m_cfg_tag = name;
		}

        //Custom Attributes
        public String UIRouterConfigStr
        {
            get { return (String)GetValue(RouterConfigStrProperty); }
            set { SetValue(RouterConfigStrProperty, value); }
        }    
    }
}
