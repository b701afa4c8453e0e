/*
 * Contract for a clipboard item: a path plus its shortcut type.
 */
using Components.UI.Config;
using System;

namespace Components.UI.Switcher
{
    public interface IFrameBufferClipboardItem
    {
        String Path { get; set; }
        DirectoryProperties.ShortcutType Type { get; set; }
    }
}
