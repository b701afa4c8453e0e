/*
 * A frame-number slider control that keeps values in seconds in step with its frame values. Value,
 * Minimum and Maximum are frame counts. Their change callbacks divide by FrameRate to fill
 * CurrentTime, MinTime and MaxTime, and a FrameRate change recomputes all three. A FrameRate of
 * zero falls back to 29.97. The mouse handlers hide the cursor while a button is pressed and on
 * release put the pointer back at the height where the press began.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Components.UI.Controls
{
	/// <summary>
	/// Interaction logic for FrameSlider.xaml
	/// </summary>
	public partial class FrameSlider : UserControl
	{
		/// <summary>
		/// A Value change refreshes CurrentTime. For example, Value 60 at 29.97 frames per second
		/// gives about 2.002 seconds.
		/// </summary>
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(int), typeof(FrameSlider), new UIPropertyMetadata(0, new PropertyChangedCallback(ValueChangedCallback)));

		/// <summary>
		/// Derived from Value. It has no callback, so setting it directly does not change Value.
		/// </summary>
		public static readonly DependencyProperty CurrentTimeProperty = DependencyProperty.Register("CurrentTime", typeof(double), typeof(FrameSlider), new UIPropertyMetadata(0.0));

		/// <summary>
		/// Minimum and Maximum share one callback that recomputes both MinTime and MaxTime. Neither
		/// is coerced, so Minimum may exceed Maximum and Value is not clamped to them.
		/// </summary>
		public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(int), typeof(FrameSlider), new UIPropertyMetadata(0, new PropertyChangedCallback(MinMaxChangedCallback)));
		
		public static readonly DependencyProperty MinTimeProperty = DependencyProperty.Register("MinTime", typeof(double), typeof(FrameSlider), new UIPropertyMetadata(0.0));

		public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(int), typeof(FrameSlider), new UIPropertyMetadata(0, new PropertyChangedCallback(MinMaxChangedCallback)));

		public static readonly DependencyProperty MaxTimeProperty = DependencyProperty.Register("MaxTime", typeof(double), typeof(FrameSlider), new UIPropertyMetadata(0.0));

		/// <summary>
		/// UseCutFrame and CutPoint have no callbacks, and nothing in this class reads them.
		/// </summary>
		public static readonly DependencyProperty UseCutFrameProperty = DependencyProperty.Register("UseCutFrame", typeof(bool), typeof(FrameSlider), new UIPropertyMetadata(false));

		public static readonly DependencyProperty CutPointProperty = DependencyProperty.Register("CutPoint", typeof(int), typeof(FrameSlider), new UIPropertyMetadata(0));

		/// <summary>
		/// Defaults to 29.97, the same figure every callback substitutes when FrameRate is zero,
		/// which avoids dividing by zero.
		/// </summary>
		public static readonly DependencyProperty FrameRateProperty = DependencyProperty.Register("FrameRate", typeof(double), typeof(FrameSlider), new UIPropertyMetadata(29.97, new PropertyChangedCallback(FrameRateChangedCallback)));

		public int Value
		{
			get
			{
				return (int)GetValue(ValueProperty);
			}

			set
			{
				SetValue(ValueProperty, value);
			}
		}

		public double CurrentTime
		{
			get
			{
				return (double)GetValue(CurrentTimeProperty);
			}

			set
			{
				SetValue(CurrentTimeProperty, value);
			}
		}
		public int Minimum
		{
			get
			{
				return (int)GetValue(MinimumProperty);
			}

			set
			{
				SetValue(MinimumProperty, value);
			}
		}

		public double MinTime
		{
			get
			{
				return (double)GetValue(MinTimeProperty);
			}

			set
			{
				SetValue(MinTimeProperty, value);
			}
		}

		public int Maximum
		{
			get
			{
				return (int)GetValue(MaximumProperty);
			}

			set
			{
				SetValue(MaximumProperty, value);
			}
		}

		public double MaxTime
		{
			get
			{
				return (double)GetValue(MaxTimeProperty);
			}

			set
			{
				SetValue(MaxTimeProperty, value);
			}
		}

		public bool UseCutFrame
		{
			get
			{
				return (bool)GetValue(UseCutFrameProperty);
			}

			set
			{
				SetValue(UseCutFrameProperty, value);
			}
		}

		public int CutPoint
		{
			get
			{
				return (int)GetValue(CutPointProperty);
			}

			set
			{
				SetValue(CutPointProperty, value);
			}
		}

		public double FrameRate
		{
			get
			{
				return (double)GetValue(FrameRateProperty);
			}

			set
			{
				SetValue(FrameRateProperty, value);
			}
		}

		/// <summary>
		/// Screen position, in Windows Forms pixel coordinates, recorded at mouse-down. Only its Y
		/// is read, in OnMouseUp.
		/// </summary>
		private System.Drawing.Point mousepoint = new System.Drawing.Point(0, 0);

		public FrameSlider( )
		{
			InitializeComponent( );
		}

		private static void ValueChangedCallback( object sender , DependencyPropertyChangedEventArgs e )
		{
			FrameSlider slider = sender as FrameSlider;
			if(slider == null)
			{
				return;
			}

			// The int Value is promoted to double, so nothing is truncated. Value 45 at FrameRate
			// 30 gives 1.5 seconds.
			if(slider.FrameRate != 0)
			{
				slider.CurrentTime = slider.Value / slider.FrameRate;
			}
			else
			{
				slider.CurrentTime = slider.Value / 29.97;
			}
		}

		private static void MinMaxChangedCallback( object sender , DependencyPropertyChangedEventArgs e )
		{
			FrameSlider slider = sender as FrameSlider;
			if(slider == null)
			{
				return;
			}

			if(slider.FrameRate != 0)
			{
				slider.MinTime = slider.Minimum / slider.FrameRate;
				slider.MaxTime = slider.Maximum / slider.FrameRate;
			}
			else
			{
				slider.MinTime = slider.Minimum / 29.97;
				slider.MaxTime = slider.Maximum / 29.97;
			}
		}

		/// <summary>
		/// A rate change rescales all three times at once. For example, Maximum 300 at 25 frames
		/// per second gives a MaxTime of 12 seconds.
		/// </summary>
		private static void FrameRateChangedCallback( object sender , DependencyPropertyChangedEventArgs e )
		{
			FrameSlider slider = sender as FrameSlider;
			if(slider == null)
			{
				return;
			}

			if(slider.FrameRate != 0)
			{
				slider.CurrentTime = slider.Value / slider.FrameRate;
				slider.MinTime = slider.Minimum / slider.FrameRate;
				slider.MaxTime = slider.Maximum / slider.FrameRate;
			}
			else
			{
				slider.CurrentTime = slider.Value / 29.97;
				slider.MinTime = slider.Minimum / 29.97;
				slider.MaxTime = slider.Maximum / 29.97;
			}
		}

		/// <summary>
		/// Hides the cursor during the press and stores the screen position where the press began.
		/// </summary>
		private void OnMouseDown(object sender , MouseButtonEventArgs e)
		{
			FrameSlider slider = sender as FrameSlider;
			if(slider == null)
			{
				return;
			}

			slider.Cursor = Cursors.None;

			slider.mousepoint = System.Windows.Forms.Cursor.Position;
		}

		/// <summary>
		/// Keeps the pointer's current X but restores the Y from the press, so the pointer ends at
		/// its original height, then shows the horizontal-resize cursor again.
		/// </summary>
		private void OnMouseUp(object sender , MouseButtonEventArgs e)
		{
			FrameSlider slider = sender as FrameSlider;
			if(slider == null)
			{
				return;
			}

			System.Drawing.Point pt = System.Windows.Forms.Cursor.Position;
			pt.Y = slider.mousepoint.Y;

			System.Windows.Forms.Cursor.Position = pt;

			slider.Cursor = Cursors.SizeWE;
		}

		/// <summary>
		/// Shows the horizontal-resize cursor on entry. The cursor is left unchanged only when both
		/// the left and right buttons are held.
		/// </summary>
		private void OnMouseEnter(object sender, MouseEventArgs e)
		{
			FrameSlider slider = sender as FrameSlider;
			if(slider == null)
			{
				return;
			}

			if( (e.LeftButton != MouseButtonState.Pressed) ||
				(e.RightButton != MouseButtonState.Pressed) )
			{
				slider.Cursor = Cursors.SizeWE;
			}
		}
	}
}
