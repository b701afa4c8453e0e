/*
 * Edits a title graphic in WPF. A Processing.Text.CLR.Preview renders the title into PreviewImage,
 * and PreviewCanvas holds one ImageControl per preview image and one TextControl per preview line,
 * so the user can select, type into, nudge and restyle lines. The Style* dependency properties
 * mirror the selected line, and Properties_Changed writes their changes back into its TextLine.
 * When a TitleHost with a shortcuts prefix is attached, each edit also triggers a
 * "_title_set_line_property" or image/layer shortcut. ChangePage rebuilds the canvas, and most
 * handlers finish with UpdatePreview. A locked cache of DataLink values lets OnDataLinkChanged
 * redraw only when a referenced value changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Effects;
using System.Windows.Controls.Primitives;

using Components.UI.CG.GDI;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.FileBrowsers;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.VideoControls;
using Components.UI.VideoControls.CG;

using Framework.UI;

using Processing.Text.CLR;
using FrameWork.Data.DataLink;
using FrameWork.Communication4.CLR;
using Framework.UI.Localization;

namespace Components.UI.CG
{
	using Shortcuts = Components.UI.Shortcuts.Shortcuts;

	/// <summary>
	/// Interaction logic for TitleEditWindow.xaml
	/// </summary>    
	public partial class TitleEditControl : UserControl, ITitleEditor, IHasDatalink
	{
		#region [P/Invoke]
		/// <summary>
		/// Win32 imports from user32.dll; of these, IsPrintableChar calls MapVirtualKey.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int ToUnicode(uint wVirtKey, uint wScanCode, byte[] lpKeyState, [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pwszBuff, int cchBuff, uint wFlags);

		[DllImport("user32.dll")]
		public static extern bool GetKeyboardState(byte[] lpKeyState);

		/// <summary>
		/// With MAPVK_VK_TO_CHAR the call returns the character value of a virtual key, or 0 when
		/// the key has none; IsPrintableChar casts the result to Char, which keeps only its low 16
		/// bits.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern uint MapVirtualKey(uint uCode, MapType uMapType);

		/// <summary>
		/// Values for the uMapType argument of MapVirtualKey, matching the Win32 mapping-type
		/// constants.
		/// </summary>
		public enum MapType : uint
		{
			MAPVK_VK_TO_VSC = (0x0),
			MAPVK_VSC_TO_VK = (0x1),
			MAPVK_VK_TO_CHAR = (0x2),
			MAPVK_VSC_TO_VK_EX = (0x3),
		}

		#endregion		

		#region [Designer Hooks]
		// designer hosting API
		public double Top { get; set; }
		public double Left { get; set; }
		public Window Owner { get; set; }
		public void Show() { }	// the designer expects these, but we're doing the same thing
		public void Close() { }	// in a slightly different way...
		/// <summary>
		/// Raised only by FakeClose.
		/// </summary>
		public event EventHandler Closed;
		#endregion

		#region [Dependency Proeprties]
		/// <summary>
		/// Holds the playlist item being edited. ChangePage reads it only when its runtime type is
		/// exactly FBBinDataItem, while LayerMenuClicked and OnUpdatePreviewRequest cast it
		/// directly to FBBinDataItem.
		/// </summary>
		public static readonly DependencyProperty CurrentPlaylistItemProperty =
			DependencyProperty.Register("CurrentPlaylistItem", typeof(object), typeof(TitleEditControl), new PropertyMetadata(null));

		public object CurrentPlaylistItem
		{
			get { return GetValue(CurrentPlaylistItemProperty); }
			set { SetValue(CurrentPlaylistItemProperty, value); }
		}

		/// <summary>
		/// A change of Filename reaches ChangePage only after the first OnLoaded has set
		/// _initialized; a Filename assigned earlier is picked up by the ChangePage call in
		/// OnLoaded.
		/// </summary>
		public static readonly DependencyProperty FilenameProperty =
			DependencyProperty.Register("Filename", typeof(String), typeof(TitleEditControl), new UIPropertyMetadata("", OnFilenameChanged));

		public String Filename
		{
			get { return (String)GetValue(FilenameProperty); }
			set { SetValue(FilenameProperty, value); }
		}

		public static readonly DependencyProperty TitleBarTextProperty =
			DependencyProperty.Register("TitleBarText", typeof(String), typeof(TitleEditControl), new PropertyMetadata(String.Empty));

		public String TitleBarText
		{
			get { return (String)GetValue(TitleBarTextProperty); }
			set { SetValue(TitleBarTextProperty, value); }
		}
		#endregion

		#region [Fields And Props]
		/// <summary>
		/// Font list from FontHandler, bound to Font_Combobox once in the constructor.
		/// </summary>
		private ObservableCollection<MappedFont> allfonts;

		/// <summary>
		/// DataLink settings state. Sync followed by GetData().DatabaseList yields the key/value
		/// pairs read by AttachDataLinkHandlers and OnDataLinkChanged.
		/// </summary>
		private StateData<FrameWork.Data.DataLink.settings.Builder> m_dlState;
		/// <summary>
		/// Copied onto each TextControl when ChangePage builds it, so changing this later affects
		/// only controls built afterwards.
		/// </summary>
		public bool UseDataLink { get; set; }	// for preview
		private bool ignoreFontCombo = false;
		public bool OpenedPlaying { get; set; }

		#region [Text Properties]
		/// <summary>
		/// All Style* properties share the Properties_Changed callback. WPF calls it only when the
		/// effective value actually changes, so assigning the same value again sends no shortcut
		/// and skips the extra redraw.
		/// </summary>
		public static readonly DependencyProperty StyleFontFamilyProperty =
			DependencyProperty.Register("StyleFontFamily", typeof(String), typeof(TitleEditControl), new UIPropertyMetadata("Arial", Properties_Changed));

		public String StyleFontFamily
		{
			get { return (String)GetValue(StyleFontFamilyProperty); }
			set { SetValue(StyleFontFamilyProperty, value); }
		}

		/// <summary>
		/// Defaults to 72. Properties_Changed clamps the value into 6..999 before writing it to the
		/// TextLine, e.g. 1200 becomes 999 and 3 becomes 6, but the property itself keeps the
		/// unclamped value and no shortcut is sent from there for size.
		/// </summary>
		public static readonly DependencyProperty StyleFontSizeProperty =
			DependencyProperty.Register("StyleFontSize", typeof(Double), typeof(TitleEditControl), new UIPropertyMetadata(72.0, Properties_Changed));

		public Double StyleFontSize
		{
			get { return (Double)GetValue(StyleFontSizeProperty); }
			set { SetValue(StyleFontSizeProperty, value); }
		}

		public static readonly DependencyProperty StyleItalicProperty =
			DependencyProperty.Register("StyleItalic", typeof(Boolean), typeof(TitleEditControl), new UIPropertyMetadata(false, Properties_Changed));

		public Boolean StyleItalic
		{
			get { return (Boolean)GetValue(StyleItalicProperty); }
			set { SetValue(StyleItalicProperty, value); }
		}

		public static readonly DependencyProperty StyleBoldProperty =
			DependencyProperty.Register("StyleBold", typeof(Boolean), typeof(TitleEditControl), new UIPropertyMetadata(false, Properties_Changed));

		public Boolean StyleBold
		{
			get { return (Boolean)GetValue(StyleBoldProperty); }
			set { SetValue(StyleBoldProperty, value); }
		}

		public static readonly DependencyProperty StyleUnderlineProperty =
			DependencyProperty.Register("StyleUnderline", typeof(Boolean), typeof(TitleEditControl), new UIPropertyMetadata(false, Properties_Changed));

		public Boolean StyleUnderline
		{
			get { return (Boolean)GetValue(StyleUnderlineProperty); }
			set { SetValue(StyleUnderlineProperty, value); }
		}

		public static readonly DependencyProperty StyleAllCapsProperty =
			DependencyProperty.Register("StyleAllCaps", typeof(Boolean), typeof(TitleEditControl), new UIPropertyMetadata(false, Properties_Changed));

		public Boolean StyleAllCaps
		{
			get { return (Boolean)GetValue(StyleAllCapsProperty); }
			set { SetValue(StyleAllCapsProperty, value); }
		}

		/// <summary>
		/// ChangePage sets this to the layers of the playlist item's last CgState, or leaves it
		/// null when there are none.
		/// </summary>
		public ObservableCollection<CgLayer> Layers
		{
			get { return (ObservableCollection<CgLayer>)GetValue(LayersProperty); }
			set { SetValue(LayersProperty, value); }
		}
		public static readonly DependencyProperty LayersProperty =
			DependencyProperty.Register("Layers", typeof(ObservableCollection<CgLayer>), typeof(TitleEditControl), new PropertyMetadata(null));
		#endregion

		#region [Background Color Properties]
		/// <summary>
		/// True while a text line is selected. The selection handlers set it, and ChangePage and
		/// clicks on a CGPath clear it.
		/// </summary>
		public static readonly DependencyProperty TextControlEnableProperty =
			DependencyProperty.Register("TextControlEnable", typeof(bool), typeof(TitleEditControl), new UIPropertyMetadata(false));

		public bool TextControlEnable
		{
			get { return (bool)GetValue(TextControlEnableProperty); }
			set { SetValue(TextControlEnableProperty, value); }
		}
		#endregion

		#endregion

		#region [Host Support]
		/// <summary>
		/// Backing field; assign through TitleHost so the request events are rewired.
		/// </summary>
		private ITitleHost m_TitleHost = null;
		public ITitleHost TitleHost
		{
			get { return m_TitleHost; }
			// The old host is unsubscribed before the new one is subscribed. The equality check
			// prevents a second subscription when the same host is assigned twice, which would
			// otherwise make every request run its handler twice.
			set
			{
				if (value != m_TitleHost)
				{
					if (m_TitleHost != null)
					{
						m_TitleHost.UpdatePreviewRequest -= OnUpdatePreviewRequest;
						m_TitleHost.UpdateEditorRequest -= OnUpdateEditorRequest;
					}
					m_TitleHost = value;
					if (m_TitleHost != null)
					{
						m_TitleHost.UpdatePreviewRequest += OnUpdatePreviewRequest;
						m_TitleHost.UpdateEditorRequest += OnUpdateEditorRequest;
					}
				}
			}
		}
		#endregion

		#region [Runtime Property Updates]
		/// <summary>
		/// Fixed render size; 854/480 is about 1.779, the 16:9 ratio that
		/// CheckerboardBackground_SizeChanged also fits to the view.
		/// </summary>
		private Processing.Text.CLR.Preview m_preview = new Processing.Text.CLR.Preview(854, 480);

		/// <summary>
		/// Maps each DataLink key referenced by an image filename to the value it had at the last
		/// AttachDataLinkHandlers. OnDataLinkChanged marshals its redraw through InvokeIfNecessary,
		/// so it can run off the UI thread, and every access to this dictionary holds the lock
		/// object below.
		/// </summary>
		private Dictionary<string, string> m_imageKeyNamesList = new Dictionary<string, string>();
		private object m_imageKeyNamesLockObject = new object();

		/// <summary>
		/// Set by ChangePage from the playlist item; ExportTitle uses it to choose the file type
		/// and extension.
		/// </summary>
		private bool _isAnimated = false;
		public bool IsAnimated
		{
			get { return _isAnimated; }
			set { _isAnimated = value; }
		}

		/// <summary>
		/// Tears down before closing. RemoveKeydown must run while the canvas still has its
		/// children, because it walks them to unhook the per-control handlers; Children.Clear only
		/// comes afterwards.
		/// </summary>
		public void CleanUpClose()
		{
			DetachDataLinkHandlers();
			DeselectAll();
			LayersMenuHeader.ItemsSource = null;
			if (m_preview != null && PreviewCanvas != null)
			{
				RemoveKeydown(PreviewCanvas);
				PreviewCanvas.Children.Clear();
			}
		}

		/// <summary>
		/// Static callback for all Style* properties. While newselection is true, the selection
		/// handlers are only copying the line's current style into these properties, so nothing is
		/// written back or broadcast; UpdatePreview still runs. The host prefix and playlist index
		/// are read once, before the switch.
		/// </summary>
		static void Properties_Changed(object sender, DependencyPropertyChangedEventArgs e)
		{
			TitleEditControl ctrl = (TitleEditControl)sender;
			if (ctrl != null)
			{
				if (!ctrl.newselection)
				{
					if (ctrl.SelectedCGText != null)
						if (ctrl.SelectedCGText.TextLine != null)
						{
							// speed this up since this call can get spammed even when it doesn't need to
							ITitleHost host = ctrl.TitleHost;
							string prefix = String.Empty;
							int index = -1;
							if (host != null)
							{
								prefix = host.ShortcutsPrefix;
								index = host.GetItemIndex(ctrl);
							}
							// Each case writes to the selected TextLine and, when a prefix exists,
							// sends the property as FontFamily, FontStyle (Italic/Normal),
							// FontWeight (Bold/Normal), FontUnderline or AllCaps. StyleFontSize
							// only writes the clamped size.
							switch (e.Property.Name)
							{
								case "StyleFontFamily":
									// The family is set both on the WPF control and as a string on
									// the TextLine. The value sent is the control's FontFamily
									// rendered as text.
									ctrl.SelectedCGText.FontFamily = new FontFamily(e.NewValue.ToString());
									ctrl.SelectedCGText.TextLine.FontFamily = e.NewValue.ToString();
									if (host != null && !String.IsNullOrEmpty(prefix))
									{
										ShortcutEventArgs heArgs = new ShortcutEventArgs();
										heArgs.ShortcutName = prefix + "_title_set_line_property";
										heArgs.SetValue("playlist_index", index);
										heArgs.SetValue("line_number", ctrl.SelectedCGText.TextLine.Index);
										heArgs.SetValue("property", "FontFamily");
										heArgs.SetValue("value", ctrl.SelectedCGText.FontFamily.ToString());
										if (ctrl.SelectedCGText.Tag != null)
										{
											heArgs.SetValue("tag", ctrl.SelectedCGText.Tag.ToString());
										}
										Shortcuts.GetShortcuts().TriggerShortcut(heArgs.ShortcutName, heArgs);
									}
									break;
								case "StyleFontSize":
									// Example: StyleFontSize 1500 gives Math.Min(999, 1500) = 999,
									// then Math.Max(6, 999) = 999.
									ctrl.SelectedCGText.TextLine.FontSize = Math.Max(6, Math.Min(999, (Double)e.NewValue));
									break;
								case "StyleItalic":
									bool isItalic = false;
									if ((Boolean)e.NewValue)
									{
										ctrl.SelectedCGText.TextLine.Italic = true;
										isItalic = true;
									}
									else
									{
										ctrl.SelectedCGText.TextLine.Italic = false;
									}
									if (host != null && !String.IsNullOrEmpty(prefix))
									{
										ShortcutEventArgs ia = new ShortcutEventArgs();
										ia.ShortcutName = prefix + "_title_set_line_property";
										ia.SetValue("playlist_index", index);
										ia.SetValue("line_number", ctrl.SelectedCGText.TextLine.Index);
										ia.SetValue("property", "FontStyle");
										if (isItalic)
										{
											ia.SetValue("value", "Italic");
										}
										else
										{
											ia.SetValue("value", "Normal");
										}
										if (ctrl.SelectedCGText.Tag != null)
										{
											ia.SetValue("tag", ctrl.SelectedCGText.Tag.ToString());
										}
										Shortcuts.GetShortcuts().TriggerShortcut(ia.ShortcutName, ia);
									}
									break;
								case "StyleBold":
									bool isBold = false;
									if ((Boolean)e.NewValue)
									{
										ctrl.SelectedCGText.TextLine.Bold = true;
										isBold = true;
									}
									else
									{
										ctrl.SelectedCGText.TextLine.Bold = false;
									}
									if (host != null && !String.IsNullOrEmpty(prefix))
									{
										ShortcutEventArgs ba = new ShortcutEventArgs();
										ba.ShortcutName = prefix + "_title_set_line_property";
										ba.SetValue("playlist_index", index);
										ba.SetValue("line_number", ctrl.SelectedCGText.TextLine.Index);
										ba.SetValue("property", "FontWeight");
										if (isBold)
										{
											ba.SetValue("value", "Bold");
										}
										else
										{
											ba.SetValue("value", "Normal");
										}
										if (ctrl.SelectedCGText.Tag != null)
										{
											ba.SetValue("tag", ctrl.SelectedCGText.Tag.ToString());
										}
										Shortcuts.GetShortcuts().TriggerShortcut(ba.ShortcutName, ba);
									}
									break;
								case "StyleUnderline":
									ctrl.SelectedCGText.TextLine.Underline = (Boolean)e.NewValue;
									if (host != null && !String.IsNullOrEmpty(prefix))
									{
										ShortcutEventArgs ua = new ShortcutEventArgs();
										ua.ShortcutName = prefix + "_title_set_line_property";
										ua.SetValue("playlist_index", index);
										ua.SetValue("line_number", ctrl.SelectedCGText.TextLine.Index);
										ua.SetValue("property", "FontUnderline");
										// Sends the stored flag as Boolean text, "True" or
										// "False"; AllCaps below does the same.
										ua.SetValue("value", ctrl.SelectedCGText.TextLine.Underline.ToString());
										if (ctrl.SelectedCGText.Tag != null)
										{
											ua.SetValue("tag", ctrl.SelectedCGText.Tag.ToString());
										}
										Shortcuts.GetShortcuts().TriggerShortcut(ua.ShortcutName, ua);
									}
									break;
								case "StyleAllCaps":
									ctrl.SelectedCGText.TextLine.AllCaps = (Boolean)e.NewValue;
									if (host != null && !String.IsNullOrEmpty(prefix))
									{
										ShortcutEventArgs aca = new ShortcutEventArgs();
										aca.ShortcutName = prefix + "_title_set_line_property";
										aca.SetValue("playlist_index", index);
										aca.SetValue("line_number", ctrl.SelectedCGText.TextLine.Index);
										aca.SetValue("property", "AllCaps");
										aca.SetValue("value", ctrl.SelectedCGText.TextLine.AllCaps.ToString());
										if (ctrl.SelectedCGText.Tag != null)
										{
											aca.SetValue("tag", ctrl.SelectedCGText.Tag.ToString());
										}
										Shortcuts.GetShortcuts().TriggerShortcut(aca.ShortcutName, aca);
									}
									break;
							}
						}
				}
				// Runs for every change, even with no selection or during a new selection, so the
				// bitmap always reflects the current model.
				ctrl.UpdatePreview();
			}
		}

		/// <summary>
		/// Redraws the preview bitmap, then syncs each overlay's visibility, size and canvas
		/// position to its model's Rect, so clicks land on the rendered text and images. Overlays
		/// are updated in place, not recreated, which keeps their handlers and the current
		/// selection intact. Finally the host is asked to refresh the window title.
		/// </summary>
		private void UpdatePreview()
		{
			if (m_preview == null)
				return;

			m_preview.Redraw();

			PreviewImage.Source = m_preview.ImageSource;

			if (PreviewCanvas == null)
				return;

			//instead of removing and adding controls, just update them.
			foreach (object child in PreviewCanvas.Children)
			{
				if (child is TextControl)
				{
					TextControl textControl = child as TextControl;
					if (textControl != null)
					{
						if (textControl.TextLine != null)
						{
							// Disabled lines are collapsed, so they can neither be seen nor
							// clicked.
							textControl.Visibility = textControl.TextLine.Enabled ? Visibility.Visible : Visibility.Collapsed;
							
							textControl.Width = textControl.TextLine.Rect.Width;
							textControl.Height = textControl.TextLine.Rect.Height;

							Canvas.SetLeft(textControl, textControl.TextLine.Rect.Left);
							Canvas.SetTop(textControl, textControl.TextLine.Rect.Top);
						}
					}
				}
				else if (child is ImageControl)
				{
					ImageControl imageControl = child as ImageControl;
					if (imageControl != null)
					{
						if (imageControl.Image != null)
						{
							imageControl.Visibility = imageControl.Image.Enabled ? Visibility.Visible : Visibility.Collapsed;

							imageControl.Width = imageControl.Image.Rect.Width;
							imageControl.Height = imageControl.Image.Rect.Height;

							Canvas.SetLeft(imageControl, imageControl.Image.Rect.Left);
							Canvas.SetTop(imageControl, imageControl.Image.Rect.Top);
						}
					}
				}
			}

			if (TitleHost != null)
				TitleHost.SetWindowTitle(this);

		}

		/// <summary>
		/// Clears the Selected flag and removes the WidthUpdated subscription that the selection
		/// handlers add to the chosen control, then leaves no selection.
		/// </summary>
		private void DeselectAll()
		{
			// deselect
			if (SelectedCGText != null)
			{
				SelectedCGText.Selected = false;
				SelectedCGText.WidthUpdated -= new RoutedEventHandler(OnWidthUpdated);
			}

			SelectedCGText = null;
		}
		#endregion
		
		#region [Events]
		/// <summary>
		/// m_dlState is built before InitializeComponent; PreviewImage and Font_Combobox exist only
		/// after it.
		/// </summary>
		public TitleEditControl()
		{
			m_dlState = new StateData<FrameWork.Data.DataLink.settings.Builder>("DataLink.settings", FrameWork.Data.DataLink.settings.CreateBuilder(), new DataLinkCallback(this));
			OpenedPlaying = false;
			UseDataLink = false;
			InitializeComponent();

			PreviewImage.Source = m_preview.ImageSource;
			allfonts = FontHandler.Instance.FontCollection();
			Font_Combobox.ItemsSource = allfonts;
		}

		/// <summary>
		/// The TextControl being edited, or null. The selection handlers set it and DeselectAll
		/// clears it.
		/// </summary>
		public TextControl SelectedCGText { get; set; }

		/// <summary>
		/// Maps the chosen combo entry to its GDI name and assigns StyleFontFamily, which routes
		/// the change through Properties_Changed. Entries that are not MappedFont are ignored.
		/// </summary>
		private void FontComboChanged(object sender, RoutedEventArgs args)
		{
			if (!ignoreFontCombo)
			{
				ComboBox combobox = (ComboBox)sender;
				if (combobox.SelectedValue != null)
				{
					MappedFont gdiFontWrapper = combobox.SelectedValue as MappedFont;
					if (gdiFontWrapper != null)
						StyleFontFamily = gdiFontWrapper.GDIName;
				}
			}
		}
		#endregion

		#region [Keydown events]
		/// <summary>
		/// Fits a 16:9 box inside the available area. For 1000x400 the ratio is 2.5 &gt; 1.778, so
		/// height is 400 and width 400*16/9 ≈ 711.1; for 800x600 the ratio is 1.333, so width is
		/// 800 and height 450. Zero or NaN sizes return early and avoid dividing by zero.
		/// </summary>
		private void CheckerboardBackground_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (Double.IsNaN(ViewBox_LetterboxFill.ActualWidth) || Double.IsNaN(ViewBox_LetterboxFill.ActualHeight) || 
				(ViewBox_LetterboxFill.ActualWidth == 0) || (ViewBox_LetterboxFill.ActualHeight == 0))
				return;

			double width = ViewBox_LetterboxFill.ActualWidth;
			double height = ViewBox_LetterboxFill.ActualHeight;

			if( (width / height) > (16.0 / 9.0) )
			{
				CheckerboardBackground.Height = height;
				CheckerboardBackground.Width = height * (16.0 / 9.0);
			}
			else
			{
				CheckerboardBackground.Width = width;
				CheckerboardBackground.Height = width * (9.0 / 16.0);
			}
		}

		/// <summary>
		/// Keys are checked in this order: ignored while the font-size slider holds mouse capture
		/// or when the event comes from the presets panel; then Alt+arrow nudges; then Ctrl+Up/Down
		/// leading; then plain navigation and editing keys.
		/// </summary>
		private void OnWindowKeyDown(object sender, KeyEventArgs e)
		{
			if (FontSize_TS.IsMouseCaptureWithin)
			{
				return;	// ignore keydown events for the handler because the user may still be typing (For example, the preset handler listens for keypresses)
			}

			if(e.Source != null)
			{	// Preset titles have their own keyboard handling, so ignore key events coming from the presets panel.
				if (e.Source.GetType() == typeof(TitlePresetsPanel))
				{	
					return;
				}
			}

			// With Alt held, WPF reports the arrow in e.SystemKey rather than e.Key, which is why
			// this switch reads SystemKey. A step is 1, or 5 with Shift, and the shortcut carries
			// that step as a relative offset, not an absolute position.
			if ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && SelectedCGText != null && TitleHost != null && !String.IsNullOrEmpty(TitleHost.ShortcutsPrefix))
			{
				switch (e.SystemKey)
				{
					case Key.Down:
						{
							float offset = 1;
							if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
							{
								offset = 5;
							}
							// Down adds a positive Y offset and Up a negative one, so Y grows
							// downward as in canvas coordinates.
							SelectedCGText.TextLine.NudgeY(offset);

							int index = TitleHost.GetItemIndex(this);
							ShortcutEventArgs args = new ShortcutEventArgs();
							args.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_line_property";
							args.SetValue("playlist_index", index);
							args.SetValue("line_number", SelectedCGText.TextLine.Index);
							args.SetValue("property", "yoffset");
							args.SetValue("value", offset.ToString());
							if (SelectedCGText.Tag != null)
							{
								args.SetValue("tag", SelectedCGText.Tag.ToString());
							}
							Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
						}
						break;
					case Key.Up:
						{
							float offset = -1;
							if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
							{
								offset = -5;
							}
							SelectedCGText.TextLine.NudgeY(offset);

							int index = TitleHost.GetItemIndex(this);
							ShortcutEventArgs args = new ShortcutEventArgs();
							args.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_line_property";
							args.SetValue("playlist_index", index);
							args.SetValue("line_number", SelectedCGText.TextLine.Index);
							args.SetValue("property", "yoffset");
							args.SetValue("value", offset.ToString());
							if (SelectedCGText.Tag != null)
							{
								args.SetValue("tag", SelectedCGText.Tag.ToString());
							}
							Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
						}
						break;
					case Key.Left:
						{
							float offset = -1;
							if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
							{
								offset = -5;
							}
							SelectedCGText.TextLine.NudgeX(offset);

							int index = TitleHost.GetItemIndex(this);
							ShortcutEventArgs args = new ShortcutEventArgs();
							args.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_line_property";
							args.SetValue("playlist_index", index);
							args.SetValue("line_number", SelectedCGText.TextLine.Index);
							args.SetValue("property", "xoffset");
							args.SetValue("value", offset.ToString());
							if (SelectedCGText.Tag != null)
							{
								args.SetValue("tag", SelectedCGText.Tag.ToString());
							}
							Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
						}
						break;
					case Key.Right:
						{
							float offset = 1;
							if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
							{
								offset = 5;
							}
							SelectedCGText.TextLine.NudgeX(offset);

							int index = TitleHost.GetItemIndex(this);
							ShortcutEventArgs args = new ShortcutEventArgs();
							args.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_line_property";
							args.SetValue("playlist_index", index);
							args.SetValue("line_number", SelectedCGText.TextLine.Index);
							args.SetValue("property", "xoffset");
							args.SetValue("value", offset.ToString());
							if (SelectedCGText.Tag != null)
							{
								args.SetValue("tag", SelectedCGText.Tag.ToString());
							}
							Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
						}
						break;
				}

				// The Alt branch always redraws and returns, even for keys other than arrows, and
				// it does not mark the event handled.
				UpdatePreview();
				return;
			}

			if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && SelectedCGText != null && TitleHost != null && !String.IsNullOrEmpty(TitleHost.ShortcutsPrefix))
			{
				switch (e.Key)
				{
					case Key.Up:
						{
							// Leading applies only to paragraph lines; for any other line the
							// handler returns without redrawing.
							if (!SelectedCGText.TextLine.IsParagraph)
								return;
							// Ctrl+Up tightens leading by 0.2, or by 1 with Shift, and the result
							// is never below -FontSize. Example: FontSize 72, leading -71.9,
							// Shift+Ctrl+Up gives -72.9, which is clamped to -72. Unlike the
							// nudges, the shortcut sends the absolute leading.
							Double d = SelectedCGText.TextLine.Leading;
							if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift) // More dramatic change
							{
								d--;
							}
							else
							{
								d -= 0.2;
							}
							// clamp to -SelectedCGText.TextLine.FontSize
							d = Math.Max(-SelectedCGText.TextLine.FontSize, d);

							SelectedCGText.TextLine.Leading = d;

							int index = TitleHost.GetItemIndex(this);
							ShortcutEventArgs args = new ShortcutEventArgs();
							args.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_line_property";
							args.SetValue("playlist_index", index);
							args.SetValue("line_number", SelectedCGText.TextLine.Index);
							args.SetValue("property", "leading");
							args.SetValue("value", d.ToString());
							if (SelectedCGText.Tag != null)
							{
								args.SetValue("tag", SelectedCGText.Tag.ToString());
							}
							Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
						}
						break;
					case Key.Down:
						{
							if (!SelectedCGText.TextLine.IsParagraph)
								return;
							// Ctrl+Down loosens leading by 0.2, or by 1 with Shift, under the same
							// lower clamp.
							Double d = SelectedCGText.TextLine.Leading;
							if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift) // More dramatic change
							{
								d++;
							}
							else
							{
								d += 0.2;
							}

							// clamp to -SelectedCGText.TextLine.FontSize
							d = Math.Max(-SelectedCGText.TextLine.FontSize, d);

							SelectedCGText.TextLine.Leading = d;

							int index = TitleHost.GetItemIndex(this);
							ShortcutEventArgs args = new ShortcutEventArgs();
							args.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_line_property";
							args.SetValue("playlist_index", index);
							args.SetValue("line_number", SelectedCGText.TextLine.Index);
							args.SetValue("property", "leading");
							args.SetValue("value", d.ToString());
							if (SelectedCGText.Tag != null)
							{
								args.SetValue("tag", SelectedCGText.Tag.ToString());
							}
							Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
						}
						break;
					default:
						break;
				}
				UpdatePreview();
				return;
			}

			// Left/Right move the selection between lines and PageUp/PageDown ask the host for
			// another title. Up/Down are left unhandled, and any other key is forwarded to
			// OnKeyDown, but only when a line is selected.
			KeyConverter k = new KeyConverter();
			switch (e.Key)
			{
				case Key.Left:
					e.Handled = true;
					KeyboardSelectLine(e.Key);
					break;
				case Key.Right:
					e.Handled = true;
					KeyboardSelectLine(e.Key);
					break;
				case Key.PageDown:
					e.Handled = true;
					NextTitle();
					break;
				case Key.PageUp:
					e.Handled = true;
					PreviousTitle();
					break;
				case Key.Up:
				case Key.Down:
					break;
				default:
					{
						if (SelectedCGText != null)
						{
							OnKeyDown(SelectedCGText, e);
						}
						break;
					}
			}
		}
		#endregion

		#region [CGText events]
		/// <summary>
		/// Only the selected line reacts to text input. Ctrl+V arrives as control character 22;
		/// Unicode clipboard text is preferred over ANSI text. Pasted or typed text opens the input
		/// popup with 1 as the second argument, the slot that Home fills with 0 and End with the
		/// text length. An empty clipboard, or one with no text format, leaves the event unhandled.
		/// </summary>
		private void thechild_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			TextControl childText = sender as TextControl;
			if (childText != null)
			{
				if (childText == SelectedCGText)
				{
					// hack for letters being entered into the edit box...
					if (e.ControlText.Length > 0 && e.ControlText[0] == 22) //'Ctrl V' for paste (code 22)
					{
						IDataObject idata = Clipboard.GetDataObject();
						String textString = String.Empty;
						if (idata.GetDataPresent(System.Windows.DataFormats.UnicodeText))
						{
							textString = (String)idata.GetData(System.Windows.DataFormats.UnicodeText);
							if (textString != String.Empty)
							{
								e.Handled = true;
								SelectedCGText.OpenInputPopup(textString, 1, false);
							}
						}
						else if (idata.GetDataPresent(System.Windows.DataFormats.Text))
						{
							textString = (String)idata.GetData(System.Windows.DataFormats.Text);
							if (textString != String.Empty)
							{
								e.Handled = true;
								SelectedCGText.OpenInputPopup(textString, 1, false);
							}
						}
					}
					else
					{
						e.Handled = true;
						SelectedCGText.OpenInputPopup(e.Text, 1, false);
					}
					
					return;
				}
			}			
		}

		/// <summary>
		/// Runs from each TextControl's PreviewKeyDown and from OnWindowKeyDown. Backspace drops
		/// the last character, e.g. "Hello" reopens as "Hell" with 4 as the second argument, and
		/// empty text stays empty with 0. Return opens an empty popup with true as the third
		/// argument.
		/// </summary>
		private void OnKeyDown(Object sender, KeyEventArgs e)
		{
			if (sender is TextControl)
			{
				KeyConverter k = new KeyConverter();
				switch (e.Key)
				{
					case Key.Delete:
						e.Handled = true;
						SelectedCGText.OpenInputPopup(String.Empty, 0, false);
						break;
					case Key.Back:
						e.Handled = true;
						String s = String.Empty;
						if (SelectedCGText.TextLine != null)
							if (!String.IsNullOrEmpty(SelectedCGText.TextLine.Text))
								s = SelectedCGText.TextLine.Text.Remove(SelectedCGText.TextLine.Text.Length - 1);
						SelectedCGText.OpenInputPopup(s, s.Length, false);
						break;
					case Key.Home:
						e.Handled = true;
						SelectedCGText.OpenInputPopup(SelectedCGText.TextLine.Text, 0, false);
						break;
					case Key.End:
						e.Handled = true;
						SelectedCGText.OpenInputPopup(SelectedCGText.TextLine.Text, SelectedCGText.TextLine.Text.Length, false);
						break;
					case Key.Left:
						e.Handled = true;
						KeyboardSelectLine(e.Key);
						break;
					case Key.Right:
						e.Handled = true;
						KeyboardSelectLine(e.Key);
						break;
					case Key.Return:
						e.Handled = true;
						if (SelectedCGText != null)
						{
							SelectedCGText.OpenInputPopup(String.Empty, 0, true);
						}
						break;
					case Key.PageDown:
						e.Handled = true;
						NextTitle();
						break;
					case Key.PageUp:
						e.Handled = true;
						PreviousTitle();
						break;
					// Ctrl+S only marks the key handled, Ctrl+Shift+S asks the host to duplicate
					// the title, and a plain S just focuses the selected line.
					case Key.S: // Ctrl+S still defaults (saves and updates same)
						if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
						{
							if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
							{
								SaveAndClone();
							}
							e.Handled = true;
						}
						else
						{
							if (SelectedCGText != null)
							{
								SelectedCGText.Focus();
							}
						}
						break;
					case Key.Tab:
					case Key.Up:
					case Key.Down:
						break;
					default:
						{
							// This is how editing of a single CG starts.
							if (IsPrintableChar(e.Key))
							{
								if (SelectedCGText != null)
								{
									SelectedCGText.Focus();
								}
							}
							break;
						}
				}
			}			
		}

		#region [Special handling for non characters]
		/// <summary>
		/// Maps a WPF Key to a virtual key, then to its character, and reports whether that
		/// character is not a control character. Key.A maps to 'A' and gives true; Key.Return maps
		/// to a carriage return and gives false; a key with no character maps to 0 and gives false.
		/// Any exception also gives false.
		/// </summary>
		public static bool IsPrintableChar(Key key)
		{
			try
			{
				return !Char.IsControl((Char)MapVirtualKey((uint)KeyInterop.VirtualKeyFromKey(key), MapType.MAPVK_VK_TO_CHAR));
			}
			catch { }
			return false;
		}
		#endregion

		/// <summary>
		/// With no selection, this focuses the first TextControl among the canvas's direct
		/// children. Otherwise it picks the nearest TextControl to the left or right, counting only
		/// candidates with |dy| &lt; d, which is a 45-degree cone, and ranking them by squared
		/// distance. Focusing the match raises GotFocus, which selects it through OnSelected.
		/// </summary>
		private void KeyboardSelectLine(Key key)
		{
			Visual myVisual = PreviewCanvas as Visual;
			if (myVisual != null)
			{
				if (SelectedCGText == null)
				{
					for (int i = 0; i < VisualTreeHelper.GetChildrenCount(myVisual); i++)
					{
						Visual child = VisualTreeHelper.GetChild(myVisual, i) as Visual;
						if (child.GetType() == typeof(TextControl))
						{
							(child as TextControl).Focus();
							return;
						}
					}
				}
				else
				{
					TextControl closestMatch = null;

					Double selectedX = Canvas.GetLeft(SelectedCGText);
					Double selectedY = Canvas.GetTop(SelectedCGText);

					Double lowestDistance = Double.MaxValue;

					for (int i = 0; i < VisualTreeHelper.GetChildrenCount(myVisual); i++)
					{
						Visual child = VisualTreeHelper.GetChild(myVisual, i) as Visual;
						if (child.GetType() == typeof(TextControl))
						{
							if (child != SelectedCGText)
							{
								TextControl thechild = (child as TextControl);
								if (key == Key.Left)
								{
									// Example for Left: selected at (300,100), candidate at
									// (200,150) gives d=100 and dy=50, which qualifies with
									// distance 12500, while (250,200) gives d=50 and dy=100 and is
									// rejected. Since d < selectedX, a candidate at left 0 is
									// never chosen.
									Double d = (selectedX - Canvas.GetLeft(thechild));
									if (d < selectedX)
									{
										Double dy = Canvas.GetTop(thechild) - selectedY;
										if (Math.Abs(dy) < d)
										{
											if ((d * d + dy * dy) < lowestDistance)
											{
												closestMatch = thechild;
												lowestDistance = d * d + dy * dy;
											}
										}
									}
								}
								else if (key == Key.Right)
								{
									Double d = (Canvas.GetLeft(thechild) - selectedX);
									if (d > 0)
									{
										Double dy = Canvas.GetTop(thechild) - selectedY;
										if (Math.Abs(dy) < d)
										{
											if ((d * d + dy * dy) < lowestDistance)
											{
												closestMatch = thechild;
												lowestDistance = d * d + dy * dy;
											}
										}
									}
								}
							}
						}
					}
					if (closestMatch != null)
					{
						(closestMatch as TextControl).Focus();
					}
				}
			}
		}
		
		#endregion

		#region [ImageControl events]
		/// <summary>
		/// These image handlers send the change to TitleHost only when a host is attached.
		/// </summary>
		private void OnImageUpdated(object sender, EventArgs e)
		{
			// Sends the image's new filename as FillFilename, using the image model's Tag, and
			// then rebuilds the DataLink key cache, because the new filename may reference a key
			// between % signs.
			ImageControl imageControl = sender as ImageControl;
			if (imageControl == null)
				return;

			if (TitleHost != null)
			{
				int index = TitleHost.GetItemIndex(this);
				ShortcutEventArgs args = new ShortcutEventArgs();
				args.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_image_property";
				args.SetValue("playlist_index", index);
				args.SetValue("image_number", imageControl.Index);
				args.SetValue("property", "FillFilename");
				args.SetValue("value", imageControl.Image.Filename);
				if (!String.IsNullOrEmpty(imageControl.Image.Tag))
				{
					args.SetValue("tag", imageControl.Image.Tag);
				}
				Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
			}

			// the image may now refer to other datalink keys
			AttachDataLinkHandlers();

			UpdatePreview();
		}

		private void OnImageFillUpdated(object sender, EventArgs e)
		{
			ImageControl imageControl = sender as ImageControl;
			if (imageControl == null)
				return;

			if (TitleHost != null)
			{
				int index = TitleHost.GetItemIndex(this);
				ShortcutEventArgs args = new ShortcutEventArgs();
				args.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_image_property";
				args.SetValue("playlist_index", index);
				args.SetValue("image_number", imageControl.Index);
				args.SetValue("property", "ImageStretch");
				// Fill modes map to text as UNIFORM_FILL to "Fill", UNIFORM to "Uniform", and
				// every other mode to "UniformToFill".
				if (imageControl.Image.FillMode == Processing.Text.CLR.Image.fill_mode.FILL_MODE_UNIFORM_FILL)
				{
					args.SetValue("value", "Fill");
				}
				else if (imageControl.Image.FillMode == Processing.Text.CLR.Image.fill_mode.FILL_MODE_UNIFORM)
				{
					args.SetValue("value", "Uniform");
				}
				else
				{
					args.SetValue("value", "UniformToFill");
				}
				if (imageControl.Tag != null)
				{
					args.SetValue("tag", imageControl.Tag.ToString());
				}
				Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
			}

			// the image may now refer to other datalink keys
			AttachDataLinkHandlers();
			UpdatePreview();
		}

		private void OnImageClickagleUpdated(object sender, EventArgs e)
		{
			// Sends IsClickable as "True" or "False". Unlike the other image handlers, it leaves
			// the DataLink cache as it is.
			ImageControl imageControl = sender as ImageControl;
			if (imageControl == null)
				return;

			if (TitleHost != null)
			{
				int index = TitleHost.GetItemIndex(this);
				ShortcutEventArgs args = new ShortcutEventArgs();
				args.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_image_property";
				args.SetValue("playlist_index", index);
				args.SetValue("image_number", imageControl.Index);
				args.SetValue("property", "IsClickable");
				args.SetValue("value", imageControl.Image.IsClickable.ToString());
				if (imageControl.Tag != null)
				{
					args.SetValue("tag", imageControl.Tag.ToString());
				}
				Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
			}
			UpdatePreview();
		}
		#endregion

		#region [TextControl events]
		private void OnTextUpdated(object sender, RoutedEventArgs e)
		{
			// Sends the whole line text as the Text property after an edit; the redraw happens
			// whether or not a host or prefix exists.
			TextControl textControl = sender as TextControl;
			if (textControl != null)
			{
				if (TitleHost != null)
				{
					if (textControl.TextLine != null)
					{
						if (!String.IsNullOrEmpty(TitleHost.ShortcutsPrefix))
						{
							int index = TitleHost.GetItemIndex(this);
							ShortcutEventArgs args = new ShortcutEventArgs();
							args.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_line_property";
							args.SetValue("playlist_index", index);
							args.SetValue("line_number", textControl.TextLine.Index);
							args.SetValue("property", "Text");
							args.SetValue("value", textControl.TextLine.Text);
							if (textControl.Tag != null)
							{
								args.SetValue("tag", textControl.Tag.ToString());
							}
							Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
						}
					}
				}
			}
			UpdatePreview();
		}
		#endregion

		/// <summary>
		/// Toggles a layer's visibility from the layers menu. Clicks are ignored during loading or
		/// without a host prefix. When no playlist item is set, only the model's IsVisible flips;
		/// otherwise the same negated flag goes to UpdateGroup and to the shortcut's value.
		/// Example: a visible layer becomes IsVisible false and sends true.
		/// </summary>
		private void LayerMenuClicked(object sender, RoutedEventArgs e)
		{
			if (loadingState || TitleHost == null || String.IsNullOrEmpty(TitleHost.ShortcutsPrefix))
				return;
			FrameworkElement clickedElement = (FrameworkElement)sender;
			if (clickedElement == null || clickedElement.DataContext == null || clickedElement.DataContext.GetType() != typeof(CgLayer))
				return;
			CgLayer data = (CgLayer)clickedElement.DataContext;
			if (data == null)
				return;
			data.IsVisible = !data.IsVisible;
			// Preview and serialization try to unwrap the layers directly from the visual tree.
			// The main window sets the 'CurrentPlaylistItem' but the preview window does not.
			if ((FBBinDataItem)CurrentPlaylistItem == null)
				return;
			m_preview.UpdateGroup(data.Name, !data.IsVisible);
			UpdatePreview();
			int index = TitleHost.GetItemIndex(this);
			ShortcutEventArgs args = new ShortcutEventArgs();
			args.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_layer_enabled";
			args.SetValue("layer_name", data.Name);
			args.SetValue("value", !data.IsVisible);
			Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
			e.Handled = true;
		}		

		#region [Host support code]
		private void OnLoadButtonClicked(object sender, RoutedEventArgs e)
		{
			// ask the useful TitleHost for a title file...
			if (m_TitleHost == null)
				return;

			// The browser callback reports any error as a notification and loads only when exactly
			// one asset was chosen. Animated-title support decides which shortcut category the
			// browser opens on.
			Window owner = Application.Current.MainWindow;
			var openGraphics = new Components.UI.FileBrowsers.FileBrowserHelper.XDFileBrowserController();
			openGraphics.FileBrowserFinished += (s, ee) =>
			{
				if (!String.IsNullOrEmpty(ee.Error))
				{
					NotificationSystem.Instance.AddMessage("Unhandled Filebrowser Exception: " + ee.Error, PriorityLevel.PriorityHigh);
				}
				if (ee.ListOfAssets.Count() == 1)
				{
					m_TitleHost.Load(this, ee.ListOfAssets.FirstOrDefault().Uri.LocalPath);
				}
			};
			if ( _supportsAnimatedTitles )
			{
				openGraphics.OpenFileBrowser(owner, SelectionMode.Single, DirectoryProperties.ShortcutType.Titles_GFX, DirectoryProperties.ShortcutType.Titles_GFX);
			}
			else // CG Only
			{
				openGraphics.OpenFileBrowser(owner, SelectionMode.Single, DirectoryProperties.ShortcutType.Titles, DirectoryProperties.ShortcutType.Titles);
			}
		}	

		private void OnClearButtonClicked(object sender, RoutedEventArgs e)
		{
			// ask the useful TitleHost to clear too...
			if (m_TitleHost != null)
			{
				// Clears only when the host says clearing is available for this editor.
				if (m_TitleHost.IsClearAvailable(this))
				{
					m_TitleHost.Clear(this);
				}
			}
		}

		/// <summary>
		/// Handles the host's preview request on the UI thread. It reapplies the item's XML with
		/// loadingState raised, so layer clicks are ignored meanwhile. For animated items it then
		/// applies the last CgState's layer visibility. Overlays are not rebuilt; UpdatePreview
		/// repositions the existing ones.
		/// </summary>
		private void OnUpdatePreviewRequest(object sender, EventArgs e)
		{
			NetUtilities.InvokeIfNecessary(() =>
			{
				FBBinDataItem fileItem = (FBBinDataItem)CurrentPlaylistItem;
				if (fileItem == null)
				{
					return;
				}
				if (fileItem.ExtraData != null)
				{
					loadingState = true;
					m_preview.ApplyXml(fileItem.ExtraData.ToString());
					loadingState = false;
				}
				// Animated titles also need their layer visibility applied to the preview.
				if (fileItem.IsAnimated == true && fileItem.LayerStates.Count > 0)
				{
					// add the states to the preview
					foreach (CgLayer x in fileItem.LayerStates.Last<CgState>().Layers)
					{
						m_preview.UpdateGroup(x.Name, !x.IsVisible);
					}
				}
				UpdatePreview();
			});
		}

		/// <summary>
		/// Forwards the host's editor-update request back to the host for this editor.
		/// </summary>
		private void OnUpdateEditorRequest(object sender, EventArgs e) 
		{
			if (m_TitleHost == null)
			{
				return;
			}
			
			// Ask the host to update the preview item. This will cause the vision playlist model and any
			// connected resources, to be updated.
			m_TitleHost.UpdateEditor(this);
		}

		private void OnWidthUpdated(object sender, RoutedEventArgs e)
		{
			// Sends the control's current Width as the line's Width property.
			TextControl textControl = sender as TextControl;
			if (textControl != null && TitleHost != null)
			{
				if (textControl.TextLine != null)
				{
					if (!String.IsNullOrEmpty(TitleHost.ShortcutsPrefix))
					{
						int index = TitleHost.GetItemIndex(this);
						ShortcutEventArgs args = new ShortcutEventArgs();
						args.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_line_property";
						args.SetValue("playlist_index", index);
						args.SetValue("line_number", textControl.TextLine.Index);
						args.SetValue("property", "Width");
						args.SetValue("value", textControl.Width.ToString());
						if (textControl.Tag != null)
						{
							args.SetValue("tag", textControl.Tag.ToString());
						}
						Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
					}
				}
			}
			UpdatePreview();
		}

		/// <summary>
		/// Applies a finished font-size edit from the slider. The value is clamped to 6..999, so
		/// 1500 becomes 999, written to both the control and its TextLine, and sent as FontSize
		/// using the slider's Tag rather than the line's.
		/// </summary>
		private void FontSize_FinishedEditing(object sender, TextSliderFinishedEditingEventArgs textSliderFinishedEditingEventArgs)
		{
			TextSlider textSlider = sender as TextSlider;
			if (textSlider != null)
			{
				if (SelectedCGText != null)
				{
					SelectedCGText.FontSize = Math.Max(6, Math.Min(999, textSlider.Value));
					SelectedCGText.TextLine.FontSize = SelectedCGText.FontSize;

					if (TitleHost != null && !String.IsNullOrEmpty(TitleHost.ShortcutsPrefix))
					{
						if (SelectedCGText.TextLine != null)
						{
							int index = TitleHost.GetItemIndex(this);
							ShortcutEventArgs args = new ShortcutEventArgs();
							args.ShortcutName = TitleHost.ShortcutsPrefix + "_title_set_line_property";
							args.SetValue("playlist_index", index);
							args.SetValue("line_number", SelectedCGText.TextLine.Index);
							args.SetValue("property", "FontSize");
							args.SetValue("value", SelectedCGText.FontSize.ToString());
							if (textSlider.Tag != null)
							{
								args.SetValue("tag", textSlider.Tag.ToString());
							}
							Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
						}
					}
				}
			}
			UpdatePreview();
		}
		
		#endregion

		#region [Actual onscreen stuff]
		/// <summary>
		/// Occurs when the title is loaded: has either a File Browser plane or has one created internally been provided from a TitleHost
		/// </summary>
		private static void OnFilenameChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Reloads only after the first OnLoaded; earlier changes are handled by that load.
			TitleEditControl ctrl = (TitleEditControl)sender;
			if (ctrl != null)
			{
				if (ctrl._initialized)
				{
					ctrl.ChangePage();
				}
			}
		}

		/// <summary>
		/// Recursively walks the visual tree and removes the handlers that ChangePage attached,
		/// leaving the controls in place. Matches use the exact runtime type, and removing a
		/// handler that is not attached has no effect.
		/// </summary>
		private void RemoveKeydown(Visual myVisual)
		{
			// Remove events but retain controls
			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(myVisual); i++)
			{
				Visual child = VisualTreeHelper.GetChild(myVisual, i) as Visual;
				if (child.GetType() == typeof(TextControl))
				{
					(child as TextControl).PreviewKeyDown -= new KeyEventHandler(OnKeyDown);
					(child as TextControl).PreviewTextInput -= new TextCompositionEventHandler(thechild_PreviewTextInput);
					(child as TextControl).TextUpdated -= new RoutedEventHandler(OnTextUpdated);
					(child as TextControl).WidthUpdated -= new RoutedEventHandler(OnWidthUpdated);
					(child as TextControl).GotFocus -= new RoutedEventHandler(OnSelected);
					(child as TextControl).MouseUp -= ItemPreviewMouseUp;

				}
				else if (child.GetType() == typeof(ImageControl))
				{
					(child as ImageControl).ImageChanged -= OnImageUpdated;
					(child as ImageControl).FillChanged -= OnImageFillUpdated;
				}
				RemoveKeydown(child);
			}
		}

		/// <summary>
		/// Set once, after the first ChangePage in OnLoaded.
		/// </summary>
		private bool _initialized = false;
		/// <summary>
		/// True while the selection handlers copy a line's style into the Style* properties;
		/// Properties_Changed then skips write-back and shortcuts.
		/// </summary>
		private bool newselection = false;
		/// <summary>
		/// Starts true, so layer clicks are ignored until the first successful page load.
		/// </summary>
		private bool loadingState = true; // ignore things like autoupdating while we're loading
		/// <summary>
		/// Resets all editing state, then rebuilds the overlays from the preview model. Deselection
		/// and DataLink detach happen before the canvas is cleared. m_preview.Filename is set
		/// before ApplyXml. Images are added before text lines, so with equal ZIndex the text
		/// controls sit above the images and receive clicks first.
		/// </summary>
		private void ChangePage()
		{
			DetachDataLinkHandlers();
			loadingState = true;
			Layers = null;
			DeselectAll();
			TextControlEnable = false;
			m_preview.Filename = Filename;			
			LayersMenu.Visibility = System.Windows.Visibility.Collapsed;
			PreviewCanvas.Children.Clear();

			// With an empty Filename nothing is loaded and the canvas stays empty; loadingState
			// also stays true, so layer clicks are ignored until a title loads.
			if (!String.IsNullOrEmpty(Filename))
			{
				IsAnimated = false;
				// Load the playlist item's title data into the preview, including its layer states.
				if (CurrentPlaylistItem != null && CurrentPlaylistItem.GetType() == typeof(FBBinDataItem))
				{
					var fileItem = CurrentPlaylistItem as FBBinDataItem;
					if (fileItem != null && fileItem.ExtraData != null)
					{
						loadingState = true;
						m_preview.ApplyXml(fileItem.ExtraData.ToString());
						// Underline is disabled for animated titles.
						Underline_button.IsEnabled = !fileItem.IsAnimated;
						IsAnimated = fileItem.IsAnimated;
						// The layers menu is shown only when the last CgState has at least one
						// layer.
						if (fileItem.LayerStates.Count > 0 && fileItem.LayerStates.Last<CgState>().Layers.Count > 0)
						{
							Layers = fileItem.LayerStates.Last<CgState>().Layers;
							LayersMenu.Visibility = Visibility.Visible;
						}
					}
				}
				loadingState = false;

				int imageIndex = 0;
				foreach (Processing.Text.CLR.Image image in m_preview.Images)
				{
					// Images whose filename contains "_placeholder", in any letter case, are made
					// clickable.
					if (image.Filename.ToLower().Contains("_placeholder"))
						image.IsClickable = true;
					ImageControl imageControl = new ImageControl();
					imageControl.Image = image;
					imageControl.Index = imageIndex++;
					imageControl.ImageChanged += OnImageUpdated;
					imageControl.FillChanged += OnImageFillUpdated;
					PreviewCanvas.Children.Add(imageControl);
				}
				// Text controls take tab indexes from 500 upward, in the order of m_preview.Lines.
				int tabIndex = 500;
				foreach (TextLine text in m_preview.Lines)
				{
					TextControl textControl = new TextControl();
					textControl.UseDataLink = UseDataLink;
					textControl.TextLine = text;
					textControl.TabIndex = tabIndex++;
					textControl.IsTabStop = true;
					textControl.Focusable = true;
					textControl.PreviewKeyDown += new KeyEventHandler(OnKeyDown);
					textControl.PreviewTextInput += new TextCompositionEventHandler(thechild_PreviewTextInput);	
					textControl.TextUpdated += new RoutedEventHandler(OnTextUpdated);
					textControl.WidthUpdated += new RoutedEventHandler(OnWidthUpdated);
					textControl.GotFocus += new RoutedEventHandler(OnSelected);
					textControl.MouseUp += ItemPreviewMouseUp;
					PreviewCanvas.Children.Add(textControl);
				}
				// Rebuilt after the controls exist, so the cache matches the images just loaded.
				AttachDataLinkHandlers();


			}

			UpdatePreview();

			// With a host, availability decides visibility; without one, the buttons are only
			// disabled and their visibility is left as it was.
			if (TitleHost != null)
			{
				LoadButton.Visibility = (TitleHost.IsLoadAvailable(this) == true) ? Visibility.Visible : Visibility.Collapsed;
				ClearButton.Visibility = (TitleHost.IsClearAvailable(this) == true) ? Visibility.Visible : Visibility.Collapsed;
			}
			else
			{
				LoadButton.IsEnabled = false;
				ClearButton.IsEnabled = false;
			}

			// Restore Focus To Window So We Can Handle the Key Events
			Focus();
			// Moves focus to the first focusable element, which can land on a TextControl and
			// select it through GotFocus.
			MoveFocus(new TraversalRequest(FocusNavigationDirection.First));

		}

		#region [Datalink DB Substitution Code]
		/// <summary>
		/// Rebuilds the cache of DataLink values referenced by image filenames. All % signs are
		/// stripped and the rest is matched case-insensitively against the database keys, keeping
		/// the first match. Example: "%Logo%" becomes "Logo", which matches key "logo", so
		/// cache["logo"] holds its value.
		/// </summary>
		private void AttachDataLinkHandlers()
		{
			lock (m_imageKeyNamesLockObject)
			{
				m_imageKeyNamesList.Clear();
				if (m_preview == null) return;

				m_dlState.Sync();
				var dbList = m_dlState.GetData().DatabaseList; // List of Key/Value pairs

				// Add all Key names from Preview to our name list
				foreach (var vImage in m_preview.Images)
				{
					if (vImage.Filename.Contains("%"))
					{
						string s = vImage.Filename.Replace("%", ""); // remove any % signs
						// Find this key name in our dbList
						foreach (var vKeyValue in dbList)
						{
							if (String.Compare(vKeyValue.Key, s, true) == 0)
							{
								m_imageKeyNamesList[vKeyValue.Key] = vKeyValue.Value;
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Empties the cache, so OnDataLinkChanged returns early until handlers are attached again.
		/// </summary>
		private void DetachDataLinkHandlers()
		{
			lock (m_imageKeyNamesLockObject)
			{
				m_imageKeyNamesList.Clear();
			}
		}

		/// <summary>
		/// Redraws only when some cached key now has a different value in the database; with an
		/// empty cache it returns at once. The check runs under the lock, but the redraw is
		/// marshalled to the UI thread after the lock is released.
		/// </summary>
		public void OnDataLinkChanged()
		{
			bool requiresPreviewRefresh = false;
			lock (m_imageKeyNamesLockObject)
			{
				if (m_imageKeyNamesList.Count < 1)
				{
					return;
				}
				
				m_dlState.Sync();
				foreach (var vKeyValue in m_dlState.GetData().DatabaseList)
				{
					if (m_imageKeyNamesList.ContainsKey(vKeyValue.Key) && m_imageKeyNamesList[vKeyValue.Key] != vKeyValue.Value)
					{
						requiresPreviewRefresh = true;
						break;
					}
				}
			}

			if (requiresPreviewRefresh)
			{
				NetUtilities.InvokeIfNecessary(() =>
				{
					UpdatePreview();
				});
			}
		}
		#endregion
		
		/// <summary>
		/// Clicking a CGPath deselects. Clicking the line that is already selected reopens its
		/// popup at the end of its text. Clicking another line closes the previous popup, selects
		/// the new line and copies its style into the Style* properties while newselection
		/// suppresses write-back; the event is then marked handled.
		/// </summary>
		private void ItemPreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			if (sender.GetType() == typeof(CGPath))
			{				
				TextControlEnable = false;
				DeselectAll();
				return;
			}
			else if (sender.GetType() == typeof(TextControl))
			{
				if (SelectedCGText == (TextControl)sender && SelectedCGText.TextLine != null)
				{
					SelectedCGText.OpenInputPopup(SelectedCGText.TextLine.Text, SelectedCGText.TextLine.Text.Length, true);
					return;
				}
				else
				{
					// Close CG Edit Box
					if (SelectedCGText != null)
					{
						SelectedCGText.CloseInputPopup();
					}
					DeselectAll();

					SelectedCGText = (TextControl)sender;
					SelectedCGText.WidthUpdated += new RoutedEventHandler(OnWidthUpdated);
				}

				if (SelectedCGText == null)
				{
					TextControlEnable = false;
					DeselectAll();
					newselection = false;					
					return;
				}
				newselection = true;

				if (SelectedCGText != null)
					SelectedCGText.Selected = true;

				SelectedCGText.Focus();

				if (SelectedCGText != null)
				{
					StyleFontFamily = SelectedCGText.TextLine.FontFamily;
					// Setting the combo selection raises FontComboChanged, but newselection is
					// still true, so the family is not written back to the line.
					Font_Combobox.SelectedItem = GDIFontHandler.GetHandler().GetMapped(StyleFontFamily);
					StyleFontSize = Math.Max(6, Math.Min(999, SelectedCGText.TextLine.FontSize));
					StyleItalic = SelectedCGText.TextLine.Italic;
					StyleBold = SelectedCGText.TextLine.Bold;
					StyleUnderline = SelectedCGText.TextLine.Underline;
					StyleAllCaps = SelectedCGText.TextLine.AllCaps;
				}

				TextControlEnable = true;
				newselection = false;
				e.Handled = true;
				
			}
		}

		/// <summary>
		/// Every Loaded refreshes the Load and Clear buttons, but the page is built only on the
		/// first one.
		/// </summary>
		private void OnLoaded(object sender, EventArgs e)
		{
			if (TitleHost != null)
			{
				LoadButton.Visibility = (TitleHost.IsLoadAvailable(this) == true) ? Visibility.Visible : Visibility.Collapsed;
				ClearButton.Visibility = (TitleHost.IsClearAvailable(this) == true) ? Visibility.Visible : Visibility.Collapsed;
			}
			else
			{
				LoadButton.Visibility = Visibility.Collapsed;
				ClearButton.Visibility = Visibility.Collapsed;
				LoadButton.IsEnabled = false;
				ClearButton.IsEnabled = false;
			}

			if (_initialized)
				return;

			ChangePage();
			_initialized = true;
		}

		/// <summary>
		/// GotFocus version of the mouse-up selection logic. If the family has no mapped font, the
		/// combo is cleared to index -1. The event is not marked handled.
		/// </summary>
		private void OnSelected(object sender, EventArgs e)
		{
			if (sender.GetType() == typeof(CGPath))
			{				
				TextControlEnable = false;
				DeselectAll();
				return;
			}
			else if (sender.GetType() == typeof(TextControl))
			{
				if (SelectedCGText == (TextControl)sender && SelectedCGText.TextLine != null)
				{
					SelectedCGText.OpenInputPopup(SelectedCGText.TextLine.Text, SelectedCGText.TextLine.Text.Length, true);
					return;
				}
				else
				{
					// Close CG Edit Box
					if(SelectedCGText != null)
					{
						SelectedCGText.CloseInputPopup();
					}
					DeselectAll();

					SelectedCGText = (TextControl)sender;
					SelectedCGText.WidthUpdated += new RoutedEventHandler(OnWidthUpdated);
				}
	
				if (SelectedCGText == null)
				{
					TextControlEnable = false;
					DeselectAll();
					newselection = false;
					return;
				}
				newselection = true;

				if (SelectedCGText != null)
					SelectedCGText.Selected = true;

				SelectedCGText.Focus();

				if (SelectedCGText != null)
				{
					StyleFontFamily = SelectedCGText.TextLine.FontFamily.ToString();
					MappedFont gdiFontWrapper = GDIFontHandler.GetHandler().GetMapped(StyleFontFamily);
					if (gdiFontWrapper == null)
					{
						Font_Combobox.SelectedIndex = -1;
					}
					else
					{
						Font_Combobox.SelectedValue = gdiFontWrapper;
					}
					StyleFontSize = Math.Max(6, Math.Min(999, SelectedCGText.TextLine.FontSize));
					StyleItalic = SelectedCGText.TextLine.Italic;
					StyleBold = SelectedCGText.TextLine.Bold;
					StyleUnderline = SelectedCGText.TextLine.Underline;
					StyleAllCaps = SelectedCGText.TextLine.AllCaps;
				}

				TextControlEnable = true;
				newselection = false;
			}
		}

		/// <summary>
		/// Read once, when the type initializes, from the "/features/animated_titles" setting; only
		/// "true" in any letter case enables it.
		/// </summary>
		private readonly static bool _supportsAnimatedTitles = FrameWork.Versions.CLR.Access.Setting("/features/animated_titles").Equals("true", StringComparison.OrdinalIgnoreCase);
		/// <summary>
		/// Ctrl+Shift+S lands here; the host does the duplicating.
		/// </summary>
		private void SaveAndClone()
		{
			if (TitleHost != null)
			{
				TitleHost.DuplicateTitle(this);
			}
		}

		private void NextTitle()
		{
			if (TitleHost != null)
			{
				TitleHost.NextTitle(this);
			}
		}

		private void PreviousTitle()
		{
			if (TitleHost != null)
			{
				TitleHost.PreviousTitle(this);
			}
		}

		private String _lastExportDir = String.Empty;
		/// <summary>
		/// Asks for a target path and lets the host write the file. The default name keeps
		/// Filename's base name with the extension swapped, so "news.cgxml" for an animated title
		/// becomes "news.livegfx", and an empty name becomes "Untitled.cgxml". The filter reads
		/// like "CG Files (*.cgxml)|*.cgxml".
		/// </summary>
		private void ExportTitle()
		{
			if (TitleHost == null)
				return;

			var szType = _isAnimated ? "Animated CG Files" : "CG Files";
			var szExt = _isAnimated ? "livegfx" : "cgxml";
			var szDefaultName = System.IO.Path.GetFileName(Filename);
			if (String.IsNullOrWhiteSpace(szDefaultName))
			{
				szDefaultName = "Untitled";
			}

			szDefaultName = System.IO.Path.ChangeExtension(szDefaultName, szExt);

			System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
			dlg.DefaultExt = szExt;
			dlg.Filter = String.Format("{0} (*.{1})|*.{1}", szType, szExt);
			dlg.Title = @LocalizedString.GetStringResource("TitleExport");
			dlg.FileName = szDefaultName;
			dlg.CheckFileExists = false;
			dlg.OverwritePrompt = true;
			dlg.InitialDirectory = _lastExportDir;

			if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				TitleHost.ExportTitle(this, dlg.FileName);
			}
		}
		#endregion

		/// <summary>
		/// Raises Closed so listeners observe a close, since Close itself does nothing.
		/// </summary>
		public void FakeClose()
		{
			if (Closed != null)
			{
				Closed(this, EventArgs.Empty);
			}
		}
	}
}
