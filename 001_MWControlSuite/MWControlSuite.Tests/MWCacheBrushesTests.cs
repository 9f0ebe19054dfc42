/*
 * Tests the brush cache. Each brush is requested twice to show the second request returns the same
 * cached instance. Text keys from GetBrushHashKey are turned back into brushes by
 * GetBrushUsingHashKey to show that a key carries every setting of its brush. Further tests cover
 * gradient shapes, blends and color blends written into keys, and caller-supplied brushes stored
 * under their own key. They also cover clearing by kind or by a single brush, and the inputs that
 * are refused or parse to empty values. Every test builds its own cache, so cached instances never
 * carry over from one test to another.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Xunit;

namespace MWControlSuite.Tests
{
	public class MWCacheBrushesTests
	{
		/// <summary>
		/// Shared 100 by 50 bounds for the gradient brushes; the angle test expects the brush to
		/// keep this rectangle unchanged.
		/// </summary>
		static readonly Rectangle Bounds = new Rectangle(0, 0, 100, 50);

		[Fact]
		public void SolidAndHatchBrushesComeBackFromTheCacheAndRebuildFromTheirKeys()
		{
			MWCacheBrushes cache = new MWCacheBrushes();
			// Alpha 128 is used so the round trip below shows the key keeps alpha as well as the
			// three color channels.
			Brush solid = cache.GetBrush(Color.FromArgb(128, 1, 2, 3));
			Assert.Same(solid, cache.GetBrush(Color.FromArgb(128, 1, 2, 3)));
			// Round trip: the solid brush's key is parsed back into a new SolidBrush, whose Color
			// must equal the original including alpha.
			Assert.Equal(Color.FromArgb(128, 1, 2, 3), ((SolidBrush)MWCacheBrushes.GetBrushUsingHashKey(MWCacheBrushes.GetBrushHashKey(solid))).Color);

			Brush hatch = cache.GetBrush(HatchStyle.Cross, Color.Red, Color.Blue);
			Assert.Same(hatch, cache.GetBrush(HatchStyle.Cross, Color.Red, Color.Blue));
			HatchBrush rebuilt = (HatchBrush)MWCacheBrushes.GetBrushUsingHashKey(MWCacheBrushes.GetBrushHashKey(hatch));
			Assert.Equal(HatchStyle.Cross, rebuilt.HatchStyle);
			// Colors are compared through ToArgb because a color rebuilt from numbers is not equal
			// to the named Color.Red under Color equality, even with the same channels.
			Assert.Equal(Color.Red.ToArgb(), rebuilt.ForegroundColor.ToArgb());
			Assert.Equal(Color.Blue.ToArgb(), rebuilt.BackgroundColor.ToArgb());
		}

		[Fact]
		public void GradientsAreBuiltFromPointsFromAnAngleAndFromAMode()
		{
			MWCacheBrushes cache = new MWCacheBrushes();
			// Point-based gradient: LinearColors holds the start color first and the end color
			// second.
			LinearGradientBrush byPoints = (LinearGradientBrush)cache.GetBrush(new Point(0, 0), new Point(40, 0), Color.Red, Color.Blue);
			Assert.Same(byPoints, cache.GetBrush(new Point(0, 0), new Point(40, 0), Color.Red, Color.Blue));
			Assert.Equal(Color.Red.ToArgb(), byPoints.LinearColors[0].ToArgb());
			Assert.Equal(Color.Blue.ToArgb(), byPoints.LinearColors[1].ToArgb());

			LinearGradientBrush byAngle = (LinearGradientBrush)cache.GetBrush(Bounds, Color.Red, Color.Blue, 45f);
			// The angle overload keeps the bounds as given, converted to a RectangleF.
			Assert.Equal(new RectangleF(0, 0, 100, 50), byAngle.Rectangle);

			LinearGradientBrush byMode = (LinearGradientBrush)cache.GetBrush(Bounds, Color.Green, Color.White, LinearGradientMode.Vertical);
			Assert.Equal(Color.Green.ToArgb(), byMode.LinearColors[0].ToArgb());
			// Other colors and a mode instead of an angle give a separate cache entry, not the
			// earlier brush.
			Assert.NotSame(byAngle, byMode);
		}

		[Fact]
		public void ShapesBlendsAndColorBlendsAreCarriedByTheRebuiltBrush()
		{
			// The plain angle overload with 0 degrees is the reference key for the next check.
			string regular = MWCacheBrushes.GetBrushHashKey(Bounds, Color.Red, Color.Blue, 0f);
			// GradientShape.Regular adds nothing to the key, so focus 0.5 and scale 1 leave it
			// equal to the plain angle key.
			Assert.Equal(regular, MWCacheBrushes.GetBrushHashKey(Bounds, Color.Red, Color.Blue, 0f, GradientShape.Regular, 0.5f, 1f));

			string triangular = MWCacheBrushes.GetBrushHashKey(Bounds, Color.Red, Color.Blue, 0f, GradientShape.Triangular, 0.5f, 1f);
			// Triangular writes GS_TRIANGULAR into the key, and the brush rebuilt from that key
			// carries a Blend with more than one factor.
			Assert.Contains(MWCacheBrushes.GS_TRIANGULAR, triangular);
			Assert.True(((LinearGradientBrush)MWCacheBrushes.GetBrushUsingHashKey(triangular)).Blend.Factors.Length > 1);

			string sigmaBell = MWCacheBrushes.GetBrushHashKey(Bounds, Color.Red, Color.Blue, LinearGradientMode.Horizontal, 0.5f, 1f);
			// The mode overload with focus and scale writes GS_SIGMABELL into the key; its rebuilt
			// Blend has more than two factors.
			Assert.Contains(MWCacheBrushes.GS_SIGMABELL, sigmaBell);
			Assert.True(((LinearGradientBrush)MWCacheBrushes.GetBrushUsingHashKey(sigmaBell)).Blend.Factors.Length > 2);

			// Explicit factors 0,1,0 at positions 0,0.5,1 must come back unchanged on the brush's
			// Blend, peaking at the midpoint.
			LinearGradientBrush blended = (LinearGradientBrush)new MWCacheBrushes().GetBrush(new Point(0, 0), new Point(10, 0), Color.Red, Color.Blue,
				new float[] { 0f, 1f, 0f }, new float[] { 0f, 0.5f, 1f });
			Assert.Equal(new float[] { 0f, 1f, 0f }, blended.Blend.Factors);
			Assert.Equal(new float[] { 0f, 0.5f, 1f }, blended.Blend.Positions);

			// A color array with matching positions becomes InterpolationColors, placing Lime at
			// 0.5 between Red and Blue.
			LinearGradientBrush colorBlended = (LinearGradientBrush)new MWCacheBrushes().GetBrush(Bounds, Color.Red, Color.Blue, 0f,
				new Color[] { Color.Red, Color.Lime, Color.Blue }, new float[] { 0f, 0.5f, 1f });
			Assert.Equal(Color.Lime.ToArgb(), colorBlended.InterpolationColors.Colors[1].ToArgb());
			Assert.Equal(new float[] { 0f, 0.5f, 1f }, colorBlended.InterpolationColors.Positions);
		}

		[Fact]
		public void ABrushHandedInWithItsOwnKeyIsCachedUnderThatKey()
		{
			MWCacheBrushes cache = new MWCacheBrushes();
			// A brush built outside the cache is registered under a key the caller chooses.
			LinearGradientBrush own = new LinearGradientBrush(Bounds, Color.Red, Color.Blue, 30f);
			Assert.Same(own, cache.InitializeBrush(own, "my gradient"));
			Assert.Same(own, cache.GetBrush("my gradient"));
			Brush later = new SolidBrush(Color.Red);
			// A second InitializeBrush with a key already in use returns the brush passed in, yet
			// GetBrush still yields the first one, so an existing entry is not replaced.
			Assert.Same(later, cache.InitializeBrush(later, "my gradient"));
			Assert.Same(own, cache.GetBrush("my gradient"));
		}

		[Fact]
		public void ClearingRemovesAllOrOnlyTheKindsAskedFor()
		{
			MWCacheBrushes cache = new MWCacheBrushes();
			Brush solid = cache.GetBrush(Color.Red);
			Brush hatch = cache.GetBrush(HatchStyle.Cross, Color.Red, Color.Blue);
			Brush gradient = cache.GetBrush(Bounds, Color.Red, Color.Blue, 0f);

			// CacheBrushTypes works as flags: clearing SolidBrush drops only solid brushes, so the
			// next Color.Red request builds a new instance while the hatch and gradient brushes
			// stay cached.
			cache.ClearBrushes(CacheBrushTypes.SolidBrush);
			Assert.NotSame(solid, cache.GetBrush(Color.Red));
			Assert.Same(hatch, cache.GetBrush(HatchStyle.Cross, Color.Red, Color.Blue));
			Assert.Same(gradient, cache.GetBrush(Bounds, Color.Red, Color.Blue, 0f));

			solid = cache.GetBrush(Color.Red);
			// Two flags combined clear hatch and gradient brushes together and keep the solid
			// brush rebuilt just above.
			cache.ClearBrushes(CacheBrushTypes.GradientBrush | CacheBrushTypes.HatchBrush);
			Assert.Same(solid, cache.GetBrush(Color.Red));
			Assert.NotSame(hatch, cache.GetBrush(HatchStyle.Cross, Color.Red, Color.Blue));
			Assert.NotSame(gradient, cache.GetBrush(Bounds, Color.Red, Color.Blue, 0f));

			Brush kept = cache.GetBrush(Color.Red);
			// None clears nothing.
			cache.ClearBrushes(CacheBrushTypes.None);
			Assert.Same(kept, cache.GetBrush(Color.Red));

			// With no argument every kind is cleared.
			cache.ClearBrushes();
			Assert.NotSame(kept, cache.GetBrush(Color.Red));
		}

		[Fact]
		public void ClearBrushRemovesOneBrushByInstanceOrByKey()
		{
			MWCacheBrushes cache = new MWCacheBrushes();
			Brush solid = cache.GetBrush(Color.Red);
			Brush hatch = cache.GetBrush(HatchStyle.Cross, Color.Red, Color.Blue);
			// Clearing by instance removes only that brush's entry.
			cache.ClearBrush(solid);
			Assert.NotSame(solid, cache.GetBrush(Color.Red));
			Assert.Same(hatch, cache.GetBrush(HatchStyle.Cross, Color.Red, Color.Blue));

			string key = MWCacheBrushes.GetBrushHashKey(Bounds, Color.Red, Color.Blue, 0f);
			// GetBrush with only a key builds and caches the brush that the key describes.
			Brush gradient = cache.GetBrush(key);
			cache.ClearBrush(key);
			Assert.NotSame(gradient, cache.GetBrush(key));
			// Clearing a key that was never cached is expected to pass without an exception.
			cache.ClearBrush("not cached");
		}

		[Fact]
		public void GradientBrushesAndBadTextAreRefused()
		{
			// A gradient brush can't be keyed from the instance, so GetBrushHashKey throws
			// InvalidOperationException; a null brush gives an empty key instead.
			Assert.Throws<InvalidOperationException>(() => MWCacheBrushes.GetBrushHashKey(new LinearGradientBrush(Bounds, Color.Red, Color.Blue, 0f)));
			Assert.Equal(string.Empty, MWCacheBrushes.GetBrushHashKey((Brush)null));

			// A non-numeric color part or an unknown prefix makes GetBrushUsingHashKey return null
			// rather than throw.
			Assert.Null(MWCacheBrushes.GetBrushUsingHashKey("SOLID\n255,2,x,4"));
			Assert.Null(MWCacheBrushes.GetBrushUsingHashKey("SOMETHING ELSE"));
			// A focus of 1.5 still yields a key, but the cache returns null when asked to build
			// that brush.
			string badFocus = MWCacheBrushes.GetBrushHashKey(Bounds, Color.Red, Color.Blue, LinearGradientMode.Horizontal, 1.5f, 1f);
			Assert.Null(new MWCacheBrushes().GetBrush(badFocus));
			// Three factors against two positions also rebuild to null.
			Assert.Null(MWCacheBrushes.GetBrushUsingHashKey(MWCacheBrushes.GetBrushHashKey(Bounds, Color.Red, Color.Blue, 0f, new float[] { 0f, 1f, 0f }, new float[] { 0f, 1f })));

			// Colors need exactly four parts, points two and rectangles four; any other count
			// gives the type's Empty value.
			Assert.Equal(Color.Empty, MWCacheBrushes.ParseColor("1,2,3"));
			Assert.Equal(Color.Empty, MWCacheBrushes.ParseColor("1,2,3,4,5"));
			Assert.Equal(Point.Empty, MWCacheBrushes.ParsePoint("1"));
			Assert.Equal(Point.Empty, MWCacheBrushes.ParsePoint("1,2,3"));
			Assert.Equal(Rectangle.Empty, MWCacheBrushes.ParseRectangle("1,2,3"));
			// Empty or null array text parses to null, while four non-numeric rectangle parts
			// throw FormatException instead of returning Empty.
			Assert.Null(MWCacheBrushes.ParseArrayFloats(""));
			Assert.Null(MWCacheBrushes.ParseArrayColors(null));
			Assert.Throws<FormatException>(() => MWCacheBrushes.ParseRectangle("a,b,c,d"));
		}
	}
}
