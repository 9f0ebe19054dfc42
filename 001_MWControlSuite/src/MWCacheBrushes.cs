//****************************************************
// MWCacheBrushes.cs
//****************************************************

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;

namespace MWControlSuite
{
	/// <summary>
	/// The MWCacheBrushes class was designed to simplify management and
	/// more importantly caching of brushes. 
	/// Caching of brushes makes drawing operations a lot faster.
	/// </summary>
	public class MWCacheBrushes
	{
		#region Private VAR's

		/// <summary>
		/// Hashtable is used to store and retrieve brushes using a string hash key.
		/// String hash keys contain integer values describing the brush eg:
		/// Solid brushes contain an ARGB value
		/// Hatch brushes contain Hatch style, fore color and back color
		/// Gradient brushes contains colors plus other properties if any.
		/// </summary>
		private Hashtable htBrushes = new Hashtable();

		#endregion

		#region Const's

		/// <summary>
		/// Solid brush string identifier
		/// </summary>
		public const string SOLID = "SOLID";
		/// <summary>
		/// Hatch brush string identifier
		/// </summary>
		public const string HATCH = "HATCH";
		/// <summary>
		/// Gradient brush string identifier
		/// </summary>
		public const string GRADIENT = "GRADIENT";
		/// <summary>
		/// This string flag indicates that the brush has been created
		/// using gradient mouse points where gradient brushes are 
		/// created using two corner points 
		/// </summary>
		public const string GPM_MOUSEPOINTS = "GPM_MOUSEPOINTS";
		/// <summary>
		/// This string flag indicates that the brush has been created
		/// using gradient rectangle and angle to work out position of 
		/// two corner points.
		/// </summary>
		public const string GPM_ANGLE = "GPM_ANGLE";
		/// <summary>
		/// This string flag indicates that the brush has been created
		/// using gradient rectangle and linear gradient mode to work out
		/// position of two corner points.
		/// </summary>
		public const string GPM_LINEARGRADIENTMODE = "GPM_GPM_LINEARGRADIENTMODE";
		/// <summary>
		/// This string flag indicates that the brush has been created
		/// using a gradient where there is a regular or linear blend.
		/// Normally this is always the case for a gradient brush unless
		/// explicitly overridden during brush creation such regular gradients
		/// are simply indicated using a sing line blend.
		/// </summary>
		public const string GS_REGULAR = "GS_REGULAR";
		/// <summary>
		/// This string flag indicates that the brush has been created using
		/// a gradient with a triangular gradient shape.
		/// </summary>
		public const string GS_TRIANGULAR = "GS_TRIANGULAR";
		/// <summary>
		/// This string flag indicates that the brush has been created using
		/// a gradient with a sigmabell gradient shape.
		/// </summary>
		public const string GS_SIGMABELL = "GS_SIGMABELL";
		/// <summary>
		/// This string flag indicates that the brush has been created using
		/// a gradient with a custom (user specified) blend of percentage color mix
		/// and relative positions.
		/// </summary>
		public const string GS_BLEND = "GS_BLEND";
		/// <summary>
		/// This string flag indicates that the brush has been created using
		/// a gradient with a multipoint color blend and comparative relative positions.
		/// </summary>
		public const string GS_COLORBLEND = "GS_COLORBLEND";
		#endregion

		/// <summary>
		/// Initialize the brush cache. The brush is created if does not
		/// exist. The brush is then stored in the hashtable using its hash key
		/// so that it can be retrieved at a later date.
		/// </summary>
		/// <param name="br">Brush to initialize</param>
		/// <returns>The initialized brush</returns>
		public Brush InitializeBrush(Brush br)
		{
			// A gradient brush throws at this point because no key can be derived from it, so
			// gradient brushes have to use the overload that takes a key.
			string strBrushHashKey = GetBrushHashKey(br);
			// The first brush stored under a key wins. A later brush with an equal key is returned
			// to the caller but is never cached or disposed here.
			if(!htBrushes.Contains(strBrushHashKey))
			{
				htBrushes.Add(strBrushHashKey,br);
			}
			return br;
		}

		/// <summary>
		/// Initialize the brush cache by using a brush that has already
		/// been created or updated. This is useful for bogus gradient brushes
		/// that do not contain any hash key calculability to work from.
		/// </summary>
		/// <param name="br">Brush that has been created and updated</param>
		/// <param name="strBrushHashKey">The hash key already calculated for the brush</param>
		/// <returns>The initialized brush</returns>
		public Brush InitializeBrush(Brush br, string strBrushHashKey)
		{
			// The caller supplies the key, and it is not checked against the brush. A mismatched
			// key makes later lookups return the wrong brush.
			if(!htBrushes.Contains(strBrushHashKey))
			{
				htBrushes.Add(strBrushHashKey,br);
			}
			return br;
		}

		/// <summary>
		/// Initializes the brush cache using a brush hash key.
		/// The brush is created if does not exist. 
		/// The brush is then stored in the hashtable using its hash key
		/// so that it can be retrieved at a later date.
		/// </summary>
		/// <param name="strBrushHashKey">Brush hash key</param>
		/// <returns>The initialized brush</returns>
		public Brush InitializeBrush(string strBrushHashKey)
		{
			// Builds a brush from the key text and caches it under that same key. If parsing
			// fails, null is stored, and later GetBrush calls with this key return that null.
			return InitializeBrush(GetBrushUsingHashKey(strBrushHashKey),strBrushHashKey);	
		}

		/// <summary>
		/// Initializes the brush cache using a single color.
		/// The brush is created if does not exist. 
		/// The brush is then stored in the hashtable using its hash key
		/// so that it can be retrieved at a later date.
		/// </summary>
		/// <param name="c">Color to use to create brush.</param>
		/// <returns>The initialized brush</returns>
		public Brush InitializeBrush(Color c)
		{
			return InitializeBrush(GetBrushHashKey(c));
		}

		/// <summary>
		/// Initializes the brush cache using a hatch style and two colors.
		/// The brush is created if does not exist. 
		/// The brush is then stored in the hashtable using its hash key
		/// so that it can be retrieved at a later date.
		/// </summary>
		/// <param name="hs">Hatch style</param>
		/// <param name="cForeColor">Foreground color</param>
		/// <param name="cBackColor">Background color</param>
		/// <returns>The initialized brush</returns>
		public Brush InitializeBrush(HatchStyle hs, Color cForeColor, Color cBackColor)
		{
			return InitializeBrush(GetBrushHashKey(hs,cForeColor,cBackColor));
		}

		#region Public Gradient Stuff

		#region InitializeBrush

		/// <summary>
		/// Initializes the brush cache using two mouse points and two colors. 
		/// Useful for gradients with mouse movements.
		/// The brush is created if does not exist. 
		/// The brush is then stored in the hashtable using its hash key
		/// so that it can be retrieved at a later date.
		/// </summary>
		/// <param name="pt1">Point1 and color 1 apply to the first edge of the gradient</param>
		/// <param name="pt2">Point2 and color 2 apply to the first edge of the gradient</param>
		/// <param name="c1">Point1 and color 1 apply to the first edge of the gradient</param>
		/// <param name="c2">Point2 and color 2 apply to the first edge of the gradient</param>
		/// <returns>The initialized brush</returns>
		public Brush InitializeBrush(Point pt1, Point pt2, Color c1, Color c2)
		{
			return InitializeBrush(GetBrushHashKey(pt1,pt2,c1,c2));
		}
		/// <summary>
		/// Initializes the brush cache using a rectangles, two colors and an angle. 
		/// Useful for gradients that do not support mouse movements
		/// where the angle is applied to determine the gradient direction.
		/// The brush is created if does not exist. 
		/// The brush is then stored in the hashtable using its hash key
		/// so that it can be retrieved at a later date.
		/// </summary>
		/// <param name="rct">Boundaries of the gradient brush</param>
		/// <param name="c1">Color 1 the first color in the gradient</param>
		/// <param name="c2">Color 2 the second color in the gradient</param>
		/// <param name="fAngle">The angle that applies to the gradient.</param>
		/// <returns>The initialized brush</returns>
		public Brush InitializeBrush(Rectangle rct, Color c1, Color c2, float fAngle)
		{
            return InitializeBrush(GetBrushHashKey(rct, c1, c2, fAngle));
		}

	    /// <summary>
		/// Initializes the brush cache using a rectangles, colors two colors and 
		/// a linear gradient mode. 
		/// Useful for gradients that do not support mouse movements
		/// where the gradient direction is applied using a linear gradient mode.
		/// GradientShape cannot be Triangular or SigmaBell and therefore is forced 
		/// to Regluar if it does.
		/// The brush is created if does not exist. 
		/// The brush is then stored in the hashtable using its hash key
		/// so that it can be retrieved at a later date.
		/// </summary>
		/// <param name="rct">Boundaries of the gradient brush</param>
		/// <param name="c1">Color 1 the first color in the gradient</param>
		/// <param name="c2">Color 2 the second color in the gradient</param>
		/// <param name="lgm">The mode indicating the direction of the gradient.</param>
		/// <returns>The initialized brush</returns>
		public Brush InitializeBrush(Rectangle rct, Color c1, Color c2, LinearGradientMode lgm)
		{
			return InitializeBrush(GetBrushHashKey(rct,c1,c2,lgm));
		}
		
