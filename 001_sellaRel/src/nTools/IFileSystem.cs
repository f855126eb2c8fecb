/*
 * What FileSystemFactory hands out: the file operations that a test can replace.
 */
namespace sellaRel.nTools
{
    public interface IFileSystem
    {
        void CopyFile(string source, string destination);
    }
}
