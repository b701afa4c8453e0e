/*
 * Audio choices for an output; InputContent is another name for Input.
 */
namespace Components.UI.Services.Interfaces.Constants
{
    public enum OutputAudioType
    {
        None,
        MatchSource,
        Master,
        Aux,
        Input,
        InputContent = Input
    }
}
