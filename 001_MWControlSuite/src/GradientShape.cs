//****************************************************
// GradientShape.cs
//****************************************************

namespace MWControlSuite
{
	/// <summary>
	/// The shape of the blend of a gradient brush. Regular keeps the plain
	/// linear blend, Triangular and SigmaBell apply the matching shape.
	/// </summary>
	public enum GradientShape
	{
		Regular,
		Triangular,
		SigmaBell
	}
}
