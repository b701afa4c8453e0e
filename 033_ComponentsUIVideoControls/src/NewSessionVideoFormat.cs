/*
 * Keeps a video format's resolution, interlacing, PsF flag, frame rate and aspect ratio in step
 * with a list of preset formats for new sessions. ProcessBroadcastFormatChanges looks up the
 * standard formats for PAL or NTSC in the shared format table and drops any the exclusion flags
 * remove, leaving the preset list. Setting SelectedFormatPreset copies a preset's values into the
 * base class fields. Going the other way, changes to resolution, interlacing or frame rate run
 * ProcessFormatChange, which picks the preset whose values match. Change notifications keep the
 * PAL/NTSC-dependent labels and the selection flags current for bound controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Components.UI.Config;
using Framework.UI.Admin;

namespace Components.UI.VideoControls
{
    public class NewSessionVideoFormat : VideoFormat
    {
        public event EventHandler SelectedFormatPresetChanged;

        /// <summary>
        /// Exclusion masks. ExcludedFormats applies under both standards. The PAL or NTSC mask is
        /// OR-ed onto it only while that standard is selected.
        /// </summary>
        private FormatFlags _ExcludedFormats, _ExcludedPalFormats, _ExcludedNtscFormats;
        private Framework.UI.Admin.XDFormat _SelectedFormatPreset;
        /// <summary>
        /// Standard formats resolved for the current broadcast format. Each one is null when the
        /// format table has no entry that matches.
        /// </summary>
        protected Framework.UI.Admin.XDFormat _4kp60, _4kp30, _1080p60, _1080p, _1080p24, _1080i, _720p, _720p30, _720p24, _Sd43, _Sd, _1080psf30, _1080psf24;
        /// <summary>
        /// When true, SD presets are progressive rather than interlaced, and the SD lookup matches
        /// a numerator of 60000 instead of 30000.
        /// </summary>
        protected bool _UseProgressiveForSd;

        #region Poperties
        /// <summary>
        /// Make sure that the value is a multiple of 8
        /// </summary>
        public override int XRes
        {
            get { return _XRes; }
            // Values under 8 are ignored, with no change processing. Otherwise the value is
            // rounded down to a multiple of 8 and capped at 3840. For example, 1923 becomes 1920,
            // and 4000 becomes 3992 and is then capped to 3840.
            set
            {
                if (value >= 8)
                {
                    _XRes = value - (value % 8);
                    if (_XRes > 3840)
                        _XRes = 3840;
                    ProcessResolutionChanges();
                }
            }
        }
        /// <summary>
        /// Make sure that the value is a multiple of 8
        /// </summary>
        public override int YRes
        {
            get { return _YRes; }
            // Same rule as XRes, but capped at 2160. For example, 1085 becomes 1080.
            set
            {
                if (value >= 8)
                {
                    _YRes = value - (value % 8);
                    if (_YRes > 2160)
                        _YRes = 2160;
                    ProcessResolutionChanges();
                }
            }
        }
        public FormatFlags ExcludedFormats
        {
            get { return _ExcludedFormats; }
            set { _ExcludedFormats = value; }
        }
        public FormatFlags ExcludedPalFormats
        {
            get { return _ExcludedPalFormats; }
            set { _ExcludedPalFormats = value; }
        }
        public FormatFlags ExcludedNtscFormats
        {
            get { return _ExcludedNtscFormats; }
            set { _ExcludedNtscFormats = value; }
        }

        /// <summary>
        /// I could add an event for when it becomes considered not NTSC, but I don't see a need.
        /// </summary>
        public bool IsNtscSelected
        {
            get { return _BroadcastFormat == BroadcastFormatType.NTSC; }
            // Only a real change is written, so assigning the current state fires nothing.
            // Assigning false switches to PAL, because only two standards are handled.
            set
            {
                if (value != IsNtscSelected)
                    BroadcastFormat = (value ? BroadcastFormatType.NTSC : BroadcastFormatType.PAL);
            }
        }
        /// <summary>
        /// I could add an event for when it becomes considered not PAL, but I don't see a need.
        /// </summary>
        public bool IsPalSelected
        {
            get { return _BroadcastFormat == BroadcastFormatType.PAL; }
            // Mirror of IsNtscSelected: assigning false switches to NTSC.
            set
            {
                if (value != IsPalSelected)
                    BroadcastFormat = (value ? BroadcastFormatType.PAL : BroadcastFormatType.NTSC);
            }
        }
        public bool Is4kp30Selected
        {
            get { return SelectedFormatPreset == _4kp30; }
            // Assigning any value, true or false, selects this preset. None of these flag setters
            // clears the selection.
            set { SelectedFormatPreset = _4kp30; }
        }
        public bool Is1080p60Selected
        {
            get { return SelectedFormatPreset == _1080p60; }
            set { SelectedFormatPreset = _1080p60; }
        }
        public bool Is1080iSelected
        {
            get { return SelectedFormatPreset == _1080i; }
            set { SelectedFormatPreset = _1080i; }
        }
        public bool IsSdSelected
        {
            get { return SelectedFormatPreset == _Sd; }
            set { SelectedFormatPreset = _Sd; }
        }
        /// <summary>
        /// Note this works based on resolution, interlace, and framerate. There may be more than one ceremony that matches these three criteria.
        /// In that case this will still return true.
        /// </summary>
        public bool IsNormalVideoFormat
        {
            // Scans the full format table rather than the filtered presets, and ignores aspect
            // ratio. A custom resolution counts as normal whenever any table entry has the same
            // size, rate, interlacing and PsF flag.
            get
            {
                foreach (XDFormat format in _Formats)
                {
                    if (format.XRes == XRes && format.YRes == YRes &&
                        format.FramerateDenominator == Framerate.Denominator && format.FramerateNumerator == Framerate.Numerator &&
                        format.Interlaced == IsInterlaced && format.IsPsF == IsPsf)
                        return true;
                }
                return false;
            }
        }
        public List<XDFormat> FormatPresets
        {
            get { return _FormatPresets; }
        }
        public XDFormat SelectedFormatPreset
        {
            get { return _SelectedFormatPreset; }
            set
            {
                // Presets are compared by Name, not by reference. Assigning a different object
                // with the same name is a no-op. This is what stops the repeated matching in
                // ProcessFormatChange from re-firing notifications.
                if ((_SelectedFormatPreset == null && value != null) ||
                    (_SelectedFormatPreset != null && value == null) ||
                    (_SelectedFormatPreset != null && value != null && !string.Equals(_SelectedFormatPreset.Name, value.Name)))
                {
                    _SelectedFormatPreset = value;
                    NotifyPropertyChanged("SelectedFormatPreset");
                    NotifyPropertyChanged("Is4kp30Selected");
                    NotifyPropertyChanged("Is1080p60Selected");
                    NotifyPropertyChanged("Is1080iSelected");
                    NotifyPropertyChanged("IsSdSelected");
                    if (SelectedFormatPreset != null)
                    {
                        // Backing fields are written directly so the XRes/YRes setters do not
                        // round the values or start another round of change processing.
                        _XRes = SelectedFormatPreset.XRes;
                        _YRes = SelectedFormatPreset.YRes;
                        // Any aspect string other than "16:9" or "4:3" maps to square pixels.
                        if (SelectedFormatPreset.AspectRatio == "16:9")
                            _AspectRatioType = AspectRatioType.SixteenByNine;
                        else if (SelectedFormatPreset.AspectRatio == "4:3")
                            _AspectRatioType = AspectRatioType.FourByThree;
                        else
                            _AspectRatioType = AspectRatioType.SquarePixels;
                        // SD presets take their interlacing from the constructor option, not from
                        // the table entry. PsF is kept only for progressive output.
                        _IsInterlaced = (SelectedFormatPreset.SD ? !_UseProgressiveForSd : SelectedFormatPreset.Interlaced);
                        _IsPsf = SelectedFormatPreset.IsPsF && !_IsInterlaced;
                        // A null preset leaves every video field as it was and only fires the
                        // notifications and the event.
                        _Framerate = GetFramerateFromXdFormat(SelectedFormatPreset);
                        ProcessEverythingChanged();
                    }
                    if (SelectedFormatPresetChanged != null)
                        SelectedFormatPresetChanged(this, EventArgs.Empty);
                }
            }
        }
        public string LabelSd
        {
            // Each label gives the PAL rate under PAL and the NTSC rate otherwise. For example,
            // Label1080p60 reads 1080p50 under PAL and 1080p60 under NTSC.
            get { return (BroadcastFormat == BroadcastFormatType.PAL ? "576i50" : "480i60"); }
        }
        public string LabelSd43
        {
            get { return (BroadcastFormat == BroadcastFormatType.PAL ? "576i50 4:3" : "480i60 4:3"); }
        }
        public string Label4kp60
        {
            get { return (BroadcastFormat == BroadcastFormatType.PAL ? "2160p50" : "2160p60"); }
        }
        public string Label4kp30
        {
            get { return (BroadcastFormat == BroadcastFormatType.PAL ? "2160p25" : "2160p30"); }
        }
        public string Label1080p60
        {
            get { return (BroadcastFormat == BroadcastFormatType.PAL ? "1080p50" : "1080p60"); }
        }
        public string Label1080p30
        {
            get { return (BroadcastFormat == BroadcastFormatType.PAL ? "1080p25" : "1080p30"); }
        }
        public string Label1080i
        {
            get { return (BroadcastFormat == BroadcastFormatType.PAL ? "1080i50" : "1080i60"); }
        }
        public string Label720p
        {
            get { return (BroadcastFormat == BroadcastFormatType.PAL ? "720p50" : "720p60"); }
        }

        public bool Show4kButton
        {
            // These button flags read only the shared ExcludedFormats mask, so a PAL-only or
            // NTSC-only exclusion does not hide the button.
            get { return ((ExcludedFormats & FormatFlags.FourKp30) == 0); }
        }
        public bool Show3GButton
        {
            get { return ((ExcludedFormats & FormatFlags.Hd1080p60) == 0); }
        }
        #endregion

        protected List<XDFormat> _FormatPresets = new List<XDFormat>();
        /// <summary>
        /// Taken once when the object is created. All preset lookups and the IsNormalVideoFormat
        /// check read this list.
        /// </summary>
        protected List<XDFormat> _Formats = (from f in Framework.UI.Admin.XDFormats.Formats select f).ToList();

        public NewSessionVideoFormat(FormatFlags excludedFormats, FormatFlags excludedPalFormats = 0, FormatFlags excludedNtscFormats = 0, bool useProgressiveForSd = false)
        {
            ExcludedFormats = excludedFormats;
            ExcludedPalFormats = excludedPalFormats;
            ExcludedNtscFormats = excludedNtscFormats;
            _UseProgressiveForSd = useProgressiveForSd;

            // Starts at the 60000/1001 entry of SupportedFramerates and progressive scan, then
            // builds the presets for the current broadcast format. That step may also select a
            // matching preset.
            _Framerate = SupportedFramerates.Where(f => f.Numerator == 60000 && f.Denominator == 1001).FirstOrDefault();
            _IsInterlaced = false;
            ProcessBroadcastFormatChanges();
        }

        public XElement SaveToXml()
        {
            return SerializeDataObject("video_format");
        }
        public void LoadFromXml(XElement videoFormatXml)
        {
            // After loading, the selection is cleared and matched again against the loaded values.
            // Then everything is reprocessed so labels and flags follow.
            TryLoadDataObject(videoFormatXml);
            ProcessFormatChange(true);
            ProcessEverythingChanged();
        }
        public void LoadFromFormat(XDFormat formatToLoad)
        {
            // Only writes backing fields and runs no Process method. The preset list, the
            // selection and the notifications are not refreshed by this call. A null argument does
            // nothing.
            if (formatToLoad != null)
            {
                _XRes = formatToLoad.XRes;
                _YRes = formatToLoad.YRes;
                _Framerate = GetFramerateFromXdFormat(formatToLoad);
                _IsInterlaced = formatToLoad.Interlaced;
                _BroadcastFormat = (formatToLoad.IsPal ? BroadcastFormatType.PAL : BroadcastFormatType.NTSC);
            }
        }
        protected void ProcessEverythingChanged()
        {
            // Calls the base broadcast handler, not this class's override, so the preset list is
            // not rebuilt here. It then re-notifies the labels and flags and rematches the preset
            // without forcing.
            base.ProcessBroadcastFormatChanges();
            NotifyPropertyChanged("LabelSd");
            NotifyPropertyChanged("LabelSd43");
            NotifyPropertyChanged("Label4kp60");
            NotifyPropertyChanged("Label4kp30");
            NotifyPropertyChanged("Label1080p60");
            NotifyPropertyChanged("Label1080p30");
            NotifyPropertyChanged("Label1080i");
            NotifyPropertyChanged("Label720p");
            NotifyPropertyChanged("IsNtscSelected");
            NotifyPropertyChanged("IsPalSelected");
            base.ProcessInterlacedChanges();
            base.ProcessResolutionChanges();
            base.ProcessFramerateChanges();
            ProcessFormatChange(false);
        }
        protected override void ProcessFramerateChanges()
        {
            base.ProcessFramerateChanges();
            // Replaces _Framerate with the entry in SupportedFramerates that has the same
            // numerator and denominator. That keeps the value one of the listed framerates before
            // presets are matched.
            foreach (VideoFramerate framerate in SupportedFramerates)
                if (_Framerate.Denominator == framerate.Denominator && _Framerate.Numerator == framerate.Numerator)
                {
                    _Framerate = framerate;
                    break;
                }
            ProcessFormatChange(false);
        }
        protected override void ProcessBroadcastFormatChanges()
        {
            base.ProcessBroadcastFormatChanges();

            // Get standard formats for each respective time
            bool isPal = (_BroadcastFormat == BroadcastFormatType.PAL);
            // The position of the old preset is remembered so a preset at the same position can be
            // reselected once the list is rebuilt for the other standard.
            int savedIndex = _FormatPresets.IndexOf(SelectedFormatPreset);
            _4kp60 = (from f in _Formats where (f.YRes == 2160 && !f.Interlaced && !f.IsPsF && f.FramerateNumerator == 60000 && f.IsPal == isPal) select f).FirstOrDefault();
            _4kp30 = (from f in _Formats where (f.YRes == 2160 && !f.Interlaced && !f.IsPsF && f.FramerateNumerator == 30000 && f.IsPal == isPal) select f).FirstOrDefault();
            _1080p60 = (from f in _Formats where (f.YRes == 1080 && !f.Interlaced && !f.IsPsF && f.FramerateNumerator == 60000 && f.IsPal == isPal) select f).FirstOrDefault();
            _1080p = (from f in _Formats where (f.YRes == 1080 && !f.Interlaced && !f.IsPsF && f.FramerateNumerator == 30000 && f.IsPal == isPal) select f).FirstOrDefault();
            _1080psf30 = (from f in _Formats where (f.YRes == 1080 && !f.Interlaced && f.IsPsF && f.FramerateNumerator == 30000 && f.IsPal == isPal) select f).FirstOrDefault();
            _1080p24 = (from f in _Formats where (f.YRes == 1080 && !f.Interlaced && !f.IsPsF && f.FramerateNumerator == 24000 && f.IsPal == isPal) select f).FirstOrDefault();
            _1080psf24 = (from f in _Formats where (f.YRes == 1080 && !f.Interlaced && f.IsPsF && f.FramerateNumerator == 24000 && f.IsPal == isPal) select f).FirstOrDefault();
            _1080i = (from f in _Formats where (f.YRes == 1080 && f.Interlaced && f.FramerateNumerator == 30000 && f.IsPal == isPal) select f).FirstOrDefault();
            _720p = (from f in _Formats where (f.YRes == 720 && !f.Interlaced && !f.IsPsF && f.FramerateNumerator == 60000 && f.IsPal == isPal) select f).FirstOrDefault();
            _720p30 = (from f in _Formats where (f.YRes == 720 && !f.Interlaced && !f.IsPsF && f.FramerateNumerator == 30000 && f.IsPal == isPal) select f).FirstOrDefault();
            // SD lookups depend on _UseProgressiveForSd for both interlacing and numerator. The
            // 4:3 and 16:9 variants differ only by aspect string.
            _Sd43 = (from f in _Formats where (f.YRes == (isPal ? 576 : 480) && f.Interlaced == !_UseProgressiveForSd && f.FramerateNumerator == (_UseProgressiveForSd ? 60000 : 30000) && f.AspectRatio == "4:3" && f.IsPal == isPal) select f).FirstOrDefault();
            _Sd = (from f in _Formats where (f.YRes == (isPal ? 576 : 480) && f.Interlaced == !_UseProgressiveForSd && f.FramerateNumerator == (_UseProgressiveForSd ? 60000 : 30000) && f.AspectRatio == "16:9" && f.IsPal == isPal) select f).FirstOrDefault();

            // Find which format presets are available dpending on the supplied excluded format flags, and the standards for the broadcast format selected.
            _FormatPresets = new List<XDFormat>();
            // Presets are added in a fixed order, from highest resolution down to SD. A slot is
            // added only when its flag is clear and the lookup found a format.
            FormatFlags effectiveFlags = ExcludedFormats | (isPal ? ExcludedPalFormats : ExcludedNtscFormats);
            if (((int)effectiveFlags & (int)FormatFlags.FourKp60) == 0 && _4kp60 != null)
                _FormatPresets.Add(_4kp60);
            if (((int)effectiveFlags & (int)FormatFlags.FourKp30) == 0 && _4kp30 != null)
                _FormatPresets.Add(_4kp30);
            if (((int)effectiveFlags & (int)FormatFlags.Hd1080p60) == 0 && _1080p60 != null)
                _FormatPresets.Add(_1080p60);
            if (((int)effectiveFlags & (int)FormatFlags.Hd1080p30) == 0 && _1080p != null)
                _FormatPresets.Add(_1080p);
            if (((int)effectiveFlags & (int)FormatFlags.Hd1080psf30) == 0 && _1080psf30 != null)
                _FormatPresets.Add(_1080psf30);
            if (((int)effectiveFlags & (int)FormatFlags.Hd1080p24) == 0 && _1080p24 != null)
                _FormatPresets.Add(_1080p24);
            if (((int)effectiveFlags & (int)FormatFlags.Hd1080psf24) == 0 && _1080psf24 != null)
                _FormatPresets.Add(_1080psf24);
            if (((int)effectiveFlags & (int)FormatFlags.Hd1080i) == 0 && _1080i != null)
                _FormatPresets.Add(_1080i);
            if (((int)effectiveFlags & (int)FormatFlags.Hd720p) == 0 && _720p != null)
                _FormatPresets.Add(_720p);
            if (((int)effectiveFlags & (int)FormatFlags.Hd720p30) == 0 && _720p30 != null)
                _FormatPresets.Add(_720p30);
            if (((int)effectiveFlags & (int)FormatFlags.Hd720p24) == 0 && _720p24 != null)
                _FormatPresets.Add(_720p24);
            if (((int)effectiveFlags & (int)FormatFlags.StandardDefinition43) == 0 && _Sd43 != null)
                _FormatPresets.Add(_Sd43);
            if (((int)effectiveFlags & (int)FormatFlags.StandardDefinition) == 0 && _Sd != null)
                _FormatPresets.Add(_Sd);

            NotifyPropertyChanged("FormatPresets");

            // The first preset matching aspect, size, frame-rate numerator and interlacing is
            // selected. A square-pixel aspect never matches here, so such a format keeps the
            // current selection.
            foreach (XDFormat format in _FormatPresets)
            {
                bool aspectRatioMatch = false;
                if (_AspectRatioType == AspectRatioType.SixteenByNine && format.AspectRatio == "16:9")
                    aspectRatioMatch = true;
                else if (_AspectRatioType == AspectRatioType.FourByThree && format.AspectRatio == "4:3")
                    aspectRatioMatch = true;

                if (aspectRatioMatch && _XRes == format.XRes && _YRes == format.YRes &&
                    _Framerate.Numerator == format.FramerateNumerator && _IsInterlaced == format.Interlaced)
                {
                    SelectedFormatPreset = format;
                    break;
                }
            }

            NotifyPropertyChanged("LabelSd");
            NotifyPropertyChanged("LabelSd43");
            NotifyPropertyChanged("Label4kp60");
            NotifyPropertyChanged("Label4kp30");
            NotifyPropertyChanged("Label1080p60");
            NotifyPropertyChanged("Label1080p30");
            NotifyPropertyChanged("Label1080i");
            NotifyPropertyChanged("Label720p");
            NotifyPropertyChanged("IsNtscSelected");
            NotifyPropertyChanged("IsPalSelected");
            ProcessResolutionChanges();
            ProcessFramerateChanges();
            // The saved position is reapplied only when it is above 0 and still inside the new
            // list. For example, if 1080i was third under NTSC, the third preset under PAL is
            // selected.
            if (savedIndex > 0 && savedIndex < _FormatPresets.Count)
                SelectedFormatPreset = _FormatPresets[savedIndex];
        }
        protected override void ProcessInterlacedChanges()
        {
            base.ProcessInterlacedChanges();
            // Interlacing and resolution changes both end in an unforced preset match.
            ProcessFormatChange();
        }
        protected override void ProcessResolutionChanges()
        {
            base.ProcessResolutionChanges();
            ProcessFormatChange();
        }
        protected void ProcessFormatChange(bool forceToPreset = false)
        {
            // Every preset is checked and no break is taken, so the last one matching all seven
            // fields wins.
            XDFormat savedFormat = SelectedFormatPreset;
            if (forceToPreset)
                SelectedFormatPreset = null;
            foreach (XDFormat format in _FormatPresets)
            {
                if (format.XRes == XRes && format.YRes == YRes && format.Interlaced == IsInterlaced && format.IsPsF == IsPsf &&
                    format.FramerateNumerator == Framerate.Numerator && format.FramerateDenominator == Framerate.Denominator && format.AspectRatio == AspectRatioString)
                {
                    SelectedFormatPreset = format;
                }
            }
            // With no match, the previous selection is kept if there was one, otherwise the first
            // preset. For example, a forced rematch that finds nothing restores the preset held
            // before the call. Only an empty preset list leaves nothing selected.
            if (SelectedFormatPreset == null && _FormatPresets.Count() > 0)
            {
                // Not sure if this is the best thing, but better than having nothing selected.
                if (savedFormat != null)
                    SelectedFormatPreset = savedFormat;
                else
                    SelectedFormatPreset = _FormatPresets[0];
            }
        }
        protected VideoFramerate GetFramerateFromXdFormat(XDFormat format)
        {
            // The format's exact numerator and denominator are looked up in SupportedFramerates.
            // If there is no entry, the 30000/1001 entry is returned instead.
            IEnumerable<VideoFramerate> framerates = SupportedFramerates.Where(f => f.Denominator == format.FramerateDenominator && f.Numerator == format.FramerateNumerator);
            if (framerates.Count() < 1)
                return SupportedFramerates.Where(f => f.Numerator == 30000 && f.Denominator == 1001).FirstOrDefault();
            else
                return framerates.First();
        }
    }
}
