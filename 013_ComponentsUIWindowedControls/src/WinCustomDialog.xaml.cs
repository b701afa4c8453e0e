namespace Components.UI.WindowedControls {
    using System;
    using System.ComponentModel;
    using System.Resources;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using Framework.UI.Localization;
    using Framework.UI;
    
    
    /// <summary>
    /// WinCustomDialog
    /// </summary>
    public class WinCustomDialog : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        internal Components.UI.WindowedControls.WinCustomDialog Angel;
        public Modules.UI.Common_Dialog cd;
        private bool _contentLoaded;

        private bool m_dodrag = true;

        public WinCustomDialog() {
            this.InitializeComponent();
        }

        public bool AllowDrag
        {
            get { return m_dodrag; }
            set { m_dodrag = value; }
        }

        //Lets the user drag the window while the left mouse button is pressed.
        private void WindowMove_DragHandler(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!m_dodrag)
                return;

            if (System.Windows.Input.Mouse.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                this.DragMove();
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
            System.Uri resourceLocater = new System.Uri("/Components.UI.WindowedControls;component/wincustomdialog.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\WindowedControls\WinCustomDialog.xaml"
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
            this.Angel = ((Components.UI.WindowedControls.WinCustomDialog)(target));
            
            #line 3 "..\..\..\WindowedControls\WinCustomDialog.xaml"
            this.Angel.MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.WindowMove_DragHandler);
            
            #line default
            #line hidden
            return;
            case 2:
            this.cd = ((Modules.UI.Common_Dialog)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
