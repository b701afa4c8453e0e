// The native types that Module1's declarations name: the engine's bitmaps, readers and effects, the C++
// standard library and the C runtime's start-up. The module only passes pointers to them, so each is
// declared by name alone, as the mixed-mode module declared them.
namespace std
{
    internal struct _Container_base0 { } internal struct _Container_base12 { } internal struct _Ignore { }
    internal struct _Iterator_base12 { } internal struct _Scalar_ptr_iterator_tag { } internal struct _System_error { }
    internal struct agn { } internal struct ago { } internal struct ahd { } internal struct aoz { } internal struct apa { }
    internal struct apb { } internal struct ape { } internal struct apf { } internal struct apg { } internal struct co { }
    internal struct cp { } internal struct dc { } internal struct error_category { } internal struct error_code { }
    internal struct error_condition { } internal struct exception { } internal struct exception_ptr { }
    internal struct qf { } internal struct qg { } internal struct qh { } internal struct ql { } internal struct qm { }
    internal struct qn { } internal struct runtime_error { } internal struct system_error { } internal struct yj { } internal struct yk { }
    internal struct ios_base { internal struct failure { } }
    internal struct locale { internal struct id { } }
}

namespace FrameWork.Bitmaps
{
    internal struct bw { } internal struct cb { } internal struct rq { }
    internal struct pixel_bgra_u8 { } internal struct pixel_bgra_u16 { } internal struct pixel_bgra_f32 { }
    namespace io { internal struct read_with_info { internal enum e_bitmap_type { } } }
}

namespace FrameWork.Communication3.video
{
    internal struct message { internal enum e_field_type { } internal struct frame_rate_type { } }
}

namespace FrameWork.OpenGL
{
    internal struct device { internal enum e_gl_version { } }
}

namespace Processing.FX
{
    namespace color_conversion { internal enum e_ycbcr_color_space { } }
    namespace field_conversion.interlaced { internal struct progressive { } }
    namespace format_conversion { internal struct fc3_to_bgra { } }
}

namespace Processing.FileReader.Main
{
    internal enum e_media_types { }
    internal struct main_reader { } internal struct mime_types { }
}

namespace Utilities.VideoEffect
{
    internal struct compiler { internal enum e_transition_type { } }
    internal struct warp_image { }
}

internal struct HINSTANCE__ { }
internal struct _EXCEPTION_POINTERS { }
internal struct _s__ThrowInfo { }
/// <summary>A gcroot: the GCHandle of a managed object, kept in native memory.</summary>
internal struct apx { private long handle; }
internal enum __enative_startup_state { __uninitialized, __initializing, __initialized }
