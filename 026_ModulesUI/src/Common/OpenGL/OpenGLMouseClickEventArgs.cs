/*
 * Event data for a mouse click: its x and y position and whether Shift was held.
 */
using System;

namespace Modules.UI.Common.OpenGL
{
	public class OpenGLMouseClickEventArgs : EventArgs
	{
		public float x;
		public float y;
		public Boolean shiftpressed;
	}
}
