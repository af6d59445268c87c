namespace RenderHeads.Media.AVProVideo
{
	// Platform list
	public enum Platform
	{
		/// <summary>
		/// Unknown sits at 100, outside the range, so Count stays 7, the number of listed
		/// platforms.
		/// </summary>
		Unknown	= 100,		// Unknown or unsupported platform

		Windows	= 0,		
		MacOSX,
		iOS,			// Covers iPhone, iPad and iPod
		tvOS,			// especially Apple TV
		Android,
		WindowsPhone,
		WindowsUWP,
		
		Count,
	}
}
