/*
 * Backs the image properties dialog for one ImageControl. The constructor seeds FileString and
 * FillMode from the control's current image. Later FillMode changes are pushed to the control at
 * once through the dependency-property callback, and a browsed file is pushed at once through
 * SetImageFile. The caller therefore holds the originals and restores them on cancel.
 * FillModeItems pairs each fill mode with its display label for the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Framework.UI;
using System.Windows.Media;
using Processing.Text.CLR;
using Framework.UI.Commands;
using System.Windows.Input;
using Components.UI.FileBrowsers.FileBrowserHelper;
using Components.UI.Config;
using Image = Processing.Text.CLR.Image;

namespace Components.UI.CG
{
    //
    // Dialog for setting and browsing for a image file.
    // Also sets fill mode.
    //
    public class ImageDialogModel : DialogModel
    {
        // Dependency Properties
        public static readonly DependencyProperty FileStringProperty = DependencyProperty.Register("FileString",
            typeof(string), typeof(ImageDialogModel), new PropertyMetadata(string.Empty));

        /// <summary>
        /// FillModeChanged runs on every change of this property, including the seeding assignment
        /// in the constructor.
        /// </summary>
        public static readonly DependencyProperty FillModeProperty = DependencyProperty.Register("FillMode",
            typeof(Image.fill_mode), typeof(ImageDialogModel), new PropertyMetadata(Image.fill_mode.FILL_ONLY, FillModeChanged));

        /// <summary>
        /// Stays false during seeding, so the constructor's own FillMode assignment is not echoed
        /// back to the control; it also stays false when there is no control or image, which means
        /// fill-mode changes are then never pushed.
        /// </summary>
        private bool m_initialized = false;
        private ImageControl m_imageControl = null;

        public ImageDialogModel(ImageControl imageControl)
        {
            m_imageControl = imageControl;

            FillModeItems = new Dictionary<Image.fill_mode, string>();
            FillModeItems.Add(Image.fill_mode.STRETCH, "Stretch");
            FillModeItems.Add(Image.fill_mode.FILL_ONLY, "Fill Area");
            FillModeItems.Add(Image.fill_mode.SHOW_ALL, "Show All Image");

            if (m_imageControl != null)
            {
                if (m_imageControl.Image != null)
                {
                    FileString = m_imageControl.Image.Filename;
                    FillMode = m_imageControl.Image.FillMode;
                    m_initialized = true;
                }
            }
        }

        public string FileString
        {
            get { return (string)GetValue(FileStringProperty); }
            set { SetValue(FileStringProperty, value); }
        }

        public Dictionary<Image.fill_mode, string> FillModeItems { get; set; }
        public Image.fill_mode FillMode
        {
            get { return (Image.fill_mode)GetValue(FillModeProperty); }
            set { 
                SetValue(FillModeProperty, value); 
            }
        }

        private static void FillModeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ImageDialogModel dm = sender as ImageDialogModel;
            // Ignores changes made before initialization, or on any sender that is not this model
            // type.
            if (dm == null || dm.m_initialized == false)
                return;

            if (dm.m_imageControl != null)
            {
                dm.m_imageControl.SetFillMode(dm.FillMode);
            }
        }

        /// <summary>
        /// Each read builds a new command object bound to BrowseFile.
        /// </summary>
        public ICommand BrowseFileCommand { get { return new DelegateCommand<object>(BrowseFile); } }
        public FrameworkElement VisualElement { get; set; }

        public void BrowseFile(object sender)
        {
            FrameworkElement fe = sender as FrameworkElement;
            if (fe == null)
                return;

            XDFileBrowserController controller = new XDFileBrowserController();
            controller.FileBrowserFinished += (ss, ee) =>
            {
                if (!string.IsNullOrEmpty(ee.Error))
                    NotificationSystem.Instance.AddMessage("Unhandled Filebrowser Exception: " + ee.Error, PriorityLevel.Failure);
                if (ee.ListOfAssets.Count > 0)
                {
                    Asset a = ee.ListOfAssets.First();
                    if (a != null)
                    {
                        // The dialog's FileString and the control's image file are updated
                        // together, so the control shows the new file before the dialog is
                        // confirmed.
                        FileString = a.Uri.LocalPath;
                        if (m_imageControl != null)
                        {
                            m_imageControl.SetImageFile(FileString);
                        }
                    }
                }
            };

            // Turn off clickaway when the filebrowser is open
            var oldMode = TemplatedDialog.ClickAwayMode;
            // Click-away is switched off while the browser is open so that clicking in the browser
            // does not dismiss the dialog.
            TemplatedDialog.ClickAwayMode = ClickAwayMode.Off;
            // This second handler restores the saved click-away mode when the browser finishes,
            // after the asset handler above has run.
            controller.FileBrowserFinished += (s, ee) => TemplatedDialog.ClickAwayMode = oldMode;

            controller.OpenFileBrowser(fe, System.Windows.Controls.SelectionMode.Single, DirectoryProperties.ShortcutType.Load_CG, DirectoryProperties.ShortcutType.Load_CG);
        }

        /// <summary>
        /// The clone is rebuilt from the same control, so it reads the image's current values
        /// rather than copying this model's FileString and FillMode.
        /// </summary>
        public override object Clone()
        {
            return new ImageDialogModel(m_imageControl);
        }
    }
}
