/*
 * Positioning handler for a DskModel view: z-index is always supported, augmented reality only
 * when View is a DskModel with IsME set, and the indicator maps to PositionIndicator.
 */
using Components.UI.Switcher.Models;

namespace Components.UI.Switcher.Models
{   
    internal class DskPositioning : PositioningHandler
    {
        public DskPositioning(DskModel model) : base(model) { }

        protected override void UpdateIndicator(bool on)
        {
            (View as DskModel).PositionIndicator = on;
        }

        public override bool SupportsZIndex
        {
            get { return true; }
        }

        public override bool SupportsAugmentedReality
        {
            get { return View is DskModel && (View as DskModel).IsME; }
        }
    }
}
