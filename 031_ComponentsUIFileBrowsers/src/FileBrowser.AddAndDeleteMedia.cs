/*
 * Handles adding media folders and files to the browser and deleting selected media from disk.
 * Adding a folder either reselects the tree item already showing it, or switches to the
 * DefaultTVINODisplay category, clears the expanders and passes the folder to ProcessNewMedia and
 * AddMedia, which records it in DictCategoryMappedToDirectory. Adding files opens a native
 * open-file dialog whose result is sent through the OK button's Click handler. Deleting asks for
 * confirmation; RemoveLBSelectedItems then deletes the files and their companion files, and
 * removes only the files it actually deleted from the list boxes and the cached per-expander file
 * sets. Each entry in _listOfExpanders is assumed to hold a ListBox as its Content.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using Components.UI.Config;
using System.Xml.Linq;
using System.Text;
using Components.UI.Controls;
using Components.UI.Controls.Input;
using Components.UI.Controls.Utilities;
using Path = System.IO.Path;
using Components.UI.FileBrowsers.Functions_Files;
using Components.UI.Favorites;
using Components.UI.WindowedControls;
using Framework.UI.Localization;
using Framework.Win32Utilities;
using Processing.Quicktime.CLR;
using Framework.Versions;
using Framework.UI.Display;
using Framework.UI.Graphics;
using Framework.UI.Gestures;

namespace Components.UI.FileBrowsers {
	/// <summary>
	/// Interaction logic for FileBrowser.xaml
	/// </summary>
	public partial class FileBrowser : ModalWindow {
		/// <summary>
		/// Marks the event handled, clears the selection in every expander's list box and empties
		/// the pending-deletion list.
		/// </summary>
		private void TreeView_Unselected(object sender, RoutedEventArgs e) {
			e.Handled = true;
			_listOfExpanders.ForEach(ex => {
				((ListBox)ex.Content).SelectedItem = null;
			});
			_listOfDeletedFiles.Clear();
		}

		/// <summary>
		/// Walks a snapshot of _listOfExpanders and collapses each expander on its own dispatcher,
		/// synchronously. With bForceNullingActiveLBoxes it also detaches each list box's items. It
		/// stops as soon as AreWeClosingDownShop returns true, which leaves the remaining expanders
		/// untouched.
		/// </summary>
		private void ClearControls(bool bForceNullingActiveLBoxes, bool Ignore1stExpander = false) {
			int iCounter = 0;
			foreach (var exp in _listOfExpanders.ToList()) {
				if (AreWeClosingDownShop()) {
					return;
				}
				// With Ignore1stExpander true and three expanders, only the expanders at counter 1
				// and 2 are collapsed, and the first stays visible.
				if (!Ignore1stExpander || iCounter != 0) {
					exp.Dispatcher.Invoke(new Action(() => {
						exp.Visibility = System.Windows.Visibility.Collapsed;
						if (bForceNullingActiveLBoxes) {
							((ListBox)exp.Content).ItemsSource = null;
						}
					}));
				}
				iCounter++;
			}
		}

		private void AddLocation_Button_Click(object sender, RoutedEventArgs e) {
			if (!LoadedProperly()) {
				return;
			}
			try {
				bool ok;
				using (System.Windows.Forms.FolderBrowserDialog FBD = new System.Windows.Forms.FolderBrowserDialog()) {
					FBD.ShowNewFolderButton = false;
					FBD.RootFolder = Environment.SpecialFolder.MyComputer;
					FBD.Description = "Add Media Location...";

					// Paired with TurnOnRCntrl in the cancel branch below. When the user confirms,
					// it is not turned back on here.
					LetGoOfRCntrl(this, MultiSelect);

					// The WinForms folder dialog gets an owner built from this WPF window's native
					// handle.
					ok = FBD.ShowDialog(new OldWindow(new WindowInteropHelper(this).Handle)) == System.Windows.Forms.DialogResult.OK;
					if (ok) {
						// A drive root such as "D:\" equals its own path root and is kept as it
						// is. Any other folder, such as "D:\Media", becomes "D:\Media\".
						string strDirectory = Path.GetPathRoot(FBD.SelectedPath).Equals(FBD.SelectedPath) ? FBD.SelectedPath : (FBD.SelectedPath + "\\");
						// If the folder with a trailing backslash is already listed, ignoring
						// case, under any category other than DefaultTVINODisplay, its existing
						// tree item is selected and nothing is added.
						if (DictCategoryMappedToDirectory.Where(dict => dict.Key != DirectoryProperties.ShortcutType.DefaultTVINODisplay).Any(kv => kv.Value.Any(dir => string.Equals(dir, FBD.SelectedPath + "\\", StringComparison.OrdinalIgnoreCase)))) {
							var foo = GetTreeViewItemFromPath(strDirectory);
							TreeViewHelper.SelectItem(this.treeView1, foo);
							return;
						}

						// Folders with the System attribute are ignored unless the normalized path
						// is the name of a removable drive.
						if (new DirectoryInfo(FBD.SelectedPath).Attributes.HasFlag(System.IO.FileAttributes.System) && !DriveInfo.GetDrives().Any(dr => dr.Name.Equals(strDirectory) && dr.DriveType == DriveType.Removable)) {
							return;
						}

						// If an expander in the DefaultTVINODisplay category is already keyed by
						// this folder, the tree is searched for that category's item instead of
						// adding the folder a second time.
						if (LookUpMotherListByCategory.Contains(DirectoryProperties.ShortcutType.DefaultTVINODisplay) && (LookUpMotherListByCategory[DirectoryProperties.ShortcutType.DefaultTVINODisplay].Any(ccc => ccc.TheFilesPerExpander.ContainsKey(FBD.SelectedPath)))) {
							var TreeAndCat = LookUpMotherListByCategory[DirectoryProperties.ShortcutType.DefaultTVINODisplay].FirstOrDefault(ccc => ccc.TheFilesPerExpander.ContainsKey(FBD.SelectedPath));
							if (TreeAndCat != null) {
								if (!string.IsNullOrEmpty(TreeAndCat.TreeViewItemName)) {
									if (TreeAndCat.TheFilesPerExpander != null) {
										var kk = TreeAndCat.TreeViewItemName;
										if (this.treeView1.Items != null && this.treeView1.Items.Count > 0) {
											for (int i = 0; i < this.treeView1.Items.Count; i++) {
												if (((TreeViewItem)this.treeView1.Items[i]).Items != null && ((TreeViewItem)this.treeView1.Items[i]).Items.Count > 0) {
													// A top-level node's category is read from its first
													// child, and children are matched by their Tag
													// string against the stored TreeViewItemName.
													if (DirectoryProperties.ShortcutType.DefaultTVINODisplay.Equals(this.GetCategoryFromTreeViewItem<TreeViewWithRoot>(((TreeViewItem)((TreeViewItem)this.treeView1.Items[i]).Items[0])))) {
														var item = ((TreeViewItem)this.treeView1.Items[i]).Items.Cast<TreeViewItem>().FirstOrDefault(CacheItem => ((string)CacheItem.Tag).Equals(kk));
														if (item != null) {
															var StrSetVerticalScrollToExpHeaderName = FBD.SelectedPath;
															var DirectoryPath = Path.GetDirectoryName(StrSetVerticalScrollToExpHeaderName) ?? StrSetVerticalScrollToExpHeaderName;
															var kvpMatches = TreeAndCat.TheFilesPerExpander.Where(kv => (kv.Key.Equals(DirectoryPath)) || (Path.GetDirectoryName(kv.Key).Equals(DirectoryPath)));
															var iCounter = 0;
															var bExpanderComesFromTopExpander = kvpMatches.Any(kv => {
																iCounter++;
																return kv.Key.Equals(StrSetVerticalScrollToExpHeaderName);
															});
															// If the matched item is the folder already shown,
															// the selection is left alone.
															if (FolderName.Equals(item.Tag)) {
																break;
															}
															TreeViewHelper.SelectItem(this.treeView1, item);
															break;
														}
													}
												}
											}
										}
										// Returns whether or not a tree item was found, so a
										// folder that is already known is never processed again.
										return;
									}
								}
							}
						}
						// Order matters: the category and folder name (with its trailing backslash
						// trimmed) are set, the expanders are cleared and detached, and only then
						// is the folder processed and recorded.
						CurrentCategory = DirectoryProperties.ShortcutType.DefaultTVINODisplay;
						FolderName = FBD.SelectedPath.TrimIfEndsWith("\\");

						ClearControls(true);

						ProcessNewMedia(CurrentCategory, FBD.SelectedPath);

						AddMedia(eCameFrom.CameFromAddMediaDlg, FBD.SelectedPath);
					}
					else {
						TurnOnRCntrl(this, MultiSelect);
					}
					ForceRepaint();
				}
			}
			catch (Exception) {
			}
		}

		private void AddFileBrowser(object sender, RoutedEventArgs e) {
			e.Handled = true;
			OpenBrowser(Environment.SpecialFolder.MyComputer.ToString());
		}

		private void OpenBrowser(string dir) {
			if (!LoadedProperly()) {
				return;
			}
			var hWnd = IntPtr.Zero;
			var hasSwitcherHwnd = Application.Current.MainWindow as ControlsHelper.IHasSwitcherHwnd;
			if (hasSwitcherHwnd != null)
				hWnd = hasSwitcherHwnd.GetSwitcherHandle();

			// Builds the pattern half of the Win32 filter. Entries ".mp4" and ".mov" give
			// "*.mp4;*.mov;" followed by a NUL, which follows the "Media Files\0" description
			// passed in the call below.
			var sbExt = new StringBuilder((1000));
			CategoryExtensions.Values.ForEach(lstExt => {
				lstExt.ForEach(ext => {
					sbExt.Append('*').Append(ext).Append(';');
				});
			});

			sbExt.Append("\0");
			// The dialog may change this window's Topmost, so the value is saved here and restored
			// at the end.
			bool bSaveTopMost = this.Topmost;

			// Replaces _listOfSelectedItems with a Uri for each chosen path, then raises the OK
			// button's Click so the normal OK handling processes them.
			Action<List<string>> ActionIfOpenOrSaveIsClicked = (files) => {
				_listOfSelectedItems.Clear();
				_listOfSelectedItems.AddRange(files.ConvertAll(filename => new Uri(filename)));
				Ok_Button.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
			};

			Action ActionIfCancelIsClicked = (() => {
				TurnOnRCntrl(this, MultiSelect);
			});

			// Explorer-style and resizable; the file and path must exist, and shortcuts are
			// returned as links rather than targets. Multi-select is added only in Multiple
			// selection mode, which also switches the title.
			int dwFlags = (int)(OpenFileDialogFlags.OFN_EXPLORER | OpenFileDialogFlags.OFN_FILEMUSTEXIST | OpenFileDialogFlags.OFN_PATHMUSTEXIST | OpenFileDialogFlags.OFN_NODEREFERENCELINKS | OpenFileDialogFlags.OFN_ENABLESIZING);

			string OpenFileDialogTitle = LocalizedString.GetStringResource("SelectSingleFile");
			if (_selectMode == SelectionMode.Multiple) {
				OpenFileDialogTitle = LocalizedString.GetStringResource("SelectMultipleFiles");
				dwFlags |= (int)OpenFileDialogFlags.OFN_ALLOWMULTISELECT;
			}

			LetGoOfRCntrl(this, MultiSelect);
			try {
				// The main window ignores mouse input while the modal native dialog is open.
				Application.Current.MainWindow.IsHitTestVisible = false;
				UseGetOpenFileName.ShowOpenFileDialog(new WindowInteropHelper(this).Handle, OpenFileDialogTitle, dir, "Media Files\0" + sbExt.ToString(), dwFlags, ActionIfOpenOrSaveIsClicked, ActionIfCancelIsClicked, System.Windows.Forms.Screen.PrimaryScreen);
				Application.Current.MainWindow.IsHitTestVisible = true;
			}
			catch {
			}
			ForceRepaint();
			this.Topmost = bSaveTopMost;
		}

		/// <summary>
		/// Appends each path to the DefaultTVINODisplay directory list. The list is created on
		/// first use and exact duplicates are skipped. Paths from the constructor and drive roots
		/// are stored as given, while other dialog folders get a trailing backslash: "E:\" stays
		/// "E:\", and "E:\Clips" becomes "E:\Clips\". Other eCameFrom values add nothing, and any
		/// exception is swallowed.
		/// </summary>
		private void AddMedia(eCameFrom camefrom, params string[] Path) {
			if (Path.Count() == 0) {
				return;
			}
			try {
				foreach (var Dir in Path) {
					if (camefrom == eCameFrom.CameFromConstructor || (camefrom == eCameFrom.CameFromAddMediaDlg && System.IO.Path.GetPathRoot(Dir).Equals(Dir))) {
						if (!DictCategoryMappedToDirectory.ContainsKey(DirectoryProperties.ShortcutType.DefaultTVINODisplay)) {
							DictCategoryMappedToDirectory.Add(DirectoryProperties.ShortcutType.DefaultTVINODisplay, new List<string> { Dir });
						}
						else if (!DictCategoryMappedToDirectory[DirectoryProperties.ShortcutType.DefaultTVINODisplay].Contains(Dir)) {
							DictCategoryMappedToDirectory[DirectoryProperties.ShortcutType.DefaultTVINODisplay].Insert(DictCategoryMappedToDirectory[DirectoryProperties.ShortcutType.DefaultTVINODisplay].Count(), Dir);
						}
					}
					else if (camefrom == eCameFrom.CameFromAddMediaDlg) {
						if (!DictCategoryMappedToDirectory.ContainsKey(DirectoryProperties.ShortcutType.DefaultTVINODisplay)) {
							DictCategoryMappedToDirectory.Add(DirectoryProperties.ShortcutType.DefaultTVINODisplay, new List<string> { Dir + "\\" });
						}
						else if (!DictCategoryMappedToDirectory[DirectoryProperties.ShortcutType.DefaultTVINODisplay].Contains(Dir + "\\")) {
							DictCategoryMappedToDirectory[DirectoryProperties.ShortcutType.DefaultTVINODisplay].Insert(DictCategoryMappedToDirectory[DirectoryProperties.ShortcutType.DefaultTVINODisplay].Count(), Dir + "\\");
						}
					}
				}
			} catch (Exception ) {
			}
		}

		/// <summary>
		/// Shows a modal confirmation dialog whose text counts the selected items across all
		/// expanders. Delete is the default button and Cancel answers Escape; Cancel closes the
		/// dialog without deleting anything.
		/// </summary>
		private void DeleteFiles(object sender, RoutedEventArgs e) {
			_ignoreEnter = true;

			var cd = new CustomizableDialog { Focusable = true, Alert_Stack = { Visibility = Visibility.Visible }, Dialog_Alert1 = { Text = LocalizedString.GetStringResource("YouCannotUndoThisOperationPeriod") }, Dialog_Alert2 = { Text = string.Format(LocalizedString.GetStringResource("AreYouSureYouWantToDeleteTheseOparenCparenFiles"), _listOfExpanders.Sum(ex => ((ListBox)ex.Content).SelectedItems.Count)) }, Dialog_Title = { Content = LocalizedString.GetStringResource("DeleteFileOparenSCparen") }, SizeToContent = SizeToContent.Height, Dialog_Message = { Visibility = Visibility.Collapsed }, Button_1 = { Content = LocalizedString.GetStringResource("Cancel"), IsCancel = true }, Button_2 = { Content = LocalizedString.GetStringResource("Delete"), IsDefault = true }, Width = 325, Height = 150, Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner };

			var dm = DisplayManager.PrimaryDisplay;
			var dmCurrentDM = dm.CurrentDisplayMode;

			// The dialog can use at most 70% of the primary display height; for 1080 pixels that
			// is 756.
			cd.MaxHeight = dmCurrentDM.Height - (dmCurrentDM.Height * 0.3);

			// Deletes, then re-enables OK at Background priority only if some list box still has a
			// selection, for example items whose deletion failed. Setting DialogResult on the
			// hosting window closes the dialog.
			cd.Button_2.Click += (zender, ee) => {
				RemoveLBSelectedItems();
				Ok_Button.Dispatcher.BeginInvoke((Action)(() => {
					if (_listOfExpanders != null && _listOfExpanders.Count() > 0) {
						Ok_Button.IsEnabled = _listOfExpanders.Any(ex => {
							var CurrentListBox = ex.Content as ListBox;
							return CurrentListBox.SelectedItems != null && CurrentListBox.SelectedItems.Count != 0;
						});
					}
				}), DispatcherPriority.Background);
				ee.Handled = true;
				((FrameworkElement)zender).FindSpecificParentOrTemplatedParentAndDoAction<Window>(window => {
					window.DialogResult = true;
				});
			};

			var bRes = cd.ShowDialog();
		}

		/// <summary>
		/// True if FilePath is read-only or if any file or subfolder under FullPath, at any depth,
		/// is read-only. The enumeration is lazy, so Any stops at the first hit.
		/// </summary>
		bool CGTemplateHasAnyReadOnly(string FilePath, string FullPath) {
			return (((File.GetAttributes(FilePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) || Directory.EnumerateFiles(FullPath, "*", SearchOption.AllDirectories).Any(file => (File.GetAttributes(file) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) || Directory.EnumerateDirectories(FullPath, "*", SearchOption.AllDirectories).Any(directory => (new DirectoryInfo(directory).Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly));
		}

		void RemoveLBSelectedItems() {
      // Taken before anything is deleted. It is true only when every list box has all of its items
      // selected, and empty list boxes count because 0 equals 0. In that case the expanders after
      // the first are cleared at the end.
      bool bOkToClearListboxes = _listOfExpanders.TrueForAll(ex => ((ListBox)ex.Content).Items.Count == ((ListBox)ex.Content).SelectedItems.Count);
      var Listboxes = _listOfExpanders.Where(ex => ((ListBox)ex.Content).SelectedItems.Count > 0).Select(Ex => Ex.Content as ListBox).ToList();
			foreach (var Listbox in Listboxes) {

				// The always-true predicate makes All visit every selected item and queue its
				// local path.
				Listbox.SelectedItems.Cast<WriteableBitmapUriSource>().All(listboxitems => {
					_listOfDeletedFiles.Add(listboxitems.uri.LocalPath);
					return true;
				});
			}
			Listboxes.Clear(); Listboxes = null;

			var ListOfFilesThatWereActuallyDeleted = new List<string>();
			_listOfDeletedFiles.ForEach(deletedFile => {
				try {
					// Only existing files without the ReadOnly attribute are attempted. The others
					// never reach the deleted list and stay on screen.
					if (File.Exists(deletedFile) && (File.GetAttributes(deletedFile) & FileAttributes.ReadOnly) != FileAttributes.ReadOnly) {
						var ext = Path.GetExtension(deletedFile.ToLower());
						// The extension comes from the lowercased path. For "clip.mov", every file
						// in the same folder matching "clip.mov.*" is deleted, and each failure is
						// ignored on its own.
						if (ext.Equals(".mov")) {
							var Path1 = Path.GetDirectoryName(deletedFile);
							var name = Path.GetFileName(deletedFile);

							var PathsToCheck = Directory.EnumerateFiles(Path1, name + ".*");

							foreach (var fileToCheck in PathsToCheck) {
								try {
									File.Delete(fileToCheck);
								}
								catch (Exception) {
								}
							}
						}
						else {
							File.Delete(deletedFile);
						}
						// The file counts as deleted once the delete calls return without
						// throwing, including a .mov whose individual companion deletes failed.
						ListOfFilesThatWereActuallyDeleted.Add(deletedFile);
						// The first ListFileType entry whose suffix matches also removes that
						// type's companions: a sibling .png when pngicon is set, and a folder
						// named from directoryname with "#basename#" replaced. For "D:\v\clip.avi"
						// and "#basename#_data" that folder is "D:\v\clip_data", deleted
						// recursively.
						if (ListFileType != null && ListFileType.Count > 0) {
							foreach (var File in ListFileType) {
								if (File != null && File.suffix == ext) {
									if (File.pngicon && System.IO.File.Exists(System.IO.Path.ChangeExtension(deletedFile, ".png"))) {
										try {
											System.IO.File.Delete(System.IO.Path.ChangeExtension(deletedFile, ".png"));
										}
										catch (Exception) {
										}
									}
									if (!String.IsNullOrEmpty(File.directoryname)) {
										string text = System.IO.Path.GetFileNameWithoutExtension(deletedFile);
										string path = System.IO.Path.GetDirectoryName(deletedFile) + "\\" + File.directoryname.Replace("#basename#", text);
										if (System.IO.Directory.Exists(path)) {
											try {
												System.IO.Directory.Delete(path, true);
											} catch {
											}
										}
									}
									break;
								}
							}
						}
					}
				}
				catch (Exception) {
				}
			});
			// Paths that were requested but not deleted; their items stay in the lists.
			var ListOfFailedDeletions = _listOfDeletedFiles.Except(ListOfFilesThatWereActuallyDeleted).ToList();

			var ListofListboxes = _listOfExpanders.Where(ex => ((ListBox)ex.Content).SelectedItems.Count > 0).Select(Ex => Ex.Content as ListBox).ToList();
			for (int i = 0; i < ListofListboxes.Count; ++i) {
				// The selection is copied first because removing items from ItemsSource changes
				// SelectedItems.
				var selection = ListofListboxes[i].SelectedItems.Cast<WriteableBitmapUriSource>().ToList();
        var ItemsSource = (ListofListboxes[i].ItemsSource as AsyncObservableCollection<WriteableBitmapUriSource>);
				foreach (var wbus in selection) {
					if (!ListOfFailedDeletions.Any(filepath => filepath.Equals(wbus.uri.LocalPath))) {
						ItemsSource.Remove(wbus);

						// The cached sets are keyed by folder, sometimes with a space and the
						// lowercase drive letter. Only folders named _capture are handled, and for
						// a Stills folder inside a Capture folder the parent is used.
						// "D:\X\Capture\Stills\a.png" gives the keys "D:\X\Capture d" and then
						// "D:\X\Capture".
						var DirectoryWbus = Path.GetDirectoryName(wbus.uri.LocalPath);
						var correctThumbSuffixMayBeNeeded = Path.GetFileName(DirectoryWbus).Equals(_capture);
						var suffixSpacedDriveLetter = " " + Path.GetPathRoot(wbus.uri.LocalPath).First().ToString().ToLower();
						if ((DirectoryWbus + "\\").Contains("\\Stills\\") && DirectoryWbus.Contains("\\Capture\\")) {
							DirectoryWbus = Path.GetDirectoryName(DirectoryWbus);
							correctThumbSuffixMayBeNeeded = Path.GetFileName(DirectoryWbus).Equals(_capture);
						}
						if (DirectoryWbus.IsNOTNullOrEmptyOrEmptySpace() & correctThumbSuffixMayBeNeeded) {
							// Finds the cached entry for the current tree item and category. The
							// per-expander file sets it holds are where the deleted path is
							// removed.
							var CatLeafPair = LookUpMotherListByTreeViewItemName[CurrentTreeViewItemName].FirstOrDefault(CCC => CCC.TheCat == CurrentCategory);
							if (CatLeafPair != null) {
								if (CatLeafPair.TheFilesPerExpander != null) {
									var Files = CatLeafPair.TheFilesPerExpander;
									HashSet<string> files;
									if (Files.TryGetValue(DirectoryWbus + suffixSpacedDriveLetter, out files) && files.Any(filePath => filePath.Equals(wbus.uri.LocalPath))) {
										if (Files[DirectoryWbus + suffixSpacedDriveLetter].Remove(wbus.uri.LocalPath)) {
											WriteableBitmapUriSource wbusFound = null;
											if (_listOfRecordingsGrabWBUSL != null) {
												_listOfRecordingsGrabWBUSL.OfType<AsyncObservableCollection<WriteableBitmapUriSource>>().ForEach(WBUSL => {
													// Any assigns each visited item to wbusFound, so
													// when it returns true wbusFound holds the match
													// that is removed from that recordings list.
													if (WBUSL.Any(WBUS => { wbusFound = WBUS; return WBUS.uri.LocalPath.Equals(wbus.uri.LocalPath); })) {
														WBUSL.Remove(wbusFound);
													}
												});
											}
										}
									}
									else if (Files.TryGetValue(DirectoryWbus, out files) && files.Any(filePath => filePath.Equals(wbus.uri.LocalPath))) {
										if (Files[DirectoryWbus].Remove(wbus.uri.LocalPath)) {
											WriteableBitmapUriSource wbusFound = null;
											if (_listOfRecordingsGrabWBUSL != null) {
												_listOfRecordingsGrabWBUSL.OfType<AsyncObservableCollection<WriteableBitmapUriSource>>().ForEach(WBUSL => {
													if (WBUSL.Any(WBUS => { wbusFound = WBUS; return WBUS.uri.LocalPath.Equals(wbus.uri.LocalPath); })) {
														WBUSL.Remove(wbusFound);
													}
												});
											}
										}
									}
								}
							}
						}
					}
				}
				// Clears any selection left in this list box, such as items whose deletion failed.
				ListofListboxes[i].SelectedItem = null;
			}
			ListofListboxes.Clear(); ListofListboxes = null;

			#region clear contents
			// Both lists are emptied so the next deletion or selection starts fresh.
			_listOfDeletedFiles.Clear();
			#endregion
			_listOfSelectedItems.Clear();
			if (bOkToClearListboxes) {
				ClearControls(true, true);
			}
		}
	}
}
