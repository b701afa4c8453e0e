/*
 * User control that edits one Image: it shows the fill mode as three mutually exclusive checkable
 * menu items and lets the user change the file through a file browser or a properties dialog. All
 * changes go through SetFillMode and SetImageFile, which write to the Image and then raise
 * FillChanged or ImageChanged. The Image property must be assigned before the control is used. It
 * sets hit testing from IsClickable, and the context menu is suppressed for null or non-clickable
 * images.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

using Processing.Text.CLR;
using Framework.UI;
using Components.UI.FileBrowsers.FileBrowserHelper;
using Components.UI.Config;
using Image = Processing.Text.CLR.Image;

namespace Components.UI.CG
{
    public partial class ImageControl : UserControl
    {
        public event EventHandler ImageChanged;
        public event EventHandler FillChanged;

        public ImageControl()
        {
            this.InitializeComponent();
            
            // Hook up Mouse Enter Handler (visible part of the template)
            if (HighlightRect != null)
            {
                HighlightRect.MouseEnter += new MouseEventHandler(Rectangle_MouseEnter);
                HighlightRect.MouseLeave += new MouseEventHandler(Rectangle_MouseLeave);
                HighlightRect.MouseLeftButtonUp += new MouseButtonEventHandler(Rectangle_MouseClick);
            }

            // Selecting by mouse less mostly used.
            if (SelectedGrid != null)
            {
                SelectedGrid.MouseLeftButtonUp += new MouseButtonEventHandler(Rectangle_MouseClick);
            }
        }

        /// <summary>
        /// Registered with a default of false.
        /// </summary>
        new public static readonly DependencyProperty SelectedProperty =
            DependencyProperty.Register("Selected", typeof(bool), typeof(ImageControl), new UIPropertyMetadata(false));

        public bool Selected
        {
            get { return (bool)GetValue(SelectedProperty); }
            set { SetValue(SelectedProperty, value); }
        }

        // object's index within the collection.
        public int Index { get; set; }

        // Must be Set before loading the page!
        public Image Image
        {
            get { return _image; }
            set { 
                _image = value;

                // All three items are cleared first, so at most one is checked afterwards; with a
                // null image none stay checked and the control ignores mouse input.
                StretchMenuItem.IsChecked = false;
                ShowAllMenuItem.IsChecked = false;
                FillMenuItem.IsChecked = false;

                if (_image == null) {
                    this.IsHitTestVisible = false;
                    return;
                }

                this.IsHitTestVisible = Image.IsClickable;

                switch(Image.FillMode)
                {
                    case Image.fill_mode.STRETCH:
                        StretchMenuItem.IsChecked = true;
                        break;

                    case Image.fill_mode.SHOW_ALL:
                        ShowAllMenuItem.IsChecked = true;
                        break;

                    // Any mode other than STRETCH or SHOW_ALL, such as FILL_ONLY, checks the Fill
                    // item.
                    default:
                        FillMenuItem.IsChecked = true;
                        break;
                }

            } 
        }
        private Image _image;


        private void Rectangle_MouseEnter(object sender, MouseEventArgs e)
        {
            // The cast assumes the sender is a Rectangle, which holds because only HighlightRect
            // is wired to this handler.
            Rectangle Rect = (Rectangle)sender;

            if (Rect != null && Image != null)
            {
                // Clickable images get a black Tag brush and a white stroke; non-clickable images
                // stay fully transparent, so hovering shows nothing.
                if (Image.IsClickable)
                {
                    Rect.Tag = Brushes.Black;
                    Rect.Stroke = Brushes.White;
                }
                else
                {
                    Rect.Tag = Brushes.Transparent;
                    Rect.Stroke = Brushes.Transparent;
                }
            }
        }

        /// <summary>
        /// Resets the brushes on leave whatever the image state, which undoes the enter highlight.
        /// </summary>
        private void Rectangle_MouseLeave(object sender, MouseEventArgs e)
        {
            Rectangle Rect = (Rectangle)sender;

            if (Rect != null)
            {
                Rect.Tag = Brushes.Transparent;
                Rect.Stroke = Brushes.Transparent;
            }
        }

        private void Rectangle_MouseClick(object sender, MouseEventArgs e)
        {
            if (!(sender is Grid))
            {
            }
        }

        /// <summary>
        /// Handles whichever fill menu item was clicked: it clears all three, checks the sender,
        /// then reads back which one is checked to choose the mode; clicking ShowAllMenuItem, for
        /// example, gives SHOW_ALL. Any other sender falls through to FILL_ONLY and rechecks the
        /// Fill item.
        /// </summary>
        private void StretchMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;

            if (mi == null)
                return;

            StretchMenuItem.IsChecked = false;
            FillMenuItem.IsChecked = false;
            ShowAllMenuItem.IsChecked = false;
            mi.IsChecked = true;

            if (StretchMenuItem.IsChecked)
                SetFillMode(Image.fill_mode.STRETCH);
            else if (ShowAllMenuItem.IsChecked)
                SetFillMode(Image.fill_mode.SHOW_ALL);
            else
            {
                SetFillMode(Image.fill_mode.FILL_ONLY);
                FillMenuItem.IsChecked = true;
            }

        }

        private void PropertiesMenu_Click(object sender, RoutedEventArgs e)
        {
            if (Image != null)
            {
                // The file and fill mode are saved before the dialog opens because the dialog
                // applies fill-mode changes and browsed files to this control at once, so Cancel
                // must roll them back.
                string oldimagefile = Image.Filename;
                Image.fill_mode oldfillmode = Image.FillMode;

                var dialogcontext = new ImageDialogModel(this);
                dialogcontext = (ImageDialogModel)DialogModel.OpenDialog(dialogcontext, Application.Current.MainWindow);
                bool? res = dialogcontext.DialogResult;
                // A null result counts as cancel, the same as false.
                if (res.HasValue == false || res == false)
                {
                    // User hit cancel, undo changes
                    if (Image.Filename != oldimagefile)
                        SetImageFile(oldimagefile);
                    if (Image.FillMode != oldfillmode)
                        SetFillMode(oldfillmode);
                }
                else
                {
                    // User hit ok
                    // Image Fill props are set on the fly.
                    if (dialogcontext.FileString != Image.Filename)
                    {
                        SetImageFile(dialogcontext.FileString);
                    }
                }
            }
        }

        // Disable Context menu for Gamecomponent version of component
        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // The condition reduces to "no image or not clickable"; marking the event handled
            // stops the menu from opening.
            if (_image == null || (_image != null && !_image.IsClickable))
            {
                e.Handled = true;
                return;
            }
            else
            {
                // Set fill mode Menu Item properties:
                StretchMenuItem.IsChecked = false;
                ShowAllMenuItem.IsChecked = false;
                FillMenuItem.IsChecked = false;

                // The item checks are refreshed from the current fill mode because it may have
                // changed since the Image setter ran; this switch has no default, so an unlisted
                // mode leaves all three unchecked.
                switch (Image.FillMode)
                {
                    case Image.fill_mode.STRETCH:
                        StretchMenuItem.IsChecked = true;
                        break;

                    case Image.fill_mode.FILL_ONLY:
                        FillMenuItem.IsChecked = true;
                        break;

                    case Image.fill_mode.SHOW_ALL:
                        ShowAllMenuItem.IsChecked = true;
                        break;
                }
            }
        }
        

        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Reads Image directly, so it expects Image to be set; non-clickable images do not
            // open the browser.
            if (!Image.IsClickable)
                return;

            FrameworkElement fe = sender as FrameworkElement;
            if (fe == null)
                return;

            XDFileBrowserController controller = new XDFileBrowserController();
            controller.FileBrowserFinished += (ss, ee) =>
            {
                // A reported error is shown as a failure notification but does not stop the code
                // below from using any assets returned.
                if (!string.IsNullOrEmpty(ee.Error))
                    NotificationSystem.Instance.AddMessage("Unhandled Filebrowser Exception: " + ee.Error, PriorityLevel.Failure);
                if (ee.ListOfAssets.Count > 0)
                {
                    // The browser runs in single selection mode, so only the first asset's local
                    // path is used.
                    Asset a = ee.ListOfAssets.First();
                    if (a != null)
                    {
                        SetImageFile(a.Uri.LocalPath);
                    }
                }
            };

            controller.OpenFileBrowser(fe, System.Windows.Controls.SelectionMode.Single, DirectoryProperties.ShortcutType.Load_CG, DirectoryProperties.ShortcutType.Load_CG);
        }

        public void SetFillMode(Image.fill_mode mode)
        {
            // With no image this is a silent no-op and no event is raised; otherwise FillChanged
            // fires even when the mode is unchanged.
            if (Image == null) return;
            Image.FillMode = mode;
            if (FillChanged != null)
                FillChanged(this, EventArgs.Empty);
        }

        public void SetImageFile(string filename)
        {
            // Same contract as SetFillMode: nothing happens without an image, and otherwise
            // ImageChanged fires after every assignment.
            if (Image == null) return;

            Image.Filename = filename;
            if (ImageChanged != null) ImageChanged(this, EventArgs.Empty);
        }

    }
}
