using Framework.UI;
using Framework.UI.Video;

namespace Components.UI.PTZ.Models
{
    /// <summary>
    /// The credentials a camera is reached with, bound to the camera's "Credentials" setting.
    /// </summary>
    public class Auth : ViewModel<FrameWork.Data.PTZ.config.Types.auth_type.Builder>
    {
        public Auth(RootViewModel owner, ViewModel parent)
            :base(owner, parent)
        {
        }

        [VmBinding]
        public string Username { get; set; }

        [VmBinding]
        public string Password { get; set; }
    }
}
