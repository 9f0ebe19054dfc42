/*
 * Command-line example that fills five 100-pixel squares, side by side in a 560 by 120 bitmap,
 * each with a different kind of cached brush: solid, hatch, sigma-bell gradient, blended vertical
 * gradient and color-blended gradient. It saves the result as PNG to the single path argument and
 * then clears the cache.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using MWControlSuite;

namespace MWControlSuite.Example
{
	/// <summary>
	/// Fills five rectangles with brushes from one cache and saves them as a PNG.
	/// </summary>
	class Program
	{
		static int Main(string[] args)
		{
			// Exit code 2 for a wrong argument count, 0 on success.
			if (args.Length != 1)
			{
				Console.Error.WriteLine("usage: MWControlSuite.Example.exe OUTPUT.png");
				return 2;
			}
			MWCacheBrushes cache = new MWCacheBrushes();
			Rectangle[] cells = new Rectangle[5];
			// Squares start at x 10 and step 110, leaving 10-pixel gaps; the fifth spans 450 to
			// 550, inside the 560 width.
			for (int i = 0; i < cells.Length; i++)
				cells[i] = new Rectangle(10 + i * 110, 10, 100, 100);
			// The last gradient runs from the fifth square's left edge to its right edge, so its
			// color blend spans exactly that square.
			Brush[] brushes = new Brush[]
			{
				cache.GetBrush(Color.SteelBlue),
				cache.GetBrush(HatchStyle.DiagonalCross, Color.DarkRed, Color.Beige),
				cache.GetBrush(cells[2], Color.Navy, Color.Gold, 0f, GradientShape.SigmaBell, 0.5f, 1f),
				cache.GetBrush(cells[3], Color.Black, Color.White, LinearGradientMode.Vertical, new float[] { 0f, 1f, 0f }, new float[] { 0f, 0.5f, 1f }),
				cache.GetBrush(new Point(cells[4].Left, 0), new Point(cells[4].Right, 0), Color.Red, Color.Blue,
					new Color[] { Color.Red, Color.Lime, Color.Blue }, new float[] { 0f, 0.5f, 1f })
			};
			using (Bitmap bitmap = new Bitmap(560, 120))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
				for (int i = 0; i < brushes.Length; i++)
					g.FillRectangle(brushes[i], cells[i]);
				bitmap.Save(args[0], ImageFormat.Png);
			}
			// The cache is cleared only after drawing and saving, while the array still refers to
			// its brushes.
			cache.ClearBrushes();
			Console.WriteLine("Drew {0} brushes into {1}", brushes.Length, args[0]);
			return 0;
		}
	}
}
