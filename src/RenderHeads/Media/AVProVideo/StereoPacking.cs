/// <summary>
/// Declares rotation fallback sources and, in the AVProVideo namespace, stereo packing layouts.
/// </summary>
public enum RotationFallbackType
{
	RotationQuaternion,
	OrientationAndAcceleration,
	MagneticField,
}

namespace RenderHeads.Media.AVProVideo
{
	public enum StereoPacking
	{
		None,
		TopBottom,
		LeftRight,
	}
}
