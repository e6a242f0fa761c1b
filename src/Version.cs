/*
 * Holds the application version string in one static field.
 */
namespace TouchAlarm
{
	/// <summary>
	/// Contains the version string
	/// </summary>
	class Version
	{
		public static string Value = "1.8.0.4";
	}
}
