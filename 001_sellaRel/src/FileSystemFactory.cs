/*
 * Supplies one process-wide IFileSystem, creating the default FileSystem on first request unless a
 * test has installed a substitute beforehand.
 */
using sellaRel.nTools;

namespace sellaRel
{
	//this is useful for unit testing - allows overriding of the call to get a file from the file system
	public static class FileSystemFactory
	{
		private static IFileSystem _fileSystem;

		public static void OverrideFileSystemForTesting(IFileSystem fileSystem)
		{
			_fileSystem = fileSystem;
		}

		public static IFileSystem GetFileSystem()
		{
			if (_fileSystem == null)
				_fileSystem = new FileSystem();

			return _fileSystem;
		}
	}
}
