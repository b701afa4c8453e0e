using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Components.UI.VideoControls;
using Framework.UI.Video.Switcher.DisplaySettings;

namespace Modules.UI
{
	public partial class TCHDLive
	{
		public partial class TcWndproc
		{
			[DllImport("user32.dll")]
			private static extern IntPtr SetCursor(IntPtr hCursor);

			/// <summary>
			/// The mouse over the native previews, replayed on the window's thread: hover over a
			/// preview, its gear (the GearLength square at its top left) and its audio slider (the
			/// AudioSliderWidth strip at its right edge); a press on the gear opens its config, a
			/// press on the slider drags it until the button is released. lParam holds client
			/// coordinates, x in the low 16 bits and y in the next 16, as the previews' Rectangle.
			/// </summary>
			private void ProcessWindowsMessage(int msg, IntPtr wParam, IntPtr lParam)
			{
				if (_tchd == null || _tchd.m_PreviewRECTS == null)
					return;

				long param = (long)lParam;
				Point point = new Point(param & 0xFFFF, (param >> 16) & 0xFFFF);
				bool overSlider = false;

				switch (msg)
				{
					case WM_MOUSEMOVE:
						foreach (OpenGLPreview preview in _tchd.m_PreviewRECTS)
						{
							if (preview.VideoSource == null)
								continue;
							WindowSettings settings = preview.VideoSource.WindowSettings;
							Rect rect = preview.Rectangle;
							bool over = preview.IsVisible && rect.Contains(point);
							settings.IsMouseOver = over;
							settings.IsMouseOverGear = over
								&& new Rect(rect.Left, rect.Top, preview.GearLength, preview.GearLength).Contains(point);
							settings.IsMouseOverSlider = over
								&& settings.SupportsAudioSlider != WindowSettings.AudioSliderType.None
								&& new Rect(rect.Right - preview.AudioSliderWidth, rect.Top,
									preview.AudioSliderWidth, rect.Height).Contains(point);

							if (settings.IsDraggingAudioSlider && rect.Height > 0)
							{
								// Moves are summed and applied at most every 20 ms,
								// so the mixer is not flooded.
								_audioSliderAccumulatedDelta +=
									(float)((point.Y - _mouseDownLocation.Y) / rect.Height);
								if ((DateTime.Now - _lastSliderUpdate).TotalMilliseconds >= 20)
								{
									settings.AudioSliderPosition += _audioSliderAccumulatedDelta;
									_audioSliderAccumulatedDelta = 0.0f;
									_lastSliderUpdate = DateTime.Now;
								}
							}
							overSlider |= settings.IsMouseOverSlider || settings.IsDraggingAudioSlider;
						}
						_mouseDownLocation = point;
						SetCursorOnce(overSlider ? _NSCursor : IntPtr.Zero);
						break;

					case WM_LBUTTONDOWN:
					case WM_WELLEDEX_LBUTTONDOWN:
						foreach (OpenGLPreview preview in _tchd.m_PreviewRECTS)
						{
							if (preview.VideoSource == null || !preview.IsVisible
								|| !preview.Rectangle.Contains(point))
								continue;
							WindowSettings settings = preview.VideoSource.WindowSettings;
							settings.IsMousingDown = true;
							if (settings.IsMouseOverGear)
							{
								preview.TriggerGearClick();
							}
							else if (settings.IsMouseOverSlider)
							{
								settings.IsDraggingAudioSlider = true;
								_isDraggingAnyAudioSlider = true;
								_audioSliderAccumulatedDelta = 0.0f;
								_mouseDownLocation = point;
								SetCapture(new WindowInteropHelper(_tchd).Handle);
							}
						}
						break;

					case WM_LBUTTONUP:
					case WM_WELLEDEX_LBUTTONUP:
						if (_isDraggingAnyAudioSlider)
							ReleaseCapture();
						HandleTcMouseUp();
						SetCursorOnce(IntPtr.Zero);
						break;

					case WM_MOUSELEAVE:
						if (!_isDraggingAnyAudioSlider)
						{
							foreach (OpenGLPreview preview in _tchd.m_PreviewRECTS)
								if (preview.VideoSource != null)
									preview.VideoSource.WindowSettings.IsMouseOver = false;
						}
						break;
				}
			}

			/// <summary>Sets the cursor when it changes; zero leaves it to the window (the arrow).</summary>
			private void SetCursorOnce(IntPtr cursor)
			{
				if (cursor == IntPtr.Zero)
					cursor = _ArrowCursor;
				if (cursor == _LastCursorSet)
					return;
				_LastCursorSet = cursor;
				SetCursor(cursor);
			}
		}
	}
}
