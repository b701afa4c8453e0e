namespace Components.UI.Macros
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;

    public static class Macros
    {
        public static class InputHandler
        {
            /// <summary>
            /// Calls ProcessKeyCombo with a <see cref="KeyEventArgs"/> built from the input <see cref="Key"/> to perform matching against the stored keyboard gestures.
            /// </summary>
            /// <param name="key">The key that was pressed.</param>
            /// <returns>0 if no matches were found, otherwise the number of matches found and triggered.</returns>
            public static int ProcessKey(Key key)
            {
                // A synthetic event with an empty presentation source and a zero timestamp, so only the
                // key itself feeds the match; modifiers are still read from the live keyboard
                // state.
                KeyEventArgs args = new KeyEventArgs(Keyboard.PrimaryDevice, new EmptyPresentationSource(), 0, key);
                return ProcessKeyCombo(args, string.Empty);
            }

            /// <summary>
            /// Converts the keyboard input into its string representation to perform matching with stored keyboard gestures. Modifiers are included in the string representation, and successful matches will trigger them.
            /// </summary>
            /// <param name="args"><see cref="KeyEventArgs"/> for the key being processed.</param>
            /// <returns>0 if no matches were found, otherwise the number of matches found and triggered.</returns>
            public static int ProcessKeyCombo(KeyEventArgs args)
            {
                return InputHandler.ProcessKeyCombo(args, string.Empty);
            }

            /// <summary>
            /// Converts the keyboard input into its string representation to perform matching with stored keyboard gestures. Modifiers are included in the string representation, and successful matches will trigger them.
            /// </summary>
            /// <param name="args"><see cref="KeyEventArgs"/> for the key being processed.</param>
            /// <param name="sender">The name of the sender of the keyboard input.</param>
            /// <returns>0 if no matches were found, otherwise the number of matches found and triggered.</returns>
            public static int ProcessKeyCombo(KeyEventArgs args, string sender)
            {
                // Modifiers come from Keyboard.Modifiers rather than from args, so they reflect
                // the state at the time of handling.
                Key key = args.Key;
                bool isRepeat = args.IsRepeat;
                ModifierKeys modifiers = Keyboard.Modifiers;

                // get system key from eventArgs if key value is system key 
                if (key == Key.System)
                {
                    // Alt combinations arrive as Key.System with the real key in SystemKey;
                    // without this swap every Alt shortcut would match the single name "System".
                    key = args.SystemKey;
                }

                // ignore modifier only key combos
                if (key == Key.None || SystemModifierKeys.Contains(key))
                {
                    // A lone modifier press yields no gesture and returns 0, so recording waits
                    // for a full combo instead of storing something like "Control".
                    return 0;
                }

                // construct string representation of key input, and try to trigger a valid matching gesture
                if (modifiers != ModifierKeys.None)
                {
                    // Flags ToString gives "Control, Shift"; replacing the comma gives "Control +
                    // Shift", and the key is appended, e.g. "Control + Shift + S".
                    string combo = modifiers.ToString().Replace(",", " +");
                    // After the swap above, key is never Key.System here, so this always takes
                    // key.
                    combo += " + " + Enum.GetName(typeof(Key), key == Key.System ? args.SystemKey : key);

                    // The match string must be built the same way stored keyboard gestures are, or
                    // the lookup finds nothing.
                    return TryTriggerGestures(new Gesture(Components.UI.Macros.GestureType.Keyboard, combo) { IsRepeat = args.IsRepeat });
                }

                return TryTriggerGestures(new Gesture(Components.UI.Macros.GestureType.Keyboard, Enum.GetName(typeof(Key), key)) { IsRepeat = isRepeat });
            }

            /// <summary>
            /// Performs matching against the stored surface button gestures.
            /// </summary>
            /// <param name="gesture">The <see cref="Gesture"/> that has been processed.</param>
            public static void ProcessSurfaceKey(Gesture gesture)
            {
                // The match count is dropped here; surface callers get no result.
                TryTriggerGestures(gesture);
            }

            /// <summary>
            /// Clears any gestures associated with the Macro name and surface button supplied by the input strings. Returns success or failure.
            /// </summary>
            /// <param name="macroName">The input name of the <see cref="MacroController"/>.</param>
            /// <param name="surfaceButtonName">The input name of the surface button.</param>
            /// <returns>True if the gesture was reset successfully, false otherwise.</returns>
            public static bool TryClearGestureAssignment(string macroName, string surfaceButtonName)
            {
                bool success = false;
                if (!string.IsNullOrEmpty(surfaceButtonName) && !string.IsNullOrEmpty(macroName))
                {
                    // The macro name match ignores case; the button name match is case-sensitive.
                    IEnumerable<Gesture> matchingGestures = from gesture
                                                            in ConfigurationManager.Gestures
                                                            where gesture.Type == Components.UI.Macros.GestureType.Surface
                                                                && string.Compare(gesture.Owner.Name, macroName, true) == 0
                                                                && string.Compare(surfaceButtonName, gesture.UserFriendlyValue) == 0
                                                            select gesture;

                    // A LINQ query is never null, so this check always passes.
                    if (matchingGestures != null)
                    {
                        // Only the first match is cleared, even when several gestures share this
                        // button and macro.
                        Gesture gesture = matchingGestures.FirstOrDefault();
                        if (gesture != null)
                        {
                            MacroController macroController = gesture.Owner;
                            Gesture defaultGesture = macroController.DefaultGesture;

                            // A primary gesture is restored to the macro's default instead of
                            // being emptied, so the macro keeps a binding.
                            if (gesture == macroController.PrimaryGesture)
                            {
                                gesture.SetGesture(defaultGesture.Type, defaultGesture.Value);
                            }
                            else
                            {
                                gesture.Reset();
                            }
                            success = true;
                        }
                    }
                }

                return success;
            }

            /// <summary>
            /// Returns the macro name string that the surface button corresponding to the input is mapped to.
            /// </summary>
            /// <param name="surfaceButtonName">The input name of the surface button.</param>
            /// <param name="includeDisabled">A flag that specifies whether matching should include disabled gestures.</param>
            /// <returns>A macro name string.</returns>
            public static string GetMacroNameForSurfaceButton(string surfaceButtonName, bool includeDisabled = true)
            {
                string macroName = string.Empty;
                if (!string.IsNullOrEmpty(surfaceButtonName))
                {
                    // match against surface gestures, including disabled ones if requested
                    IEnumerable<Gesture> sortedGestures = from gesture
                                                          in ConfigurationManager.Gestures
                                                          where !includeDisabled ? gesture.IsEnabled ? gesture.Type == Components.UI.Macros.GestureType.Surface
                                                              && string.Compare(surfaceButtonName, gesture.UserFriendlyValue) == 0 : false : gesture.Type == Components.UI.Macros.GestureType.Surface
                                                              && string.Compare(surfaceButtonName, gesture.UserFriendlyValue) == 0
                                                          select gesture;

                    // With several macros on one button, only the first in Gestures order is
                    // returned; an empty string means no mapping.
                    Gesture match = sortedGestures.FirstOrDefault();
                    if (match != null)
                    {
                        macroName = match.Owner.Name;
                    }
                }
                return macroName;
            }

            /// <summary>
            /// Returns the collection of Macro name string that the surface button correspond to the input is mapped to.
            /// THis method is APi extension and used to return multiple Macro -> Surface mapping for a singele surface button.
            /// </summary>
            /// <param name="surfaceButtonName">The input name of the surface button.</param>
            /// <param name="includeDisabled">A flag that specifies whether matching should include disabled gestures.</param>
            /// <returns>Collection of A macro name string.</returns>
            public static IEnumerable<String> GetMacroNameCollectionForSurfaceButton(string surfaceButtonName, bool includeDisabled = true)
            {
                // Never returns null; an empty or unmatched button name gives an empty list.
                List<string> MacroList = new List<string>();
                if (string.IsNullOrEmpty(surfaceButtonName))
                {
                    return MacroList;
                }
                // match against surface gestures, including disabled ones if requested
                IEnumerable<Gesture> sortedGestures = from gesture
                                                      in ConfigurationManager.Gestures
                                                      where !includeDisabled ? gesture.IsEnabled ? gesture.Type == Components.UI.Macros.GestureType.Surface
                                                          && string.Compare(surfaceButtonName, gesture.UserFriendlyValue) == 0 : false : gesture.Type == Components.UI.Macros.GestureType.Surface
                                                          && string.Compare(surfaceButtonName, gesture.UserFriendlyValue) == 0
                                                      select gesture;
                if (sortedGestures == null)
                {
                    return MacroList;
                }
                foreach (Gesture matchingGesture in sortedGestures)
                {
                    // A macro owning two matching gestures is listed twice.
                    MacroList.Add(matchingGesture.Owner.Name);
                }

                return MacroList;
            }


            /// <summary>
            /// <para>Attempts to trigger the stored gestures matching the input gesture.</para>
            /// <para>While a gesture is being recorded for the selected macros, the input gesture is assigned to them instead.</para>
            /// </summary>
            /// <param name="gesture">The <see cref="Gesture"/> that has been triggered.</param>
            /// <returns>0 if no matches were found, otherwise the number of matches found and triggered.</returns>
            private static int TryTriggerGestures(Gesture gesture)
            {
                // Stays 0 when nothing matches; a recording step reports 1.
                int selectedCount = 0;
                if (!ConfigurationManager.TransportController.IsRecordingPrimaryGesture
                    && !ConfigurationManager.TransportController.IsRecordingSecondaryGesture
                    && !ConfigurationManager.TransportController.IsRecordingAlternateGesture
                    && !ConfigurationManager.TransportController.IsRecordingSecondAlternateGesture)
                {
                    // An empty value would match every unassigned gesture, so it triggers nothing.
                    if (string.IsNullOrEmpty(gesture.Value))
                    {
                        return 0;
                    }

                    // Initialize the lower and upper bounds
                    int lowerBound = 0;
                    // The binary search requires Gestures to be sorted by Value ignoring case;
                    // SortGestures below re-establishes this after a new binding.
                    int upperBound = ConfigurationManager.Gestures.Count - 1;

                    List<Gesture> matchingGestures = new List<Gesture>();

                    // Binary search
                    while (lowerBound <= upperBound)
                    {
                        // Calculate the middle index. Round manually to avoid any possible issues with platform numeric implementations
                        int middle = (int)Math.Round((lowerBound + upperBound) / (double)2, MidpointRounding.AwayFromZero);

                        Gesture g = ConfigurationManager.Gestures[middle];

                        // Compare current element to input value
                        int comparisonResult = string.Compare(gesture.Value, g.Value, StringComparison.OrdinalIgnoreCase);

                        if (comparisonResult < 0) // Search down low half
                        {
                            upperBound = middle - 1;
                        }
                        else if (comparisonResult > 0) // Search upper half
                        {
                            lowerBound = middle + 1;
                        }
                        else if (comparisonResult == 0) // Match
                        {
                            // The repeat flag is copied onto stored gestures so their Trigger can
                            // tell an auto-repeated key from a first press.
                            g.IsRepeat = gesture.IsRepeat;
                            matchingGestures.Add(g);

                            // Found a match, so check down the list to make sure there aren't more entries of the same event
                            for (int stack = middle - 1; stack >= lowerBound; stack--)
                            {
                                g = ConfigurationManager.Gestures[stack];
                                comparisonResult = string.Compare(gesture.UserFriendlyValue, g.UserFriendlyValue, StringComparison.OrdinalIgnoreCase);

                                if (comparisonResult != 0)
                                {
                                    break;
                                }
                                g.IsRepeat = gesture.IsRepeat;
                                matchingGestures.Add(g);
                            }

                            // Found a match, so check up the list to make sure there aren't more entries of the same event
                            for (int stack = middle + 1; stack <= upperBound; stack++)
                            {
                                g = ConfigurationManager.Gestures[stack];
                                comparisonResult = string.Compare(gesture.UserFriendlyValue, g.UserFriendlyValue, StringComparison.OrdinalIgnoreCase);

                                if (comparisonResult != 0)
                                {
                                    break;
                                }
                                g.IsRepeat = gesture.IsRepeat;
                                matchingGestures.Add(g);
                            }

                            // The search ends after one match and its neighbours; duplicates
                            // beyond the current bounds are not reached.
                            break;
                        }
                    }

                    // execute all matching gestures
                    if (matchingGestures.Count > 0)
                    {
                        // Every gesture sharing the input is triggered, so one key can fire
                        // several macros.
                        foreach (Gesture matchedGesture in matchingGestures)
                        {
                            matchedGesture.Trigger();
                        }

                        // update the transport controls if a selected macro is playing
                        if (ConfigurationManager.SelectedItems.Count > 0)
                        {
                            foreach (MacroController macroController in ConfigurationManager.SelectedItems)
                            {
                                if (macroController.IsPlaying)
                                {
                                    ConfigurationManager.UpdateTransportControls();
                                    break;
                                }
                            }
                        }
                    }
                    selectedCount = matchingGestures.Count;
                }
                else
                {
                    // Allow the user to click the transport controls to stop recording a macro
                    ConfigurationManager.TransportController.IsHitTestVisible = true;

                    // Disallow learning non-bindable gestures
                    if (!ConfigurationManager.IsNonBindableGesture(gesture))
                    {
                        foreach (MacroController macroController in ConfigurationManager.SelectedItems)
                        {
                            if (macroController.Type == ElementType.Macro)
                            {
                                // Flags are checked from second alternate down to primary, so if
                                // several are set the highest slot wins.
                                if (ConfigurationManager.TransportController.IsRecordingSecondAlternateGesture)
                                {
                                    macroController.SetSecondAlternateGesture(gesture);
                                }
                                else if (ConfigurationManager.TransportController.IsRecordingAlternateGesture)
                                {
                                    macroController.SetAlternateGesture(gesture);
                                }
                                else if (ConfigurationManager.TransportController.IsRecordingSecondaryGesture)
                                {
                                    macroController.SetSecondaryGesture(gesture);
                                }
                                else
                                {
                                    // Primary is the fallback, reached whenever none of the other
                                    // three flags is set.
                                    macroController.SetPrimaryGesture(gesture);
                                }
                            }
                        }

                        // All flags are cleared so the next input is matched as normal.
                        ConfigurationManager.TransportController.IsRecordingPrimaryGesture = false;
                        ConfigurationManager.TransportController.IsRecordingSecondaryGesture = false;
                        ConfigurationManager.TransportController.IsRecordingAlternateGesture = false;
                        ConfigurationManager.TransportController.IsRecordingSecondAlternateGesture = false;

                        // Save first, then re-sort so the binary search sees the new value, then
                        // recompute conflicts that depend on sorted order.
                        ConfigurationManager.Save();
                        ConfigurationManager.SortGestures();
                        ConfigurationManager.UpdateConflicts();
                        ConfigurationManager.UpdateTransportControls();
                        selectedCount = 1;
                    }
                    else
                    {
                        Gesture escapeGesture = new Gesture(Components.UI.Macros.GestureType.Keyboard, Key.Escape.ToString());
                        // A non-bindable keyboard key other than Escape flags a learn error and
                        // leaves recording on; Escape and any non-bindable non-keyboard input
                        // cancel recording.
                        if (gesture.Type == escapeGesture.Type && string.Compare(gesture.Value, escapeGesture.Value) != 0)
                        {
                            // The error check order differs from the assignment order, so with
                            // several flags set a different slot can get the error.
                            if (ConfigurationManager.TransportController.IsRecordingAlternateGesture)
                            {
                                ConfigurationManager.TransportController.HasAlternateLearnError = true;
                            }
                            else if (ConfigurationManager.TransportController.IsRecordingPrimaryGesture)
                            {
                                ConfigurationManager.TransportController.HasPrimaryLearnError = true;
                            }
                            else if (ConfigurationManager.TransportController.IsRecordingSecondAlternateGesture)
                            {
                                ConfigurationManager.TransportController.HasSecondAlternateLearnError = true;
                            }
                            else if (ConfigurationManager.TransportController.IsRecordingSecondaryGesture)
                            {
                                ConfigurationManager.TransportController.HasSecondaryLearnError = true;
                            }
                        }
                        else
                        {
                            // Nothing was recorded, so stop recording without changing anything
                            ConfigurationManager.TransportController.IsRecordingPrimaryGesture = false;
                            ConfigurationManager.TransportController.IsRecordingSecondaryGesture = false;
                            ConfigurationManager.TransportController.IsRecordingAlternateGesture = false;
                            ConfigurationManager.TransportController.IsRecordingSecondAlternateGesture = false;
                            ConfigurationManager.UpdateTransportControls();
                            selectedCount = 1;
                        }
                    }
                }

                return selectedCount;
            }

            /// <summary>
            /// Updates time-sensitive macro system states every update tick.
            /// </summary>
            public static void UpdateStates()
            {
                // Conflict state is recomputed on every tick, so it should stay cheap.
                ConfigurationManager.UpdateConflicts();
            }

            /// <summary>
            /// Gets the system modifier keys.
            /// </summary>
            public static Key[] SystemModifierKeys = new Key[] {
                Key.LeftAlt,
                Key.LeftCtrl,
                Key.LeftShift,
                Key.LWin,
                Key.RightAlt,
                Key.RightCtrl,
                Key.RightShift,
                Key.RWin
            };

            /// <summary>
            /// A presentation source with no visual, used for synthetic key events.
            /// </summary>
            private sealed class EmptyPresentationSource : PresentationSource
            {
                public override Visual RootVisual { get { return null; } set { } }

                public override bool IsDisposed { get { return false; } }

                protected override CompositionTarget GetCompositionTargetCore()
                {
                    return null;
                }
            }
        }
    }

    /// <summary>
    /// Surface and Keyboard are the types the input handler builds and matches; None marks an
    /// unassigned gesture.
    /// </summary>
    public enum GestureType
    {
            /// <summary>
            /// Gesture is a surface button
            /// </summary>
        Surface,
            /// <summary>
            /// Gesture is a keyboard key
            /// </summary>
        Keyboard,
            /// <summary>
            /// Gesture is an external event
            /// </summary>
        External,
            /// <summary>
            /// gesture is not assigned
            /// </summary>
        None
    }
}
