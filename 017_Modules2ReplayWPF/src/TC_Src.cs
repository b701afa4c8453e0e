/*
 * Source choices where Off is an alias of Internal, both zero.
 */
namespace Modules2.Replay.WPF
{
    public enum TC_Src
    {
        Internal = 0
            , ZennoNia_Mic
            , ZennoNia_Line
            , System_Mic
            , System_Line
            , Off = Internal
    };
}