		#endregion

		#region Initialized Gradient Shape

		/// <summary>
		/// Initializes the brush cache using two mouse points and two colors. 
		/// Useful for gradients with mouse movements that need to have a 
		/// gradient shape applied to them (Triangular and SigmaBell).
		/// The brush is created if does not exist. 
		/// The brush is then stored in the hashtable using its hash key
		/// so that it can be retrieved at a later date.
		/// </summary>
		/// <param name="pt1">Point1 and color 1 apply to the first edge of the gradient</param>
		/// <param name="pt2">Point2 and color 2 apply to the first edge of the gradient</param>
		/// <param name="c1">Point1 and color 1 apply to the first edge of the gradient</param>
		/// <param name="c2">Point2 and color 2 apply to the first edge of the gradient</param>
		/// <param name="gs">The gradient shape either Triangular and SigmaBell must be set to apply the necessary shapes.</param>
		/// <param name="fShapeFocus">this value mainly controls the position of the color position. 0 will push the color mix to the beginning with no variation in the second part of the gradient - 1 indicates the color mix is at the end.</param>
		/// <param name="fShapeScale">This value scales the fShapeFocus to the overall length of the gradient to work out the point of the color blend</param>
		/// <returns>The initialized brush</returns>
		public Brush InitializeBrush(Point pt1, Point pt2, Color c1, Color c2, GradientShape gs, float fShapeFocus, float fShapeScale)
		{
			return InitializeBrush(GetBrushHashKey(pt1,pt2,c1,c2,gs,fShapeFocus,fShapeScale));
		}
		/// <summary>
		/// Initializes the brush cache using two mouse points and two colors and when the
		/// GradientShape is SigmaBell. 
		/// Useful for gradients with mouse movements that need to have a bell shape applied to them.
		/// The brush is created if does not exist. 
		/// The brush is then stored in the hashtable using its hash key
		/// so that it can be retrieved at a later date.
		/// </summary>
		/// <param name="pt1">Point1 and color 1 apply to the first edge of the gradient</param>
		/// <param name="pt2">Point2 and color 2 apply to the first edge of the gradient</param>
		/// <param name="c1">Point1 and color 1 apply to the first edge of the gradient</param>
		/// <param name="c2">Point2 and color 2 apply to the first edge of the gradient</param>
		/// <param name="fShapeFocus">this value mainly controls the position of the color position. 0 will push the color mix to the beginning with no variation in the second part of the gradient - 1 indicates the color mix is at the end.</param>
		/// <param name="fShapeScale">This value scales the fShapeFocus to the overall length of the gradient to work out the point of the color blend</param>
		/// <returns>The initialized brush</returns>
		public Brush InitializeBrush(Point pt1, Point pt2, Color c1, Color c2, float fShapeFocus, float fShapeScale)
		{
			return InitializeBrush(GetBrushHashKey(pt1,pt2,c1,c2,fShapeFocus,fShapeScale));
		}
		/// <summary>
		/// Initializes the brush cache using rectangles, two colors, an angle and a
		/// gradient shape. 
		/// Useful for gradients that require specific shape (Triangular and SigmaBell.
		/// and do not work with multi-angles.
		/// The brush is created if does not exist. 
		/// The brush is then stored in the hashtable using its hash key
		/// so that it can be retrieved at a later date.
		/// </summary>
		/// <param name="rct">Boundaries of the gradient brush</param>
		/// <param name="c1">Color 1 the first color in the gradient</param>
		/// <param name="c2">Color 2 the second color in the gradient</param>
		/// <param name="fAngle">The angle that applies to the gradient.</param>
		/// <param name="gs">The gradient shape either Triangular and SigmaBell must be set to apply the necessary shapes.</param>
		/// <param name="fShapeFocus">this value mainly controls the position of the color position. 0 will push the color mix to the beginning with no variation in the second part of the gradient - 1 indicates the color mix is at the end.</param>
		/// <param name="fShapeScale">This value scales the fShapeFocus to the overall length of the gradient to work out the point of the color blend</param>
		/// <returns>The initialized brush</returns>
		public Brush InitializeBrush(Rectangle rct, Color c1, Color c2, float fAngle, GradientShape gs, float fShapeFocus, float fShapeScale)
		{
			return InitializeBrush(GetBrushHashKey(rct,c1,c2,fAngle,gs,fShapeFocus,fShapeScale));
		}
		/// <summary>
		/// Initializes the brush cache using rectangles, two colors, an angle when the
		/// GradientShape is SigmaBell. 
		/// Useful for gradients that require specific shape (Triangular and SigmaBell.
		/// and do not work with multi-angles.
		/// The brush is created if does not exist. 
		/// The brush is then stored in the hashtable using its hash key
		/// so that it can be retrieved at a later date.
		/// </summary>
		/// <param name="rct">Boundaries of the gradient brush</param>
		/// <param name="c1">Color 1 the first color in the gradient</param>
		/// <param name="c2">Color 2 the second color in the gradient</param>
		/// <param name="fAngle">The angle that applies to the gradient.</param>
		/// <param name="fShapeFocus">this value mainly controls the position of the color position. 0 will push the color mix to the beginning with no variation in the second part of the gradient - 1 indicates the color mix is at the end.</param>
		/// <param name="fShapeScale">This value scales the fShapeFocus to the overall length of the gradient to work out the point of the color blend</param>
		/// <returns>The initialized brush</returns>
		public Brush InitializeBrush(Rectangle rct, Color c1, Color c2,  float fAngle, float fShapeFocus, float fShapeScale)
		{
			return InitializeBrush(GetBrushHashKey(rct,c1,c2,fAngle,fShapeFocus,fShapeScale));
		}
		/// <summary>
		/// Initializes the brush cache using rectangles, two colors, angle and a
		/// gradient shape. 
		/// Useful for gradients that require specific shape (Triangular and SigmaBell.
		/// and do not work with multi-angles.
		/// The brush is created if does not exist. 
		/// The brush is then stored in the hashtable using its hash key
		/// so that it can be retrieved at a later date.
		/// </summary>
		/// <param name="rct">Boundaries of the gradient brush</param>
		/// <param name="c1">Color 1 the first color margin in the gradient</param>
		/// <param name="c2">Color 2 the second color margin in the gradient</param>
		/// <param name="lgm">The mode indicating the direction of the gradient.</param>
		/// <param name="gs">The gradient shape either Triangular and SigmaBell must be set to apply the necessary shapes.</param>
		/// <param name="fShapeFocus">this value mainly controls the position of the color position. 0 will push the color mix to the beginning with no variation in the second part of the gradient - 1 indicates the color mix is at the end.</param>
		/// <param name="fShapeScale">This value scales the fShapeFocus to the overall length of the gradient to work out the point of the color blend</param>
		/// <returns>The initialized brush</returns>
		public Brush InitializeBrush(Rectangle rct, Color c1, Color c2, LinearGradientMode lgm, GradientShape gs, float fShapeFocus, float fShapeScale)
		{
			return InitializeBrush(GetBrushHashKey(rct,c1,c2,lgm,gs,fShapeFocus,fShapeScale));
	}
		
		/// <summary>
		/// Initializes the brush cache using rectangles, two colors and 
		/// a linear gradient mode and will support a Triangular or SigmaBell shape. 
		/// Useful for gradients that do not support mouse movements
		/// where the angle is applied to determine the gradient direction.
		/// The brush is created if does not exist. 
		/// The brush is then stored in the hashtable using its hash key
		/// so that it can be retrieved at a later date.
		/// </summary>
		/// <param name="rct">Boundaries of the gradient brush</param>
		/// <param name="c1">Color 1 the first color in the gradient</param>
		/// <param name="c2">Color 2 the second color in the gradient</param>
		/// <param name="lgm">The mode indicating the direction of the gradient.</param>
		/// <param name="fShapeFocus">this value mainly controls the position of the color position. 0 will push the color mix to the beginning with no variation in the second part of the gradient - 1 indicates the color mix is at the end.</param>
		/// <param name="fShapeScale">This value scales the fShapeFocus to the overall length of the gradient to work out the point of the color blend</param>
		/// <returns>The initialized brush</returns>
		public Brush InitializeBrush(Rectangle rct, Color c1, Color c2, LinearGradientMode lgm, float fShapeFocus, float fShapeScale)
		{
			return InitializeBrush(GetBrushHashKey(rct,c1,c2,lgm,fShapeFocus,fShapeScale));
		}
		#endregion
		
