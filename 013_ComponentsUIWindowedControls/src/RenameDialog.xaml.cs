namespace Components.UI.WindowedControls {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Resources;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;
    using Framework.UI.Localization;
    using Components.UI.Config;
    using Framework.UI;
    using Components.UI.Styles;
    using System.Windows.Controls.Primitives;
    
    
    /// <summary>
    /// RenameDialog
    /// </summary>
    public class RenameDialog : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        internal Components.UI.WindowedControls.RenameDialog UserControl;
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Shapes.Rectangle dialog_outerwindow;
        internal System.Windows.Controls.Border Bottom_Header_BG;
        internal System.Windows.Controls.Border Top_Header_BG;
        public System.Windows.Controls.Label Dialog_Title;
        internal System.Windows.Controls.Grid GroupGrid;
        internal System.Windows.Shapes.Rectangle BG_rect;
        internal System.Windows.Controls.Grid Input_Name;
        public Components.UI.Controls.ClickSelectTextBox textBox1;
        internal System.Windows.Controls.Grid Nickname;
        public Components.UI.Controls.ClickSelectTextBox textBox2;
        internal System.Windows.Controls.Grid UseRouterNameGrid;
        public System.Windows.Controls.CheckBox UseRouterNameCheckbox;
        internal System.Windows.Controls.Grid CommentGrid;
        public Components.UI.Controls.ClickSelectTextBox CommentBox;
        internal System.Windows.Controls.Grid GroupBox_Header_Grid2;
        public Components.UI.Styles.OnyxButton Restore_Defaults;
        private bool _contentLoaded;
        
        public RenameDialog() {
            this.InitializeComponent();

            List<Char> validchars = new List<Char>(XMLValidator.GetInvalidXmlAndFilenameCharacters());
            validchars.Remove('\0');
            textBox1.InvalidChars = new string(validchars.ToArray());
            textBox2.InvalidChars = new string(validchars.ToArray());
            textBox1.TextAlignment = TextAlignment.Center;
            textBox2.TextAlignment = TextAlignment.Center;
        }

        public static readonly DependencyProperty HideAudioNameProperty = DependencyProperty.Register("HideAudioName", typeof(bool), typeof(RenameDialog), new UIPropertyMetadata(false));

        public static readonly DependencyProperty HideSwitcherButtonProperty = DependencyProperty.Register("HideSwitcherButton", typeof(bool), typeof(RenameDialog), new UIPropertyMetadata(false));

        public static readonly DependencyProperty VideoLabelProperty = DependencyProperty.Register("VideoLabel", typeof(string), typeof(RenameDialog), new UIPropertyMetadata(Strings.Video));

        public bool HideAudioName {
            get { return (bool)GetValue(HideAudioNameProperty); }
            set { SetValue(HideAudioNameProperty, value); }
        }

        public bool HideSwitcherButton {
            get { return (bool)GetValue(HideSwitcherButtonProperty); }
            set { SetValue(HideSwitcherButtonProperty, value); }
        }

        public string VideoLabel {
            get { return (string)GetValue(VideoLabelProperty); }
            set { SetValue(VideoLabelProperty, value); }
        }

        public enum RenameHighlight
        {
            Video,
            Audio,
            SwitcherButton
        }

        public void FocusOnTextBox(RenameHighlight renHigLig)
        {
            if (renHigLig == RenameHighlight.Video)
            {
                textBox1.Focus();
                textBox1.SelectAll();
            }
            else if (renHigLig == RenameHighlight.SwitcherButton)
            {
                textBox2.Focus();
                textBox2.SelectAll();
            }
        }

        private void OnLoaded(object sender, EventArgs e)
        {
            var floaty = Components.UI.Controls.ControlsHelper.FindSpecificParent<System.Windows.Controls.Primitives.Popup>(this);
            floaty.StaysOpen = false;
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Components.UI.WindowedControls;component/renamedialog.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\WindowedControls\RenameDialog.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.UserControl = ((Components.UI.WindowedControls.RenameDialog)(target));
            
            #line 3 "..\..\..\WindowedControls\RenameDialog.xaml"
            this.UserControl.Loaded += new System.Windows.RoutedEventHandler(this.OnLoaded);
            
            #line default
            #line hidden
            return;
            case 2:
            this.LayoutRoot = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.dialog_outerwindow = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 4:
            this.Bottom_Header_BG = ((System.Windows.Controls.Border)(target));
            return;
            case 5:
            this.Top_Header_BG = ((System.Windows.Controls.Border)(target));
            return;
            case 6:
            this.Dialog_Title = ((System.Windows.Controls.Label)(target));
            return;
            case 7:
            this.GroupGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 8:
            this.BG_rect = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 9:
            this.Input_Name = ((System.Windows.Controls.Grid)(target));
            return;
            case 10:
            this.textBox1 = ((Components.UI.Controls.ClickSelectTextBox)(target));
            return;
            case 11:
            this.Nickname = ((System.Windows.Controls.Grid)(target));
            return;
            case 12:
            this.textBox2 = ((Components.UI.Controls.ClickSelectTextBox)(target));
            return;
            case 13:
            this.UseRouterNameGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 14:
            this.UseRouterNameCheckbox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 15:
            this.CommentGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 16:
            this.CommentBox = ((Components.UI.Controls.ClickSelectTextBox)(target));
            return;
            case 17:
            this.GroupBox_Header_Grid2 = ((System.Windows.Controls.Grid)(target));
            return;
            case 18:
            this.Restore_Defaults = ((Components.UI.Styles.OnyxButton)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
