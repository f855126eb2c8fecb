/*
 * Resizes images on the local file system with System.Drawing. An image is only ever made
 * smaller, keeping its proportions, so that it fits the given bounds; a bound of -1 (or 0) leaves
 * that side free.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace clFileUtils.nLocal
{
    public static class cImage
    {
        private static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".gif", ".png", ".bmp", ".tif", ".tiff" };

        /// <summary>True for the extension (with or without its dot) of an image type that can be resized.</summary>
        public static bool CheckValidImage(string extension)
        {
            if (string.IsNullOrEmpty(extension))
                return false;
            string ext = extension.StartsWith(".") ? extension : "." + extension;
            return ImageExtensions.Contains(ext.ToLowerInvariant());
        }

        /// <summary>
        /// Saves img fitted into maxWidth x maxHeight as path\fileName. The resized image replaces
        /// img, and the image passed in is disposed.
        /// </summary>
        public static void ForceResizeImage(ref Image img, string path, string fileName, int maxWidth, int maxHeight)
        {
            Size size = FitSize(img.Width, img.Height, maxWidth, maxHeight);
            Image resized = Resize(img, size);
            string target = Path.Combine(cFile.LocalPath(path), cFile.LocalPath(fileName));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            resized.Save(target, FormatOf(target, img.RawFormat));
            img.Dispose();
            img = resized;
        }

        /// <summary>
        /// Writes the source image fitted into maxWidth x maxHeight as destPath\destFile and, when
        /// asked, a zoom copy and a thumbnail beside it; returns the sizes written.
        /// </summary>
        public static cProcessedFile ProcessImage(string sourcePath, string sourceFile, string destPath, string destFile,
            int maxWidth, int maxHeight, bool createZoom, string zoomFile = null, int zoomMaxWidth = -1, int zoomMaxHeight = -1,
            bool createThumb = false, string thumbFile = null, int thumbMaxWidth = -1, int thumbMaxHeight = -1)
        {
            var result = new cProcessedFile();
            string source = Path.Combine(cFile.LocalPath(sourcePath), cFile.LocalPath(sourceFile));
            string folder = cFile.LocalPath(destPath);
            using (Image original = Image.FromFile(source))
            {
                result.SavedOriginalWidth = original.Width;
                result.SavedOriginalHeight = original.Height;

                Size large = Save(original, Path.Combine(folder, cFile.LocalPath(destFile)), maxWidth, maxHeight);
                result.SavedWidth = large.Width;
                result.SavedHeight = large.Height;

                if (createZoom && !string.IsNullOrEmpty(zoomFile))
                    Save(original, Path.Combine(folder, cFile.LocalPath(zoomFile)), zoomMaxWidth, zoomMaxHeight);

                if (createThumb && !string.IsNullOrEmpty(thumbFile))
                {
                    Size thumb = Save(original, Path.Combine(folder, cFile.LocalPath(thumbFile)), thumbMaxWidth, thumbMaxHeight);
                    result.SavedThumbWidth = thumb.Width;
                    result.SavedThumbHeight = thumb.Height;
                }
            }
            return result;
        }

        /// <summary>Writes a copy of the image file source fitted into maxWidth x maxHeight as target.</summary>
        internal static Size ResizeTo(string source, string target, int maxWidth, int maxHeight)
        {
            using (Image original = Image.FromFile(source))
                return Save(original, target, maxWidth, maxHeight);
        }

        internal static Size FitSize(int width, int height, int maxWidth, int maxHeight)
        {
            double scale = 1.0;
            if (maxWidth > 0 && width > maxWidth)
                scale = Math.Min(scale, (double)maxWidth / width);
            if (maxHeight > 0 && height > maxHeight)
                scale = Math.Min(scale, (double)maxHeight / height);
            return new Size(Math.Max(1, (int)Math.Round(width * scale)), Math.Max(1, (int)Math.Round(height * scale)));
        }

        private static Size Save(Image original, string target, int maxWidth, int maxHeight)
        {
            Size size = FitSize(original.Width, original.Height, maxWidth, maxHeight);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            using (Image resized = Resize(original, size))
                resized.Save(target, FormatOf(target, original.RawFormat));
            return size;
        }

        private static Image Resize(Image original, Size size)
        {
            var bitmap = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(original, 0, 0, size.Width, size.Height);
            }
            return bitmap;
        }

        private static ImageFormat FormatOf(string fileName, ImageFormat fallback)
        {
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".jpg":
                case ".jpeg": return ImageFormat.Jpeg;
                case ".gif": return ImageFormat.Gif;
                case ".png": return ImageFormat.Png;
                case ".bmp": return ImageFormat.Bmp;
                case ".tif":
                case ".tiff": return ImageFormat.Tiff;
                default: return fallback.Guid == ImageFormat.MemoryBmp.Guid ? ImageFormat.Png : fallback;
            }
        }
    }
}