		#region Blend
		/// <summary>
		/// Initializes the brush cache using two mouse points and two colors. 
		/// Useful for gradients with mouse movements that need to have
		/// a custom blend of the two colors applied.
		/// The brush is created if does not exist. 
		/// The brush is then stored in the hashtable using its hash key
		/// so that it can be retrieved at a later date.
		/// </summary>
		/// <param name="pt1">Point1 and color 1 apply to the first edge of the gradient</param>
		/// <param name="pt2">Point2 and color 2 apply to the first edge of the gradient</param>
		/// <param name="c1">Point1 and color 1 apply to the first edge of the gradient</param>
		/// <param name="c2">Point2 and color 2 apply to the first edge of the gradient</param>
		/// <param name="afFactors">An intensity factor applied to each color along the gradient 
		/// and therefore the array containing color intensity must be the same size as the Positions array.</param>
		/// <param name="afPositions">The color intensity factor is work out using the position value at the same array position.
		/// As with factors the array must be the same lenght as the factors array.</param>
		/// <returns>The initialized brush</returns>
		public Brush InitializeBrush(Point pt1, Point pt2, Color c1, Color c2, float[] afFactors, float[] afPositions)
		{
			return InitializeBrush(GetBrushHashKey(pt1,pt2,c1,c2,afFactors,afPositions));
		}
		/// <summary>
		/// Initializes the brush cache using rectangles, two colors and an angle. 
		/// Useful for gradients that do not support mouse movements
		/// where the angle is applied to determine the gradient direction and there 
		/// is a custom blend of the two colors applied.
		/// The brush is created if does not exist. 
		/// The brush is then stored in the hashtable using its hash key
		/// so that it can be retrieved at a later date.
		/// </summary>
		/// <param name="rct">Boundaries of the gradient brush</param>
		/// <param name="c1">Color 1 the first color margin in the gradient</param>
		/// <param name="c2">Color 2 the second color margin in the gradient</param>
		/// <param name="fAngle">The angle that applies to the gradient.</param>
		/// <param name="afFactors">An intensity factor applied to each color along the gradient 
		/// and therefore the array containing color intensity must be the same size as the Positions array.</param>
		/// <param name="afPositions">The color intensity factor is work out using the position value at the same array position.
		/// As with factors the array must be the same lenght as the factors array.</param>
		/// <returns>The initialized brush</returns>
		public Brush InitializeBrush(Rectangle rct, Color c1, Color c2, float fAngle, float[] afFactors, float[] afPositions)
		{
			return InitializeBrush(GetBrushHashKey(rct,c1,c2,fAngle,afFactors,afPositions));
		}
		/// <summary>
		/// Initializes the brush cache using rectangles, two colors and a linear gradient mode. 
		/// Useful for gradients that do not support mouse movements
		/// where the linear gradient mode is applied to determine the gradient direction and there 
		/// is a custom blend of the two colors applied.
		/// The brush is created if does not exist. 
		/// The brush is then stored in the hashtable using its hash key
		/// so that it can be retrieved at a later date.
		/// </summary>
		/// <param name="rct">Boundaries of the gradient brush</param>
		/// <param name="c1">Color 1 the first color in the gradient</param>
		/// <param name="c2">Color 2 the second color in the gradient</param>
		/// <param name="lgm">The mode indicating the direction of the gradient.</param>
		/// <param name="afFactors">An intensity factor applied to each color along the gradient 
		/// and therefore the array containing color intensity must be the same size as the Positions array.</param>
		/// <param name="afPositions">The color intensity factor is work out using the position value at the same array position.
		/// As with factors the array must be the same lenght as the factors array.</param>
		/// <returns>The initialized brush</returns>
		public Brush InitializeBrush(Rectangle rct, Color c1, Color c2, LinearGradientMode lgm, float[] afFactors, float[] afPositions)
		{
			return InitializeBrush(GetBrushHashKey(rct,c1,c2,lgm,afFactors,afPositions));
		}
		#endregion

		#region ColorBlend

		/// <summary>
		/// Initializes the brush cache using two mouse points and two colors. 
		/// Useful for gradients with mouse movements that need to have
		/// a color blend applied. This is different from the more simple
		/// Blend as the Positions are absolute, whereas
		/// Blend positions are relative to Color1..Color2.
		/// The brush is created if does not exist. 
		/// The brush is then stored in the hashtable using its hash key
		/// so that it can be retrieved at a later date.
		/// </summary>
		/// <param name="pt1">Point1 and color 1 apply to the first edge of the gradient</param>
		/// <param name="pt2">Point2 and color 2 apply to the first edge of the gradient</param>
		/// <param name="c1">Point1 and color 1 apply to the first edge of the gradient</param>
		/// <param name="c2">Point2 and color 2 apply to the first edge of the gradient</param>
		/// <param name="acColors">An array of additional colors that are blended with the first two.
		/// The number of additions colors must equal the number of positions.</param>
		/// <param name="afPositions">The color position factor is work out using the position value at the same array position.
		/// As with colors the array must be the same lenght as the Colors array.</param>
		/// <returns>The initialized brush</returns>
		public Brush InitializeBrush(Point pt1, Point pt2, Color c1, Color c2, Color[] acColors, float[] afPositions)
		{
			return InitializeBrush(GetBrushHashKey(pt1,pt2,c1,c2,acColors,afPositions));
		}
		/// <summary>
		/// Initializes the brush cache using a rectangle, two colors and an angle. 
		/// Useful for gradients that need to have
		/// a color blend applied. This is different from the more simple
		/// Blend as the Positions are absolute, whereas
		/// Blend positions are relative to Color1..Color2.
		/// The brush is created if does not exist. 
		/// The brush is then stored in the hashtable using its hash key
		/// so that it can be retrieved at a later date.
		/// </summary>
		/// <param name="rct">Boundaries of the gradient brush</param>
		/// <param name="c1">Color 1 the first color in the gradient</param>
		/// <param name="c2">Color 2 the second color in the gradient</param>
		/// <param name="fAngle">The angle that applies to the gradient.</param>
		/// <param name="acColors">An array of additional colors that are blended with the first two.
		/// The number of additions colors must equal the number of positions.</param>
		/// <param name="afPositions">The color position factor is work out using the position value at the same array position.
		/// As with colors the array must be the same lenght as the Colors array.</param>
		/// <returns>The initialized brush</returns>
		public Brush InitializeBrush(Rectangle rct, Color c1, Color c2, float fAngle, Color[] acColors, float[] afPositions)
		{
			return InitializeBrush(GetBrushHashKey(rct,c1,c2,fAngle,acColors,afPositions));
		}
		/// <summary>
		/// Initializes the brush cache using rectangles, two colors and a
		/// linear gradient mode. 
		/// Useful for gradients that do not support mouse movements
		/// where the linear gradient mode is applied to determine the gradient direction
		/// and the gradient needs a color blend applied.
		/// The brush is created if does not exist. 
		/// The brush is then stored in the hashtable using its hash key
		/// so that it can be retrieved at a later date.
		/// </summary>
		/// <param name="rct">Boundaries of the gradient brush</param>
		/// <param name="c1">Color 1 the first color in the gradient</param>
		/// <param name="c2">Color 2 the second color in the gradient</param>
		/// <param name="lgm">The mode indicating the direction of the gradient.</param>
		/// <param name="acColors">An array of additional colors that are blended with the first two.</param>
		/// <param name="afPositions">The positions of the colors in the blend.</param>
		/// <returns>The initialized brush</returns>
		public Brush InitializeBrush(Rectangle rct, Color c1, Color c2, LinearGradientMode lgm, Color[] acColors, float[] afPositions)
		{
			return InitializeBrush(GetBrushHashKey(rct,c1,c2,lgm,acColors,afPositions));
		}
		#endregion
		#endregion 

		#region Get Brushes
		/// <summary>
		/// Get the brush correspoding to the brush hash key.
		/// If the brush does not exist in the hastable, this 
		/// function will initialize the brush and store it.
		/// </summary>
		/// <param name="strBrushHashKey"> string brush hash key</param>
		/// <returns>If brush exists returns brush 
		/// otherwise function will initialize brush and return it.</returns>
		public Brush GetBrush(string strBrushHashKey)
		{
			// Brushes come back shared, not copied. Callers must not dispose them themselves,
			// because the cache still holds them and will dispose them again on clear.
			if(htBrushes.Contains(strBrushHashKey))
			{
				return htBrushes[strBrushHashKey] as Brush;
			}
			// brush not there but full hash key so initialize it
			return InitializeBrush(strBrushHashKey);
		}
		/// <summary>
		/// Get the brush correspoding to the color.
		/// If the brush does not exist in the hastable, this 
		/// function will initialize the brush and store it.
		/// </summary>
		/// <param name="c"> Color with which to create the brush. </param>
		/// <returns>If brush exists returns brush 
		/// otherwise function will initialize brush and return it.</returns>
		public Brush GetBrush(Color c)
		{
			return GetBrush(GetBrushHashKey(c));
		}
		/// <summary>
		/// Get the Hatch brush correspoding to the hatch type, foreground 
		/// and background colors.
		/// If the brush does not exist in the hastable, this 
		/// function will initialize the brush and store it.
		/// </summary>
		/// <param name="hs"> Hatch style </param>
		/// <param name="cForeColor">Foreground color</param>
		/// <param name="cBackColor">Background color</param>
		/// <returns>If brush exists returns brush 
		/// otherwise function will initialize brush and return it.</returns>
		public Brush GetBrush(HatchStyle hs , Color cForeColor, Color cBackColor)
		{
			return GetBrush(GetBrushHashKey(hs,cForeColor,cBackColor));
		}

