using System;
using System.Linq;

namespace Components.UI.DDR.Models
{
    // The playlist edits that DDR's shortcut handlers (AttachHandlersToShortcuts) run on the model:
    // copy and paste held by the model, the cached clips of a cut or move, moving the playhead,
    // finding, playing, selecting, splitting and transcoding clips.
    public partial class DDRModel
    {
        private DDR.ClipDataObject[] _copiedClips;
        private DDR.PresetDataObject _copiedPreset;
        private ClipModel[] _cachedClips = new ClipModel[0];

        /// <summary>The number of clips the view shows as clip panels for the current preset.</summary>
        public int ClipPanels
        {
            get { return CurrentPreset == null ? 0 : CurrentPreset.Clips.Count; }
        }

        /// <summary>Copies the current preset's selected clips, in their display order.</summary>
        public void TransactionCopy()
        {
            if (CurrentPreset == null)
                return;
            _copiedClips = CurrentPreset.Clips.Where(x => x.IsSelected)
                .OrderBy(x => x.DisplayIndex + (x.IsBoundTransition ? 0.1 : 0))
                .Select(x => new DDR.ClipDataObject(x)).ToArray();
        }

        /// <summary>Pastes the copied clips after the last selected clip, else at the end.</summary>
        public void TransactionPaste()
        {
            PresetModel preset = CurrentPreset;
            if (preset == null || _copiedClips == null)
                return;
            ClipModel last = preset.Clips.Where(x => x.IsSelected).OrderBy(x => x.DisplayIndex).LastOrDefault();
            int index = last != null ? preset.Clips.IndexOf(last) + 1 : preset.Clips.Count;
            foreach (DDR.ClipDataObject copied in _copiedClips)
            {
                ClipModel clip = AddFile(preset, copied.Path, index, true);
                if (clip == null)
                    continue;
                copied.SetToClip(clip);
                index++;
            }
            UpdatePlaylist(preset);
        }

        /// <summary>Copies the current preset: its clips and its settings.</summary>
        public void TransactionCopyPreset()
        {
            if (CurrentPreset != null)
                _copiedPreset = new DDR.PresetDataObject(CurrentPreset);
        }

        /// <summary>Replaces the current preset with the copied one.</summary>
        public void TransactionPastePreset()
        {
            if (CurrentPreset == null || _copiedPreset == null)
                return;
            _copiedPreset.SetToPreset(CurrentPreset);
            CurrentPreset.Loading = false;
            UpdatePlaylist(CurrentPreset);
        }

        /// <summary>Holds the current preset's selected clips, the source of a cut or move.</summary>
        public void CacheSelected()
        {
            _cachedClips = CurrentPreset == null ? new ClipModel[0] : CurrentPreset.Clips.Where(x => x.IsSelected).ToArray();
        }

        /// <summary>Removes the held clips from their presets, which completes a cut or move.</summary>
        public void ClearCache()
        {
            ClipModel[] clips = _cachedClips;
            _cachedClips = new ClipModel[0];
            foreach (var group in clips.Where(x => x.Preset != null).GroupBy(x => x.Preset))
            {
                foreach (ClipModel clip in group)
                {
                    int index = group.Key.Clips.IndexOf(clip);
                    if (index >= 0)
                        group.Key.RemoveClip(index);
                }
                UpdatePlaylist(group.Key);
            }
        }

        /// <summary>
        /// Moves the playhead to the clip at index of the playing preset; an index past the end
        /// takes the last clip. keepPlayState false leaves it paused there.
        /// </summary>
        public void MoveToClip(int index, bool keepPlayState = true)
        {
            PresetModel preset = PlayingPreset;
            if (preset == null || preset.Clips.Count == 0 || index < 0)
                return;
            Play(preset.Clips[Math.Min(index, preset.Clips.Count - 1)], keepPlayState ? (bool?)null : true);
        }

        /// <summary>The first clip with this path (case ignored), in the current preset first; null if none.</summary>
        public ClipModel FindClip(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            var presets = new[] { CurrentPreset }.Concat(Presets).Where(x => x != null);
            return presets.SelectMany(x => x.Clips).FirstOrDefault(x => string.Equals(x.Path, path, StringComparison.OrdinalIgnoreCase));
        }

        public void PlayFile(ClipModel clip)
        {
            if (clip != null)
                Play(clip, false);
        }

        /// <summary>Makes the clip the only selected one of its preset.</summary>
        public void SelectFile(ClipModel clip)
        {
            if (clip == null || clip.Preset == null)
                return;
            foreach (ClipModel c in clip.Preset.Clips)
                c.IsSelected = c == clip;
            clip.Preset.SelectedClip = clip;
        }

        /// <summary>
        /// Splits the paused playing clip: a copy goes right after it, the original ends at time
        /// (the preset's current time when 0) and the copy starts there.
        /// </summary>
        public void MarkSplit(double time)
        {
            PresetModel preset = PlayingPreset;
            if (preset == null || IsPlaying || preset.PlayingClip == null)
                return;
            ClipModel clip = preset.PlayingClip;
            double at = time > 0 ? time : preset.CurrentTime;
            ClipModel copy = AddFile(preset, clip.Path, preset.Clips.IndexOf(clip) + 1, false);
            if (copy == null)
                return;
            new DDR.ClipDataObject(clip).SetToClip(copy);
            clip.ClipOut = at;
            copy.ClipIn = at;
            UpdatePlaylist(preset);
        }

        /// <summary>
        /// Commits a flag edit of the selected clips: their Flags take flag while they are faded
        /// (CLIP_FADEIN_ONLAY) and drop it otherwise; updatePlaylist sends the preset to the player.
        /// </summary>
        public void EditSelectClipFlagsTransaction(int flag, bool updatePlaylist)
        {
            if (CurrentPreset == null)
                return;
            foreach (ClipModel clip in CurrentPreset.Clips.Where(x => x.IsSelected))
                clip.Flags = clip.IsFaded ? clip.Flags | flag : clip.Flags & ~flag;
            if (updatePlaylist)
                UpdatePlaylist(CurrentPreset);
        }

        public void TranscodeClip(ClipModel clip)
        {
            if (clip != null)
                Transcoder.Instance.Add(clip);
        }

        /// <summary>The path a file is added under: a title is copied into the preset's folder.</summary>
        public string ConvertPath(PresetModel preset, string path, Action showDialog)
        {
            return CopyTitleToSession(preset, path, showDialog);
        }
    }
}
