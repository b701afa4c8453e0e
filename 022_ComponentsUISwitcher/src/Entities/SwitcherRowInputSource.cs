/*
 * Models one switcher row as an input source that other rows can follow. A leading row keeps its
 * followers in _attachedInputSources, and each follower points back to its leader through
 * AttachedTo. Attaching first moves a follower off any previous leader, then fires the follower's
 * shortcut with the leader's selected input. Every assignment to AttachedTo raises Locked or
 * Released, so listeners learn when a row is tied to or freed from another. The constructor
 * registers the row's shortcut name with the object returned by Shortcuts.GetShortcuts; shortcut
 * names are built from the switcher name and a row letter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Components.UI.Shortcuts;
using Components.UI.Switcher.Interfaces.Models;

namespace Components.UI.Switcher.Entities
{
  internal class SwitcherRowInputSource : IFollowerInputSource
  {
    /// <summary>
    /// Followers of this row. AttachInputSource refuses null and duplicates, so each follower
    /// appears at most once.
    /// </summary>
    private readonly List<SwitcherRowInputSource> _attachedInputSources;
    private readonly Components.UI.Shortcuts.Shortcuts _shortcuts;
    /// <summary>
    /// The leader this row follows, or null when it follows none.
    /// </summary>
    private IInputSource _attachedTo;

    public event EventHandler Locked;

    public event EventHandler Released;

    public SwitcherRowInputSource(string switcherName, IUISwitcherRow row, string title, int rowIndex)
    {
      this.SwitcherName = switcherName;
      this.Row = row;
      this.RowIndex = rowIndex;
      this.Title = title;
      this._attachedInputSources = new List<SwitcherRowInputSource>();
      // Without a switcher name or a row, Buttons and _shortcuts stay null and no shortcut is
      // registered. SelectedInput and AttachInputSource then throw on such an instance.
      if (string.IsNullOrEmpty(this.SwitcherName) || row == null)
        return;
      this.Buttons = row.GetSwitcherButtons().ToArray<SwitcherButton>();
      this._shortcuts = Components.UI.Shortcuts.Shortcuts.GetShortcuts();
      this._shortcuts.AttachToShortcut(this.ShortcutName, new EventHandler<ShortcutEventArgs>(this.ShortcutTriggered));
    }

    public string SwitcherName { get; private set; }

    public IUISwitcherRow Row { get; private set; }

    public string Title { get; private set; }

    public int RowIndex { get; private set; }

    public SwitcherButton[] Buttons { get; private set; }

    public string SelectedInput
    {
      get
      {
        // The first button whose IsChecked.Value is true decides the result; when no button is
        // checked the result is null.
        SwitcherButton switcherButton = this.Buttons.FirstOrDefault<SwitcherButton>(x => x.IsChecked.Value);
        return switcherButton != null ? switcherButton.InternalName : null;
      }
    }

    public string ShortcutName
    {
      get
      {
        return SwitcherRowInputSource.GetShortcutName(this.SwitcherName, this.RowIndex);
      }
    }

    public string ShortcutName2
    {
      get
      {
        return SwitcherRowInputSource.GetShortcutName2(this.SwitcherName, this.RowIndex);
      }
    }

    public IInputSource AttachedTo
    {
      get
      {
        return this._attachedTo;
      }
      set
      {
        // Every assignment raises an event, even when the value does not change: null raises
        // Released, anything else raises Locked.
        this._attachedTo = value;
        if (value == null)
          this.OnReleased();
        else
          this.OnLocked();
      }
    }

    void IInputSource.AttachInputSource(IInputSource inputSource)
    {
      // An argument that is not a SwitcherRowInputSource becomes null through the as-cast and is
      // ignored.
      this.AttachInputSource(inputSource as SwitcherRowInputSource);
    }

    public void AttachInputSource(SwitcherRowInputSource inputSource)
    {
      if (inputSource == null || this._attachedInputSources.Contains(inputSource))
        return;
      this._attachedInputSources.Add(inputSource);
      // A follower has one leader, so it is first released from any previous leader. That release
      // raises Released on the follower before the assignment below raises Locked.
      if (inputSource.AttachedTo != null)
        inputSource.AttachedTo.ReleaseInputSource(inputSource);
      inputSource.AttachedTo = this;
      // With no selection the follower's shortcut is not fired. Otherwise the follower's shortcut
      // receives this row's selected input name.
      if (string.IsNullOrEmpty(this.SelectedInput))
        return;
      this._shortcuts.TriggerShortcut(inputSource.ShortcutName, this.SelectedInput);
    }

    void IInputSource.ReleaseInputSource(IInputSource inputSource)
    {
      this.ReleaseInputSource(inputSource as SwitcherRowInputSource);
    }

    public void ReleaseInputSource(SwitcherRowInputSource inputSource)
    {
      if (inputSource == null || !this._attachedInputSources.Contains(inputSource))
        return;
      // When this source follows no leader, clearing its own AttachedTo as well raises Released on
      // the leader too.
      this._attachedInputSources.Remove(inputSource);
      // Clearing the follower's link raises Released on the follower.
      inputSource.AttachedTo = null;
      if (this._attachedTo == null)
        this.AttachedTo = null;
    }

    public void Detach()
    {
      if (this.AttachedTo == null)
        return;
      // The leader's release clears AttachedTo only while the leader still lists this row. The
      // assignment after it clears the link even when the leader does not list it.
      this.AttachedTo.ReleaseInputSource(this);
      this.AttachedTo = null;
    }

    public static string GetShortcutName(string switcher, int rowIndex)
    {
      string switcherName = switcher.ToLower();
      // 65 is the character 'A', so row index 0 gives "a" and 1 gives "b". For example, switcher
      // "Main" with index 1 yields "main_b_row_named_input".
      string rowLetter = new string((char) (65 + rowIndex), 1).ToLower();
      return string.Format("{0}_{1}_row_named_input", switcherName, rowLetter);
    }

    public static string GetShortcutName2(string switcher, int rowIndex)
    {
      string switcherName = switcher.ToString().ToLower();
      string rowLetter = new string((char) (65 + rowIndex), 1).ToLower();
      // Uses the same row letter as GetShortcutName but has no "_named_input" suffix; "Main" with
      // index 1 gives "main_b_row".
      return string.Format("{0}_{1}_row", switcherName, rowLetter);
    }

    protected virtual void OnLocked()
    {
      if (this.Locked == null)
        return;
      this.Locked(this, new EventArgs());
    }

    protected virtual void OnReleased()
    {
      if (this.Released == null)
        return;
      this.Released(this, new EventArgs());
    }

    private void ShortcutTriggered(object sender, ShortcutEventArgs e)
    {
    }
  }
}