	    #region Gradients

		#region GetBrush
        public Brush GetBrush(Point pt1, Point pt2, Color c1, Color c2)
        {
            return GetBrush(GetBrushHashKey(pt1, pt2, c1, c2));
        }
        public Brush GetBrush(Rectangle rct, Color c1, Color c2, float fAngle)
        {
            return GetBrush(GetBrushHashKey(rct, c1, c2, fAngle));
        }
	    public Brush GetBrush(Rectangle rct, Color c1, Color c2, LinearGradientMode lgm)
		{
			return GetBrush(GetBrushHashKey(rct,c1,c2,lgm));
		}
	    #endregion

		#region GetBrush Initialized Gradient shapes
		public Brush GetBrush(Point pt1, Point pt2, Color c1, Color c2, GradientShape gs, float fShapeFocus, float fShapeScale)
		{
			return GetBrush(GetBrushHashKey(pt1,pt2,c1,c2,gs,fShapeFocus,fShapeScale));
		}
		public Brush GetBrush(Point pt1, Point pt2, Color c1, Color c2, float fShapeFocus, float fShapeScale)
		{
			return GetBrush(GetBrushHashKey(pt1,pt2,c1,c2,fShapeFocus,fShapeScale));
		}
		public Brush GetBrush(Rectangle rct, Color c1, Color c2, float fAngle, GradientShape gs, float fShapeFocus, float fShapeScale)
		{
			return GetBrush(GetBrushHashKey(rct,c1,c2,fAngle,gs,fShapeFocus,fShapeScale));
		}
		public Brush GetBrush(Rectangle rct, Color c1, Color c2, float fAngle, float fShapeFocus, float fShapeScale)
		{
			return GetBrush(GetBrushHashKey(rct,c1,c2,fAngle,fShapeFocus,fShapeScale));
		}
		public Brush GetBrush(Rectangle rct, Color c1, Color c2, LinearGradientMode lgm, GradientShape gs, float fShapeFocus, float fShapeScale)
		{
			return GetBrush(GetBrushHashKey(rct,c1,c2,lgm,gs,fShapeFocus,fShapeScale));
		}
		public Brush GetBrush(Rectangle rct, Color c1, Color c2, LinearGradientMode lgm, float fShapeFocus, float fShapeScale)
		{
			return GetBrush(GetBrushHashKey(rct,c1,c2,lgm,fShapeFocus,fShapeScale));
		}
		#endregion

		#region Blend
		public Brush GetBrush(Point pt1, Point pt2, Color c1, Color c2, float[] afFactors, float[] afPositions)
		{
			return GetBrush(GetBrushHashKey(pt1,pt2,c1,c2,afFactors,afPositions));
		}
		public Brush GetBrush(Rectangle rct, Color c1, Color c2, float fAngle, float[] afFactors, float[] afPositions)
		{
			return GetBrush(GetBrushHashKey(rct,c1,c2,fAngle,afFactors,afPositions));
		}
		public Brush GetBrush(Rectangle rct, Color c1, Color c2, LinearGradientMode lgm, float[] afFactors, float[] afPositions)
		{
			return GetBrush(GetBrushHashKey(rct,c1,c2,lgm,afFactors,afPositions));
		}
		#endregion

		#region ColorBlend
		public Brush GetBrush(Point pt1, Point pt2, Color c1, Color c2, Color[] acColors, float[] afPositions)
		{
			return GetBrush(GetBrushHashKey(pt1,pt2,c1,c2,acColors,afPositions));
		}
		public Brush GetBrush(Rectangle rct, Color c1, Color c2, float fAngle, Color[] acColors, float[] afPositions)
		{
			return GetBrush(GetBrushHashKey(rct,c1,c2,fAngle,acColors,afPositions));
		}
		public Brush GetBrush(Rectangle rct, Color c1, Color c2, LinearGradientMode lgm, Color[] acColors, float[] afPositions)
		{
			return GetBrush(GetBrushHashKey(rct,c1,c2,lgm,acColors,afPositions));
		}
		#endregion

		#endregion

		#endregion

		#region Clear Brushes
		/// <summary>
		/// Removes all brushes from cache
		/// </summary>
		public void ClearBrushes()
		{
			// Disposes every cached brush, then empties the table. Entries cached as null are
			// skipped.
			foreach(Brush br in htBrushes.Values)
			{
				if(br != null)
				{
					br.Dispose();
				}		
			}
			htBrushes.Clear();
		}
		/// <summary>
		/// Removes brushes based on CachedBrushTypes flags.
		/// </summary>
		/// <param name="cbt">eg CacheBrushTypes.SolidBrush,CacheBrushTypes.HatchBrush
		/// or CacheBrushTypes.GradientBrush
		/// </param>
		public void ClearBrushes(CacheBrushTypes cbt)
		{
			// The loop removes at most one solid or hatch brush per pass and then restarts the
			// enumeration, because removing from a Hashtable during foreach invalidates the
			// enumerator. It ends after a pass that removes nothing.
			if(cbt != CacheBrushTypes.None)
			{
				bool bNothingFoundThisLoop = false;
				bool bBrushFound = false;
				Hashtable holdover = new Hashtable();
				while(!bNothingFoundThisLoop)
				{
					bBrushFound = false;
					foreach(Brush br in htBrushes.Values)
					{
						if(((cbt & CacheBrushTypes.SolidBrush)  == CacheBrushTypes.SolidBrush) &&
							(br is SolidBrush) 
							&& br != null)
						{
							string strBrushHashKey = GetBrushHashKey(br);
							br.Dispose();
							htBrushes.Remove(strBrushHashKey);
							bBrushFound = true;
							break;
						}
						else if(((cbt & CacheBrushTypes.HatchBrush) == CacheBrushTypes.HatchBrush) &&
							(br is HatchBrush) 
							&& br != null)
						{
							string strBrushHashKey = GetBrushHashKey(br);
							br.Dispose();
							htBrushes.Remove(strBrushHashKey);
							bBrushFound = true;
							break;
						}
						else if(((cbt & CacheBrushTypes.GradientBrush) == CacheBrushTypes.GradientBrush) 
							&& br != null)
						{
							// Gradient brushes are disposed but stay in the table until the swap
							// below. A gradient brush is never removed inside the loop, so each
							// later pass reaches it and disposes it again.
							if(br is LinearGradientBrush)
							{
								br.Dispose();
								// leave in hashtable
							}
							else
							{
								// Calling GetBrushHashKey on a gradient brush throws, so only
								// non-gradient brushes reach this point. Solid or hatch brushes of
								// types that were not requested are kept here so the swap below
								// preserves them.
								holdover[GetBrushHashKey(br)] = br;
							}

						}
					}	
					if(!bBrushFound)
						bNothingFoundThisLoop = true;
				}
				// When gradients are cleared, the whole table is replaced by the holdover set. Any
				// entries that were not copied there are dropped without being disposed.
				if((cbt & CacheBrushTypes.GradientBrush) == CacheBrushTypes.GradientBrush)
				{
					// Dump all new brushes except bogus gradient brushes
					htBrushes.Clear();
					htBrushes = holdover;
				}
			}

		}
		/// <summary>
		/// Removes the supplied brush. Must only remove the brush before
		/// disposing of the brush.
		/// </summary>
		/// <param name="br">Brush to remove</param>
		public void ClearBrush(Brush br)
		{
			// A gradient brush throws from GetBrushHashKey, so gradient brushes must be removed by
			// key instead.
			if(br != null)
				ClearBrush(GetBrushHashKey(br));
		}
		/// <summary>
		/// Removes the brush identified in the supplied brush hash key. 
		/// Must only remove a brush before disposing of the brush.
		/// </summary>
		/// <param name="strBrushHashKey">Brush hash key.</param>
		public void ClearBrush(string strBrushHashKey)
		{
			// The brush is disposed and then removed from the table. A null entry, left by a key
			// that failed to parse, is only removed.
			if(htBrushes.Contains(strBrushHashKey))
			{
				Brush br = htBrushes[strBrushHashKey] as Brush;
				if(br != null)
					br.Dispose();
				htBrushes.Remove(strBrushHashKey);
			}
		}

		#endregion

		#region Private Class Methods

		#region GetBrushHashKey from Brush or properties

