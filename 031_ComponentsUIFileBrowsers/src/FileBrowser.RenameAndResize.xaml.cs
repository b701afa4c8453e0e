/*
 * Renames files together with their companion items, lets the user rename selected thumbnails
 * through a popup text box, and drives window resizing from border rectangles. When the rename
 * popup closes with Return held, every list box that has a selection is walked. Its selected items
 * are grouped by extension, each new name is built, and RenameFile is called, which moves the
 * file, a sibling .png icon and a per-type folder named from the base name. Resize and
 * DisplayResizeCursor classify the mouse position against the rectangle's edges and corners, and
 * Resize hands the drag to the system while a one-second timer restores the arrow cursor after
 * release. Category helpers map shortcut flags to an allowed set, and the new-files handler
 * updates recent-count badges and defers a refresh of the matching list.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Xml.Linq;
using System.Linq.Expressions;
using System.Windows.Interop;
using WindowsInput;
using System.Windows.Threading;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.FileBrowsers;
using Components.UI.Services;
using Components.UI.Styles;
using Components.UI.WindowedControls;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using Framework.UI;
using Path = System.IO.Path;
namespace Components.UI.FileBrowsers
{
    /// <summary>
    /// This is the FileBrowser for Onyx.
    /// </summary>
    public partial class FileBrowser : ModalWindow
    {
		/// <summary>
		/// strNewFileName is a full target path, not just a name. Companions come from the first
		/// ListFileType entry whose suffix matches the old extension. Returns false only when an
		/// argument is null or empty or when the main move throws. Failures moving the .png or the
		/// folder are ignored, and the method still returns true.
		/// </summary>
		private bool RenameFile(string strFilePath, string strNewFileName)
		{
			if (string.IsNullOrEmpty(strFilePath) || string.IsNullOrEmpty(strNewFileName))
			{
				return false;
			}

			try
			{
				new System.IO.FileInfo(strFilePath).MoveTo(strNewFileName);
			}
			catch (Exception ex)
			{
				return false;
			}

			if (ListFileType != null && ListFileType.Count > 0)
			{
				// Lower-casing the path before taking the extension means "C:\A\Clip.MP4" is
				// compared with suffix as ".mp4".
				var strExt = Path.GetExtension(strFilePath.ToLower());

				foreach (var ftyp in ListFileType)
				{
					if (ftyp != null && ftyp.suffix == strExt)
					{
						// The icon sidecar shares the file's base name, so renaming "D:\v\a.mov"
						// to "D:\v\b.mov" moves "D:\v\a.png" to "D:\v\b.png".
						if (ftyp.pngicon && File.Exists(Path.ChangeExtension(strFilePath, ".png")))
						{
							try
							{
								File.Move(Path.ChangeExtension(strFilePath, ".png"), Path.ChangeExtension(strNewFileName, ".png"));
							}
							catch { }
						}

						// Every path inside a matching entry ends in break, so later entries with
						// the same suffix are never consulted.
						if (string.IsNullOrEmpty(ftyp.directoryname))
						{
							break;
						}

						var strBasenameOriginal = Path.GetFileNameWithoutExtension(strFilePath);
						var strPathOriginal = Path.GetDirectoryName(strFilePath) + "\\";

						// "#basename#" is replaced by the base name, so a pattern
						// "#basename#_files" for "D:\v\a.mov" gives "D:\v\a_files". Both the old
						// and new folder paths are built under the original file's directory.
						var strVideoRootFolderOriginal = strPathOriginal + ftyp.directoryname.Replace("#basename#", strBasenameOriginal);

						var strBasenameRenamed = Path.GetFileNameWithoutExtension(strNewFileName);
						var strVideoRootFolderRenamed = strPathOriginal + ftyp.directoryname.Replace("#basename#", strBasenameRenamed); ;

						if (!Directory.Exists(strVideoRootFolderOriginal))
						{
							break;
						}

						try
						{
							// A failed folder move is swallowed; by this point the file itself has
							// already been renamed.
							Directory.Move(strVideoRootFolderOriginal, strVideoRootFolderRenamed);
							break;
						}
						catch
						{
							break;
						}
					}
				}
			}

			return true;
		}
		/// <summary>
		/// Moves a folder to a new full path. Any exception is caught and discarded, and nothing is
		/// returned, so the caller gets no indication of failure.
		/// </summary>
		private void RenameFolder(string strFolderPath, string strNewFolderName)
		{
			try
			{
				Directory.Move(strFolderPath, strNewFolderName);
			}
			catch (Exception ex)
			{
			}
		}
		private void PrintVisualTree(int depth, DependencyObject obj)
		{
			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
				PrintVisualTree(depth + 1, VisualTreeHelper.GetChild(obj, i));
		}

		/// <summary>
		/// Climbs from the menu item to its Popup and takes the popup's placement target
		/// StackPanel. Each TextBlock found in that panel overwrites tblk, so the last one visited
		/// is kept. Its Text supplies the current name, and its Tag holds the Uri of the clicked
		/// file.
		/// </summary>
		private void RenameFile(object sender, RoutedEventArgs e)
		{
			TextBlock tblk = null;
			StackPanel stack = null;

			((MenuItem)sender).FindSpecificParentOrTemplatedParentAndDoAction<Popup>(pop => 
			{
				stack = pop.PlacementTarget as StackPanel;

				if (stack != null)
				{
					stack.FindAllCntrlsOfTypeTAndDoAction<TextBlock>(tb => tblk = tb);
				}
			});

			if (tblk == null || stack == null)
			{
				return;
			}

			_ignoreEnter = true;

			var tbpp = new TextBoxPopup();

			var invchrs = Path.GetInvalidFileNameChars().ToList();
			invchrs.Add('/');

			tbpp.txtbx.InvokeIfRequired(() =>
			{
				tbpp.txtbx.InvalidChars = new string(invchrs.ToArray());
			});

			// The box starts with the name minus its extension; each file's own extension is
			// appended later, so the user edits only the base name.
			tbpp.txtbx.Text = Path.GetFileNameWithoutExtension(tblk.Text);

			var popup = new Popup();
			tbpp.Tag = popup;
			popup.PlacementTarget = stack;
			popup.Child = tbpp;
			popup.Placement = PlacementMode.Center;
			popup.AllowsTransparency = true;
			popup.PopupAnimation = PopupAnimation.Scroll;
			// With StaysOpen false, a click outside closes the popup, and both Closed handlers
			// then run.
			popup.StaysOpen = false;
			popup.IsOpen = true;

			popup.Closed += (ss, ee) =>
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					Application.Current.MainWindow.Activate();
				});
			};
			// The rename is applied only if Return is down at the moment of closing. Closing by
			// clicking elsewhere, or with empty text, discards the input.
			popup.Closed += (zender, ee) =>
			{
				if (Keyboard.IsKeyDown(Key.Return))
				{
					var strVal = ((TextBoxPopup)((Popup)zender).Child).txtbx.Text;

					if (string.IsNullOrEmpty(strVal))
					{
						return;
					}

					// A single rename can span several lists, because every expander whose ListBox
					// has a selection is included; each expander's Content is cast to ListBox.
					var _listOfListBoxes = _listOfExpanders.Where(ex => ((ListBox)ex.Content).SelectedItems.Count > 0).Select(Ex => Ex.Content as ListBox).ToList();

					int iReplaceFilename = 1;
					var blnFilenameExtgood = false;
					var blnExists = false;

					// With exactly one selected item overall, the typed name is used as is.
					// Otherwise each file gets a numbered suffix: "Trip" becomes "Trip(1).mp4",
					// "Trip(2).mp4".
					var blnSelectedSingle = 
						(_listOfListBoxes.Count == 1 && _listOfListBoxes.ElementAt(0).SelectedItems.Count == 1);

					var sbFile = new StringBuilder(200);
					var sbPath = new StringBuilder(200);

					Func<Uri, string> grpBy = (uri) => Path.GetExtension(uri.LocalPath);

					foreach (var lstbx in _listOfListBoxes)
					{
						// Groups are processed in extension order, and iReplaceFilename restarts
						// at 1 for each group. So "a.jpg" and "b.png" become "Trip(1).jpg" and
						// "Trip(1).png", which differ by extension.
						foreach (var grp in lstbx.SelectedItems.Cast<WriteableBitmapUriSource>().GroupBy((wbus) => grpBy(wbus.uri)).OrderBy((wbus) => wbus.Key))
						{
							// Within a group the clicked file, whose Uri matches tblk.Tag, is
							// ordered first, so it receives number 1.
							foreach (var wbus in grp.ToList().OrderBy((wbus) => wbus.uri.LocalPath.Equals(((Uri)tblk.Tag).LocalPath) ? 1 : 2))
							{
								// ContainerFromItem returns null for items that have no generated
								// container, and those items are skipped without renaming.
								var item = (lstbx.ItemContainerGenerator.ContainerFromItem(wbus)) as ListBoxItem;

								if (item != null)
								{
									var datatemp = item.ContentTemplate;

									// The label is reached through item, its first child Border,
									// the ContentPresenter and the template part "topgrid", which
									// relies on the ListBoxItem template having that shape.
									var border = VisualTreeHelper.GetChild(item, 0) as Border;

									if (border != null)
									{
										var contentPresenter = border.Child as ContentPresenter;

										if (contentPresenter != null)
										{
											var stackpanel = datatemp.FindName("topgrid", contentPresenter) as StackPanel;

											if (stackpanel != null)
											{
												var txtblk = stackpanel.Children.OfType<TextBlock>().FirstOrDefault();

												if (txtblk != null)
												{
													// blnFilenameExtgood becomes true after the first
													// processed item, so this check applies only to that
													// item. If its base name already equals the typed
													// text, the whole handler returns and nothing in any
													// list is renamed.
													if (!blnFilenameExtgood && Path.GetFileNameWithoutExtension(((Uri)txtblk.Tag).LocalPath).Equals(strVal))
													{
														sbFile.Length = 0;
														sbPath.Length = 0;
														return;
													}
													if (!blnFilenameExtgood)
													{
														blnFilenameExtgood = true;
													}

													if (blnSelectedSingle)
													{
														sbFile.Append(strVal).Append(Path.GetExtension(((Uri)txtblk.Tag).LocalPath));
													}
													else
													{
														sbFile.Append(strVal).Append("(").Append(iReplaceFilename).Append(")").Append(Path.GetExtension(((Uri)txtblk.Tag).LocalPath));
													}

													// A candidate equal to the file's current name is
													// skipped without consuming a number.
													if (sbFile.ToString().Equals(Path.GetFileName(((Uri)txtblk.Tag).LocalPath)))
													{
														sbFile.Length = 0;
														sbPath.Length = 0;
														continue;
													}

													sbPath.Append(Path.GetDirectoryName(((Uri)txtblk.Tag).LocalPath)).Append("\\").Append(sbFile.ToString());

													// If the target already exists, this item keeps its
													// name and the counter is not advanced. blnExists
													// also stops the list's selection from being cleared
													// below.
													if (File.Exists(sbPath.ToString()))
													{
														sbFile.Length = 0;
														sbPath.Length = 0;

														blnExists = true;
														continue;
													}

													// Only a successful rename updates the label,
													// replaces the item's uri with the new path and
													// advances the counter, so the numbers stay
													// consecutive among files that were actually
													// renamed.
													if (RenameFile(((Uri)txtblk.Tag).LocalPath, sbPath.ToString()))
													{
														txtblk.Text = sbFile.ToString();
														wbus.uri = null;
														wbus.uri = new Uri(sbPath.ToString());
														iReplaceFilename++;
													}
												}
											}
										}
									}

									sbFile.Length = 0;
									sbPath.Length = 0;

									// Queued at background priority, so it runs after this handler
									// finishes and sees any selections cleared below. It enables
									// Ok_Button only if some expander still has a selection.
									Ok_Button.Dispatcher.BeginInvoke(new Action(() =>
									{
										if (_listOfExpanders != null && _listOfExpanders.Count() > 0)
										{
											Ok_Button.IsEnabled = _listOfExpanders.Any(ex => ((ListBox)ex.Content).SelectedItems != null && ((ListBox)ex.Content).SelectedItems.Count != 0);
										}
									}), DispatcherPriority.Background);
								}
							}

							iReplaceFilename = 1;
						}

						// blnExists is not reset between lists, so once any target has existed,
						// the selection of that list and of every later list is kept.
						if (!blnExists)
						{
							lstbx.SelectedItem = null;
						}
					}

					_listOfListBoxes.Clear();
					_listOfListBoxes = null;
				}
			};
		}

		private void Image_ContextMenuOpening(object sender, ContextMenuEventArgs e)
		{ }

		private void StackPanel1PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			e.Handled = true;

			// Marking the event handled stops the default scroll. With a wheel delta of 120,
			// integer division gives -120 / 4 = -30, so scrolling up moves the offset 30 units
			// toward the top.
			var newPos = (scrollViewer1.VerticalOffset + ((e.Delta * -1) / 4));

			scrollViewer1.ScrollToVerticalOffset(newPos);
			scrollViewer1.UpdateLayout();
		}

		#region Taken from Resizeable control to help get around the windows resize re-paint bug..

		/// <summary>
		/// On WM_EXITSIZEMOVE, ModalCaptured is set back to true, undoing the false set at the
		/// start of Resize. handled is never set, so every message continues to normal processing.
		/// </summary>
		private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			if (msg == WM_EXITSIZEMOVE)
			{
				TheFileBrowser.ModalCaptured = true;
			}

			return IntPtr.Zero;
		}

		private void ResizeWindow(ResizeDirection direction)
		{
			// The message is WM_SYSCOMMAND; 61440 is SC_SIZE, and adding the direction value makes the
			// system run its own edge-resize loop for that side.
			if (_hwndSource != null)
				SendMessage(_hwndSource.Handle, WM_SYSCOMMAND, (IntPtr)(61440 + (int)direction), IntPtr.Zero);
		}

		/// <summary>
		/// Every move of the window queues a full repaint.
		/// </summary>
		private void FileBrowser_LocationChanged(object sender, EventArgs e)
		{
			ForceRepaint();
		}

		/// <summary>
		/// Once the mouse button is no longer pressed, stops the polling timer and restores the
		/// arrow cursor.
		/// </summary>
		private void ResetCursor(object sender, MouseEventArgs e)
		{
			if (Mouse.LeftButton != MouseButtonState.Pressed)
			{
				_mouseTimer.Stop();
				this.Cursor = Cursors.Arrow;
			}
		}

		/// <summary>
		/// The handle is read now, and the repaint is queued at Render priority. InvalidateRect
		/// with a null rectangle and false invalidates the whole client area without erasing the
		/// background. UpdateWindow then paints it immediately.
		/// </summary>
		private void ForceRepaint()
		{
			IntPtr mainWindowPtr = new System.Windows.Interop.WindowInteropHelper(this).Handle;
			this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
			{
				InvalidateRect(mainWindowPtr, IntPtr.Zero, false);

				UpdateWindow(mainWindowPtr);
			}));
		}

		/// <summary>
		/// Called on each timer tick. While the left button is still down, the timer keeps running;
		/// after release, it stops and the cursor returns to the arrow.
		/// </summary>
		private void MouseTimerEvent(object sender, EventArgs e)
		{
			if (Mouse.LeftButton != MouseButtonState.Pressed)
			{
				_mouseTimer.Stop();
				this.Cursor = Cursors.Arrow;
			}
			else
			{
				_mouseTimer.Start();
			}
		}

		private void Resize(object sender, MouseButtonEventArgs e)
		{
			TheFileBrowser.ModalCaptured = false;

			if (sender is Rectangle)
			{
				_mouseTimer.Stop();
				_mouseTimer.Tick += new EventHandler(MouseTimerEvent);
				_mouseTimer.Interval = new TimeSpan(0, 0, 1);
				_mouseTimer.Start();

				// The position is measured relative to the window but compared with the
				// rectangle's size, so the test treats the rectangle as starting at the window's
				// top-left.
				var position = e.GetPosition(this);
				var height = ((Rectangle)sender).ActualHeight;
				var width = ((Rectangle)sender).ActualWidth;
				var resizeCornerTolerance = 10d;

				// Corners are tested before edges. With a tolerance of 10 on a 400 by 300
				// rectangle, (395, 5) is TopRight, (200, 5) is Top and (5, 150) is Left. An
				// interior point matches nothing, yet the event is still marked handled and the
				// timer still runs.
				if (position.X <= resizeCornerTolerance && position.Y <= resizeCornerTolerance)
				{
					this.Cursor = Cursors.SizeNWSE;
					ResizeWindow(ResizeDirection.TopLeft);
				}

				else if (position.X >= width - resizeCornerTolerance && position.Y <= resizeCornerTolerance)
				{
					this.Cursor = Cursors.SizeNESW;
					ResizeWindow(ResizeDirection.TopRight);
				}

				else if (position.X <= resizeCornerTolerance && position.Y >= height - resizeCornerTolerance)
				{
					this.Cursor = Cursors.SizeNESW;
					ResizeWindow(ResizeDirection.BottomLeft);
				}

				else if (position.X >= width - resizeCornerTolerance && position.Y >= height - resizeCornerTolerance)
				{
					this.Cursor = Cursors.SizeNWSE;
					ResizeWindow(ResizeDirection.BottomRight);
				}

				else if (position.X > resizeCornerTolerance && position.X > resizeCornerTolerance && position.Y <= resizeCornerTolerance)
				{
					this.Cursor = Cursors.SizeNS;
					ResizeWindow(ResizeDirection.Top);
				}

				else if (position.X > resizeCornerTolerance && position.X > resizeCornerTolerance && position.Y >= height - resizeCornerTolerance)
				{
					this.Cursor = Cursors.SizeNS;
					ResizeWindow(ResizeDirection.Bottom);
				}

				else if (position.X <= resizeCornerTolerance && position.Y > resizeCornerTolerance && position.Y < height - resizeCornerTolerance)
				{
					this.Cursor = Cursors.SizeWE;
					ResizeWindow(ResizeDirection.Left);
				}

				else if (position.X >= width - resizeCornerTolerance && position.Y > resizeCornerTolerance && position.Y < height - resizeCornerTolerance)
				{
					this.Cursor = Cursors.SizeWE;
					ResizeWindow(ResizeDirection.Right);
				}

				e.Handled = true;
			}
		}

		/// <summary>
		/// Applies the same classification as Resize with a tolerance of 5 and only changes the
		/// cursor. The hover band is narrower than the press band of 10, so a point 8 units from a
		/// corner hovers with an edge cursor but resizes diagonally.
		/// </summary>
		private void DisplayResizeCursor(object sender, MouseEventArgs e)
		{
			if (sender is Rectangle)
			{
				var position = e.GetPosition(this);
				var height = ((Rectangle)sender).ActualHeight;
				var width = ((Rectangle)sender).ActualWidth;
				var resizeCornerTolerance = 5d;

				if (position.X <= resizeCornerTolerance && position.Y <= resizeCornerTolerance)
				{
					this.Cursor = Cursors.SizeNWSE;
					return;
				}

				else if (position.X >= width - resizeCornerTolerance && position.Y <= resizeCornerTolerance)
				{
					this.Cursor = Cursors.SizeNESW;
					return;
				}

				else if (position.X <= resizeCornerTolerance && position.Y >= height - resizeCornerTolerance)
				{
					this.Cursor = Cursors.SizeNESW;
					return;
				}

				else if (position.X >= width - resizeCornerTolerance && position.Y >= height - resizeCornerTolerance)
				{
					this.Cursor = Cursors.SizeNWSE;
					return;
				}

				else if (position.X > resizeCornerTolerance && position.X > resizeCornerTolerance && position.Y <= resizeCornerTolerance)
				{
					this.Cursor = Cursors.SizeNS;
					return;
				}

				else if (position.X > resizeCornerTolerance && position.X > resizeCornerTolerance && position.Y >= height - resizeCornerTolerance)
				{
					this.Cursor = Cursors.SizeNS;
					return;
				}

				else if (position.X <= resizeCornerTolerance && position.Y > resizeCornerTolerance && position.Y < height - resizeCornerTolerance)
				{
					this.Cursor = Cursors.SizeWE;
					return;
				}

				else if (position.X >= width - resizeCornerTolerance && position.Y > resizeCornerTolerance && position.Y < height - resizeCornerTolerance)
				{
					this.Cursor = Cursors.SizeWE;
					return;
				}
			}
		}
		#endregion

		/// <summary>
		/// If any listed flag is set, even alongside allowed ones, the whole value is replaced by a
		/// fixed combination of categories. Otherwise it is returned unchanged: Clip|Logs gives the
		/// full set, while Clip stays Clip.
		/// </summary>
		public static DirectoryProperties.ShortcutType ValidateCategoryEnum(DirectoryProperties.ShortcutType value)
		{
			if (value.HasFlag(DirectoryProperties.ShortcutType.Ftp) ||
				value.HasFlag(DirectoryProperties.ShortcutType.KeyFrames) ||
				value.HasFlag(DirectoryProperties.ShortcutType.Logs) ||
				value.HasFlag(DirectoryProperties.ShortcutType.MacrosWfm) ||
				value.HasFlag(DirectoryProperties.ShortcutType.RecentMetadata) ||
				value.HasFlag(DirectoryProperties.ShortcutType.Servers) ||
				value.HasFlag(DirectoryProperties.ShortcutType.Sources) ||
				value.HasFlag(DirectoryProperties.ShortcutType.WorkAreaFiles) ||
				value.HasFlag(DirectoryProperties.ShortcutType.Templates) ||
				value.HasFlag(DirectoryProperties.ShortcutType.InstallLogs) ||
				value.HasFlag(DirectoryProperties.ShortcutType.Defaults))
			{
				return DirectoryProperties.ShortcutType.WorkingDirectory | DirectoryProperties.ShortcutType.Recent | DirectoryProperties.ShortcutType.Favorite | DirectoryProperties.ShortcutType.Macros | DirectoryProperties.ShortcutType.Styles | DirectoryProperties.ShortcutType.Titles | DirectoryProperties.ShortcutType.Library | DirectoryProperties.ShortcutType.Thumbnail | DirectoryProperties.ShortcutType.Still | DirectoryProperties.ShortcutType.Clip | DirectoryProperties.ShortcutType.MyTemplates | DirectoryProperties.ShortcutType.CustomRecordings;
			}

			return value;
		}
		/// <summary>
		/// Uses the same flag list as ValidateCategoryEnum and returns false exactly where that
		/// method substitutes its default set, so the two lists must be kept in step.
		/// </summary>
		public static bool IsValidMediaBrowserCategory(DirectoryProperties.ShortcutType value)
		{
			if (value.HasFlag(DirectoryProperties.ShortcutType.Ftp) ||
				value.HasFlag(DirectoryProperties.ShortcutType.KeyFrames) ||
				value.HasFlag(DirectoryProperties.ShortcutType.Logs) ||
				value.HasFlag(DirectoryProperties.ShortcutType.MacrosWfm) ||
				value.HasFlag(DirectoryProperties.ShortcutType.RecentMetadata) ||
				value.HasFlag(DirectoryProperties.ShortcutType.Servers) ||
				value.HasFlag(DirectoryProperties.ShortcutType.Sources) ||
				value.HasFlag(DirectoryProperties.ShortcutType.WorkAreaFiles) ||
				value.HasFlag(DirectoryProperties.ShortcutType.Templates) ||
				value.HasFlag(DirectoryProperties.ShortcutType.InstallLogs) ||
				value.HasFlag(DirectoryProperties.ShortcutType.Defaults))
			{
				return false;
			}

			return true;
		}
		private void TreeView1ScrollChanged(object sender, ScrollChangedEventArgs e)
		{
		}

		/// <summary>
		/// True only when filtering is on and strExt exactly equals one of the dictionary's values;
		/// the keys are not consulted.
		/// </summary>
		internal static bool FilterHiddenExtensions(string strExt)
		{
			return _isFiltering && DictOfFilterHiddenExtensions.Any(kv => kv.Value.Equals(strExt));
		}

		/// <summary>
		/// Raises FileBrowserNewReceived synchronously on the calling thread when there are
		/// subscribers.
		/// </summary>
		internal void OnFileBrowserNewReceived(RecentFilesChangedEventArgs rfcea)
		{
			if (FileBrowserNewReceived != null)
			{
				FileBrowserNewReceived(this, rfcea);
			}
		}

		/// <summary>
		/// A capture path is chosen only when the session folder or "Recent" is shown with a
		/// capture category. Otherwise pathtoSet stays empty and no refresh is scheduled.
		/// </summary>
		void FileBrowser_FileBrowserNewReceived(object sender, RecentFilesChangedEventArgs e)
		{
			var ClipCount = e.ClipCount;
			var StillCount = e.StillCount;

			var blnIsSessionName = UserHandlerFolder.FastEquals(SessionName);
			var blnIsCatRecentClips = FolderName.FastEquals("Recent") && CurrentCategory == DirectoryProperties.ShortcutType.CaptureClips;
			var blnIsCatRecentStills = FolderName.FastEquals("Recent") && CurrentCategory == DirectoryProperties.ShortcutType.CaptureStills;

			CatTVINameFilesPerExpander mama = null;

			string pathtoSet = string.Empty;

			if ((blnIsSessionName && (CurrentCategory == DirectoryProperties.ShortcutType.CaptureClips)) || blnIsCatRecentClips)
			{
				pathtoSet = CaptureClips;

				// mama stays null when LookUpMama returns false or no entry has the category, and
				// a null mama skips the deferred refresh.
				if (LookUpMama())
				{
					mama = LookUpMotherListByTreeViewItemName[SessionName].FirstOrDefault(CCC => CCC.TheCat == DirectoryProperties.ShortcutType.CaptureClips);
				}
			}
			else if ((blnIsSessionName && (CurrentCategory == DirectoryProperties.ShortcutType.CaptureStills)) || blnIsCatRecentStills)
			{
				pathtoSet = CaptureStills;

				if (LookUpMama())
				{
					mama = LookUpMotherListByTreeViewItemName[SessionName].FirstOrDefault(CCC => CCC.TheCat == DirectoryProperties.ShortcutType.CaptureStills);
				}
			}

			if(ClipEllipse != null && RecentClipTB != null)
			{
				// Dispatcher.Invoke blocks the caller until the UI thread has applied the count; a
				// count of zero hides both the ellipse and the text block.
				this.Dispatcher.Invoke(new Action(() =>
				{
					RecentClipFileNum = ClipCount;
					ClipEllipse.Visibility = ClipCount != 0 ? Visibility.Visible : Visibility.Collapsed;
					RecentClipTB.Visibility = ClipCount != 0 ? Visibility.Visible : Visibility.Collapsed;
				}));
			}

			if (StillEllipse != null && RecentStillTB != null)
			{
				this.Dispatcher.Invoke(new Action(() =>
				{
					RecentStillFileNum = StillCount;
					StillEllipse.Visibility = StillCount != 0 ? Visibility.Visible : Visibility.Collapsed;
					RecentStillTB.Visibility = StillCount != 0 ? Visibility.Visible : Visibility.Collapsed;
				}));
			}

			if (!string.IsNullOrEmpty(pathtoSet) && mama != null)
			{
				// The refresh is scheduled through DeferEventFBNewlyReceived to run after 333.5
				// ms, instead of running here.
				DeferEventFBNewlyReceived.Defer(TimeSpan.FromMilliseconds(333.5), mama, CurrentCategory, pathtoSet);
			}

			// Before the browser has loaded, these event args are kept in _rfceaStored; once it
			// has loaded, any stored value is cleared.
			if (!_fileBrowserLoaded)
			{
				_rfceaStored = e;
			}
			else
			{
				_rfceaStored = null;
			}
		}

        /// <summary>
        /// CaptureStills and CaptureClips are the paths the new-files handler passes to the
        /// deferred refresh.
        /// </summary>
        public string CaptureStills { get; set; }
        public string CaptureClips { get; set; }
        public string ImportClips { get; set; }
        public string ImportStills { get; set; }
        public string SavedStreams { get; set; }
        public List<string> CustomRecordings { get; set; }

        public List<string> NewlyReceivedClips { get; set; }
        public List<string> NewlyReceivedStills { get; set; }

        public IntPtr SwitcherWindowIntPrt { get; set; }
        public IntPtr PopupIntPrt { get; set; }

        internal InputSimulator TheInputSimulator { get; set; }
    }
}
