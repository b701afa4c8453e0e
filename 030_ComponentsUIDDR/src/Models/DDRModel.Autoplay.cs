using System;
using static FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types;

namespace Components.UI.DDR.Models
{
    // The show-on-switcher settings of the playing preset, as DDR's _set_show_on_switcher_*
    // shortcuts set them: cut, mix (the switcher's background transition) or a frame buffer
    // transition by index, for the in or the out transition.
    public partial class DDRModel
    {
        public void ConfigMainSwitcherAutoplayDestination(int index, string columnName, Action done)
        {
            // Index 0 is the program row (the first item of DDR's switcher row menu); below 0 no value was given.
            if (PlayingPreset == null || index < 0) return;
            PlayingPreset.OnPGMAutoPlay = index == 0;
            PlayingPreset.AutoPlaySwitcherIndex = index;
            done?.Invoke();
        }

        // toBlack: the out transition takes the switcher's Black source to air (AutoPlayOut) in
        // place of what its preview row holds.
        public void ConfigCutTransitions(bool toBlack = false, bool isOut = false) { SetAutoplayTransition(autoplay_transition_type_enum.SHOW_ON, null, isOut, toBlack); }

        public void ConfigMixTransitions(bool toBlack = false, bool isOut = false) { SetAutoplayTransition(autoplay_transition_type_enum.BKGD, null, isOut, toBlack); }

        public void ConfigFrameBufferTransition(int index, bool isOut = false) { SetAutoplayTransition(autoplay_transition_type_enum.transition_type_custom, index, isOut); }

        private bool _autoPlayOutToBlack;

        private void SetAutoplayTransition(autoplay_transition_type_enum type, int? index, bool isOut, bool toBlack = false)
        {
            PresetModel preset = PlayingPreset;
            if (preset == null) return;
            if (isOut) _autoPlayOutToBlack = toBlack;
            if (isOut) preset.AutoPlayOutTransitionType = type; else preset.AutoPlayInTransitionType = type;
            if (index.HasValue && isOut) preset.AutoPlayOutSelectedTransitionIndex = index.Value;
            else if (index.HasValue) preset.AutoPlayInSelectedTransitionIndex = index.Value;
        }
    }
}