		/// <summary>
		/// Returns the identifying hash key for the supplied brush. Note: That while the
		/// brush hash key is created using all the properties of a gradient brush, it
		/// is unfortunately not possible to re-create the brush object from the
		/// resulting string. It is possible using bogus gradient brushes.
		/// </summary>
		/// <param name="br">Brush to work out hash key for.</param>
		/// <returns>string brush hash key</returns>
		public static string GetBrushHashKey(Brush br)
		{
			string strHashKey = string.Empty;
			if(br != null)
			{
				if(br is SolidBrush)
				{
					strHashKey = GetBrushHashKey((br as SolidBrush).Color);
				}
				else if(br is HatchBrush)
				{
					strHashKey = GetBrushHashKey((br as HatchBrush).HatchStyle,(br as HatchBrush).ForegroundColor,(br as HatchBrush).BackgroundColor);
				}
                else if (br is LinearGradientBrush)
                {
                    // Gradient keys can only be built forward from their properties. Property
                    // combinations such as SigmaBell and ColorBlend cannot be recovered from a
                    // finished brush.
                    throw new System.InvalidOperationException("It is unfortunately not possible to efficiently get a Hash Key for a Gradient Brush - not in any way that I know at least.\nDoing so and still supporting SigmaBell, ColorBlends etc would take up more processing power than actually creating the Brush each time it is used.");
                }
			}
			// If the brush is null or of an unknown type, the result is an empty string.
			return strHashKey;
		}
		/// <summary>
		/// Returns the identifying hash key for a solid brush. 
		/// </summary>
		/// <param name="c">Color of the solid brush.</param>
		/// <returns>string brush hash key of a solid brush</returns>
		public static string GetBrushHashKey(Color c)
		{
			string strHashKey = string.Empty;
			// must be unique
			// remains simple to parse.
			strHashKey += SOLID + "\n";
			strHashKey += EncodeColor(c);

			return strHashKey;
		}
		/// <summary>
		/// Returns the identifying hash key for a hatch brush.
		/// </summary>
		/// <param name="hs">Hatch style</param>
		/// <param name="cForeColor">Hatch foreground color</param>
		/// <param name="cBackColor">Hatch background color</param>
		/// <returns>string brush hash key of a hatch brush</returns>
		public static string GetBrushHashKey(HatchStyle hs, Color cForeColor, Color cBackColor)
		{
			string strHashKey = string.Empty;
			// must be unique
			// remains simple to parse.
			strHashKey += HATCH + "\n";
			// HatchStyle is written by name, and GetBrushUsingHashKey reads it back with
			// Enum.Parse.
			strHashKey += hs.ToString() + "\n";
			strHashKey += EncodeColor(cForeColor) + "\n";
			strHashKey += EncodeColor(cBackColor);

			return strHashKey;
		}
        #endregion

		#region GetBrushHashKey Gradients

		#region GetBrushHashKey two mouse points and two colors. 
		/// <summary>
		/// Returns the identifying hash key for a gradient brush using two 
		/// mouse points and two colors. 
		/// Useful for gradients with mouse movements.
		/// </summary>
		/// <param name="pt1">Point1 and color 1 apply to the first edge of the gradient</param>
		/// <param name="pt2">Point2 and color 2 apply to the first edge of the gradient</param>
		/// <param name="c1">Point1 and color 1 apply to the first edge of the gradient</param>
		/// <param name="c2">Point2 and color 2 apply to the first edge of the gradient</param>
		/// <returns>The initialized brush</returns>
		public static string GetBrushHashKey(Point pt1, Point pt2, Color c1, Color c2)
		{
			string strHashKey = string.Empty;
			// must be unique
			// remains simple to parse.
			strHashKey += GRADIENT + "\n";
			strHashKey += EncodeColor(c1) + "\n";
			strHashKey += EncodeColor(c2) + "\n";
			strHashKey += GPM_MOUSEPOINTS + "\n";
			strHashKey += EncodePoint(pt1) + "\n";
			strHashKey += EncodePoint(pt2) + "\n";
			strHashKey += GS_REGULAR;
			return strHashKey;
		}
		#endregion

		#region GetBrushHashKey angle

		/// <summary>
		/// Returns the identifying hash key for a gradient brush using
		/// rectangle, two colors and an angle. 
		/// Useful for gradients that do not support mouse movements
		/// where the angle is applied to determine the gradient direction.
		/// </summary>
		/// <param name="rct">Boundaries of the gradient brush</param>
		/// <param name="c1">Color 1 the first color in the gradient</param>
		/// <param name="c2">Color 2 the second color in the gradient</param>
		/// <param name="fAngle">The angle that applies to the gradient.</param>
		/// <returns>The initialized brush</returns>
		public static string GetBrushHashKey(Rectangle rct, Color c1, Color c2, float fAngle)
		{
			string strHashKey = string.Empty;
			// must be unique
			// remains simple to parse.
			strHashKey += GRADIENT + "\n";
			strHashKey += EncodeColor(c1) + "\n";
			strHashKey += EncodeColor(c2) + "\n";
			strHashKey += GPM_ANGLE + "\n";
			strHashKey += EncodeRectangle(rct) + "\n";
			// The angle is written in the current culture and read back with float.Parse in the
			// same culture.
			strHashKey += fAngle.ToString() + "\n";
			strHashKey += GS_REGULAR;
			return strHashKey;
		}
		#endregion

		#region GetBrushHashKey linear gradient mode
		/// <summary>
		/// Returns the identifying hash key for a gradient brush using
		/// rectangle, two colors and a LinearGradientMode. 
		/// Useful for gradients that do not support mouse movements
		/// where the gradient direction is applied using a linear gradient mode.
		/// GradientShape cannot be Triangular or SigmaBell and therefore is forced 
		/// to Regluar if it does.
		/// </summary>
		/// <param name="rct">Boundaries of the gradient brush</param>
		/// <param name="c1">Color 1 the first color margin in the gradient</param>
		/// <param name="c2">Color 2 the second color margin in the gradient</param>
		/// <param name="lgm">The mode indicating the direction of the gradient.</param>
		/// <returns>The initialized brush</returns>
		public static string GetBrushHashKey(Rectangle rct, Color c1, Color c2, LinearGradientMode lgm)
		{
			string strHashKey = string.Empty;
			// must be unique
			// remains simple to parse.
			strHashKey += GRADIENT + "\n";
			strHashKey += EncodeColor(c1) + "\n";
			strHashKey += EncodeColor(c2) + "\n";
			strHashKey += GPM_LINEARGRADIENTMODE + "\n";
			strHashKey += EncodeRectangle(rct) + "\n";
			// The mode name is read back with Enum.Parse.
			strHashKey += lgm.ToString() + "\n";
			strHashKey += GS_REGULAR;
			return strHashKey;
		}
		#endregion GetBrushHashKey linear gradient mode

		#region GetBrushHashKey Initialized Gradient shapes
		#region SigmaBell or Triangular
		/// <summary>
		/// Returns the identifying hash key for a gradient brush using
		/// mouse points and two colors. 
		/// Useful for gradients with mouse movements that need to have a 
		/// gradient shape applied to them (Triangular and SigmaBell).
		/// </summary>
		/// <param name="pt1">Point1 and color 1 apply to the first edge of the gradient</param>
		/// <param name="pt2">Point2 and color 2 apply to the first edge of the gradient</param>
		/// <param name="c1">Point1 and color 1 apply to the first edge of the gradient</param>
		/// <param name="c2">Point2 and color 2 apply to the first edge of the gradient</param>
		/// <param name="gs">The gradient shape either Triangular and SigmaBell must be set to apply the necessary shapes.</param>
		/// <param name="fShapeFocus">this value mainly controls the position of the color position. 0 will push the color mix to the beginning with no variation in the second part of the gradient - 1 indicates the color mix is at the end.</param>
		/// <param name="fShapeScale">This value scales the fShapeFocus to the overall length of the gradient to work out the point of the color blend</param>
		/// <returns>The initialized brush</returns>
		public static string GetBrushHashKey(Point pt1, Point pt2, Color c1, Color c2, GradientShape gs, float fShapeFocus, float fShapeScale)
		{
			// A GradientShape other than Triangular or SigmaBell leaves the plain GS_REGULAR key
			// unchanged, so it maps to the same cached brush as the unshaped overload.
			string strHashKey = GetBrushHashKey(pt1,pt2,c1,c2);

			if (gs == GradientShape.Triangular)
			{
				strHashKey = AddToBrushHashKeyTriangular(strHashKey, fShapeFocus, fShapeScale);
			}
			else if(gs == GradientShape.SigmaBell)
			{
				strHashKey = AddToBrushHashKeySigmaBell(strHashKey, fShapeFocus, fShapeScale);
			}

			return strHashKey;
		}

		/// <summary>
		/// Returns the identifying hash key for a gradient brush using
		/// mouse points and two colors where the shape focus and scale as
		/// applied to the bell shape GradientShape.SigmaBell
		/// </summary>
		/// <param name="pt1">Point1 and color 1 apply to the first edge of the gradient</param>
		/// <param name="pt2">Point2 and color 2 apply to the first edge of the gradient</param>
		/// <param name="c1">Point1 and color 1 apply to the first edge of the gradient</param>
		/// <param name="c2">Point2 and color 2 apply to the first edge of the gradient</param>
		/// <param name="fShapeFocus">this value mainly controls the position of the color position. 0 will push the color mix to the beginning with no variation in the second part of the gradient - 1 indicates the color mix is at the end.</param>
		/// <param name="fShapeScale">This value scales the fShapeFocus to the overall length of the gradient to work out the point of the color blend</param>
		/// <returns>The hash key</returns>
		public static string GetBrushHashKey(Point pt1, Point pt2, Color c1, Color c2, float fShapeFocus, float fShapeScale)
		{
			// Without a shape argument, SigmaBell is always used.
			return GetBrushHashKey(pt1,pt2,c1,c2,GradientShape.SigmaBell,fShapeFocus,fShapeScale);
		}
		
