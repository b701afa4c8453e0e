namespace Components.UI.WindowedControls {
    using System;
    using System.ComponentModel;
    using System.Resources;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using Components.UI.Config;
    using Framework.UI;
    using Components.UI.Styles;
    
    
    /// <summary>
    /// WhitelistDialog
    /// </summary>
    public class WhitelistDialog : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        internal Components.UI.WindowedControls.WhitelistDialog WhitelistWindow;
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.Border Bottom_Header_BG;
        internal System.Windows.Controls.Border Top_Header_BG;
        internal System.Windows.Controls.StackPanel Bottom_Buttons;
        public Components.UI.Styles.OnyxButton Restore_Button;
        public Components.UI.Styles.OnyxButton Cancel_Button2;
        public System.Windows.Controls.ListView listView;
        public System.Windows.Controls.TextBlock Dialog_Message;
        private bool _contentLoaded;

        public WhitelistDialog() {
            this.InitializeComponent();
            this.ResizeMode = System.Windows.ResizeMode.NoResize;
        }

        private void Restore_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Hide();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Hide();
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
            System.Uri resourceLocater = new System.Uri("/Components.UI.WindowedControls;component/whitelistdialog.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\WindowedControls\WhitelistDialog.xaml"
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
            this.WhitelistWindow = ((Components.UI.WindowedControls.WhitelistDialog)(target));
            return;
            case 2:
            this.LayoutRoot = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.Bottom_Header_BG = ((System.Windows.Controls.Border)(target));
            return;
            case 4:
            this.Top_Header_BG = ((System.Windows.Controls.Border)(target));
            return;
            case 5:
            this.Bottom_Buttons = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 6:
            this.Restore_Button = ((Components.UI.Styles.OnyxButton)(target));
            
            #line 86 "..\..\..\WindowedControls\WhitelistDialog.xaml"
            this.Restore_Button.Click += new System.Windows.RoutedEventHandler(this.Restore_Click);
            
            #line default
            #line hidden
            return;
            case 7:
            this.Cancel_Button2 = ((Components.UI.Styles.OnyxButton)(target));
            
            #line 105 "..\..\..\WindowedControls\WhitelistDialog.xaml"
            this.Cancel_Button2.Click += new System.Windows.RoutedEventHandler(this.Cancel_Click);
            
            #line default
            #line hidden
            return;
            case 8:
            this.listView = ((System.Windows.Controls.ListView)(target));
            return;
            case 9:
            this.Dialog_Message = ((System.Windows.Controls.TextBlock)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
