/*
 * Keeps a sorted map from switcher input index to the source shown there and raises events before
 * and after a source changes. When the input_redundancy setting is on, it also links physical
 * inputs that show the same network or external source. The lowest such input is left unlinked
 * (VideoFromSource -1), and every higher one takes its video from it. The static constructor
 * clears every link once. SetSource re-groups both the old and the new source, and a DataChanged
 * from IdentifySources unlinks inputs whose source is now reported as a file. Each edit of
 * InputSettings runs inside a ChangeBlock, and the body is repeated until ChangedAndSync accepts
 * it.
 */
using Components.UI.Config;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Switcher;
using static FrameWork.Data.RemoteSource.identify_sources.Types;
using Framework.UI.Video;
using Framework.UI.Video.RemoteSource;
using Source = Framework.UI.Video.RemoteSource.Source;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Framework.UI.Video.Contracts;

namespace Components.UI.Ext
{
    /// <summary>
    /// The redundancy check's name for an external input's model: an input is the video model.
    /// </summary>
    internal static class ModelType
    {
        public const ExternalInputSourceController.ExtInModelType Input = ExternalInputSourceController.ExtInModelType.Video;
    }

    public class IPSourceNotifier : INotifyPropertyChanged, ISourceNotifier
    {
        /// <summary>
        /// Read once, in the static constructor. When false, the map and the events still work, but
        /// no links are ever set.
        /// </summary>
        private static readonly bool InputRedundancy;
        private static object lock_object;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<SourceChangedEventArgs> NdiCapabilitiesChanged;
        public event EventHandler<SourceChangedEventArgs> BeforeSourceChanging;
        public event EventHandler<SourceChangedEventArgs> SourceChanged;

        static IPSourceNotifier()
        {
            // Only the exact lowercase string "true" enables redundancy.
            InputRedundancy = FrameWork.Versions.CLR.Access.Setting("/features/input_redundancy") == "true";
            lock_object = new object();
            // The loop body reruns until ChangedAndSync accepts the block, so it must give the
            // same result when repeated.
            lock (lock_object)
            using (var block = new RootViewModel.ChangeBlock(ColumnList.InputSettings))
            do
            {
                foreach (PhysicalInput item in ColumnList.InputSettings.PhysicalInputs)
                    item.VideoFromSource = -1;

            } while (!ColumnList.InputSettings.ChangedAndSync(block));
        }

        internal IPSourceNotifier(IdentifySources identify_sources)
        {
            // With redundancy off, IdentifySources stays null and no DataChanged handler is
            // attached.
            if (!InputRedundancy) return;

            IdentifySources = identify_sources;
            identify_sources.DataChanged += this.identify_sources_DataChanged;
        }

        private void identify_sources_DataChanged(object sender, EventArgs e)
        {
            if (!InputRedundancy) return;
            // This is to disconnect external input redundancy to file redundancy.
            if (IdentifySources == null || IdentifySources.Sources == null || ColumnList.InputSettings == null || ColumnList.InputSettings.PhysicalInputs == null)
                return;

            // Keeps only the identified sources whose category is FILE. The later URL match
            // against them decides which inputs to unlink.
            Source[] files_on_ext = IdentifySources.Sources.Where(x => x != null && x.SourceType == source_type.Types.source_category.FILE).ToArray();
            if (files_on_ext == null) return;

            using (var block = new RootViewModel.ChangeBlock(ColumnList.InputSettings))
            do
            {
                // Iterates over a snapshot of the map rather than the live map.
                var ipsources = _ipsources.ToArray();
                for (int i = 0; i < ipsources.Length; i++)
                {
                    var ipsource = ipsources[i];
                    // The key is bounds-checked against PhysicalInputs, because switcher indices
                    // can exceed the number of physical inputs.
                    if (ipsource.Value != null &&
                        ipsource.Key >= 0 && ipsource.Key < ColumnList.InputSettings.PhysicalInputs.Count &&
                        files_on_ext.Any(x => x.URL == ipsource.Value.URL))
                        ColumnList.InputSettings.PhysicalInputs[ipsource.Key].VideoFromSource = -1;
                };
            } while (!ColumnList.InputSettings.ChangedAndSync(block));

        }

        protected void OnPropertyChanged(string prop)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        private readonly SortedDictionary<int, ISourceBase> _ipsources = new SortedDictionary<int, ISourceBase>();

        public IdentifySources IdentifySources { get; private set; }

        /// <summary>
        /// Get the source on a switcher input.
        /// </summary>
        /// <param name="inputIndex">Switcher input index</param>
        public ISourceBase GetSourceOnSwitcher(int inputIndex)
        {
            // Returns null both for an unknown index and for an index whose stored source is null.
            if (!_ipsources.ContainsKey(inputIndex)) return null;
            return _ipsources[inputIndex];
        }

