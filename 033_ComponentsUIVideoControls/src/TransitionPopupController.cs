/*
 * Drives a popup dropdown for choosing a transition file. Each time the popup opens, the menu is
 * rebuilt from up to five recently used paths plus a Browse entry. Picking a recent entry sets
 * TransitionPath directly, while a file chosen through the browser arrives in FileBrowserChanged
 * and is checked before it is kept. Every non-empty TransitionPath updates TransitionName to the
 * file name without extension through OnPathChanged. The recent list lives only in this instance's
 * RecentPaths stack.
 */
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.FileBrowsers.FileBrowserHelper;
using Components.UI.VideoControls.Entities;
using Components.UI.VideoControls.Interfaces;
using FrameWork.Versions.CLR;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Components.UI.VideoControls
{
    public partial class TransitionPopupController : FrameworkElement, ISelectsTransition
    {
        /// <summary>
        /// Serves as both the header and the tag of the browse entry. MenuItemClicked detects the
        /// browse choice by comparing the header with this text.
        /// </summary>
        public const string BrowseOption = "Browse ...";

        #region Event
        public event EventHandler<TransitionDirectionChangedEventArgs> TransitionDirectionChanged
        {
            add { }
            remove { }
        }
        #endregion

        #region DependencyProperties

        public string TransitionName
        {
            get {
                return (string)GetValue(TransitionNameProperty); }
            set {
                SetValue(TransitionNameProperty, value); }
        }
        public string TransitionPath
        {
            get { return (string)GetValue(TransitionPathProperty); }
            set { SetValue(TransitionPathProperty, value); }
        }
        public Popup MenuPopup { get; set; }

        public Menu TransMenu { get; set; }        
        public eTransitionTypes TransitionType { get; set; }

        #endregion

        #region Public Methods
        public DependencyProperty GetTransitionNameProperty()
        { return TransitionNameProperty; }

        public DependencyProperty GetTransitionPathProperty()
        { return TransitionPathProperty; }

        #endregion

        #region Internal Data members

        /// <summary>
        /// The newest path is on top. The 5 is only an initial capacity, so pushes never evict and
        /// duplicates accumulate, and PopulateDropdownMenu filters them out.
        /// </summary>
        private Stack<string> RecentPaths = new Stack<string>(5);
        public static readonly DependencyProperty TransitionNameProperty =
           DependencyProperty.Register("TransitionName", typeof(string), typeof(TransitionPopupController), new UIPropertyMetadata(string.Empty));

        public static readonly DependencyProperty TransitionPathProperty =
           DependencyProperty.Register("TransitionPath", typeof(string), typeof(TransitionPopupController), new UIPropertyMetadata(string.Empty, new PropertyChangedCallback(OnPathChanged)));
        #endregion

        #region Constructor

        public TransitionPopupController(Popup menuPopup, Menu transMenu)
        {

            MenuPopup = menuPopup;
            TransMenu = transMenu;


            // Hooking Opened means the menu is rebuilt on every open rather than only once.
            MenuPopup.Opened += PopupOpened;
            
        }
        #endregion

        
        #region ISelectsTransition Implementation
        public void PingPongReverse()
        {}

        public void ToggleReverse()
        {}

        public void TogglePingPong()
        { }

        /// <summary>
        /// This explicit interface member forwards to FrameworkElement.SetBinding, so callers
        /// holding an ISelectsTransition can bind the properties returned by the getters above.
        /// </summary>
        BindingExpressionBase ISelectsTransition.SetBinding(DependencyProperty dp, System.Windows.Data.BindingBase binding)
        { return SetBinding(dp, binding); }
        
        #endregion

     
        #region DropDownMenu Operation & Helpers

        private void PopulateDropdownMenu() 
        {
            TransMenu.Items.Clear();

            //get all recent paths and get only the distinct paths
            //order them by latest created (reversed) and then take the 
            //last 5
            var distincts = RecentPaths.Distinct().Take(5);
            foreach (var path in distincts)
            {
                AddMenuOption(path, Path.GetFileNameWithoutExtension(path));
            }

            //if we actually added any, then we should also add a seperator.
            if (RecentPaths.Count > 0)
            {
                AddSeparator();
            }
            AddMenuOption(BrowseOption, BrowseOption);
        }
        private void PopupOpened(object sender, EventArgs e)
        {
            //On open, we reset the dropdown menu so that it 
            //reflects any new inputs that have been selected.
            PopulateDropdownMenu();

        }
        

        /// <summary>
        /// Browse opens the file browser. Any other item pushes its tag path onto the recent stack
        /// and sets TransitionPath, which renames through OnPathChanged. The popup closes either
        /// way.
        /// </summary>
        private void MenuItemClicked(object sender, RoutedEventArgs e)
        {
            MenuItem item = (sender as MenuItem);
            if (((string)item.Header).Equals(BrowseOption))
                OpenFileBrowser();
            else
            {
                RecentPaths.Push((string)item.Tag);
                TransitionPath = (string)item.Tag;
     
            }
            //Close the popupmenu, since we've made a decision by this point.
            MenuPopup.IsOpen = false;
        }
        private void AddMenuOption(string path, string header)
        {
            // Each item is styled from the shared DropDownMenuItem resource. The header is the
            // visible file name, and the tag keeps the full path for MenuItemClicked.
            Style DropDownMenuItem = Controls.ControlsHelper.FindEntryOfTypeInZennoNiaStyles<Style>("DropDownMenuItem");
            MenuItem newItem = new MenuItem();
            newItem.Style = DropDownMenuItem;

            newItem.Header = header;
            newItem.Tag = path;

            newItem.Click += MenuItemClicked;
            TransMenu.Items.Add(newItem);

        }

        /// <summary>
        /// An empty or null path leaves TransitionName as it was; otherwise "fx\Wipe.xml" gives
        /// "Wipe".
        /// </summary>
        protected static void OnPathChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var back = (TransitionPopupController)o;
            if (back != null && !String.IsNullOrEmpty(back.TransitionPath))
            {
                back.TransitionName = System.IO.Path.GetFileNameWithoutExtension(back.TransitionPath);

            }
        }

        private void AddSeparator()
        {
            Separator sep = new Separator();
            sep.Width = 120;
            sep.Height = 2;
            TransMenu.Items.Add(sep);

        }
        #endregion

        #region Final Call Back
        /// <summary>
        /// Reports any browser error but still continues. Only a selection of exactly one asset is
        /// taken, and any other count changes nothing.
        /// </summary>
        private void FileBrowserChanged(object s, XDFileBrowserController.FileBrowserChangedEventArgs e)
        {

            if (!String.IsNullOrEmpty(e.Error))
            {
                NotificationSystem.Instance.AddMessage("Unhandled Filebrowser Exception: " + e.Error, PriorityLevel.High);
            }
            if (e.ListOfAssets.Count() == 1)
            {
                // TransitionPath is set before the effect check; an unsupported ".effect" file
                // restores the previous path and name and stays out of the recent list.
                string previousPath = TransitionPath;
                string previousName = TransitionName;
                TransitionPath = e.ListOfAssets.FirstOrDefault().Uri.LocalPath;
                if (!String.IsNullOrEmpty(TransitionPath))
                {
                    
                    // The setting is compared case-insensitively with "true". With animated
                    // effects off, .effect files in any letter case are refused.
                    if (Access.Setting("/animated_effects/enabled").ToLower() != "true")
                    {
                        if (Path.GetExtension(TransitionPath).ToLower() == ".effect")
                        {
                            NotificationSystem.Instance.AddMessage("Unsupported effect", PriorityLevel.Medium);
                            // The name is restored after the path because, when the previous path
                            // was empty, OnPathChanged leaves the rejected file's name in place.
                            TransitionPath = previousPath;
                            TransitionName = previousName;

                            return;
                        }
                        else
                        {
                            // Only an accepted path is pushed, so refused effects never appear in
                            // the dropdown.
                            RecentPaths.Push(TransitionPath);
                        }
                    }
                    else
                    {
                        RecentPaths.Push(TransitionPath);
                    }
                    
                }

            }


        }
        #endregion

    }
}
