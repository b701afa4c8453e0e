/*
 * Returns the serialized bytes of a generated protocol buffer message, with one overload for full
 * messages and one for lite ones such as the audio configuration.
 */
using Google.ProtocolBuffers;

namespace FrameWork.Data.CLR
{
    public static class Helper
    {
        public static byte[] ToByteArray<TMessage, TBuilder>(GeneratedMessage<TMessage, TBuilder> state)
            where TMessage : GeneratedMessage<TMessage, TBuilder>
            where TBuilder : GeneratedBuilder<TMessage, TBuilder>, new()
        {
            return state.ToByteArray();
        }

        public static byte[] ToByteArray<TMessage, TBuilder>(GeneratedMessageLite<TMessage, TBuilder> state)
            where TMessage : GeneratedMessageLite<TMessage, TBuilder>
            where TBuilder : GeneratedBuilderLite<TMessage, TBuilder>, new()
        {
            return state.ToByteArray();
        }
    }
}
