//****************************************************
// CacheBrushTypes.cs
//****************************************************

using System;

namespace MWControlSuite
{
	/// <summary>
	/// The kinds of cached brushes that ClearBrushes removes, combined with '|'.
	/// </summary>
	[Flags]
	public enum CacheBrushTypes
	{
		None = 0,
		SolidBrush = 1,
		HatchBrush = 2,
		GradientBrush = 4
	}
}
