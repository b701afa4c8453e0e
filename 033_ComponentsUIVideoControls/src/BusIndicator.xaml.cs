/*
 * Defines a user control that exposes three boolean dependency properties, IsFX, IsPreview and
 * IsProgram, so each can be set, styled or bound like any WPF property. The static constructor
 * registers all three with a default of false before any instance exists. The instance constructor
 * only loads the control's XAML.
 */
#region using

using System.Windows;
using System.Windows.Controls;

#endregion

namespace Components.UI.VideoControls
{
    /// <summary>
    /// Interaction logic for Bus_Indicator.xaml
    /// </summary>
    public partial class Bus_Indicator : UserControl
    {
        #region Properties
        public static DependencyProperty IsFXProperty;
        public bool IsFX
        {
            // Unboxing cannot fail on null here because the property is registered as bool with a
            // default of false.
            get { return (bool)GetValue(IsFXProperty); }
            set { SetValue(IsFXProperty, value); }
        }

        public static DependencyProperty IsPreviewProperty;
        public bool IsPreview
        {
            get { return (bool)GetValue(IsPreviewProperty); }
            set { SetValue(IsPreviewProperty, value); }
        }

        public static DependencyProperty IsProgramProperty;
        public bool IsProgram
        {
            get { return (bool)GetValue(IsProgramProperty); }
            set { SetValue(IsProgramProperty, value); }
        }

        #endregion

        #region Dependancy Properties
        /// <summary>
        /// A static constructor runs before the first instance is built or any static member is
        /// used, so the three property fields are set before any getter or setter reads them.
        /// </summary>
        static Bus_Indicator()
        {
            PropertyMetadata metaIsFX = new PropertyMetadata(false);
            IsFXProperty = DependencyProperty.Register("IsFX", typeof(bool), typeof(Bus_Indicator), metaIsFX);

            PropertyMetadata metaIsPreview = new PropertyMetadata(false);
            IsPreviewProperty = DependencyProperty.Register("IsPreview", typeof(bool), typeof(Bus_Indicator), metaIsPreview);

            PropertyMetadata metaIsProgram = new PropertyMetadata(false);
            IsProgramProperty = DependencyProperty.Register("IsProgram", typeof(bool), typeof(Bus_Indicator), metaIsProgram);
        }

        #endregion

        public Bus_Indicator()
        {
            InitializeComponent();
        }
    }
}
