using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Framework.UI;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;
using Components.UI.Shortcuts;
using Components.UI.Macros.Input;
using Components.UI.Macros.Controls;

namespace Components.UI.Macros
{
	public sealed partial class ConfigurationManager
	{
		/// <summary>
		///     Creates the list of shortcuts with the surface gesture, if any exists
		/// </summary>
		private static void UpdateGestureListState()
		{
			// Builds a single surface gesture string from every enabled surface gesture, with
			// duplicates removed. If no surface gesture is enabled, the string stays empty.
			var gestureString = string.Empty;
			var gestureList = Gestures.Where(item => item.IsEnabled && item.Type == GestureType.Surface).ToList();

			if (gestureList.Count > 0)
			{
				var gestures = new List<string>();

				// With two or more gestures the values are joined with "|". For example, enabled
				// values "A", "B" and "A" give "A|B". A single gesture is used as it stands.
				if (gestureList.Count > 1)
				{
					foreach (var gesture in gestureList)
					{
						if (!gestures.Contains(gesture.Value) && gesture.IsEnabled)
						{
							gestures.Add(gesture.Value);
						}
					}

					if (gestures.Count > 0)
					{
						gestureString = string.Join("|", gestures.ToArray());
					}
				}
				else if (gestureList[0].IsEnabled)
				{
					gestureString = gestureList[0].Value;
				}
			}

			// Both the macro and delete-macro surface shortcuts always receive the same gesture
			// string, so they change together.
			Shortcuts.Shortcuts.GetShortcuts().SetState("surface_macro", gestureString, "macros", true);
			Shortcuts.Shortcuts.GetShortcuts().SetState("surface_delete_macro", gestureString, "macros", true);
		}

