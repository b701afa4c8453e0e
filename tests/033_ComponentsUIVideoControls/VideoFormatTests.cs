using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Linq;
using Xunit;

namespace Components.UI.VideoControls.Tests
{
    public class VideoFormatTests
    {
        // The streaming format controller loads the saved video_format into its format: views bound
        // to the tag, interlace and aspect ratio must hear of each value the load changed.
        [Fact]
        public void VideoFormatLoadedFromItsXmlNotifiesTheValuesItChanged()
        {
            VideoFormat format = new VideoFormat();
            Assert.Equal("", format.ShortTag);

            var changed = new List<string>();
            ((INotifyPropertyChanged)format).PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            Assert.True(format.TryLoadDataObject(XElement.Parse(
                "<video_format name='720p' broadcast_format='NTSC'><properties aspect_ratio_type='4:3' width='1280' height='720' interlaced='false' is_psf='false' framerate_n='60000' framerate_d='1001'/></video_format>")));

            Assert.Equal("720/60p", format.ShortTag);
            Assert.Contains("IsInterlaced", changed);
            Assert.Contains("AspectRatioString", changed);
            Assert.True(changed.LastIndexOf("ShortTag") > changed.IndexOf("Framerate"));
        }
    }
}
