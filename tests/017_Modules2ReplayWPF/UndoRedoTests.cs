using System.Collections.Generic;
using Modules2.Replay.WPF.UndoRedo;
using Xunit;

namespace Modules2.Replay.WPF.Tests
{
    // The program's own undo actions (UndoRedoCollection, UndoRedoProperties) act on a ReplayDataGrid
    // (PresentationFramework): a recording action stands in for one here.
    public class UndoRedoTests
    {
        private class Edit : IUndoRedo
        {
            public readonly List<string> Log;
            public readonly string Name;
            public Edit(List<string> log, string name) { Log = log; Name = name; }
            public void Undo() { Log.Add("undo " + Name); }
            public void Redo() { Log.Add("redo " + Name); }
        }

        [Fact]
        public void PlaylistUndoesAndRedoesOnlyItsLastEdit()
        {
            var log = new List<string>();
            var playlist = new PlaylistModel("Playlist 1", 0);
            playlist.UndoStack.Push(new Edit(log, "first"));
            playlist.UndoStack.Push(new Edit(log, "second"));

            playlist.Undo();
            Assert.False(playlist.CanUndo);
            Assert.True(playlist.CanRedo);
            playlist.Undo();
            playlist.Redo();
            playlist.Redo();

            Assert.Equal(new[] { "undo second", "redo second" }, log);
            Assert.True(playlist.CanUndo);
        }

        [Fact]
        public void FullStackDropsItsOldestEntry()
        {
            var stack = new UndoRedoStack<int>(3);
            for (int i = 1; i <= 4; i++)
                stack.Push(i);

            Assert.True(stack.IsFull);
            Assert.Equal(4, stack.Pop());
            Assert.Equal(3, stack.Pop());
            Assert.Equal(2, stack.Pop());
            Assert.Equal(0, stack.Count);
        }
    }
}
