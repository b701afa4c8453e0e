/*
 * Code-behind for one row of switcher buttons. Most row properties forward straight to
 * ViewModelSwitcherRow, so that property must be assigned before any of them is read or written,
 * or a NullReferenceException follows. Buttons are found by scanning SwitcherBtnGrid's children
 * for SwitcherButton instances. That list serves both to find the checked button and to collapse
 * virtual-input buttons when re-entrancy is off. The static constructor fixes the frame buffer
 * count once per process from the product type.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FrameWork.Versions.Base.CLR;
using FrameWork.Versions.CLR;
using Components.UI.Switcher.Entities;
using System.Linq;

namespace Components.UI.Switcher
{
    /// <summary>
    /// Switcher Button Row
    /// </summary>
    public partial class SwitcherButtonRow : UserControl, IUISwitcherRow, IViewModelSwitcherRow, IViewSwitcherRow
    {
        /// <summary>
        /// Set once in the static constructor: 3 when the product type is HURICANEGL300, 1 for any
        /// other product.
        /// </summary>
        public static readonly int TotalNumOfFrmBfrs;

        public static readonly DependencyProperty GroupColorProperty;

        static SwitcherButtonRow()
        {
            // Registered without PropertyMetadata, so GroupColor reads null until a brush is set
            // or bound.
            GroupColorProperty = DependencyProperty.Register("GroupColor", typeof(Brush), typeof(SwitcherButtonRow));
            TotalNumOfFrmBfrs = Access.ProductType() == ProductType.HURICANEGL300 ? 3 : 1;
        }

        /// <summary>
        /// Switcher button List
        /// </summary>
        private List<SwitcherButton> switButtonList = new List<SwitcherButton>();

        /// <summary>
        /// Set on the first Loaded event only, so the handler's later runs return early.
        /// </summary>
        private bool m_Loaded;

        public SwitcherButtonRow()
        {
            InitializeComponent();

            ProductType type = Access.ProductType();
        }

        public string RowNamedInput
        {
            get
            {
                return ViewModelSwitcherRow.RowNamedInput;
            }

            set
            {
                ViewModelSwitcherRow.RowNamedInput = value;
            }
        }

        public string RowInput
        {
            get
            {
                return ViewModelSwitcherRow.RowInput;
            }

            set
            {
                ViewModelSwitcherRow.RowInput = value;
            }
        }

        public int RowIndex
        {
            get
            {
                return ViewModelSwitcherRow.RowIndex;
            }

            set
            {
                ViewModelSwitcherRow.RowIndex = value;
            }
        }

        public string SelectedNameInput
        {
            get
            {
                return ViewModelSwitcherRow.SelectedNameInput;
            }

            set
            {
                ViewModelSwitcherRow.SelectedNameInput = value;
            }
        }

        public int? SelectedInput
        {
            get
            {
                return ViewModelSwitcherRow.SelectedInput;
            }

            set
            {
                ViewModelSwitcherRow.SelectedInput = value;
            }
        }

        public Brush GroupColor
        {
            get { return (Brush)GetValue(GroupColorProperty); }
            set { SetValue(GroupColorProperty, value); }
        }

        public int CurrentFrmBfrIndex { get; set; }

        public string CurrentFrmBfrName { get; set; }

        /// <summary>
        /// The view model also implements IViewModelSwitcherRow, so this row exposes the same
        /// members as the model it wraps and simply delegates to it.
        /// </summary>
        public IViewModelSwitcherRow ViewModelSwitcherRow { get; set; }

        public IColorInputSource ColorInputSource
        {
            get
            {
                return ViewModelSwitcherRow.ColorInputSource;
            }
            set
            {
                ViewModelSwitcherRow.ColorInputSource = value;
            }
        }

        /// <summary>
        /// Detach clears only the view model's color input source; the view model reference itself
        /// stays assigned.
        /// </summary>
        public void Detach()
        {
            ViewModelSwitcherRow.ColorInputSource = null;
        }

        /// <summary>
        /// WPF raises Loaded again each time the control re-enters the visual tree; the flag makes
        /// only the first one count.
        /// </summary>
        private void The8000RowItself_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (m_Loaded)
                return;

            m_Loaded = true;
        }

        /// <summary>
        /// Returns a new list on every call, and an empty list rather than null when the grid holds
        /// no SwitcherButton children, so callers can iterate or call ForEach without a null check.
        /// </summary>
        public List<SwitcherButton> GetSwitcherButtons()
        {
            var children = SwitcherBtnGrid.Children;
            if (children == null)
                return new List<SwitcherButton>();

            var switcherText = children.OfType<SwitcherButton>();
            if (switcherText == null)
                return new List<SwitcherButton>();

            if (switcherText.Count() == 0)
                return new List<SwitcherButton>();
            
            return switcherText.ToList();
        }

        /// <summary>
        /// Returns the first checked button in grid child order, or null when no button is checked.
        /// </summary>
        public SwitcherButton GetSelectedSwitcherButton()
        {
            SwitcherButton selectedButton = null;
            foreach (var child in GetSwitcherButtons())
            {
                if ((bool)child.IsChecked == true)
                {
                    selectedButton = child;
                    break;
                }
            }
            return selectedButton;
        }

        /// <summary>
        /// Acts only when Versioning.ReEntrancy_Enabled is false. Every VirtualInput button is then
        /// collapsed, so it takes no layout space. Nothing here makes buttons visible again, so
        /// turning re-entrancy on later does not restore them through this method.
        /// </summary>
        public void CheckReEntrency()
        {
            //if re-entrancy is not allowed then hide the virtual input buttons
            if (!Versioning.ReEntrancy_Enabled)

                this.GetSwitcherButtons().ForEach(sb =>
                {
                    if (sb.Type == Components.UI.Switcher.Interfaces.Constants.ColumnType.VirtualInput)
                        sb.Visibility = Visibility.Collapsed;
                });
        }

        /// <summary>
        /// IsInFXViewMode
        /// </summary>
        public bool IsInFXViewMode { get; set; }
    }
}
