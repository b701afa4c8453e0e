/*
 * Convenience overload of Send that forwards the data and destination with a third argument of 0.
 */
using Google.ProtocolBuffers;
using FrameWork.Communication3.xml;
using FrameWork.Communication4.implementation;
using FrameWork.Communication3.implementation;

namespace FrameWork.Communication4.CLR
{
    public partial class Messenger
    {
        public static bool Send (IBuilderLite data, string dest)
        {
            return Send(data, dest, 0);
        }
    }
}
