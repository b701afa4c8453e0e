using System;
using Google.ProtocolBuffers;
using FrameWork.Communication3.CLR;
using FrameWork.Communication3.raw;
using FrameWork.Communication3.implementation;
using FrameWork.Communication4.implementation;

namespace FrameWork.Communication4.CLR
{
    /// <summary>
    /// What a StateData notifies when its shared state changes.
    /// </summary>
    public unsafe interface ICallbackInterface
    {
        void AddCallback(model_view_cross_process* p_model, model_callback_apc_interface* p_callback);
        void RmvCallback(model_view_cross_process* p_model, model_callback_apc_interface* p_callback);
        void Changed<ValueType>(StateData<ValueType> data) where ValueType : IBuilderLite;
    }

    public partial class StateData<ValueType>
    {
        public StateData(string name, IBuilderLite data) : this(name, data, null)
        {
        }

        /// <summary>
        /// Joins the shared state called name, reading what it holds into data; a state nothing wrote yet
        /// RequiresRestoreDefaults. The callback is told of each later change made elsewhere.
        /// </summary>
        public unsafe StateData(string name, IBuilderLite data, ICallbackInterface callback)
        {
            _data = data;
            m_p_callback = callback;
            fixed (char* p_name = name)
                m_p_model_view = model_view_cross_process.Create(p_name);
            m_p_state_data = state_data.Create();
            _requiresRestoreDefaults = !Sync(true) || m_p_state_data->m_version == 0;
            if (callback != null)
            {
                m_apc_implementation = ((apc_implementation*)NativeHeap.New((uint)sizeof(apc_implementation)))->Construct(this);
                callback.AddCallback(m_p_model_view, (model_callback_apc_interface*)m_apc_implementation);
            }
        }

        /// <summary>
        /// Reads the shared state into the data; false when it is held elsewhere and blocking is false.
        /// </summary>
        public unsafe bool Sync(bool blocking)
        {
            byte[] bytes;
            long version;
            if (!m_p_model_view->read(blocking, out bytes, out version))
                return false;
            if (version != 0)
                _data.WeakClear().WeakMergeFrom(ByteString.Unsafe.FromBytes(bytes));
            m_p_state_data->m_version = version;
            return true;
        }

        public unsafe bool SyncNeeded()
        {
            return m_p_model_view->version(true) != m_p_state_data->m_version;
        }

        /// <summary>
        /// Writes the data as the shared state unless another writer came first; then the data is
        /// re-read and false returned, so the caller makes its change again.
        /// </summary>
        public bool ChangedAndSync()
        {
            if (Changed())
                return true;
            Sync(true);
            return false;
        }

        /// <summary>
        /// Writes the data as the shared state unless another writer came first; then false is
        /// returned and nothing is re-read: the caller syncs (SyncNeeded, Sync) and tries again.
        /// </summary>
        public unsafe bool Changed()
        {
            long version;
            if (!m_p_model_view->write(m_p_state_data->m_version, _data.WeakBuildPartial().ToByteArray(), out version))
                return false;
            m_p_state_data->m_version = version;
            return true;
        }
    }

    public partial class Pull<ValueType>
    {
        /// <summary>
        /// Holds name on the bus; CheckForUpdate merges what was sent to it into data.
        /// </summary>
        public unsafe Pull(string name, IBuilderLite data)
        {
            _data = data;
            pull* memory = (pull*)NativeHeap.New((uint)sizeof(pull));
            fixed (char* p_name = name)
                m_raw_pull = memory->Construct(p_name);
        }
    }

    public partial class Receive<ValueType>
    {
        /// <summary>
        /// Holds name on the bus; what is sent to it is merged into data, then callback is told.
        /// </summary>
        public unsafe Receive(string name, IBuilderLite data, ReceiveCallback callback)
        {
            _data = data;
            _callback = callback;
            receive_implementation* memory = (receive_implementation*)NativeHeap.New((uint)sizeof(receive_implementation));
            fixed (char* p_name = name)
                m_receive_implementation = memory->Construct(p_name, this);
        }
    }

    public partial class Messenger
    {
        /// <summary>
        /// Sends the data's bytes to the Pull or Receive named dest, waiting at most timeout milliseconds (0: no limit).
        /// </summary>
        public static unsafe bool Send(IBuilderLite data, string dest, uint timeout)
        {
            byte[] bytes = data.WeakBuildPartial().ToByteArray();
            fixed (char* p_dest = dest)
            fixed (byte* p_bytes = bytes)
                return message.send(p_dest, p_bytes, (uint)bytes.Length, timeout);
        }
    }
}
