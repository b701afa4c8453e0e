/*
 * Convenience Send that forwards the data and destination to the three-argument overload, with 0
 * as the last argument.
 */
using Google.ProtocolBuffers;
using FrameWork.Communication3;
using FrameWork.Communication3.CLR;


namespace FrameWork.Communication4.CLR
{
    public partial class Messenger
    {
        unsafe public static bool Send(IBuilderLite data, string dest)
        {
            return Send(data, dest, 0);
        }
    }
}
