namespace Components.UI.WindowedControls {
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.IO;
    using System.Resources;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;
    using Framework.UI.Localization;
    
    
    /// <summary>
    /// TextEntryDialog
    /// </summary>
    public class TextEntryDialog : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        internal Components.UI.WindowedControls.TextEntryDialog ImaDialog;
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Shapes.Rectangle outer_window;
        internal System.Windows.Controls.Border Bottom_Header_BG;
        internal System.Windows.Controls.Border Top_Header_BG;
        public System.Windows.Controls.Label Dialog_Title;
        public Components.UI.Styles.OnyxButton OKButton;
        public Components.UI.Styles.OnyxButton CancelButton;
        public System.Windows.Controls.Label TextBoxLabel;
        internal System.Windows.Controls.TextBox FileNameTextBox;
        private bool _contentLoaded;

        public string TextEntryField
        {
            get {return this.FileNameTextBox.Text; }
            set { this.FileNameTextBox.Text = value; }
        }

        public char[] badchars = System.IO.Path.GetInvalidFileNameChars();

        public TextEntryDialog() {
            this.InitializeComponent();
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            bool invalid = false;
            string filename = this.FileNameTextBox.Text;
            for (int i = 0; i < filename.Length; i++)
            {
                char c = filename[i];
                if (badchars.Contains(c))
                {
                    this.TextBoxLabel.Content = LocalizedString.GetStringResource("InvalidFilename");
                    this.FileNameTextBox.SelectAll();
                    invalid = true;
                    break;
                }
            }
            if (!invalid)
            {
                this.DialogResult = true;
                this.Hide();
            }
        }

        private void TextKeyDown(object sender, KeyEventArgs e)
        {

        }

        private void ImaDialog_Loaded(object sender, RoutedEventArgs e)
        {
            this.FileNameTextBox.Focus();
            this.FileNameTextBox.SelectAll();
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
            System.Uri resourceLocater = new System.Uri("/Components.UI.WindowedControls;component/textentrydialog.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\WindowedControls\TextEntryDialog.xaml"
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
            this.ImaDialog = ((Components.UI.WindowedControls.TextEntryDialog)(target));
            
            #line 3 "..\..\..\WindowedControls\TextEntryDialog.xaml"
            this.ImaDialog.Loaded += new System.Windows.RoutedEventHandler(this.ImaDialog_Loaded);
            
            #line default
            #line hidden
            return;
            case 2:
            this.LayoutRoot = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.outer_window = ((System.Windows.Shapes.Rectangle)(target));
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
            this.OKButton = ((Components.UI.Styles.OnyxButton)(target));
            
            #line 85 "..\..\..\WindowedControls\TextEntryDialog.xaml"
            this.OKButton.Click += new System.Windows.RoutedEventHandler(this.SaveButton_Click);
            
            #line default
            #line hidden
            return;
            case 8:
            this.CancelButton = ((Components.UI.Styles.OnyxButton)(target));
            return;
            case 9:
            this.TextBoxLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 10:
            this.FileNameTextBox = ((System.Windows.Controls.TextBox)(target));
            
            #line 137 "..\..\..\WindowedControls\TextEntryDialog.xaml"
            this.FileNameTextBox.KeyDown += new System.Windows.Input.KeyEventHandler(this.TextKeyDown);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
    }
}
