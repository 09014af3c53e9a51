/*
 * The one-time start-up step that NAIboCWO2UxrObq9ugb.Utilities asks for when it is constructed.
 * Every helper there is static and needs nothing set up first, so the step has no work to do.
 */
namespace Startup
{
	internal static class Initializer
	{
		/// <summary>
		/// Safe to call any number of times; does nothing.
		/// </summary>
		public static void EnsureInitialized()
		{
		}
	}
}
