/*
 * Carries one snapshot of clip and playlist timing values, and compares two snapshots field by
 * field, allowing a tiny tolerance on doubles.
 */
using System;
using System.Windows;

namespace Components.UI.DDR
{
    public class DdrTcUpdate
    {
        /// <summary>
        /// The remaining doubles already default to zero and DdrName to null.
        /// </summary>
        public DdrTcUpdate()
        {
            this.ClipIndex = 0;
            this.NumClips = 0;
            this.DdrIndex = 0;
            this.IsMandatory = false;
        }

        /// <summary>
        /// This overloads rather than overrides object.Equals. DdrName, DdrIndex, PresetIndex, the
        /// embedded timecode, the in and out points and the frame rate are skipped, so snapshots
        /// that differ only there compare equal, and a null argument throws NullReferenceException.
        /// </summary>
        public bool Equals(DdrTcUpdate otherUpdate)
        {
            // Doubles match within 1e-9: elapsed values 10.0 and 10.0000000005 pass, while a 2e-9
            // difference returns false.
            if (Math.Abs(this.ClipSecondsElapsed - otherUpdate.ClipSecondsElapsed) > 0.000000001 ||
                Math.Abs(this.ClipSecondsRemaining - otherUpdate.ClipSecondsRemaining) > 0.000000001 ||
                Math.Abs(this.PlaylistSecondsElapsed - otherUpdate.PlaylistSecondsElapsed) > 0.000000001 ||
                Math.Abs(this.PlaylistSecondsRemaining - otherUpdate.PlaylistSecondsRemaining) > 0.000000001 ||
                Math.Abs(this.FileDurationInSeconds - otherUpdate.FileDurationInSeconds) > 0.000000001 ||
                this.ClipIndex != otherUpdate.ClipIndex ||
                this.NumClips != otherUpdate.NumClips ||
                this.IsMandatory != otherUpdate.IsMandatory)
            {
                return false;
            }

            return true;
        }

        public string DdrName { get; set; }

        public int DdrIndex { get; set; }

        public double ClipSecondsElapsed { get; set; }

        public double ClipSecondsRemaining { get; set; }

        public double ClipEmbeddedTimecode { get; set; }

        public double ClipIn { get; set; }

        public double ClipOut { get; set; }

        public double FileDurationInSeconds { get; set; }

        public double ClipFrameRate { get; set; }

        public double PlaylistSecondsElapsed { get; set; }

        public double PlaylistSecondsRemaining { get; set; }

        public int ClipIndex { get; set; }

        public int NumClips { get; set; }

        public bool IsMandatory { get; set; }

        public int PresetIndex { get; set; }
    }
}
