using System;
using System.IO;
using System.Runtime.InteropServices;
using Utilities.LiveSet.Compiler.CLR;
using Xunit;

namespace Utilities.LiveSet.Compiler.CLR.Tests
{
    public class PreviewTests
    {
        // As the holoset editor exports a LiveSet and the LiveSet controls open it.
        [Fact]
        public void CompiledLiveSetOpensAgain()
        {
            string path = Path.GetTempFileName();
            var pixels = new byte[4 * 2 * 4];
            GCHandle pinned = GCHandle.Alloc(pixels, GCHandleType.Pinned);
            try
            {
                using (var editor = new Preview())
                {
                    IntPtr state = editor.LoadCubeMapImage(pinned.AddrOfPinnedObject(), 4, 2);
                    Assert.Equal(4, editor.CubeMapXRes(state));
                    Assert.Equal(2, editor.CubeMapYRes(state));
                    editor.SetCubeMapImage(state, false, 90, false, 60, 512);
                    editor.ReleaseCubeMapState(state);
                    editor.SetVideoLayerEnabled(0, true);
                    editor.SetPreset(0, 0.1, 0.2, 1.5);
                    Assert.True(editor.Compile(path, 0, 0, 1));
                }
                using (var opened = new Preview(path))
                    Assert.False(opened.Error());
                byte[] file = File.ReadAllBytes(path);
                using (var fromBytes = new Preview(file, file.Length))
                    Assert.False(fromBytes.Error());
            }
            finally
            {
                pinned.Free();
                File.Delete(path);
            }
        }

        [Fact]
        public void MissingOrForeignLiveSetIsAnError()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "not a liveset");
            try
            {
                using (var preview = new Preview(path))
                    Assert.True(preview.Error());
                using (var preview = new Preview(path + ".missing"))
                    Assert.True(preview.Error());
                using (var empty = new Preview())
                    Assert.False(empty.Compile(path, 0, 0, 1));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
