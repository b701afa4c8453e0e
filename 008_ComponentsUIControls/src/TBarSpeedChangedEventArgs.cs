/*
 * Immutable event data with zoom speed, horizontal and vertical pan speeds and an IsHoloset flag,
 * all set once by the constructor and read-only afterwards.
 */
using System;

namespace Components.UI.Controls
{
	public class TBarSpeedChangedEventArgs : EventArgs
	{
		 public TBarSpeedChangedEventArgs(bool isHoloset, double zoomSpeed, double panXSpeed, double panYSpeed)
		 {
			 IsHoloset = isHoloset;
			 ZoomSpeed = zoomSpeed;
			 PanXSpeed = panXSpeed;
			 PanYSpeed = panYSpeed;
		 }

		 public bool IsHoloset
		 {
			 get;
			 private set;
		 }

		 public double ZoomSpeed
		 {
			 get;
			 private set;
		 }

		 public double PanXSpeed
		 {
			 get;
			 private set;
		 }

		 public double PanYSpeed
		 {
			 get;
			 private set;
		 }
	}
}
