/*
 * Data holders for router mappings, router descriptions, system connections and nicknames. Each
 * has public fields with defaults and an empty constructor, and no other behavior.
 */
using System;

namespace Components.UI.VideoControls
{
    class RouterMapping
    {
        public string Mname = null;
        
        public int Minput = -1;
        
        public int Moutput = -1;

        public RouterMapping()
        {

        }
    }

    class Router
    {
        public string name = null;
        
        public string type = null;
        
        public int num_inputs = 0;
        
        public int num_outputs = 0;
        
        /// <summary>
        /// Both arrays are null until assigned, and nothing here ties their lengths to num_inputs
        /// or num_outputs.
        /// </summary>
        public string[] input_names = null;
        
        public string[] output_names = null;

        public Router()
        {

        }
    }

    class SystemConnection
    {
        public string Rname = null;
        
        public string Alias = null;
        
        public int Rout = -1;

        public SystemConnection()
        {

        }
    }

    class Nickname
    {
        public String routerName;

        public Int32 inputNum;

        public String switcherLongName;

        public String switcherShortName;

        public String audioLongName;

        public String menuName;

        public Nickname()
        {

        }
    }
}
