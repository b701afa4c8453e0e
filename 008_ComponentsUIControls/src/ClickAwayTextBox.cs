/*
 * A text box that takes mouse capture while it is being edited, so that a click outside it ends
 * editing. A click, or focus arriving by keyboard, enters editing: the current text is saved, all
 * of it is selected and the box captures the mouse. Return or Tab exits and keeps the text. Escape
 * exits and restores the saved text. A mouse release outside the box's bounds also exits. Every
 * exit releases capture and hands logical focus to the nearest focusable ancestor. Losing focus
 * raises FinishedEditing and then runs the bound command. The m_IsEntered flag lets delayed
 * recapture happen only while editing is active.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Components.UI.Controls
{
	/// <summary>
	/// Event data giving the direction focus moved when editing finished; the parameterless
	/// constructor uses Next.
	/// </summary>
	public class FinishedEditingEventArgs : EventArgs
	{
		private FocusNavigationDirection m_Direction;

		public FinishedEditingEventArgs(FocusNavigationDirection direction)
		{
			Direction = direction;
		}

		public FinishedEditingEventArgs()
		{
			Direction = FocusNavigationDirection.Next;
		}

		public FocusNavigationDirection Direction
		{
			get { return m_Direction; }
			set { m_Direction = value; }
		}
	}

	public class ClickAwayTextBox : TextBox, ICommandSource
	{
		public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(ClickAwayTextBox), new PropertyMetadata((PropertyChangedCallback)null));
		public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(ClickAwayTextBox), new PropertyMetadata((PropertyChangedCallback)null));
		public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(ClickAwayTextBox), new PropertyMetadata((PropertyChangedCallback)null));
		/// <summary>
		/// Text saved by EnterTextBox and written back by ExitTextBox(true). It stays null until
		/// the box is first entered.
		/// </summary>
		private string m_EscapeString = null;
		/// <summary>
		/// True from EnterTextBox until ExitTextBox; the delayed recapture timer checks it so that
		/// capture is not taken again after editing has ended.
		/// </summary>
		private bool m_IsEntered = false;

		[DllImport("user32", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
		internal static extern IntPtr SetFocus(IntPtr hwnd); 

		public event EventHandler<FinishedEditingEventArgs> FinishedEditing;

		static ClickAwayTextBox()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ClickAwayTextBox), new FrameworkPropertyMetadata(typeof(ClickAwayTextBox)));
		}

		/// <summary>
		/// Initializes the <see cref="ClickAwayTextBox"/> class.
		/// </summary>
		public ClickAwayTextBox()
		{
			PreviewMouseUp += new MouseButtonEventHandler(ClickAwayTextBox_PreviewMouseUp);
			PreviewMouseDown += new MouseButtonEventHandler(ClickAwayTextBox_PreviewMouseDown);
			PreviewKeyDown += new KeyEventHandler(ClickAwayTextBox_PreviewKeyDown);
			MouseDown += new MouseButtonEventHandler(ClickAwayTextBox_MouseDown);
			MouseUp += new MouseButtonEventHandler(ClickAwayTextBox_MouseUp);
			GotFocus += OnGotFocus;
			LostFocus += OnLostFocus;
			IsEnabled = true; 
			this.TextChanged += new TextChangedEventHandler(ClickAwayTextBox_TextChanged);
		}

		private void ClickAwayTextBox_MouseUp(object sender, MouseButtonEventArgs e)
		{
			RegainMouseCapture(); 
		}

		private void ClickAwayTextBox_MouseDown(object sender, MouseButtonEventArgs e)
		{

		}

		/// <summary>
		/// Typing while focused takes capture again, so mouse input keeps being routed to this
		/// element during editing.
		/// </summary>
		private void ClickAwayTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			if(IsFocused)
			{
				Mouse.Capture(this,CaptureMode.Element);
			}
		}

		/// <summary>
		/// Marking these keys handled keeps Tab from moving focus by default navigation and keeps
		/// Return and Escape out of the text.
		/// </summary>
		private void ClickAwayTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if(e.Key == Key.Return || e.Key == Key.Return || e.Key == Key.Tab )
			{
				ExitTextBox(false);
				e.Handled = true; 
			}

			if(e.Key == Key.Escape)
			{
				ExitTextBox(true);
				e.Handled = true;
			} 
		}

		private void ClickAwayTextBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
		}

		/// <summary>
		/// There are three cases. Without capture, the first click enters editing. With capture, a
		/// release outside the bounds exits and keeps the text. A release inside keeps editing and
		/// takes capture back after a short delay.
		/// </summary>
		private void ClickAwayTextBox_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			if(this != Mouse.Captured)
			{
				EnterTextBox();
				e.Handled = true; 
			}
			else if(!IsMouseReallyOver())
			{
				ExitTextBox(false);
				e.Handled = true; 
			}
			else
			{
				RegainMouseCapture(); 
			}
		}

		private void EnterTextBox()
		{
			m_IsEntered = true; 

			// Capture is taken before Focus so that OnGotFocus sees the box as captured and does
			// not enter a second time, which would overwrite m_EscapeString.
			Mouse.Capture(this, CaptureMode.Element);
			
			m_EscapeString = Text;
			Focus();
			SelectAll();
		}

		private void ExitTextBox(bool cancel)
		{
			m_IsEntered = false; 

			if(cancel)
			{
				Text = m_EscapeString; 
			}

			Mouse.Capture(this, CaptureMode.None);

			// Walks up the logical parents to the first focusable one. If none is found, parent
			// ends as null and the scope's focused element is cleared.
			FrameworkElement parent = (FrameworkElement)Parent;
			while(parent != null && !parent.Focusable)
			{
				parent = (FrameworkElement)parent.Parent;
			}

			FocusManager.SetFocusedElement(FocusManager.GetFocusScope(this), parent); 
		}

		/// <summary>
		/// Covers focus that arrives without a click, such as Tab. When EnterTextBox calls Focus
		/// itself, capture is already held, so nothing repeats.
		/// </summary>
		protected void OnGotFocus(object sender, RoutedEventArgs e)
		{
			if(this != Mouse.Captured)
			{
				EnterTextBox();
			}
		}

		protected void OnLostFocus(object sender, RoutedEventArgs e)
		{
			ProcessLostFocus(true);
		}

		/// <summary>
		/// OnLostFocus always passes true, so subscribers currently always get Next. A
		/// RoutedCommand is checked and run against CommandTarget; any other ICommand gets only the
		/// parameter.
		/// </summary>
		private void ProcessLostFocus(bool next)
		{
			if(FinishedEditing != null)
			{
				if(next)
				{
					FinishedEditing(this, new FinishedEditingEventArgs(FocusNavigationDirection.Next));
				}
				else
				{
					FinishedEditing(this, new FinishedEditingEventArgs(FocusNavigationDirection.Previous));
				}
			}

			ICommand command = this.Command;
			object parameter = this.CommandParameter;
			IInputElement element = this.CommandTarget;
			RoutedCommand routedCommand = command as RoutedCommand;
			if(routedCommand != null)
			{
				if(routedCommand.CanExecute(parameter, element))
				{
					routedCommand.Execute(parameter, element);
				}
			}
			else if(command != null && command.CanExecute(parameter))
			{
				command.Execute(parameter);
			}
		}

		/// <summary>
		/// Treats the point as local to the box, with inclusive edges. With ActualWidth 100, X =
		/// 100 counts as over the box and X = 100.5 does not.
		/// </summary>
		private bool IsMouseReallyOver()
		{
			Point pt = MouseUtilities.GetMousePosition(this);

			if(pt.X < 0 || pt.Y < 0)
			{
				return false; 
			}

			if(pt.X > this.ActualWidth || pt.Y > this.ActualHeight)
			{
				return false; 
			}

			return true;
		}

		private void RegainMouseCapture()
		{
			// Each call creates its own one-shot timer at Background priority that fires once
			// after about 100 ms and then stops itself.
			DispatcherTimer captureTimer = new DispatcherTimer(DispatcherPriority.Background);
			captureTimer.Interval = TimeSpan.FromMilliseconds(100);
			captureTimer.Tick += (captureTimerSender, args) =>
														{
															if(m_IsEntered)
															{
																Mouse.Capture(this, CaptureMode.Element);
															}

															((DispatcherTimer)captureTimerSender).Stop();
														};
			captureTimer.Start();
		}

		/// <summary>
		/// Command, CommandParameter and CommandTarget implement ICommandSource and are read only
		/// by ProcessLostFocus.
		/// </summary>
		[Bindable(true)]
		[Category("Action")]
		[Localizability(LocalizationCategory.NeverLocalize)]
		public ICommand Command
		{
			get
			{
				return (ICommand)GetValue(CommandProperty);
			}
			set
			{
				SetValue(CommandProperty, value);
			}
		}

		[Bindable(true), Category("Action")]
		[Localizability(LocalizationCategory.NeverLocalize)]
		public object CommandParameter
		{
			get
			{
				return GetValue(CommandParameterProperty);
			}
			set
			{
				SetValue(CommandParameterProperty, value);
			}
		}

		[Category("Action")]
		[Bindable(true)]
		public IInputElement CommandTarget
		{
			get
			{
				return (IInputElement)GetValue(CommandTargetProperty);
			}
			set
			{
				SetValue(CommandTargetProperty, value);
			}
		}
	}
}
