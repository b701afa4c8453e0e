using System;
using System.IO;
using Components.UI.Config;
using Components.UI.Switcher.Interfaces.Constants;
using Xunit;

namespace Components.UI.Switcher.Tests
{
    public class CrosspointTests
    {
        // A crosspoint row's config request goes through CrosspointPane to its model; TCHDLive takes the model's
        // sender as the column whose input config it opens.
        [Fact]
        public void RowConfigRequestReachesTheModelsListenerWithTheColumnAsSender()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cp_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            SessionHandler.GetSessionHandler().InitSessionHandler(dir, "Switcher", "");
            var column = new Column("Input4", "Input 4", "I4", ColumnType.InOut, 5, "4");
            using (var model = new CrosspointModel(0, "Crosspoint", "OUT {0}", new string[0]))
            {
                object sender = null;
                model.RequestConfig += (s, e) => sender = s;
                model.ProcessRequestConfig(new object(), new ColumnEventArgs { Column = column });
                Assert.Same(column, sender);
            }
        }
    }
}
