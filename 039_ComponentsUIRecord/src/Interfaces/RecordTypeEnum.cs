/*
 * Kinds of recording; a default-initialized value is ISO, the first member.
 */
namespace Components.UI.Record.Interfaces
{
    public enum RecordTypeEnum
    {
        ISO,
		MP4,
		MP3,
		GPU,
        NDI,
        CONTROL
    }
}
