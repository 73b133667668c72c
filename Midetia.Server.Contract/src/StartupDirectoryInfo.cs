/*
 * Process-wide startup directory held in a static field. When it is unset, the current directory
 * is used instead.
 */
using System.IO;

namespace Midetia.Server
{
	public static class StartupDirectoryInfo
	{
		#region Static fields

		private static string startupDirectory;

		#endregion

		#region Members

		public static string GetStartupDirectory()
		{
			// The fallback is read on every call, so later changes to the current directory show
			// up. Setting null restores the fallback.
			return startupDirectory ?? Directory.GetCurrentDirectory();
		}

		public static void SetSturtupDirectory(string startupDirectory)
		{
			StartupDirectoryInfo.startupDirectory = startupDirectory;
		}

		#endregion
	}
}
