/*
 * Loads images embedded in an assembly's manifest resources as WPF bitmaps. It returns null
 * instead of throwing when the name is blank, the resource is missing or decoding fails.
 */
using System.Windows.Media.Imaging;
using System.Reflection;
using System.IO;

namespace Evleria.Quavolio.SearchPlugin.Ribbon
{
    /// <summary>
    /// Extensions allowing to treat images as embedded resources in order to have full control on the image files.
    /// </summary>
    static class AssemblyImages
    {
        /// <summary>
        /// Short name of embedded image
        /// </summary>
        public static BitmapSource GetEmbeddedImageShortName(this Assembly assembly, string imageName)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(imageName))
                {
                    // Only argument {1} is used, so the resource name is always the fixed prefix
                    // plus imageName, whatever the assembly's name. For example,
                    // "Icons.search.png" gives "Evleria.Quavolio.SearchPlugin.Icons.search.png".
                    var uri = string.Format("Evleria.Quavolio.SearchPlugin.{1}", assembly.GetName().Name, imageName);
                    Stream stream = assembly.GetManifestResourceStream(uri);
                    if (null != stream)
                        return BitmapFrame.Create(stream);
                }
            }
            catch
            {
            }

            return null;
        }

        public static BitmapSource GetEmbeddedImage(this Assembly assembly, string imageFullName)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(imageFullName))
                {
                    // Takes the full manifest resource name, with no prefix added.
                    Stream stream = assembly.GetManifestResourceStream(imageFullName);
                    if (null != stream)
                        return BitmapFrame.Create(stream);
                }
            }
            catch
            {
            }

            return null;
        }
    }
}
