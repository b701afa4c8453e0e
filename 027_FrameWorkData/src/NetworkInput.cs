using FrameWork.Data.Network.Input.Record;
