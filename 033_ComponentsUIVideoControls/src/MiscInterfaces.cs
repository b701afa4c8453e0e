/*
 * Declares the contracts that video controls share: transition selection, crosspoint rows, VU
 * meters, deck transport, autocomplete providers and bin items. It also defines delegates for
 * router changes and enums naming processing-amp targets and audio and video tee endpoints.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Xml.Linq;
using Components.UI.Controls;
using Components.UI.VideoControls.Interfaces;

namespace Components.UI.VideoControls
{
    /// <summary>
    /// Exposes the dependency properties for transition name and path, so callers can bind them
    /// through SetBinding, whose signature matches the WPF element method.
    /// </summary>
    public interface ISelectsTransition
    {
        event EventHandler<TransitionDirectionChangedEventArgs> TransitionDirectionChanged;

        string TransitionName { get; set; }
        string TransitionPath { get; set; }
        eTransitionTypes TransitionType { get; set; }

        DependencyProperty GetTransitionNameProperty();
        DependencyProperty GetTransitionPathProperty();
        void ToggleReverse();
        void TogglePingPong();
        BindingExpressionBase SetBinding(DependencyProperty dp, BindingBase binding);
    }
    public interface IHasCrosspointRows
    {
        event EventHandler<CrosspointRowChangedSourceEventArgs> CrosspointSourceChanged;
        ICrosspointRow GetRow(int index);
        /// <summary>
        /// Reports a row's source through two out values rather than a returned object.
        /// </summary>
        void GetCrosspointSource(int rowIndex, out int sourceType, out int sourceIndex);
    }

    public interface ICrosspointRow
    {
        string DisplayName { get; set; }
    }

    /// <summary>
    /// AddSlave, RemoveSlave and ClearSlaves manage other IVUControl instances attached to this
    /// one.
    /// </summary>
    public interface IVUControl
    {
        void UpdateVU(int index, double value);
        void AddSlave(IVUControl slave);
        void RemoveSlave(IVUControl slave);
        void ClearSlaves();
        int UpdateRender();
        void ClearVU();
        bool IsSlave { get; set; }
    }

    public interface IXmlMessageReceiver
    {
        void ReceiveXml(XElement xml);
    }
    public interface IHasDeck
    {
        void DeckPrevClip();
        void DeckNextClip();
        void DeckStop();
        void DeckPlay();

        bool HasPlayback { get; }
        double Maximum { get; }
        double Minimum { get; }
        double FrameRate { get; }
        Brush WarningColor { get; }
        TimeCodeDisplay MasterTimeCodeDisplay { get; }
        string ShortcutsPrefix { get; }

        ImageSource Thumbnail { get; }

    }
    public interface IAutoAppendDataProvider
    {
        string GetAppendText(string textPattern, string firstMatch);
    }
    public interface IAutoCompleteDataProvider
    {
        IEnumerable<string> GetItems(string textPattern, int cursorPos);
    }
    /// <summary>
    /// Takes the cursor by ref so the provider can move it after producing the new text.
    /// </summary>
    public interface IAutoMultipartDataProvider
    {
        string GetText(string textPattern, string firstMatch, ref int cursorPos);
    }
    /// <summary>
    /// CgState implements this interface. Its Index, ThumbnailFile, HasConfigure and HasAdd setters
    /// ignore the value, so assigning those through the interface can have no effect.
    /// </summary>
    public interface IBinDataItem : INotifyPropertyChanged
    {
        int Index { get; set; }
        string Alias { get; set; }
        string Filename { get; set; }
        string ToolTipText { get; set; }
        string ThumbnailFile { get; set; }
        ImageSource IconImageSource { get; set; }
        bool HasConfigure { get; set; }
        bool HasClear { get; set; }
        bool HasAdd { get; set; }
        bool CacheThumbnails { get; }
        void Clear();
    }
    public interface I_PreviewHandler
    {
        void OnPreviewLoaded(object sender, EventArgs e);
    }
    public delegate void RouterMappingsChangedDelegate(int inputN, int outputN, string[] inputNames);
    public delegate void RouterRenameInputDelegate(int hwInputNo, string swLongName, string swShortName, string audioLongName);
    public enum ProcampType
    {
        Input,
        VirtualInput,
        Output,
        Main,
        Vga,
        Preview,
        FrameBuffer
    }
    /// <summary>
    /// None is -1, so NDI_1 is 0 and Count is 9. NDI_IN and TIA_NONE are other names for NDI_1 and
    /// None.
    /// </summary>
    public enum TeeInID_Audio
    {
        None = -1,
        NDI_1,
        NDI_2,
        NDI_3,
        NDI_4,
        NDI_5,
        NDI_6,
        NDI_7,
        NDI_8,
        NDI_9,
        Count,
        NDI_IN = NDI_1,
        TIA_NONE = None
    }
    /// <summary>
    /// Same numbering as the input ids: AudCtrl_1 is 0, Count is 9, and SWITCHER_IN is another name
    /// for AudCtrl_1.
    /// </summary>
    public enum TeeOutID_Audio
    {
        None = -1,
        AudCtrl_1,
        AudCtrl_2,
        AudCtrl_3,
        AudCtrl_4,
        AudCtrl_5,
        AudCtrl_6,
        AudCtrl_7,
        AudCtrl_8,
        AudCtrl_9,
        Count,
        SWITCHER_IN = AudCtrl_1
    }
    /// <summary>
    /// Mirrors the audio input ids. TI_NONE and TEE_VID_INID_NONE both equal None, which is -1.
    /// </summary>
    public enum TeeInID_Video
    {
        None = -1,
        NDI_1,
        NDI_2,
        NDI_3,
        NDI_4,
        NDI_5,
        NDI_6,
        NDI_7,
        NDI_8,
        NDI_9,
        Count,
        NDI_IN = NDI_1,
        TI_NONE = None,
        TEE_VID_INID_NONE = None
    }
}
