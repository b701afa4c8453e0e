/*
 * Describes state that hands out builders, applies an edited builder with a failure callback, and
 * refreshes; the generic form returns typed builders.
 */
using Google.ProtocolBuffers;
using System;

namespace FrameWork.Data.CLR
{
    public interface IDataState
    {
        IBuilderLite CreateBuilder();

        void Update(IBuilderLite builder, Action failCallback);

        void Refresh();
    }

    public interface IDataState<B> : IDataState
        where B : IBuilderLite
    {
        new B CreateBuilder();
    }
}
