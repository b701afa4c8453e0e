/*
 * Holds the settings of one physical audio output as plain properties, each a direct read and
 * write of a backing field, with no validation, events or logic beyond their starting values.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Components.UI.AudioMixer
{
    //------------------------------------------------------------------------------
    // PhysicalOutput
    //
    // This class contains the state relevent to an audio output.
    // PhysicalOutputs are shared across Outputs
    //
    //------------------------------------------------------------------------------
    public class PhysicalOutput
    {
        /// <summary>
        /// Null until assigned; nothing here checks for uniqueness.
        /// </summary>
        String _Id;
        bool _UsesSolo;

        /// <summary>
        /// Both strings stay null until set.
        /// </summary>
        String _LogicalSource;
        String _SecondaryOutputSlider;
        /// <summary>
        /// Starts at -1 rather than 0; the class stores whatever is assigned without interpreting
        /// it.
        /// </summary>
        int _MinusTalkShowDirect = -1;

        /// <summary>
        /// Defaults to false until assigned.
        /// </summary>
        bool _IsConfigurable;

        /// <summary>
        /// Starts at 0; no range is enforced, so negative or duplicate indexes are accepted.
        /// </summary>
        int _Index = 0;

        //-------------------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        //-------------------------------------------------------------------------------
        public PhysicalOutput()
        {
        }

        //----------------------
        // Properties
        //----------------------
        public string Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        public bool UsesSolo
        {
            get { return _UsesSolo; }
            set { _UsesSolo = value; }
        }

        public int MinusTalkShowDirect
        {
            get { return _MinusTalkShowDirect; }
            set { _MinusTalkShowDirect = value; }
        }

        public string LogicalSource
        {
            get { return _LogicalSource; }
            set { _LogicalSource = value; }
        }

        public string SecondaryOutputSlider
        {
            get { return _SecondaryOutputSlider; }
            set { _SecondaryOutputSlider = value; }
        }

        public bool IsConfigurable
        {
            get { return _IsConfigurable; }
            set { _IsConfigurable = value; }
        }

        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }
    }
}