		/// <summary>
		/// Returns the identifying hash key for a gradient brush using
		/// rectangles, two colors, an angle and a
		/// gradient shape. 
		/// Useful for gradients that require specific shape (Triangular and SigmaBell.
		/// and do not work with multi-angles.
		/// </summary>
		/// <param name="rct">Boundaries of the gradient brush</param>
		/// <param name="c1">Color 1 the first color in the gradient</param>
		/// <param name="c2">Color 2 the second color in the gradient</param>
		/// <param name="fAngle">The angle that applies to the gradient.</param>
		/// <param name="gs">The gradient shape either Triangular and SigmaBell must be set to apply the necessary shapes.</param>
		/// <param name="fShapeFocus">this value mainly controls the position of the color position. 0 will push the color mix to the beginning with no variation in the second part of the gradient - 1 indicates the color mix is at the end.</param>
		/// <param name="fShapeScale">This value scales the fShapeFocus to the overall length of the gradient to work out the point of the color blend</param>
		/// <returns>The initialized brush</returns>
		public static string GetBrushHashKey(Rectangle rct, Color c1, Color c2, float fAngle, GradientShape gs, float fShapeFocus, float fShapeScale)
		{
			string strHashKey = GetBrushHashKey(rct,c1,c2,fAngle);

			if (gs == GradientShape.Triangular)
			{
				strHashKey = AddToBrushHashKeyTriangular(strHashKey, fShapeFocus, fShapeScale);
			}
			else if(gs == GradientShape.SigmaBell)
			{
				strHashKey = AddToBrushHashKeySigmaBell(strHashKey, fShapeFocus, fShapeScale);
			}

			return strHashKey;
		}

		/// <summary>
		/// Returns the identifying hash key for a gradient brush using
		/// rectangles, two colors and an angle to create a GradientShape.SigmaBell
		/// gradient.
		/// </summary>
		/// <param name="rct">Boundaries of the gradient brush</param>
		/// <param name="c1">Color 1 the first color in the gradient</param>
		/// <param name="c2">Color 2 the second color in the gradient</param>
		/// <param name="fAngle">The angle that applies to the gradient.</param>
		/// <param name="fShapeFocus">this value mainly controls the position of the color position. 0 will push the color mix to the beginning with no variation in the second part of the gradient - 1 indicates the color mix is at the end.</param>
		/// <param name="fShapeScale">This value scales the fShapeFocus to the overall length of the gradient to work out the point of the color blend</param>
		/// <returns>The initialized brush</returns>
		public static string GetBrushHashKey(Rectangle rct, Color c1, Color c2,  float fAngle, float fShapeFocus, float fShapeScale)
		{
			return GetBrushHashKey(rct,c1,c2,fAngle,GradientShape.SigmaBell,fShapeFocus,fShapeScale);
		}

		/// <summary>
		/// Returns the identifying hash key for a gradient brush using
		/// rectangles, two colors and a LinearGradientMode. 
		/// </summary>
		/// <param name="rct">Boundaries of the gradient brush</param>
		/// <param name="c1">Color 1 the first color margin in the gradient</param>
		/// <param name="c2">Color 2 the second color margin in the gradient</param>
		/// <param name="lgm">The mode indicating the direction of the gradient.</param>
		/// <param name="gs">The gradient shape either Triangular and SigmaBell must be set to apply the necessary shapes.</param>
		/// <param name="fShapeFocus">this value mainly controls the position of the color position. 0 will push the color mix to the beginning with no variation in the second part of the gradient - 1 indicates the color mix is at the end.</param>
		/// <param name="fShapeScale">This value scales the fShapeFocus to the overall length of the gradient to work out the point of the color blend</param>
		/// <returns>The initialized brush</returns>
		public static string GetBrushHashKey(Rectangle rct, Color c1, Color c2, LinearGradientMode lgm, GradientShape gs, float fShapeFocus, float fShapeScale)
		{
			string strHashKey = GetBrushHashKey(rct,c1,c2,lgm);
			if (gs == GradientShape.Triangular)
			{
				strHashKey = AddToBrushHashKeyTriangular(strHashKey, fShapeFocus, fShapeScale);
			}
			else if(gs == GradientShape.SigmaBell)
			{
				strHashKey = AddToBrushHashKeySigmaBell(strHashKey, fShapeFocus, fShapeScale);
			}
			return strHashKey;
		}

		/// <summary>
		/// Returns the identifying hash key for a gradient brush using
		/// rectangles, two colors and a LinearGradientMode to create a GradientShape.SigmaBell
		/// gradient.
		/// </summary>
		/// <param name="rct">Boundaries of the gradient brush</param>
		/// <param name="c1">Color 1 the first color in the gradient</param>
		/// <param name="c2">Color 2 the second color in the gradient</param>
		/// <param name="lgm">The mode indicating the direction of the gradient.</param>
		/// <param name="fShapeFocus">this value mainly controls the position of the color position. 0 will push the color mix to the beginning with no variation in the second part of the gradient - 1 indicates the color mix is at the end.</param>
		/// <param name="fShapeScale">This value scales the fShapeFocus to the overall length of the gradient to work out the point of the color blend</param>
		/// <returns>The initialized brush</returns>
		public static string GetBrushHashKey(Rectangle rct, Color c1, Color c2, LinearGradientMode lgm, float fShapeFocus, float fShapeScale)
		{
			return GetBrushHashKey(rct,c1,c2,lgm,GradientShape.SigmaBell,fShapeFocus,fShapeScale);
		}

		/// <summary>
		/// The shape marker replaces GS_REGULAR and ends with a newline, then focus and scale are
		/// appended. The key therefore stays in the form "...GS_TRIANGULAR\n{focus}\n{scale}",
		/// where index 6 is the marker and indexes 7 and 8 are the values. Replace acts on every
		/// match of GS_REGULAR, so this relies on that text appearing only as the last field of the
		/// base key.
		/// </summary>
		public static string AddToBrushHashKeyTriangular(string strSoFar, float fShapeFocus, float fShapeScale)
		{
			// This old technique works on the basis that it is only to replace
			// GS_REGULAR
			strSoFar = strSoFar.Replace(GS_REGULAR,GS_TRIANGULAR+"\n");
			strSoFar += fShapeFocus.ToString()+"\n";
			strSoFar += fShapeScale.ToString();
			
			return strSoFar;
		}
		/// <summary>
		/// Same layout as the triangular key, with GS_SIGMABELL in field 6. For example, focus 0.5
		/// and scale 1 give "...GS_SIGMABELL\n0.5\n1".
		/// </summary>
		public static string AddToBrushHashKeySigmaBell(string strSoFar, float fShapeFocus, float fShapeScale)
		{
			// This old technique works on the basis that it is only to replace
			// GS_REGULAR
			strSoFar = strSoFar.Replace(GS_REGULAR,GS_SIGMABELL+"\n");
			strSoFar += fShapeFocus.ToString()+"\n";
			strSoFar += fShapeScale.ToString();

			return strSoFar;
		}
		#endregion
		#region Blends
		/// <summary>
		/// Returns the identifying hash key for a gradient brush using
		/// two  mouse points and two colors. 
		/// Useful for gradients with mouse movements that need to have
		/// a custom blend of the two colors applied.
		/// </summary>
		/// <param name="pt1">Point1 and color 1 apply to the first edge of the gradient</param>
		/// <param name="pt2">Point2 and color 2 apply to the first edge of the gradient</param>
		/// <param name="c1">Point1 and color 1 apply to the first edge of the gradient</param>
		/// <param name="c2">Point2 and color 2 apply to the first edge of the gradient</param>
		/// <param name="afFactors">An intensity factor applied to each color along the gradient 
		/// and therefore the array containing color intensity must be the same size as the Positions array.</param>
		/// <param name="afPositions">The color intensity factor is work out using the position value at the same array position.
		/// As with factors the array must be the same lenght as the factors array.</param>
		/// <returns>The initialized brush</returns>
		public static string GetBrushHashKey(Point pt1, Point pt2, Color c1, Color c2, float[] afFactors, float[] afPositions)
		{
			string strHashKey = GetBrushHashKey(pt1,pt2,c1,c2);
			strHashKey = AddToBrushHashKeyBlend(strHashKey, afFactors, afPositions);
			return strHashKey;
		}
		/// <summary>
		/// Returns the identifying hash key for a gradient brush using
		/// rectangles, two colors and an angle. 
		/// Useful for gradients that do not support mouse movements
		/// where the angle is applied to determine the gradient direction and there 
		/// is a custom blend of the two colors applied.
		/// </summary>
		/// <param name="rct">Boundaries of the gradient brush</param>
		/// <param name="c1">Color 1 the first color margin in the gradient</param>
		/// <param name="c2">Color 2 the second color margin in the gradient</param>
		/// <param name="fAngle">The angle that applies to the gradient.</param>
		/// <param name="afFactors">An intensity factor applied to each color along the gradient 
		/// and therefore the array containing color intensity must be the same size as the Positions array.</param>
		/// <param name="afPositions">The color intensity factor is work out using the position value at the same array position.
		/// As with factors the array must be the same lenght as the factors array.</param>
		/// <returns>The initialized brush</returns>
		public static string GetBrushHashKey(Rectangle rct, Color c1, Color c2, float fAngle, float[] afFactors, float[] afPositions)
		{
			string strHashKey = GetBrushHashKey(rct,c1,c2,fAngle);
			strHashKey = AddToBrushHashKeyBlend(strHashKey, afFactors, afPositions);
			return strHashKey;
		}
		/// <summary>
		/// Returns the identifying hash key for a gradient brush using
		/// rectangles, two colors and a LinearGradientMode. 
		/// Useful for gradients that do not support mouse movements
		/// where the linear gradient mode is applied to determine the gradient direction and there 
		/// is a custom blend of the two colors applied.
		/// </summary>
		/// <param name="rct">Boundaries of the gradient brush</param>
		/// <param name="c1">Color 1 the first color in the gradient</param>
		/// <param name="c2">Color 2 the second color in the gradient</param>
		/// <param name="lgm">The mode indicating the direction of the gradient.</param>
		/// <param name="afFactors">An intensity factor applied to each color along the gradient 
		/// and therefore the array containing color intensity must be the same size as the Positions array.</param>
		/// <param name="afPositions">The color intensity factor is work out using the position value at the same array position.
		/// As with factors the array must be the same lenght as the factors array.</param>
		/// <returns>The initialized brush</returns>
		public static string GetBrushHashKey(Rectangle rct, Color c1, Color c2, LinearGradientMode lgm, float[] afFactors, float[] afPositions)
		{
			string strHashKey = GetBrushHashKey(rct,c1,c2,lgm);
			strHashKey = AddToBrushHashKeyBlend(strHashKey, afFactors, afPositions);
			return strHashKey;
		}

