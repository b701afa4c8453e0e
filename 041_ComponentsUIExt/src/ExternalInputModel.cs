/*
 * Represents one external capture input as a selectable source. It wraps the framework input
 * object and picks a thumbnail from the manufacturer that input reports. Each constructor stores
 * the input in ExtInput and also in either the video or the audio slot of the base class,
 * depending on isVideo. It then marks the model as an external source in the local category.
 * Thumbnail lookups use a static manufacturer-to-image table shared by all instances, and fall
 * back to the base hardware icon when no entry matches.
 */
using System;
using System.Collections.Generic;
using Framework.UI.Localization;

namespace Components.UI.Ext
{
    public class ExternalInputModel : ExternalSourceModel
    {
        private Framework.UI.Video.External.Input m_ExtInput;
        private int m_InputNum;

        /// <summary>
        /// Stores the input number and the input. isVideo decides whether the same input object
        /// fills CurrentVideoInput or CurrentAudioInput, and the other slot stays null. The list
        /// label is the given name, and the category text comes from the localized resource keyed
        /// by the literal shown.
        /// </summary>
        public ExternalInputModel(int input_no, String name, bool isVideo, Framework.UI.Video.External.Input input)
        {
            m_InputNum = input_no;
            m_ExtInput = input;
            Name = name;
            if (isVideo)
                CurrentVideoInput = input;
            else
                CurrentAudioInput = input;
            
            InputSourceType = InputSourceType.ExtSource;
            DisplayItemLabel = Name;
            DisplayCategory = LocalizedString.GetStringResource("Local"); 
        }

        /// <summary>
        /// Same as the numbered constructor, except that InputNum keeps its default of zero.
        /// </summary>
        public ExternalInputModel(String name,bool isVideo, Framework.UI.Video.External.Input input)
        {
            m_ExtInput = input;
            Name = name;
            if (isVideo)
                CurrentVideoInput = input;
            else
                CurrentAudioInput = input;
            
            InputSourceType = InputSourceType.ExtSource;
            DisplayItemLabel = Name;
            DisplayCategory = LocalizedString.GetStringResource("Local"); 
        }
        
        public Int32 InputNum
        {
            get { return m_InputNum; }
            set
            {
                if (m_InputNum == value)
                    return;
                m_InputNum = value;
                NotifyPropertyChanged("InputNum");
            }
        }

        /// <summary>
        /// Replacing the input here does not touch CurrentVideoInput or CurrentAudioInput, which
        /// keep whatever object the constructor put there.
        /// </summary>
        public Framework.UI.Video.External.Input ExtInput
        {
            get { return m_ExtInput;}
            set
            {
                if (m_ExtInput == value)
                    return;
                m_ExtInput = value;
                NotifyPropertyChanged("ExtInput");
            }
        }
        
        /// <summary>
        /// Computed on every read rather than cached: a manufacturer match wins, otherwise the
        /// shared HardwareThumbnail is returned.
        /// </summary>
        public override System.Windows.Media.ImageSource Thumbnail
        {
            get 
            {
                System.Windows.Media.ImageSource thumb = GetExternalThumbnailSource();
                return (thumb == null) ? HardwareThumbnail : thumb;
            }
        }

        /// <summary>
        /// Returns null when there is no input, when the manufacturer is null or empty, when it has
        /// no key in the table, or when reading it throws. The Thumbnail getter treats every null
        /// the same way, as a reason to use the fallback.
        /// </summary>
        private System.Windows.Media.ImageSource GetExternalThumbnailSource()
        {
            if (m_ExtInput == null)
                return null;
            try
            {
                
                System.Windows.Media.ImageSource thumb = null;
                // The dictionary uses the default case-sensitive string comparer, so the
                // manufacturer text must equal a key exactly, including case and spacing.
                if (!string.IsNullOrEmpty(m_ExtInput.Manufacturer) && m_ExtSourceToThumbnailMapping.TryGetValue(m_ExtInput.Manufacturer, out thumb))
                {
                    return thumb;
                }
                else
                {
                    return null;
                }
                    
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Shared by every instance and built once, when the type is first used, so all the images
        /// are loaded up front from pack URIs in the resource assembly. Supporting another
        /// manufacturer means adding a key here with the exact text the input reports.
        /// </summary>
        private static Dictionary<string, System.Windows.Media.ImageSource> m_ExtSourceToThumbnailMapping = new Dictionary<string, System.Windows.Media.ImageSource>(){
             {"Blackmagic Design", new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/NDI_BlackMagic.png")) },
             {"Magewell", new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/NDI_Magewell.png")) },
             {"Matrox", new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/NDI_Matrox.png")) },
             {"AJA", new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/NDI_AJA.png")) },
             {"ASPEN", new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/NDI_ASPEN.png")) },
             {"BlueFish444", new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/NDI_BlueFish444.png")) },
             {"DELTACAST", new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/NDI_ZennoNia.png")) },
             {"JVC", new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/NDI_JVC.png")) },
             {"Lorvolin", new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/NDI_Lorvolin.png")) },
             {"Sony", new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/NDI_Sony.png")) },
             {"Vaddio", new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/NDI_Vaddio.png")) },
             {"PTZOptics", new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/NDI_PTZOptics.png")) },
             {"DirectShow", new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/NDI_Hardware_Icon.png"))},
             {"Apple", new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/NDI_Apple.png"))},
             {"ZennoNia", new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/NDI_ZennoNia.png")) },
             {"Microsoft", new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/NDI_Skype.png")) }
        };
    }
}
