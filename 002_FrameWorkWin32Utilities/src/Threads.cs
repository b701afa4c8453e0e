namespace FrameWork.Threads
{
}
