using System.Drawing;
using System.Resources;

namespace PS2Lunch.Properties
{
    /// <summary>
    /// The program's pictures from Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceManager = new ResourceManager("PS2Lunch.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// The icon shown for a profile without a picture of its own.
        /// </summary>
        internal static Bitmap noImage
        {
            get { return (Bitmap)resourceManager.GetObject("noImage"); }
        }
    }
}
