/*
 * Implements a combo-style control. Its main button shows a preview of the selected live set, and
 * clicking it opens a popup with a thumbnail list of live sets. Most state sits in dependency
 * properties for the markup to bind to. The code-behind keeps the preview sized to the control,
 * scales the popup list from the popup width and starts or stops a border animation. Picking an
 * item in the list updates the preview title, closes the popup and raises SelectionChanged, and
 * closing the popup gives focus back to the application's main window.
 */
using Components.UI.Controls;
using Components.UI.VideoControls.Interfaces;
using Framework.Storage.Files.Versions;
using Framework.Storage.Files.Versions.V2;
using Framework.Storage.Files.Versions.V3;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace Components.UI.LiveSetControls
{
    /// <summary>
    /// Interação lógica para Onyx_LiveSetCombo.xaml
    /// </summary>
    public partial class Onyx_LiveSetCombo : UserControl
    {
        public event EventHandler SelectionChanged;
        public event EventHandler<GearButtonEventArgs> GearButtonClicked;
        /// <summary>
        /// There is no backing field: add and remove go straight to the inner list's event, so
        /// handlers attach to the list itself and can only be attached once that named list exists
        /// after InitializeComponent.
        /// </summary>
        public event EventHandler<LiveSetPresetItemEventArgs> ItemPasted
        {
            add
            {
                _liveSetsList.ItemPasted += value;
            }
            remove
            {
                _liveSetsList.ItemPasted -= value;
            }
        }
        public event EventHandler PopupOpened;

        public Onyx_LiveSetCombo()
        {
            // Hooking the size handler before InitializeComponent works because SizeChanged is
            // raised by layout, after the named elements have been created.
            this.SizeChanged += Onyx_LiveSetCombo_LayoutUpdated;
            InitializeComponent();

            // PresetButton_Click ignores clicks while this flag is false; it starts as true here
            // and can only be changed from inside the class.
            CanOpenPopup = true;


            // A local value gives each instance its own controller; without it every control would
            // use the single default instance held in the property metadata.
            Controller = new VideoControls.Classes.PanAndZoomController
            {
                Version = "5.0",
                HasLiveSet3Features = true
            };
        }

        /// <summary>
        /// Despite its name this runs on SizeChanged. It stretches the preview to fill the control
        /// and picks the holoset scale that fits both dimensions: at 196 by 110 the ratios are
        /// 110/55 = 2 and 196/98 = 2, so the scale is 2; at 196 by 55 the smaller height ratio of 1
        /// wins.
        /// </summary>
        private void Onyx_LiveSetCombo_LayoutUpdated(object sender, SizeChangedEventArgs e)
        {
            preset.Width = this.ActualWidth;
            preset.Height = this.ActualHeight;

            preset.HolosetScale = Math.Min(this.ActualHeight / 55, this.ActualWidth / 98);
        }

        /// <summary>
        /// Exibe 'Loading...' no thumbnail e torna o controle Disabled
        /// </summary>
        public bool IsLoadingLiveset
        {
            get { return (bool)GetValue(IsLoadingLivesetProperty); }
            set { SetValue(IsLoadingLivesetProperty, value); }
        }
        public static readonly DependencyProperty IsLoadingLivesetProperty =
            DependencyProperty.Register("IsLoadingLiveset", typeof(bool), typeof(Onyx_LiveSetCombo), new UIPropertyMetadata(false));


        /// <summary>
        /// Itens do tipo LiveSetItem exibidos no controle da lista
        /// </summary>
        public ObservableCollection<LiveSetItem> PresetItems
        {
            get { return (ObservableCollection<LiveSetItem>)GetValue(PresetItemsProperty); }
            set { SetValue(PresetItemsProperty, value); }
        }
        public static readonly DependencyProperty PresetItemsProperty =
            DependencyProperty.Register("PresetItems", typeof(ObservableCollection<LiveSetItem>), typeof(Onyx_LiveSetCombo));


        /// <summary>
        /// Preset usado para exibir os 16 items do item selecionado
        /// </summary>
        public Onyx_LiveSetPreset Preset {
            get { return preset; }
        }

        /// <summary>
        /// ListBox que exibe os items no estilo miniatura de preview
        /// </summary>
        public LiveSetsList_Control LiveSetsList
        {
            get { return _liveSetsList; }
        }

        public string Path
        {
            get { return (string)GetValue(PathProperty); }
            set { SetValue(PathProperty, value); }
        }
        public static readonly DependencyProperty PathProperty =
            DependencyProperty.Register("Path", typeof(string), typeof(Onyx_LiveSetCombo), new UIPropertyMetadata(null));




        /// <summary>
        /// Thumbnail exibido no botão principal
        /// </summary>
        public System.Windows.Media.ImageSource ThumbnailSource
        {
            get { return (System.Windows.Media.ImageSource)GetValue(ThumbnailSourceProperty); }
            set { SetValue(ThumbnailSourceProperty, value); }
        }
        public static readonly DependencyProperty ThumbnailSourceProperty =
            DependencyProperty.Register("ThumbnailSource", typeof(System.Windows.Media.ImageSource), typeof(Onyx_LiveSetCombo));

        /// <summary>
        /// DP_MaximumZoomChanged reads this, and it can only forward the zoom limit when the value
        /// is the concrete PanAndZoomController type.
        /// </summary>
        public IPanAndZoomController Controller
        {
            get { return (IPanAndZoomController)GetValue(ControllerProperty); }
            set { SetValue(ControllerProperty, value); }
        }
        public static readonly DependencyProperty ControllerProperty = DependencyProperty.Register("Controller", typeof(IPanAndZoomController), typeof(Onyx_LiveSetCombo), new PropertyMetadata(new VideoControls.Classes.PanAndZoomController()));

        public double MaximumZoom
        {
            get { return (double)GetValue(MaximumZoomProperty); }
            set { SetValue(MaximumZoomProperty, value); }
        }
        /// <summary>
        /// Default is 5; the callback runs only when the value actually changes, pushing it into
        /// the current controller.
        /// </summary>
        public static readonly DependencyProperty MaximumZoomProperty = DependencyProperty.Register("MaximumZoom", typeof(double), typeof(Onyx_LiveSetCombo), new PropertyMetadata(5D, new PropertyChangedCallback(DP_MaximumZoomChanged)));


        /// <summary>
        /// Largura do popup
        /// </summary>
        public double PopupWidth
        {
            get { return (double)GetValue(PopupWidthProperty); }
            set { SetValue(PopupWidthProperty, value); }
        }
        /// <summary>
        /// Default is 90, which DP_PopupWidthChanged turns into a list scale of 90 / 800 = 0.1125.
        /// </summary>
        public static readonly DependencyProperty PopupWidthProperty =
            DependencyProperty.Register("PopupWidth", typeof(double), typeof(Onyx_LiveSetCombo), new PropertyMetadata(90D, new PropertyChangedCallback(DP_PopupWidthChanged)));


        /// <summary>
        /// Os ru00f3tulos sobre o thumbnail principal est00e3o visu00edveis
        /// </summary>
        public bool HasSettingsOnThumbnail
        {
            get { return (bool)GetValue(HasSettingsOnThumbnailProperty); }
            set { SetValue(HasSettingsOnThumbnailProperty, value); }
        }
        public static readonly DependencyProperty HasSettingsOnThumbnailProperty =
            DependencyProperty.Register("HasSettingsOnThumbnail", typeof(bool), typeof(Onyx_LiveSetCombo), new PropertyMetadata(true));


        /// <summary>
        /// Os ru00f3tulos sobre as miniaturas de preview dos presets estu00e3o visu00edveis
        /// </summary>
        public bool HasSettingsOnPresets
        {
            get { return (bool)GetValue(HasSettingsOnPresetsProperty); }
            set { SetValue(HasSettingsOnPresetsProperty, value); }
        }
        public static readonly DependencyProperty HasSettingsOnPresetsProperty =
            DependencyProperty.Register("HasSettingsOnPresets", typeof(bool), typeof(Onyx_LiveSetCombo), new PropertyMetadata(true));


        /// <summary>
        /// Indica se este pre-set seleciona um HoloSet ou faz parte de um HoloSet
        /// </summary>
        public bool IsHoloset
        {
            get { return (bool)GetValue(IsHolosetProperty); }
            set { SetValue(IsHolosetProperty, value); }
        }
        public static readonly DependencyProperty IsHolosetProperty =
            DependencyProperty.Register("IsHoloset", typeof(bool), typeof(Onyx_LiveSetCombo));
        


        /// <summary>
        /// Dados do LiveSet ativo para desenhar o preview
        /// quando for um Pre-Set que faz parte de um HoloSet ativo
        /// </summary>
        public HolosetPreview HolosetPreview
        {
            get { return (HolosetPreview)GetValue(HolosetPreviewProperty); }
            set { SetValue(HolosetPreviewProperty, value); }
        }
        public static readonly DependencyProperty HolosetPreviewProperty =
            DependencyProperty.Register("HolosetPreview", typeof(HolosetPreview), typeof(Onyx_LiveSetCombo));


        /// <summary>
        /// Fecha o Popup
        /// </summary>
        public void Close()
        {
            // Setting IsOpen to false raises the popup's Closed event, so a popup opened through
            // the button also reactivates the main window when closed here.
            popup.IsOpen = false;
        }

        /// <summary>
        /// Changing this starts or stops the AnimateBorder storyboard defined in the main button's
        /// template.
        /// </summary>
        public static DependencyProperty IsAnimatingProperty =
            DependencyProperty.Register("IsAnimating", typeof(bool), typeof(Onyx_LiveSetCombo), new PropertyMetadata(DP_IsAnimatingChanged));
        private static void DP_IsAnimatingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var value = (bool)e.NewValue;

            // Values set on other dependency object types are ignored.
            if (!(d is Onyx_LiveSetCombo))
                return;

            var control = (d as Onyx_LiveSetCombo).presetButton;

            // A missing resource key yields null, in which case the change has no visible effect.
            Storyboard sb = (Storyboard)control.Template.Resources["AnimateBorder"];
            if (sb == null)
                return;

            // Begin with isControllable set to true is what lets the later Stop call on the same
            // control halt the animation; a storyboard started as not controllable could not be
            // stopped this way.
            if (value)
                sb.Begin(control, true);
            else
                sb.Stop(control);

        }
        public bool IsAnimating {
            get { return (bool)GetValue(IsAnimatingProperty); }
            set { SetValue(IsAnimatingProperty, value); }
        }


        /// <summary>
        /// Suspende as atualizações do Preview de Preset HoloSet ativo
        /// quando uma imagem estática aparece por cima do preview original
        /// </summary>
        public bool IsHolosetUpdateSuspended
        {
            get { return (bool)GetValue(IsHolosetUpdateSuspendedProperty); }
            set { SetValue(IsHolosetUpdateSuspendedProperty, value); }
        }
        public static readonly DependencyProperty IsHolosetUpdateSuspendedProperty =
            DependencyProperty.Register("IsHolosetUpdateSuspended", typeof(bool), typeof(Onyx_LiveSetCombo));

        /// <summary>
        /// Atualiza a miniatura do item selecionado e a imagem preview no botão principal
        /// </summary>
        public void RefreshPresets()
        {
            // Non-holoset presets return without touching the list; for holosets the list redraws
            // its thumbnails.
            if (!IsHoloset) // Só Holosets devem ser atualizados
                return;

            _liveSetsList.RefreshPresets();
        }

        /// <summary>
        /// Determina se o popup pode ser aberto
        /// durante animações ou outras operações
        /// </summary>
        public bool CanOpenPopup { get; private set; }



        /// <summary>
        /// Mostra o título do item selecionado sobre o botão principal
        /// </summary>
        public bool ShowTitle
        {
            get { return (bool)GetValue(ShowTitleProperty); }
            set { SetValue(ShowTitleProperty, value); }
        }
        public static readonly DependencyProperty ShowTitleProperty =
            DependencyProperty.Register("ShowTitle", typeof(bool), typeof(Onyx_LiveSetCombo), new PropertyMetadata(true));



        private void LiveSetsList_SelectionChanged(object sender, EventArgs e)
        {
            // The title is set before the null check, so clearing the selection shows "M" on the
            // preview while leaving the popup open and raising no SelectionChanged.
            preset.Title = _liveSetsList.SelectedItem == null ? "M" : _liveSetsList.SelectedItem.Title;
                        
            if (_liveSetsList.SelectedItem == null)
                return;

            // A real selection closes the popup first, so SelectionChanged handlers already see it
            // closed.
            popup.IsOpen = false;

            if (SelectionChanged != null)
                SelectionChanged(this, new EventArgs());
        }

        private void PresetButton_Click(object sender, RoutedEventArgs e)
        {
            if (!CanOpenPopup)
                return;

            popup.IsOpen = true;
            // Removing before adding keeps exactly one subscription, so repeated clicks never make
            // one close activate the main window several times.
            popup.Closed -= ActivateMainWindowOnPopupClosed;
            popup.Closed += ActivateMainWindowOnPopupClosed;

            if (PopupOpened != null)
                PopupOpened(this, new EventArgs());
        }

        void ActivateMainWindowOnPopupClosed(object sender, EventArgs e)
        {
            // With no running application or no main window there is nothing to activate.
            if (Application.Current == null || Application.Current.MainWindow == null)
                return;

            Application.Current.MainWindow.Activate();
        }

        private static void DP_MaximumZoomChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (Onyx_LiveSetCombo)d;

            // Controllers of any other IPanAndZoomController type keep their own limit; only the
            // concrete class receives the new value.
            if (control.Controller is VideoControls.Classes.PanAndZoomController)
                ((VideoControls.Classes.PanAndZoomController)control.Controller).MaximumZoom = (double)e.NewValue;
        }

        /// <summary>
        /// Gear clicks from list items are re-raised with this control as sender and the item's own
        /// arguments passed through unchanged.
        /// </summary>
        private void List_GearButton_Clicked(object sender, GearButtonEventArgs e)
        {
            if (GearButtonClicked != null)
                GearButtonClicked(this, e);
        }

        private void GearButton_Clicked(object sender, EventArgs e)
        {
            // Handlers get null arguments for the main button's gear, so they must check e before
            // reading it.
            if (GearButtonClicked != null)
                GearButtonClicked(this, null);
        }

        private static void DP_PopupWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (Onyx_LiveSetCombo)d;
            // The scale grows linearly with the popup width: 90 gives 0.1125 and 800 gives 1; the
            // trailing multiplication by 1 leaves the value unchanged.
            control.LiveSetsList.TransformScale = (double)e.NewValue / 800 * 1;
        }
    }
}
