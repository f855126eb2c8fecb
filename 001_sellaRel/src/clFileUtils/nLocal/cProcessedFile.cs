/*
 * The sizes of the images that cImage.ProcessImage wrote, in pixels (0 for a copy not made).
 */
namespace clFileUtils.nLocal
{
    public class cProcessedFile
    {
        public int SavedOriginalWidth { get; set; }
        public int SavedOriginalHeight { get; set; }
        public int SavedWidth { get; set; }
        public int SavedHeight { get; set; }
        public int SavedThumbWidth { get; set; }
        public int SavedThumbHeight { get; set; }
    }
}
