/*
 * Declares a VU control's members: per-index value updates, slaves added, removed or cleared,
 * rendering and clearing.
 */
using System;

namespace Components.UI.RemoteCapture
{
    public interface IVUControl
    {
        void UpdateVU(int index, Double value);
        void AddSlave(IVUControl slave);
        void RemoveSlave(IVUControl slave);
        void ClearSlaves();
        int UpdateRender();
        void ClearVU();
        bool IsSlave { get; set; }
    }
}
