/*
 * A WPF control that shows a live-set preset thumbnail, either through a pan-and-zoom viewer or,
 * in holoset mode, by having a HolosetPreview draw into a WriteableBitmap. Changes to Scale,
 * Offset, IsHoloset and HolosetPreview all lead to UpdateHolosetPreview. It draws only when
 * holoset mode is on, updates are not suspended, a preview is set and the bitmap exists. That
 * bitmap is created only by the HolosetPreview change handler, which RefreshThumbnail also calls.
 * Size, TransformScale, HolosetScale and AspectRatio changes resize the inner elements, and the
 * first render adds hover triggers that show and hide VSEButton.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Components.UI.VideoControls;
using Framework.UI;
using Components.UI.Styles;
using Components.UI.VideoControls.Interfaces;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using Utilities.LiveSet.Compiler;
using System.Windows.Media.Animation;
using Point = System.Windows.Point;

namespace Components.UI.LiveSetControls
{
  /// <summary>
  ///   Interaction logic for Onyx_LiveSetPreset.xaml
  /// </summary>
  public partial class Onyx_LiveSetPreset : UserControl
  {
    /// <summary>
    /// Raised by GearButton_Clicked with this control as sender and empty EventArgs.
    /// </summary>
    public event EventHandler GearButtonClicked;

    #region DEPENDENCY PROPERTIES
    /// <summary>
    /// Scale and Offset share DP_ScaleOffsetChanged, so a change to either one redraws the holoset
    /// thumbnail with the current pair.
    /// </summary>
    public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register("Scale", typeof(double), typeof(Onyx_LiveSetPreset),
                                                                    new UIPropertyMetadata(0.0, DP_ScaleOffsetChanged));

    public static readonly DependencyProperty OffsetProperty = DependencyProperty.Register("Offset", typeof(Point), typeof(Onyx_LiveSetPreset),
                                                                    new UIPropertyMetadata(new Point(0,0), DP_ScaleOffsetChanged));

    /// <summary>
    /// PreviewScale and PreviewOffset have no change callback, so setting them triggers no redraw
    /// here.
    /// </summary>
    public static readonly DependencyProperty PreviewScaleProperty = DependencyProperty.Register("PreviewScale", typeof(double), typeof(Onyx_LiveSetPreset),
                                                                        new UIPropertyMetadata(0.0));

    public static readonly DependencyProperty PreviewOffsetProperty = DependencyProperty.Register("PreviewOffset", typeof(Point), typeof(Onyx_LiveSetPreset),
                                                                        new UIPropertyMetadata(new Point(0,0)));

    public static readonly DependencyProperty IsPlaceHolderProperty = DependencyProperty.Register("IsPlaceHolder", typeof(bool), typeof(Onyx_LiveSetPreset),
                                                                        new UIPropertyMetadata(false));

    /// <summary>
    /// The coerce callback turns any Path value into null while IsHoloset is true. Changing
    /// IsHoloset does not re-coerce Path, so a value set earlier stays until Path is set again.
    /// </summary>
    public static readonly DependencyProperty PathProperty = DependencyProperty.Register("Path", typeof(string), typeof(Onyx_LiveSetPreset),
                                                                        new UIPropertyMetadata(null, null, DP_CoercePath));

    public static readonly DependencyProperty ThumbnailSourceProperty = DependencyProperty.Register("ThumbnailSource", typeof(ImageSource), typeof(Onyx_LiveSetPreset));

    public static readonly DependencyProperty ControllerProperty = DependencyProperty.Register("Controller", typeof(IPanAndZoomController), typeof(Onyx_LiveSetPreset));

    public static readonly DependencyProperty HasGearButtonProperty = DependencyProperty.Register("HasGearButton", typeof(bool), typeof(Onyx_LiveSetPreset), new PropertyMetadata(true));

    public static readonly DependencyProperty ShowTitleProperty = DependencyProperty.Register("ShowTitle", typeof(bool), typeof(Onyx_LiveSetPreset), new PropertyMetadata(true));

    /// <summary>
    /// The default of 0.1225 holds only until SizeChanged finds an explicit Width or Height and
    /// overwrites it.
    /// </summary>
    public static readonly DependencyProperty TransformScaleProperty = DependencyProperty.Register("TransformScale", typeof(double), typeof(Onyx_LiveSetPreset), new PropertyMetadata(0.1225, DP_TransformScaleChanged));

    public static readonly DependencyProperty HolosetScaleProperty = DependencyProperty.Register("HolosetScale", typeof(double), typeof(Onyx_LiveSetPreset), new PropertyMetadata(1.0, DP_HolosetScaleChanged));

    /// <summary>
    /// The default is TransformScale's default times 450: 0.1225 * 450 = 55.125, the same value
    /// DP_TransformScaleChanged gives at the default 16:9 ratio. Static fields initialise in
    /// textual order, so this line must stay below TransformScaleProperty or the lookup hits null.
    /// </summary>
    public static readonly DependencyProperty ScaledHeightProperty = DependencyProperty.Register("ScaledHeight", typeof(double), typeof(Onyx_LiveSetPreset), new PropertyMetadata(((double)TransformScaleProperty.DefaultMetadata.DefaultValue * 450)));

    public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(Onyx_LiveSetPreset),new PropertyMetadata(""));

    public static readonly DependencyProperty IsHolosetProperty = DependencyProperty.Register("IsHoloset", typeof(bool), typeof(Onyx_LiveSetPreset), new PropertyMetadata(DP_IsHolosetChanged));

    public static readonly DependencyProperty HolosetPreviewProperty = DependencyProperty.Register("HolosetPreview", typeof(HolosetPreview), typeof(Onyx_LiveSetPreset), new PropertyMetadata(DP_HolosetPreviewChanged));

    /// <summary>
    /// While true, both UpdateHolosetPreview and DP_HolosetPreviewChanged return early. There is no
    /// change callback, so clearing it does not redraw by itself; call RefreshThumbnail or change
    /// Scale or Offset afterwards.
    /// </summary>
    public static readonly DependencyProperty IsHolosetUpdateSuspendedProperty = DependencyProperty.Register("IsHolosetUpdateSuspended", typeof(bool), typeof(Onyx_LiveSetPreset));

    public static readonly DependencyProperty GearButtonMarginProperty = DependencyProperty.Register("GearButtonMargin", typeof(Thickness), typeof(Onyx_LiveSetPreset), new PropertyMetadata(new Thickness(0, 3, 3, 0)));

    /// <summary>
    /// The default 16:9 also serves as the reference ratio in the height formulas. DefaultValue
    /// divided by the current AspectRatio gives a factor of 1 at 16:9 and 4/3 at 4:3.
    /// </summary>
    public static readonly DependencyProperty AspectRatioProperty = DependencyProperty.Register("AspectRatio", typeof(double), typeof(Onyx_LiveSetPreset), new PropertyMetadata(16.0 / 9.0, DP_AspectRatioChanged));
    #endregion

    public Onyx_LiveSetPreset()
    {
      SizeChanged += Onyx_LiveSetPreset_SizeChanged;

      InitializeComponent();
    }

    /// <summary>
    /// The scale comes from the explicit Width if set, otherwise the explicit Height, relative to
    /// panZoomViewer's own size. If both are NaN, TransformScale keeps its value. Example: Width 98
    /// with a viewer width of 800 gives 98 / 800 = 0.1225.
    /// </summary>
    void Onyx_LiveSetPreset_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      if (!double.IsNaN(Width))
      {
        TransformScale = Width / panZoomViewer.Width;
      }
      else if (!double.IsNaN(Height))
      {
        TransformScale = Height / panZoomViewer.Height;
      }
    }

    public string Path
    {
      get { return ((string)this.GetValue(PathProperty)); }
      set { this.SetValue(PathProperty, value); }
    }

    public ImageSource ThumbnailSource
    {
      get { return ((ImageSource)this.GetValue(ThumbnailSourceProperty)); }
      set { this.SetValue(ThumbnailSourceProperty, value); }
    }


    public double Scale
    {
      get { return ((double)this.GetValue(ScaleProperty)); }
      set { this.SetValue(ScaleProperty, value); }
    }

    public Point Offset
    {
      get { return ((Point)this.GetValue(OffsetProperty)); }
      set { this.SetValue(OffsetProperty, value); }
    }

    public double PreviewScale
    {
      get { return ((double)this.GetValue(PreviewScaleProperty)); }
      set { this.SetValue(PreviewScaleProperty, value); }
    }

    public Point PreviewOffset
    {
      get { return ((Point)this.GetValue(PreviewOffsetProperty)); }
      set { this.SetValue(PreviewOffsetProperty, value); }
    }

    /// <summary>
    /// In holoset mode the target state is drawn at once and miliSeconds is ignored. Neither path
    /// stores offset or scale into the Offset and Scale properties.
    /// </summary>
    public void ApplyAnimation(Point offset, double scale, double miliSeconds)
    {
      if (IsHoloset)
      {
        UpdateHolosetPreview(scale, offset);
        return;
      }

      // THis called only for dynamic updating of the thumbnail
      panZoomViewer.ApplyAnimation(offset, scale, miliSeconds);
    }

    /// <summary>
    /// Set false after the first render so the hover triggers are added only once per instance;
    /// otherwise each render would stack another pair.
    /// </summary>
    private bool _firstRender = true;
    protected override void OnRender(DrawingContext drawingContext)
    {
      base.OnRender(drawingContext);

      if (!_firstRender)
      {
        return;
      }

      _firstRender = false;

      // defer to ensure background color trigger has been applied
      // this makes sure the effect doesn't appear until its ready
      DeferredAction.Create(() =>
      {
        // Mimic the EyeButton Opacity Triggers
        // It relies on the triggers from the tab to set the values back and forth

        var colorAni = new DoubleAnimationUsingKeyFrames()
        {
          BeginTime = TimeSpan.FromSeconds(0),
          Duration = TimeSpan.FromMilliseconds(10000)
        };
        // A single key frame at time zero sets the value at once. With the default HoldEnd fill it
        // stays after the 10 seconds, until the leave storyboard takes over.
        colorAni.KeyFrames.Add(new SplineDoubleKeyFrame(1, TimeSpan.FromSeconds(0)));
        // The target name is resolved in this control's name scope when the trigger fires, so the
        // XAML must contain an element named VSEButton.
        colorAni.SetValue(Storyboard.TargetNameProperty, "VSEButton");
        colorAni.SetValue(Storyboard.TargetPropertyProperty, new PropertyPath("(UIElement.Opacity)"));

        Storyboard storyboard = new Storyboard();
        storyboard.Children.Add(colorAni);

        // The trigger listens on the whole control, so hovering anywhere over the preset shows the
        // button, not just hovering over the button.
        EventTrigger eventTrigger = new System.Windows.EventTrigger(MouseEnterEvent);
        eventTrigger.Actions.Add(new BeginStoryboard { Storyboard = storyboard });
        Triggers.Add(eventTrigger);


        // Mirror of the enter animation: on mouse leave the same opacity drops to 0.
        colorAni = new DoubleAnimationUsingKeyFrames()
        {
          BeginTime = TimeSpan.FromSeconds(0),
          Duration = TimeSpan.FromMilliseconds(10000)
        };
        colorAni.KeyFrames.Add(new SplineDoubleKeyFrame(0, TimeSpan.FromSeconds(0)));
        colorAni.SetValue(Storyboard.TargetNameProperty, "VSEButton");
        colorAni.SetValue(Storyboard.TargetPropertyProperty, new PropertyPath("(UIElement.Opacity)"));

        storyboard = new Storyboard();
        storyboard.Children.Add(colorAni);

        eventTrigger = new System.Windows.EventTrigger(MouseLeaveEvent);
        eventTrigger.Actions.Add(new BeginStoryboard { Storyboard = storyboard });
        Triggers.Add(eventTrigger);
      }).Defer(TimeSpan.FromMilliseconds(200));
    }

    #region VBS Helpers
    public bool IsPlaceHolder
    {
      get { return ((bool)this.GetValue(IsPlaceHolderProperty)); }
      set { this.SetValue(IsPlaceHolderProperty, value); }
    }

    public IPanAndZoomController Controller
    {
      get { return ((IPanAndZoomController)this.GetValue(ControllerProperty)); }
      set { this.SetValue(ControllerProperty, value); }
    }

    public bool HasGearButton
    {
      get { return ((bool)this.GetValue(HasGearButtonProperty)); }
      set { this.SetValue(HasGearButtonProperty, value); }
    }

    public bool ShowTitle
    {
      get { return ((bool)this.GetValue(ShowTitleProperty)); }
      set { this.SetValue(ShowTitleProperty, value); }
    }

    public bool IsHoloset
    {
      get { return ((bool)this.GetValue(IsHolosetProperty)); }
      set { this.SetValue(IsHolosetProperty, value); }
    }

    public HolosetPreview HolosetPreview
    {
      get { return (HolosetPreview)GetValue(HolosetPreviewProperty); }
      set { SetValue(HolosetPreviewProperty, value); }
    }

    public double TransformScale
    {
      get { return (double)GetValue(TransformScaleProperty); }
      set { SetValue(TransformScaleProperty, value); }
    }

    public double HolosetScale
    {
      get { return (double)GetValue(HolosetScaleProperty); }
      set { SetValue(HolosetScaleProperty, value); }
    }

    public string Title
    {
      get { return (string)GetValue(TitleProperty); }
      set { SetValue(TitleProperty, value); }
    }

    public double ScaledHeight
    {
      get { return (double)GetValue(ScaledHeightProperty); }
      set { SetValue(ScaledHeightProperty, value); }
    }

    /// <summary>
    /// Outside holoset mode this does nothing. Otherwise it reruns the HolosetPreview handler with
    /// empty event args, which the handler ignores, so the bitmap is created if missing and then
    /// redrawn.
    /// </summary>
    public void RefreshThumbnail()
    {
      // redraw thumbnail
      if (!IsHoloset)
      {
        return;
      }

      // refresh
      DP_HolosetPreviewChanged(this, new DependencyPropertyChangedEventArgs());
    }

    public bool IsHolosetUpdateSuspended
    {
      get { return (bool)GetValue(IsHolosetUpdateSuspendedProperty); }
      set { SetValue(IsHolosetUpdateSuspendedProperty, value); }
    }

    public Thickness GearButtonMargin
    {
      get { return (Thickness)GetValue(GearButtonMarginProperty); }
      set { SetValue(GearButtonMarginProperty, value); }
    }

    public double AspectRatio
    {
      get { return (double)GetValue(AspectRatioProperty); }
      set { SetValue(AspectRatioProperty, value); }
    }

    /// <summary>
    /// Marking the routed event handled stops the click from bubbling to parent elements; listeners
    /// learn of it only through GearButtonClicked.
    /// </summary>
    private void GearButton_Clicked(object sender, RoutedEventArgs e)
    {
      e.Handled = true;
      if (GearButtonClicked != null)
        GearButtonClicked(this, new EventArgs());
    }
    #endregion

    /// <summary>
    /// Draws with the given scale and offset rather than the properties, so ApplyAnimation can pass
    /// a target state. It returns quietly at each missing piece: holoset off, suspended, no
    /// preview, no WriteableBitmap in the image, or no output state.
    /// </summary>
    private void UpdateHolosetPreview(double scale, Point offset)
    {
      if (!IsHoloset || IsHolosetUpdateSuspended)
      {
        return;
      }

      var bitmapHoloThumb = holoThumbImage.Source as WriteableBitmap;
      if (HolosetPreview == null || bitmapHoloThumb == null)
      {
        return;
      }

      // Update if we're doing holoset and we're not suspended
      var outputState = HolosetPreview.GetOutputState("thumbnail");
      if (outputState == null)
      {
        return;
      }
      HolosetPreview.Update(scale, offset, outputState, bitmapHoloThumb, false);
    }

    private static void DP_TransformScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = (Onyx_LiveSetPreset)d;
      // A LayoutTransform also shrinks the size used in layout, so parent panels reserve the
      // scaled size rather than the unscaled one.
      control.scalePanel.LayoutTransform = new ScaleTransform((double)e.NewValue, (double)e.NewValue);

      // Example: TransformScale 0.1225 at 16:9 gives 450 * 1 * 0.1225 = 55.125; at 4:3 it gives
      // 450 * 4/3 * 0.1225 = 73.5. This runs only on TransformScale changes, not when AspectRatio
      // changes.
      control.ScaledHeight = 450 * ((double)AspectRatioProperty.DefaultMetadata.DefaultValue / control.AspectRatio) * (double)e.NewValue;
    }

    private static void DP_HolosetScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = (Onyx_LiveSetPreset)d;
      // At 16:9 the box is 98 by 55 times HolosetScale; a scale of 2 gives 196 by 110. At 4:3 the
      // height becomes 55 * 4/3 * 2, about 146.7.
      control.holosetViewbox.Width = 98 * (double)e.NewValue;
      control.holosetViewbox.Height = 55 * ((double)AspectRatioProperty.DefaultMetadata.DefaultValue / control.AspectRatio) * (double)e.NewValue;
    }

    private static void DP_IsHolosetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = (Onyx_LiveSetPreset)d;

      // This only redraws. The bitmap may already exist, because DP_HolosetPreviewChanged creates
      // it whether or not IsHoloset is set.
      control.UpdateHolosetPreview(control.Scale, control.Offset);
    }

    private static void DP_HolosetPreviewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = (Onyx_LiveSetPreset)d;

      // Update only if a thumbnail preview exists and we're doing holoset and we're not suspended
      if (control.HolosetPreview == null || control.IsHolosetUpdateSuspended)
      {
        return;
      }

      // init bitmap
      if (control.holoThumbImage.Source == null)
      {
        // The output state's pixel size sets the bitmap size. Once Source is set, later calls skip
        // this block and reuse the bitmap at its first size.
        var outputState = control.HolosetPreview.GetOutputState("thumbnail");
        if (outputState == null)
        {
          return;
        }

        // init bitmap of the correct size
        if (control.holoThumbImage.Source == null)
        {
          // Bgra32 at 96 dpi makes one pixel equal one device-independent unit, so the image's
          // natural size matches the output state.
          control.holoThumbImage.Source = new WriteableBitmap(outputState.Width, outputState.Height, 96, 96, PixelFormats.Bgra32, null);
        }
      }

      // update preview immediately
      control.UpdateHolosetPreview(control.Scale, control.Offset);
    }

    private static void DP_AspectRatioChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = (Onyx_LiveSetPreset)d;

      // Update size accordingly to accomodate correct aspect ratio.
      control.panZoomViewer.Height = control.panZoomViewer.Width / (double)e.NewValue;
      // Heights follow the fixed widths; for example, a width of 800 at 16:9 gives 450, and at 4:3
      // gives 600.
      control.preset.Height = control.preset.Width / (double)e.NewValue;
    }

    private static object DP_CoercePath(DependencyObject d, object baseValue)
    {
      //Coerce this to null when out xml path when holoset is being enforced
      //When set to path, force creation of holoset text when enforcing holoset thus the coercion
      var control = (Onyx_LiveSetPreset)d;
      // Outside holoset mode the path passes through unchanged; in holoset mode it is forced to
      // null.
      if (!control.IsHoloset)
      {
        return baseValue;
      }
      return null;
    }

    private static void DP_ScaleOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = (Onyx_LiveSetPreset)d;
      control.UpdateHolosetPreview(control.Scale, control.Offset);
    }
  }
}
