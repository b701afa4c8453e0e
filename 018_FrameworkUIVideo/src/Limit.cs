/*
 * Holds the four edges of a tracking limit twice. Left, Right, Top and Bottom are bound to the
 * input_settings data; UiLeft, UiRight, UiTop, UiBottom and IsUiEnabled are bound to the UI data.
 * Every setter calls ApplyUiValues after storing its value. That keeps the data edges equal to the
 * UI edges while IsUiEnabled is true, and at 0 while it is false. Setters re-enter each other
 * through that method, and the equality guard at the top of each setter is what ends the
 * recursion.
 */
using System.Windows;

namespace Framework.UI.Video
{
    public class Limit : ViewModel
    {
        #region Data members
        #region Backing fields
        /// <summary>
        /// Edges sent to the data side; once a setter returns, they hold either the UI edges or 0.
        /// </summary>
        private float _Left;
        private float _Right;
        private float _Top;
        private float _Bottom;
        /// <summary>
        /// Edges as edited in the UI. They keep their values while disabled, so enabling again
        /// restores them.
        /// </summary>
        private float _UiLeft;
        private float _UiRight;
        private float _UiTop;
        private float _UiBottom;
        private bool _IsUiEnabled;
        #endregion
        #endregion

        #region Constructors
        public Limit(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
            
        }
        #endregion

        #region Properties
        [VmBinding("Left", typeof(FrameWork.Data.Switcher.input_settings.Types.limit_type.Builder)), Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        public float Left
        {
            get
            {
                return _Left;
            }
            set
            {
                if (value == _Left)
                    return;
                _Left = value;
                NotifyPropertyChanged("Left");

                // While enabled, the data value is first copied into the UI edge, so the following
                // ApplyUiValues keeps it: Left = 0.3 sets UiLeft = 0.3 and Left stays 0.3. While
                // disabled the copy is skipped and ApplyUiValues sets Left back to 0.
                if (this.IsUiEnabled) this.UiLeft = this.Left;
                ApplyUiValues();
                
            }
        }

        [VmBinding("Right", typeof(FrameWork.Data.Switcher.input_settings.Types.limit_type.Builder)), Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        public float Right
        {
            get
            {
                return _Right;
            }
            set
            {
                if (value == _Right)
                    return;
                _Right = value;
                NotifyPropertyChanged("Right");

                if (this.IsUiEnabled) this.UiRight = this.Right;
                ApplyUiValues();
            }
        }

        [VmBinding("Top", typeof(FrameWork.Data.Switcher.input_settings.Types.limit_type.Builder)), Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        public float Top
        {
            get
            {
                return _Top;
            }
            set
            {
                if (value == _Top)
                    return;
                _Top = value;
                NotifyPropertyChanged("Top");

                if (this.IsUiEnabled) this.UiTop = this.Top;
                ApplyUiValues();
            }
        }

        [VmBinding("Bottom", typeof(FrameWork.Data.Switcher.input_settings.Types.limit_type.Builder)), Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        public float Bottom
        {
            get
            {
                return _Bottom;
            }
            set
            {
                if (value == _Bottom)
                    return;
                _Bottom = value;
                NotifyPropertyChanged("Bottom");

                if (this.IsUiEnabled) this.UiBottom = this.Bottom;
                ApplyUiValues();
            }
        }

        [VmBinding("Left", typeof(FrameWork.Data.Switcher.input_settings_ui.Types.limit_type.Builder)), Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        [ShortcutsSuffix("_left"), ShortcutsStateSuffix("_left")]
        public float UiLeft
        {
            get
            {
                return _UiLeft;
            }
            set
            {
                if (value == _UiLeft)
                    return;
                _UiLeft = value;
                NotifyPropertyChanged("UiLeft");
                // Pushes the new UI edge to the matching data edge when enabled. When disabled,
                // the data edge stays at 0.
                ApplyUiValues();
            }
        }

        [VmBinding("Right", typeof(FrameWork.Data.Switcher.input_settings_ui.Types.limit_type.Builder)), Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        [ShortcutsSuffix("_right"), ShortcutsStateSuffix("_right")]
        public float UiRight
        {
            get
            {
                return _UiRight;
            }
            set
            {
                if (value == _UiRight)
                    return;
                _UiRight = value;
                NotifyPropertyChanged("UiRight");
                ApplyUiValues();
            }
        }

        [VmBinding("Top", typeof(FrameWork.Data.Switcher.input_settings_ui.Types.limit_type.Builder)), Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        [ShortcutsSuffix("_top"), ShortcutsStateSuffix("_top")]
        public float UiTop
        {
            get
            {
                return _UiTop;
            }
            set
            {
                if (value == _UiTop)
                    return;
                _UiTop = value;
                NotifyPropertyChanged("UiTop");
                ApplyUiValues();
            }
        }

        [VmBinding("Bottom", typeof(FrameWork.Data.Switcher.input_settings_ui.Types.limit_type.Builder)), Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        [ShortcutsSuffix("_bottom"), ShortcutsStateSuffix("_bottom")]
        public float UiBottom
        {
            get
            {
                return _UiBottom;
            }
            set
            {
                if (value == _UiBottom)
                    return;
                _UiBottom = value;
                NotifyPropertyChanged("UiBottom");
                ApplyUiValues();
            }
        }

        [VmBinding("Enabled", typeof(FrameWork.Data.Switcher.input_settings_ui.Types.limit_type.Builder)), Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        [ShortcutsSuffix("_is_enabled"), ShortcutsStateSuffix("_is_enabled")]
        public bool IsUiEnabled
        {
            get
            {
                return _IsUiEnabled;
            }
            set
            {
                if (value == _IsUiEnabled)
                    return;
                _IsUiEnabled = value;
                NotifyPropertyChanged("IsUiEnabled");
                // Switching on copies all four UI edges into the data edges; switching off zeroes
                // the data edges but keeps the UI edges. For example, with UiLeft 0.2, enabling
                // gives Left 0.2 and disabling gives Left 0 while UiLeft stays 0.2.
                ApplyUiValues();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each assignment can re-enter this method through a data setter. The nested call may
        /// apply the remaining edges itself; the outer call then finds them already equal, and its
        /// later assignments return early at the guards.
        /// </summary>
        protected void ApplyUiValues()
        {
            this.Left = this.IsUiEnabled ? this.UiLeft : 0;
            this.Right = this.IsUiEnabled ? this.UiRight : 0;
            this.Top = this.IsUiEnabled ? this.UiTop : 0;
            this.Bottom = this.IsUiEnabled ? this.UiBottom : 0;
        }
        #endregion

    }
}