		/// <summary>
		///     Determines if the given gesture has a match in the non bindable list
		/// </summary>
		/// <param name="gesture">The gesture to evaluate</param>
		/// <returns>True if the given gesture exists in the non bindable list</returns>
		internal static bool IsNonBindableGesture(Gesture gesture)
		{
			foreach (var nonBindable in NonbindableGestures)
			{
				// A match needs the same gesture type and a value that is equal apart from letter
				// case. A keyboard "ctrl+a" entry therefore blocks "Ctrl+A", but never a surface
				// gesture with that text.
				if (gesture.Type == nonBindable.Type && string.Compare(gesture.Value, nonBindable.Value, ignoreCase: true) == 0)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		///     Gets a shortcut string from a set of modifier keys and a key
		/// </summary>
		/// <param name="modifiers">The modifier keys</param>
		/// <param name="key">The key</param>
		/// <returns>A standardized shortcut string</returns>
		private static string GetKeyboardString(ModifierKeys modifiers, Key key)
		{
			var keyValue = Enum.GetName(typeof(Key), key);

			// With no modifiers only the key name is returned, so Key.A gives "A". With one
			// modifier the modifier comes first and the parts are joined with "+", so Control with
			// A gives "Control+A". This must produce the same text as the stored gestures, or
			// non-bindable lookups will miss.
			return modifiers == ModifierKeys.None
				? keyValue
				: modifiers.ToString().Trim().Replace(',', '+') +
					"+" +
					keyValue;
		}

		/// <summary>
		///     Gets the index of the item in the list to allow for pagination
		/// </summary>
		/// <param name="item">The item we are looking for</param>
		/// <returns>The index of the item</returns>
		private static int GetIndexOfItem(MacroController item)
		{
			// Counts positions in a flattened list where each parent is followed by all of its
			// children, whether or not the parent is expanded. The result is -1 for null or when
			// the item is not found.
			var count = -1;

			if (item == null)
			{
				return count;
			}

			foreach (var controller in Controllers)
			{
				count++;

				if (controller == item)
				{
					return count;
				}

				foreach (var child in controller.Children)
				{
					count++;

					if (child == item)
					{
						return count;
					}
				}
			}

			return -1;
		}

		/// <summary>
		///     Gets the item at the specific index in the view list
		/// </summary>
		/// <param name="index">The index of the item in the view list</param>
		/// <returns>The item in the view at the given index</returns>
		private static MacroController GetItemAtIndex(int index)
		{
			// Walks the same flattened order as GetIndexOfItem, so the two map to each other. For
			// parent P0 with children C0 and C1, followed by P1, index 0 is P0, 1 is C0, 2 is C1
			// and 3 is P1. Negative indexes return the first controller.
			if (Controllers == null || Controllers.Count <= 0)
			{
				return null;
			}
			else if (index == 0 || index <= -1)
			{
				return Controllers[0];
			}

			var currentIndex = -1;

			foreach (var controller in Controllers)
			{
				currentIndex++;
				Controllers.IndexOf(controller);

				if (index == currentIndex)
				{
					return controller;
				}
				else if (controller.Children.Count > 0)
				{
					// childIndex is 1-based relative to the parent, so it is reduced by one when
					// indexing Children.
					var childIndex = index - currentIndex;

					if (index <= currentIndex + controller.Children.Count)
					{
						return controller.Children[childIndex - 1];
					}
					else
					{
						// Skips past this parent's children so that currentIndex lines up with the
						// next parent.
						currentIndex += controller.Children.Count;
					}
				}
			}

			return null;
		}

		/// <summary>
		///     Gets the actual view balance to account for parented items
		/// </summary>
		/// <param name="controller">The controller to test</param>
		/// <returns>The index for the view</returns>
		private static int GetPositionalOffsetIndex(MacroController controller)
		{
			// Unlike GetIndexOfItem, this counts only the children of expanded parents, which
			// matches the rows actually shown. If the controller is not found, the last counted
			// position is returned rather than -1.
			var lastIndex = -1;

			if (controller == null)
			{
				return lastIndex;
			}

			foreach (var parentController in Controllers)
			{
				lastIndex++;

				if (parentController == controller)
				{
					return lastIndex;
				}
				else if (parentController.IsExpanded)
				{
					foreach (var childController in parentController.Children)
					{
						lastIndex++;

						if (childController == controller)
						{
							return lastIndex;
						}
					}
				}
			}

			return lastIndex;
		}

		/// <summary>
		///     Creates a lookup for a set of keys and modifiers
		/// </summary>
		/// <param name="key">The key value</param>
		private static void AddNonBindableComboForAllModifiers(Key key)
		{
			// These eleven modifier combinations are the only ones blocked for the key. A
			// combination not listed here, such as Alt+Shift, is not added.
			var modifierList = new[] {
				ModifierKeys.None,
				ModifierKeys.Alt,
				(ModifierKeys.Alt | ModifierKeys.Control),
				(ModifierKeys.Alt | ModifierKeys.Control | ModifierKeys.Shift),
				(ModifierKeys.Alt | ModifierKeys.Control | ModifierKeys.Shift | ModifierKeys.Windows),
				ModifierKeys.Control,
				(ModifierKeys.Control | ModifierKeys.Shift),
				(ModifierKeys.Control | ModifierKeys.Shift | ModifierKeys.Windows),
				ModifierKeys.Shift,
				(ModifierKeys.Shift | ModifierKeys.Windows),
				ModifierKeys.Windows
			};

			foreach (var modifierKey in modifierList)
			{
				NonbindableGestures.Add(new Gesture(GestureType.Keyboard, GetKeyboardString(modifierKey, key)));
			}
		}

		/// <summary>
		///     Creates a macro item from a key mapping
		/// </summary>
		/// <param name="mapping">The key mapping to convert</param>
		/// <returns>A macro controller</returns>
		private static MacroController CreateItemFromMapping(KeyMapping mapping)
		{
			// Macros built from mappings are read-only, parented single-command macros. The
			// default and primary gestures both hold the mapping's shortcut, so the macro starts
			// out bound to it.
			var macroItem = new MacroController(mapping.Identifier, false)
			{
				Name = mapping.Alias,
				Type = ElementType.Macro,
				IsReadOnly = true,
				IsLooped = false,
				IsFavorite = false,
				IsHidden = false,
				IsParented = true,
				Playspeed = -1
			};

			macroItem.Commands.Add(new ShortcutEntry
			{
				Key = mapping.Shortcut,
				Value = mapping.Value,
				TimeCode = 0
			});

			macroItem.DefaultGesture.SetGesture(GestureType.Keyboard, mapping.GetKeyboardShortcut());
			macroItem.PrimaryGesture.SetGesture(GestureType.Keyboard, mapping.GetKeyboardShortcut());

			return macroItem;
		}

		/// <summary>
		///     Converts a key mapping to a gesture and adds it to the non-bindable list
		/// </summary>
		/// <param name="mapping">The key mapping to convert to a gesture</param>
		private static void AddToNonbindable(KeyMapping mapping)
		{
			NonbindableGestures.Add(new Gesture(GestureType.Keyboard, mapping.GetKeyboardShortcut()));
		}

		/// <summary>
		///     Creates and sets up a delete dialog
		/// </summary>
		/// <param name="title">The title of the dialog window</param>
		/// <param name="message">The message to display</param>
		/// <returns> A dialog preconfigured with a title, message, and simple auto closes on window deactivation </returns>
		private static ConfirmationDialog CreateDeleteDialog(string title, string message)
		{
			// The handlers are declared before they are assigned so that each lambda can remove
			// both subscriptions. Whichever handler fires first detaches both, so losing focus
			// closes the dialog once and does not call Close again from inside Closing.
			EventHandler deactivateHandler = null;
			CancelEventHandler closingHandler = null;
			var dialog = new ConfirmationDialog(title, message);

			closingHandler = (sender, args) =>
			{
				dialog.Closing -= closingHandler;
				dialog.Deactivated -= deactivateHandler;
			};

			deactivateHandler = (sender, args) =>
			{
				dialog.Closing -= closingHandler;
				dialog.Deactivated -= deactivateHandler;
				dialog.Close();
			};

			dialog.Closing += closingHandler;
			dialog.Deactivated += deactivateHandler;

			return dialog;
		}

		/// <summary>
		///     Forces focus onto the macro editor and it's main window
		/// </summary>
		private static void ForceWindowFocus()
		{
			Application.Current.Dispatcher.Invoke(() =>
			{
				// We need to let WPF set the window focus state.  For whatever reason, we need to allow the windows to give up
				// focus or we don't get the shortcut events to fire off.  Focus is temporarily disabled and then re-enabled
				// after calling the Focus method.  Then if the app has a valid ActiveWindow reference, call Activate as well
				// to help bump the window to the front
				var focusedElement = Keyboard.FocusedElement;

				if (focusedElement != null)
				{
					focusedElement.Focusable = false;
				}

				Keyboard.Focus(Application.Current.MainWindow);

				if (focusedElement != null)
				{
					focusedElement.Focusable = true;
				}

				Application.Current?.MainWindow?.Activate();
			});
		}

		/// <summary>
		///     Given a gesture text string, selects the next available item in the list that has the requested gesture
		/// </summary>
		/// <param name="type">The type of gesture we are looking for</param>
		/// <param name="gestureText">The actual gesture text</param>
		public static void GotoNextGestureConflictFromLastSelected(GestureType type, string gestureText)
		{
			// Both indexes are flattened positions from GetIndexOfItem, and -1 means unset.
			// Nothing happens unless the last selected item itself holds a conflicted gesture with
			// this type and text.
			int currentIndex = -1;
			int selectedIndex = -1;
			var itemToSelect = LastSelectedItem;
			var gestureMatch = GetGestureMatch(itemToSelect, type, gestureText);

			if (itemToSelect != null && gestureMatch != null)
			{
				selectedIndex = GetIndexOfItem(itemToSelect);

				foreach (var controller in Controllers)
				{
					if (!controller.IsHidden)
					{
						if (controller != itemToSelect && ContainsGestureMatch(controller, gestureMatch))
						{
							var newIndex = GetIndexOfItem(controller);

							// Each matching item after the first is offered to SetCurrentIndex,
							// which keeps the best candidate seen so far.
							SetCurrentIndex(ref currentIndex, ref selectedIndex, ref newIndex);
						}

						// A parent's children are searched only when the parent itself is visible.
						if (controller.Children.Count > 0)
						{
							foreach (var child in controller.Children)
							{
								if (!child.IsHidden && child != itemToSelect && ContainsGestureMatch(child, gestureMatch))
								{
									var newIndex = GetIndexOfItem(child);

									SetCurrentIndex(ref currentIndex, ref selectedIndex, ref newIndex);
								}
							}
						}
					}
				}

				if (currentIndex != -1 && currentIndex != selectedIndex)
				{
					var foundItem = GetItemAtIndex(currentIndex);

					if (foundItem != null)
					{
						ClearSelections();
						ForceSelect(foundItem, false);
						LastSelectedItem = foundItem;
						UpdateTransportControls();

						// A parented item may sit inside a collapsed parent. The parent is
						// expanded so that the selected row is visible and the offset below counts
						// its rows.
						if (foundItem.IsParented)
						{
							var parent = FindParent(foundItem);

							if (!parent.IsExpanded)
							{
								parent.ForceExpand();
							}
						}

						if (ScrollRequest != null)
						{
							// Uses the expanded-rows position, not the flattened index, because
							// collapsed children take no space. Each row is treated as 22 units
							// tall, so position 3 scrolls to 66.
							var scrollOffsetIndex = GetPositionalOffsetIndex(foundItem);

							ScrollRequest(scrollOffsetIndex * 22d, EventArgs.Empty);
						}
					}
				}
			}
		}

		/// <summary>
		///     Gets the gesture on the controller with the given gesture type and gesture text, if it exists
		/// </summary>
		/// <param name="controller">The controller to search</param>
		/// <param name="type">The gesture type</param>
		/// <param name="gestureText">The gesture text</param>
		/// <returns>A gesture that matches the given arguments, otherwise it returns null</returns>
		private static Gesture GetGestureMatch(MacroController controller, GestureType type, string gestureText)
		{
			Gesture gestureMatch = null;

			if (controller == null || string.IsNullOrEmpty(gestureText))
			{
				return gestureMatch;
			}

			// Only conflicted gestures qualify, and the text is compared against the user-friendly
			// value with case-sensitive equality. The slots are checked in order: primary,
			// secondary, alternate, then second alternate. The first that matches is returned.
			if (controller.PrimaryGesture.IsConflicted && controller.PrimaryGesture.Type == type && controller.PrimaryGesture.UserFriendlyValue == gestureText)
			{
				return controller.PrimaryGesture;
			}
			else if (controller.SecondaryGesture.IsConflicted && controller.SecondaryGesture.Type == type && controller.SecondaryGesture.UserFriendlyValue == gestureText)
			{
				return controller.SecondaryGesture;
			}
			else if (controller.AlternateGesture.IsConflicted && controller.AlternateGesture.Type == type && controller.AlternateGesture.UserFriendlyValue == gestureText)
			{
				return controller.AlternateGesture;
			}
			else if (controller.SecondAlternateGesture.IsConflicted && controller.SecondAlternateGesture.Type == type && controller.SecondAlternateGesture.UserFriendlyValue == gestureText)
			{
				return controller.SecondAlternateGesture;
			}

			return gestureMatch;
		}

		/// <summary>
		///     Tests to see if the given gesture match exists in the given controller
		/// </summary>
		/// <param name="controller">The controller to evaluate</param>
		/// <param name="gesture">The gesture match</param>
		/// <returns>True if the controller contains the given gesture</returns>
		private static bool ContainsGestureMatch(MacroController controller, Gesture gesture)
		{
			return GetGestureMatch(controller, gesture.Type, gesture.UserFriendlyValue) != null;
		}

		/// <summary>
		///     Given a set of index values, calculates the optimal index to display based on current and selected
		/// Index values are integer values with -1 signifying there is no actual value assigned yet
		/// </summary>
		/// <param name="currentIndex">The index of the current index value or -1</param>
		/// <param name="selectedIndex">The index of the selected item</param>
		/// <param name="index">The index of the item with a match conflict</param>
		private static void SetCurrentIndex(ref int currentIndex, ref int selectedIndex, ref int index)
		{
			// Chooses the nearest conflict after the selected item. If there is none after it, the
			// choice wraps around to the lowest index before it. For example, with the selection
			// at 5 and matches at 2, 7 and 9, the result is 7. With matches only at 2 and 3, the
			// result is 2.
			if (currentIndex == -1)
			{
				currentIndex = index;
			}
			else if (index > selectedIndex)
			{
				if (currentIndex == selectedIndex // If the current index is equal to the selected item index we need to use the new out of view index
					|| (currentIndex > selectedIndex // If the current index is greater than the selected item index
						&& index < currentIndex)   // And the new index is less than the current index
					|| currentIndex < selectedIndex // Or the current index is less than the selected index
					)
				{
					currentIndex = index;
				}
			}
			else if (index < selectedIndex)
			{
				if (currentIndex < selectedIndex // If the current index is less the selected item
					&& index < currentIndex)    // And the new index is less than the current index
				{
					currentIndex = index;
				}
			}
		}

		/// <summary>
		///     Given a gesture, gets a collection of controllers that have overlapping gestures
		/// </summary>
		/// <param name="gesture">The active gesture</param>
		/// <returns>A collection of macro controllers with conflicts</returns>
		private static List<MacroController> GetConflictedControlsFromGesture(Gesture gesture)
		{
			return GetConflictedControlsFromGestureCollection(gesture, Controllers);
		}

		/// <summary>
		///     Given a gesture, gets a collection of controllers that have overlapping gestures
		/// </summary>
		/// <param name="gesture">The active gesture</param>
		/// <param name="collection">The collection to search</param>
		/// <returns>A collection of macro controllers with conflicts</returns>
		private static List<MacroController> GetConflictedControlsFromGestureCollection(Gesture gesture, IEnumerable<MacroController> collection)
		{
			var conflicted = new List<MacroController>();

			// Hidden controllers are skipped along with all their children. A controller is added
			// at most once. Its children are searched only when none of its own gestures match, so
			// a matching parent's children are not collected.
			foreach (var controller in collection)
			{
				if (!controller.IsHidden)
				{
					if (controller.PrimaryGesture == gesture)
					{
						conflicted.Add(controller);
					}
					else if (controller.SecondaryGesture == gesture)
					{
						conflicted.Add(controller);
					}
					else if (controller.AlternateGesture == gesture)
					{
						conflicted.Add(controller);
					}
					else if (controller.SecondAlternateGesture == gesture)
					{
						conflicted.Add(controller);
					}
					else if (controller.PrimaryGesture.Type == gesture.Type && controller.PrimaryGesture.Value == gesture.Value)
					{
						conflicted.Add(controller);
					}
					else if (controller.SecondaryGesture.Type == gesture.Type && controller.SecondaryGesture.Value == gesture.Value)
					{
						conflicted.Add(controller);
					}
					else if (controller.AlternateGesture.Type == gesture.Type && controller.AlternateGesture.Value == gesture.Value)
					{
						conflicted.Add(controller);
					}
					else if (controller.SecondAlternateGesture.Type == gesture.Type && controller.SecondAlternateGesture.Value == gesture.Value)
					{
						conflicted.Add(controller);
					}
					else if (controller.Children.Count > 0)
					{
						var conflictedFromChildren = GetConflictedControlsFromGestureCollection(gesture, controller.Children);

						if (conflictedFromChildren.Count > 0)
						{
							conflicted.AddRange(conflictedFromChildren);
						}
					}
				}
			}

			return conflicted;
		}

		/// <summary>
		///     The application is attempting to save.  Flush these changes back to disk just like any
		///     generic macro would.
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">The events arguments</param>
		private static void OnSaveForExit(object sender, EventArgs e)
		{
			Save();
		}

		/// <summary>
		///     Registers a component as an outside manager
		/// </summary>
		/// <param name="eventManager">The component to register as a macro manager</param>
		public static void RegisterComponentManager(IMacroManagerComponent eventManager)
		{
			// Registering the same component again has no effect.
			if (!ManagerComponents.Contains(eventManager))
			{
				ManagerComponents.Add(eventManager);
			}
		}

		/// <summary>
		///     Gets a list of component manager names that have a matching macro controller
		/// </summary>
		/// <param name="controllers">The list of controllers to match against component managers</param>
		/// <returns>A distinct list of names with the matching component managers</returns>
		private static List<string> GetManagerWhichContainController(List<MacroController> controllers)
		{
			var names = new List<string>();

			// An empty or null list of controllers gives an empty list. Each component name is
			// added at most once, on the first event whose ID matches a controller identifier.
			if (controllers != null && controllers.Count > 0)
			{
				var ids = controllers.Select(item => item.Identifier).ToList();

				foreach (var component in ManagerComponents)
				{
					string name = component.Name;

					if (!names.Contains(name))
					{
						foreach (var macroEvent in component.MacroEvents)
						{
							if (ids.Contains(macroEvent.ID))
							{
								names.Add(name);
								break;
							}
						}
					}
				}
			}

			return names;
		}

		/// <summary>
		///     Registers a web interface for scripting
		/// </summary>
		/// <param name="webInterface">The web interface components</param>
		public static void RegisterWebInterface(IMacroWebInterface webInterface)
		{
			if (!WebInterfaceComponents.Contains(webInterface))
			{
				// Since we use the html interface component we will always want to push data on web interface component registration
				var message = GetPageUpdates().ToString(SaveOptions.None);

				WebInterfaceComponents.Add(webInterface);

				webInterface.UpdatePage(message);
			}
		}

		/// <summary>
		///     Pushes a message off to any interested web interfaces
		/// </summary>
		public static void UpdateWebInterfaces()
		{
			// The message is built once and the same text is sent to every registered interface.
			var message = GetPageUpdates().ToString(SaveOptions.None);

			foreach (var webInterface in WebInterfaceComponents)
			{
				webInterface.UpdatePage(message);
			}
		}

		/// <summary>
		///     Sets the visibility state of all active Macro Explorers
		/// </summary>
		/// <param name="value">The visibility value to use</param>
		public static void SetVisibility(Visibility value)
		{
			foreach (var editor in Editors)
			{
				editor.Visibility = value;
			}
		}

		/// <summary>
		///     The formats a macro export can be written in
		/// </summary>
		private enum ExportFileFormat
		{
			Xdm = 1,
			Xlsx = 2,
			Json = 3,
			JavaScript = 4
		}
	}
}
