/*
 * Names the output destinations a mixer can route to and the quad, stereo and mono channel
 * layouts.
 */
namespace Components.UI.AudioMixer
{
    public enum OutputType
    {
        Aux = 0,
        Master,
        Phones,
        Record1,
        Record2,
        Netout,
        Hdmi,
        Stream,
        Hardware
    }

    public enum ChannelCountType
    {
        Quad,
        Stereo,
        Mono
    }
}
