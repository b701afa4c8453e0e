using System;
using System.Drawing;
using System.Drawing.Text;
using System.Text;

namespace Modules.UI
{
	/// <summary>
	/// The image a Gemini surface shows over one strip: the name of the strip's (first) delegate, white
	/// on black, in the strip's half of the surface's one-bit display, with a "+" when more delegates
	/// share the strip. "blank" gives an empty image (sent when the program closes).
	/// </summary>
	public class GeminiBitmap
	{
		public const int Width = 128;
		public const int Height = 32;

		private readonly string m_Label;
		private readonly int m_Side;

		/// <param name="delegateName">The delegate the strip drives.</param>
		/// <param name="side">1 for the left half of the display, 2 for the right half.</param>
		/// <param name="isMultiple">Whether other delegates share the strip.</param>
		public GeminiBitmap(string delegateName, int side, bool isMultiple)
		{
			m_Label = String.Equals(delegateName, "blank", StringComparison.OrdinalIgnoreCase)
				? String.Empty
				: delegateName.ToUpperInvariant() + (isMultiple ? "+" : String.Empty);
			m_Side = side;
		}

		/// <summary>
		/// The image as hexadecimal text: rows from the top, eight pixels a byte, the leftmost pixel in
		/// the highest bit, a lit pixel 1.
		/// </summary>
		public string GetBase16()
		{
			StringBuilder hex = new StringBuilder(Width * Height / 4);
			using (Bitmap image = new Bitmap(Width, Height))
			{
				using (Graphics graphics = Graphics.FromImage(image))
				using (Font font = new Font(FontFamily.GenericSansSerif, 11, FontStyle.Bold, GraphicsUnit.Pixel))
				using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
				{
					graphics.Clear(Color.Black);
					graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
					RectangleF half = new RectangleF(m_Side == 2 ? Width / 2 : 0, 0, Width / 2, Height);
					graphics.DrawString(m_Label, font, Brushes.White, half, format);
				}
				for (int y = 0; y < Height; y++)
				{
					for (int x = 0; x < Width; x += 8)
					{
						int bits = 0;
						for (int bit = 0; bit < 8; bit++)
						{
							if (image.GetPixel(x + bit, y).GetBrightness() > 0.5f) bits |= 0x80 >> bit;
						}
						hex.Append(bits.ToString("X2"));
					}
				}
			}
			return hex.ToString();
		}
	}
}
