// Stand-in for the engine's Intel Quick Sync bridge (FrameWork.Intel.CLR.QSV): the hardware
// encoder is not on this machine, so the check always finds no Quick Sync hardware.
namespace FrameWork.Intel.CLR
{
    public static class QSV
    {
        public const int no_hardware = 0;
        public const int gen_4_hardware = 4;

        public static int CheckHardwareSupport()
        {
            return no_hardware;
        }
    }
}