		/// <summary>
		/// Factors and positions become fields 7 and 8, with each array joined by ';'. For example,
		/// factors {0,1} and positions {0,1} give "GS_BLEND\n0;1\n0;1".
		/// </summary>
		public static string AddToBrushHashKeyBlend(string strSoFar, float[] afFactors, float[] afPositions)
		{
			strSoFar = strSoFar.Replace(GS_REGULAR,GS_BLEND+"\n");
			strSoFar = strSoFar + EncodeArrayFloats(afFactors) + "\n";
			strSoFar = strSoFar + EncodeArrayFloats(afPositions);
			
			return strSoFar;
		}

		#endregion Blends

		#region ColorBlend
		/// <summary>
		/// Returns the identifying hash key for a gradient brush using two 
		/// mouse points and two colors. 
		/// Useful for gradients with mouse movements that need to have
		/// a color blend applied. This is different from the more simple
		/// Blend as the Positions are absolute, whereas
		/// Blend positions are relative to Color1..Color2.
		/// </summary>
		/// <param name="pt1">Point1 and color 1 apply to the first edge of the gradient</param>
		/// <param name="pt2">Point2 and color 2 apply to the first edge of the gradient</param>
		/// <param name="c1">Point1 and color 1 apply to the first edge of the gradient</param>
		/// <param name="c2">Point2 and color 2 apply to the first edge of the gradient</param>
		/// <param name="acColors">An array of additional colors that are blended with the first two.
		/// The number of additions colors must equal the number of positions.</param>
		/// <param name="afPositions">The color position factor is work out using the position value at the same array position.
		/// As with colors the array must be the same lenght as the Colors array.</param>
		/// <returns>The initialized brush</returns>
		public static string GetBrushHashKey(Point pt1, Point pt2, Color c1, Color c2, Color[] acColors, float[] afPositions)
		{
			string strHashKey = GetBrushHashKey(pt1, pt2, c1, c2);
			strHashKey = AddToBrushHashKeyColorBlend(strHashKey, acColors, afPositions);
			return strHashKey;
		}

		/// <summary>
		/// Returns the identifying hash key for a gradient brush using
		/// a rectangle, two colors and an angle. 
		/// Useful for gradients that need to have
		/// a color blend applied. This is different from the more simple
		/// Blend as the Positions are absolute, whereas
		/// Blend positions are relative to Color1..Color2.
		/// </summary>
		/// <param name="rct">Boundaries of the gradient brush</param>
		/// <param name="c1">Color 1 the first color in the gradient</param>
		/// <param name="c2">Color 2 the second color in the gradient</param>
		/// <param name="fAngle">The angle that applies to the gradient.</param>
		/// <param name="acColors">An array of additional colors that are blended with the first two.
		/// The number of additions colors must equal the number of positions.</param>
		/// <param name="afPositions">The color position factor is work out using the position value at the same array position.
		/// As with colors the array must be the same lenght as the Colors array.</param>
		/// <returns>The initialized brush</returns>
		public static string GetBrushHashKey(Rectangle rct, Color c1, Color c2, float fAngle, Color[] acColors, float[] afPositions)
		{
			string strHashKey = GetBrushHashKey(rct, c1, c2, fAngle);
			strHashKey = AddToBrushHashKeyColorBlend(strHashKey, acColors, afPositions);
			return strHashKey;
		}

		public static string GetBrushHashKey(Rectangle rct, Color c1, Color c2, LinearGradientMode lgm, Color[] acColors, float[] afPositions)
		{
			string strHashKey = GetBrushHashKey(rct, c1, c2, lgm);
			strHashKey = AddToBrushHashKeyColorBlend(strHashKey, acColors, afPositions);
			return strHashKey;
		}

		/// <summary>
		/// Colors are joined by ';' and each color is written as "A,R,G,B", so ';' and ',' never
		/// clash. For example, two colors give "255,0,0,0;255,255,255,255".
		/// </summary>
		public static string AddToBrushHashKeyColorBlend(string strSoFar, Color[] acColors, float[] afPositions)
		{
			strSoFar = strSoFar.Replace(GS_REGULAR,GS_COLORBLEND+"\n");
			strSoFar = strSoFar + EncodeArrayColors(acColors) + "\n";
			strSoFar = strSoFar + EncodeArrayFloats(afPositions);
			
			return strSoFar;
		}

		#endregion ColorBlend

		#endregion

		#endregion

		#endregion 

		#region GetBrushUsingHashKey
		/// <summary>
		/// The brush is created based on the supplied hash key.
		/// </summary>
		/// <param name="strBrushHashKey">Brush hash key</param>
		/// <returns>Initialized brush.</returns>
		public static Brush GetBrushUsingHashKey(string strBrushHashKey)
		{
			Brush br = null; // brush to return.
			// Keys are newline-separated fields, so splitting on '\n' recovers them. The field
			// count and the first field pick the brush type: 2 fields for SOLID, 4 for HATCH, more
			// than 6 for GRADIENT. A solid key "SOLID\n255,255,0,0" splits into 2 fields.
			string[] str = strBrushHashKey.Split('\n');
			// SOLID
			// {SOLID},{Color}
			// HATCH
			// {HATCH},{hs},{SColor},{EColor}
			// GRADIENT
			// {GRADIENT},{Color SColor},{Color EColor}
			//
			// Gradients
			// {GPM_MOUSEPOINTS},{Point},{Point}
			// {GPM_ANGLE},{Rectangle},{float Angle}
			// {GPM_LINEARGRADIENTMODE},{Rectangle},{LinearGradientMode}
			//
			// gs options {GS_TRIANGULAR},{GS_SIGMABELL},{GS_REGULAR}
			//
			// Shapes decode
			//
			// Blends decode {GS_TRIANGULAR},shapeFocus,ShapeScale
			// Blends decode {GS_SIGMABELL},shapeFocus,ShapeScale
			// Blends decode {GS_REGULAR}      <-- Default
			// Blends decode {GS_BLEND},{Factors},{Positions}
			// Blends decode {GS_COLORBLEND},{Colors},{Positions}
			try
			{
				// SOLID {SOLID},{color}
				if(str.Length == 2 && str[0] == MWCacheBrushes.SOLID)
				{
					br = new SolidBrush(ParseColor(str[1]));
				}
				else	// HATCH	{HATCH},{hs},{SColor},{EColor}
					if(str.Length == 4 && str[0] == MWCacheBrushes.HATCH)
				{
					br = new HatchBrush((HatchStyle)Enum.Parse(typeof(HatchStyle),str[1]), ParseColor(str[2]), ParseColor(str[3]));
				} // Gradient
					// {GRADIENT},{SColor},{Color EColor}
				else if (str.Length > 6 && str[0] == MWCacheBrushes.GRADIENT)
				{
					Color c1 = ParseColor(str[1]);
					Color c2 = ParseColor(str[2]);
					// Field 3 decides how fields 4 and 5 are read. The key builders write them in
					// exactly this order, so the builders and this parser must change together.
					if (MWCacheBrushes.GPM_MOUSEPOINTS == str[3])
					{
						Point pt1 = ParsePoint(str[4]);
						Point pt2 = ParsePoint(str[5]);
						br = new LinearGradientBrush(pt1,pt2,c1,c2);
					}
					else if (MWCacheBrushes.GPM_ANGLE == str[3])
					{
						Rectangle rect = ParseRectangle(str[4]);
						// float.Parse uses the current culture, the same as the float.ToString
						// that wrote the key. A key built under one culture may not parse under
						// another.
						float angle = float.Parse(str[5]);
						br = new LinearGradientBrush(
							rect,c1,c2,angle,true);
					}
					else if (MWCacheBrushes.GPM_LINEARGRADIENTMODE == str[3])
					{
						Rectangle rect = ParseRectangle(str[4]);
						LinearGradientMode lgm = (LinearGradientMode)Enum.Parse(typeof(LinearGradientMode),str[5]);
						br = new LinearGradientBrush(
							rect,c1,c2,lgm);
					} 

					// Shapes decode
					if(MWCacheBrushes.GS_TRIANGULAR == str[6]) // GS_TRIANGULAR
					{
						float shapeFocus = float.Parse(str[7]);
						float shapeScale = float.Parse(str[8]);
						(br as LinearGradientBrush).SetBlendTriangularShape(shapeFocus, shapeScale);
					}
					else if(MWCacheBrushes.GS_SIGMABELL == str[6]) // GS_SIGMABELL
					{
						float shapeFocus = float.Parse(str[7]);
						float shapeScale = float.Parse(str[8]);
						(br as LinearGradientBrush).SetSigmaBellShape(shapeFocus, shapeScale);
					}
					else if(MWCacheBrushes.GS_BLEND == str[6]) // GS_BLEND},{Factors},{Positions}
					{
						float[] factors = ParseArrayFloats(str[7]);
						float[] positions = ParseArrayFloats(str[8]);
						// The Blend is sized from the factors count. Per the parameter docs,
						// positions are expected to have the same length.
						Blend bld = new Blend(factors.Length);
						bld.Factors = factors;
						bld.Positions = positions;
						(br as LinearGradientBrush).Blend = bld;
					}
					else if(MWCacheBrushes.GS_COLORBLEND == str[6]) //GS_COLORBLEND},{Colors},{Positions}
					{
						Color[] Colors = ParseArrayColors(str[7]);
						float[] positions = ParseArrayFloats(str[8]);
						ColorBlend cb = new ColorBlend(Colors.Length);
						cb.Colors = Colors;
						cb.Positions = positions;
						(br as LinearGradientBrush).InterpolationColors = cb;
					}
				}
			}
			catch
			{
				// A key that fails part-way, such as a shape or blend that is refused, gives no
				// brush rather than one built without it.
				if(br != null)
					br.Dispose();
				br = null;
			}
			return br;
		}
	
