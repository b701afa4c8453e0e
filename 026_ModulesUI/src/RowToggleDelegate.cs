/*
 * Forwards row-toggle shortcuts from one delegate prefix to every selected row option, renaming
 * each one by swapping the delegate prefix for the option prefix. Option prefixes are made by
 * putting each configured option in place of the row name inside Prefix. The client shortcuts are
 * the row, named-input and colour-group names under Prefix. All forwarded triggers are sent
 * between the switcher begin and finish markers.
 */
namespace Modules.UI
{
   using System;
   using System.Collections.Generic;

   using Components.UI.Shortcuts;

   /// <summary>
   /// A delegate that controls rowtoggle options.
   /// </summary>
   public sealed class RowToggleDelegate : Components.UI.Shortcuts.Delegate
   {
      private string m_Prefix;
      public string Prefix
      {
         get { return m_Prefix; }
      }

      private string[] m_Options = null;
      private string m_RowName = null;

      /// <summary>
      /// The fields are set before Init, which reads Options and ClientShortcuts built from them.
      /// </summary>
      public RowToggleDelegate(string prefix, string[] options, string rowName) : base(prefix, prefix + "_delegate")
      {
         m_Prefix = prefix;
         m_Options = options;
         m_RowName = rowName;
         Init();
      }

      public string[] RowToggleOptions
      {
         get
         {
            List<string> suffixes = new List<string>();
            foreach (string option in this.m_Options)
            {
               // Every occurrence of m_RowName in Prefix is replaced, so a prefix containing the
               // row name twice changes in both places.
               suffixes.Add(Prefix.Replace(m_RowName, option));

            }

            return suffixes.ToArray();
         }
      }

      protected sealed override void DelegateShortcut(object sender, ShortcutEventArgs e)
      {
         // The finish trigger is sent even when the name lacks the delegate prefix or no option is
         // selected, so each begin is paired with a finish.
         ms_shortcuts.TriggerShortcut(
            SWITCHER_BEGIN_CHANGES,
            new ShortcutEventArgs(SWITCHER_BEGIN_CHANGES, null),
            ShortcutProcessing.ProcessWhilePaused
            );

         if (e.ShortcutName.StartsWithPrefix(m_delegatePrefix))
         {
            foreach (DelegateOption selectedOption in SelectedOptions)
            {
               // Only the first occurrence of the delegate prefix is swapped; for example,
               // delegate prefix 'd' and option 'm1' turn 'd_row' into 'm1_row'.
               string del_shortcutName = e.ShortcutName.ReplaceFirst(m_delegatePrefix, selectedOption.Prefix);

               ShortcutEventArgs del_e = e.Clone();

               // Selecting the colour group a row already has sends -1 instead, so a second press
               // clears it; only that row's event is rewritten.
               if (del_shortcutName.Contains("color_group"))
               {
                  object state = Shortcuts.GetShortcuts().GetState(del_shortcutName);
                  if (state is int && e.Value is int && (int)state == (int)e.Value)
                     del_e.Value = -1;
               }

               del_e.ShortcutName = del_shortcutName;
               del_e.CreatedByDelegate = true;
               e.Delegated = true;

               ms_shortcuts.TriggerShortcut(
                  del_shortcutName,
                  del_e,
                  ShortcutProcessing.ProcessWhilePaused, e.IsLogged);
            }
         }

         ms_shortcuts.TriggerShortcut(
            SWITCHER_FINISH_CHANGES,
            new ShortcutEventArgs(SWITCHER_FINISH_CHANGES, null),
            ShortcutProcessing.ProcessWhilePaused
            );
      }

      public override string[] Options
      {
         get { return RowToggleOptions; }
      }

      public string[] RowToggleShortcuts
      {
         get { return new string[] { Prefix + "_row", Prefix + "_row_named_input", Prefix + "_select_color_group" }; }
      }

      public override string[] ClientShortcuts
      {
         get { return RowToggleShortcuts; }
      }
   }
}