        public IEnumerable<int> GetSwitcherIndeciesBySource(ISourceBase source)
        {
            if (source == null) return new int[0];
            // Names are compared case-insensitively, and the keys come out in ascending order
            // because the map is sorted: if inputs 0 and 3 both show "Cam", the result is [0, 3].
            return _ipsources.Where(x => x.Value != null && string.Compare(x.Value.Name, source.Name, true) == 0).Select(x => x.Key).ToArray();
        }

        internal void SourceIsChanging(ExternalInputSourceController input)
        {
            // The event arguments carry a null source, since the new source is not known yet.
            if (BeforeSourceChanging != null)
                BeforeSourceChanging(this, new SourceChangedEventArgs(input.SwitcherIn, null));
        }

        internal void SetSource(ExternalInputSourceController input, ISourceBase source)
        {
            // The old source is captured before it is overwritten, so its remaining group can be
            // rebuilt below.
            ISourceBase oldSource = _ipsources.ContainsKey(input.SwitcherIn) ? _ipsources[input.SwitcherIn] : null;
            _ipsources[input.SwitcherIn] = source;
            // SourceChanged fires whether or not redundancy is on.
            if (SourceChanged != null)
                SourceChanged(this, new SourceChangedEventArgs(input.SwitcherIn, source));
            if (!InputRedundancy) return;

            if (input.ModelType != ModelType.Input) 
                return; // Don't set redundancy on non-external input source.
            if (input.SwitcherIn < 0)
                return; // Switcher input is invalid, can't set redundancy

            // The count is captured once and guards every PhysicalInputs index that the delegate
            // below writes.
            int count = ColumnList.InputSettings.PhysicalInputs.Count;
            // creates an anonymous delegate to create a group
            Action<ISourceBase> update = (src) => {

                // Only network and external input sources take part in redundancy. Null and other
                // source types unlink the changed input, as files do below.
                if (src == null || !(src is NDISourceModel || src is ExternalInputModel))
                {
                    if (count > input.SwitcherIn)
                        ColumnList.InputSettings.PhysicalInputs[input.SwitcherIn].VideoFromSource = -1;
                    return;
                }

                // A source is looked up in IdentifySources by URL; when it is not found there, s
                // is null and only the name tests below apply.
                Source s = IdentifySources.Sources?.FirstOrDefault(x => x != null && x.URL == src.URL);
                // && binds tighter than ||, so the input is unlinked when the source is an
                // identified file, or when its name is "black" or "silence" in any letter case.
                if (s != null && s.SourceType == source_type.Types.source_category.FILE ||
                    String.Compare(src.Name, "black", true) == 0 ||
                    String.Compare(src.Name, "silence", true) == 0)
                {
                    if (count > input.SwitcherIn)
                        ColumnList.InputSettings.PhysicalInputs[input.SwitcherIn].VideoFromSource = -1;
                    return;
                }

                // Here the group key is "URL:Name", compared exactly and case-sensitively, unlike
                // the name-only match in GetSwitcherIndeciesBySource.
                string sourceAddress = String.Format("{0}:{1}", src.URL, src.Name);
                // Below just applies configuration with new settings.
                var sourceIndecies = _ipsources.Where(x => x.Value != null && String.Format("{0}:{1}", x.Value.URL, x.Value.Name) == sourceAddress).Select(x => x.Key).ToArray();

                // Validation at least one external input are outputed, meanable there is no redundancy on ext inputs
                if (sourceIndecies.Length < 1) 
                    return;

                // Example: if inputs 1, 4 and 6 share a key, input 1 gets -1, and inputs 4 and 6
                // get VideoFromSource 1.
                if (count > sourceIndecies[0])
                    ColumnList.InputSettings.PhysicalInputs[sourceIndecies[0]].VideoFromSource = -1;

                for (int i = 1; i < sourceIndecies.Length; i++)
                {
                    if (count > sourceIndecies[i]) 
                        ColumnList.InputSettings.PhysicalInputs[sourceIndecies[i]].VideoFromSource = sourceIndecies[0];
                }
            };

            using (var block = new RootViewModel.ChangeBlock(ColumnList.InputSettings))
                do
                {
                    // The old source goes first. Its update can set this input to -1 (for example
                    // when the old source was null or "black"), and the new source's update then
                    // relinks the input. In the reverse order, that clearing would undo the new
                    // link. Because the map already holds the new source, rebuilding the old group
                    // leaves this input out.
                    update(oldSource);
                    update(source);
                } while (!ColumnList.InputSettings.ChangedAndSync(block));
        }

        internal void OnNdiCapabilitiesChanged(ExternalInputSourceController input, ISourceBase source)
        {
            if (NdiCapabilitiesChanged != null)
                NdiCapabilitiesChanged(this, new SourceChangedEventArgs(input.SwitcherIn, source));
        }
    }
}