		#endregion

		#region Encode/Decode Functions Color, Points, Rectangles and Arrays

		// color is formatted "A,R,G,B"
		/// <summary>
		/// Encodes a color so it can be included in a hash key.
		/// </summary>
		/// <param name="c">Color to encode</param>
		/// <returns>Returns encoded color string.</returns>
		public static string EncodeColor(Color c)
		{
			// Alpha is written first, so "A,R,G,B" matches the argument order of Color.FromArgb
			// when the value is parsed back.
			string strEsc = string.Empty;
			strEsc += c.A.ToString()+",";
			strEsc += c.R.ToString()+",";
			strEsc += c.G.ToString()+",";
			strEsc += c.B.ToString();

			return strEsc;
		}
		/// <summary>
		/// Parses the supplied string containing an encoded color into a color.
		/// </summary>
		/// <param name="str">Encoded color</param>
		/// <returns>Color</returns>
		public static Color ParseColor(string str)
		{
			Color c = Color.Empty;
			// The shortest valid "A,R,G,B" text is "0,0,0,0", which is 7 characters, so shorter
			// input leaves Color.Empty.
			if(str != null && str.Length > 6)
			{
				string[] str1 = str.Split(',');
				if(str1 != null && str1.Length == 4)
				{
					int A = int.Parse(str1[0]);
					int R = int.Parse(str1[1]);
					int G = int.Parse(str1[2]);
					int B = int.Parse(str1[3]);
					c = Color.FromArgb(A,R,G,B);
				}
			}
			return c;
		}

		// Points are formatted "x,y"
		/// <summary>
		/// Encodes a point into a string for the hash key.
		/// </summary>
		/// <param name="pt">Point</param>
		/// <returns>Returns encoded point string.</returns>
		public static string EncodePoint(Point pt)
		{
			string strEsc = string.Empty;
			strEsc += pt.X.ToString()+",";
			strEsc += pt.Y.ToString();

			return strEsc;
		}
		/// <summary>
		/// Parses the supplied string containing an encoded point.
		/// </summary>
		/// <param name="str">Encoded point</param>
		/// <returns>Returned Point</returns>
		public static Point ParsePoint(string str)
		{
			Point pt = Point.Empty;
			// The shortest point text "0,0" is 3 characters.
			if(str != null && str.Length > 2)
			{
				string[] str1 = str.Split(',');
				if(str1 != null && str1.Length == 2)
				{
					int x = int.Parse(str1[0]);
					int y = int.Parse(str1[1]);
					pt = new Point(x,y);
				}
			}
			return pt;
		}

		// RECT is formatted "x,y,width,height"
		/// <summary>
		/// Encodes a rectangle into a string for inclusion in the hash key.
		/// </summary>
		/// <param name="rct">Rectangle to encode.</param>
		/// <returns>Encoded rectangle.</returns>
		public static string EncodeRectangle(Rectangle rct)
		{
			string strEsc = string.Empty;
			strEsc += rct.X.ToString()+",";
			strEsc += rct.Y.ToString()+",";
			strEsc += rct.Width.ToString()+",";
			strEsc += rct.Height.ToString();

			return strEsc;
		}
		/// <summary>
		/// Parses the supplied string containing an encoded rectangle.
		/// </summary>
		/// <param name="str">Encoded rectangle.</param>
		/// <returns>Rectangle</returns>
		public static Rectangle ParseRectangle(string str)
		{
			Rectangle rct = Rectangle.Empty;
			// The shortest rectangle text "0,0,0,0" is 7 characters. Shorter or malformed input
			// returns Rectangle.Empty.
			if(str != null && str.Length > 6)
			{
				string[] str1 = str.Split(',');
				if(str1 != null && str1.Length == 4)
				{
					int x = int.Parse(str1[0]);
					int y = int.Parse(str1[1]);
					int wd = int.Parse(str1[2]);
					int ht = int.Parse(str1[3]);
					rct = new Rectangle(x,y,wd,ht);
				}
			}
			return rct;
		}

		// ARRAY of floats separated by ';'
		/// <summary>
		/// Will encode an array of floats into a string which can be 
		/// included in the brush hash key.
		/// </summary>
		/// <param name="af">array of floats</param>
		/// <returns>Encoded string</returns>
		public static string EncodeArrayFloats(float[] af)
		{
			if(af != null)
			{
				string strEsc = string.Empty;
				for(int I=0;I < af.Length; I++)
				{
					strEsc = strEsc + af[I].ToString() + ";";
				}
				// This removes the trailing ';'. An empty array leaves an empty string, so
				// Substring(0,-1) would throw.
				strEsc = strEsc.Substring(0,(strEsc.Length-1));
				return strEsc;
			}
			else
				return string.Empty;
		}
		/// <summary>
		/// Will parse an encoded array of floats into an array.
		/// </summary>
		/// <param name="str">Encoded array.</param>
		/// <returns>Floats</returns>
		public static float[] ParseArrayFloats(string str)
		{
			// Null or empty text returns null, not an empty array.
			if(str != null && str != string.Empty)
			{
				string[] str1 = str.Split(';');
				float[] af = new float[(str1.Length)];
				for(int I=0;I < str1.Length; I++)
				{
					af[I] = float.Parse(str1[I]);
				}
				return af;
			}
			else
				return null;
		}

		// ARRAY of colors separated by ';'
		/// <summary>
		/// Will encode an array of colors to a string for inclusion within the brush hash key.
		/// </summary>
		/// <param name="ac">Array of colors.</param>
		/// <returns>Encoded color string.</returns>
		public static string EncodeArrayColors(Color[] ac)
		{
			if(ac != null)
			{
				string strEsc = string.Empty;
				for(int I=0;I < ac.Length; I++)
				{
					strEsc = strEsc + EncodeColor(ac[I]) + ";";
				}
				// This trims the final ';'. A zero-length array would make the length -1 here.
				strEsc = strEsc.Substring(0,(strEsc.Length-1));
				return strEsc;
			}
			else
				return null;
		}
		/// <summary>
		/// Will parse an array of encoded color to an array of colors.
		/// </summary>
		/// <param name="str">Encoded string containing array of color values</param>
		/// <returns>Colors</returns>
		public static Color[] ParseArrayColors(string str)
		{
			if(str != null && str != string.Empty)
			{
				string[] str1 = str.Split(';');
				Color[] ac = new Color[(str1.Length)];
				for(int I=0;I < str1.Length; I++)
				{
					ac[I] = ParseColor(str1[I]);
				}
				return ac;
			}
			else
				return null;
		}

		#endregion

	}
}
