namespace VelraVik.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to Properties/Resources.resx. The images are blank placeholders.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("VelraVik.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static Bitmap eml { get { return (Bitmap)ResourceManager.GetObject("eml"); } }
        internal static Bitmap rtf { get { return (Bitmap)ResourceManager.GetObject("rtf"); } }
        internal static Bitmap html { get { return (Bitmap)ResourceManager.GetObject("html"); } }
        internal static Bitmap mhtml { get { return (Bitmap)ResourceManager.GetObject("mhtml"); } }
        internal static Bitmap export { get { return (Bitmap)ResourceManager.GetObject("export"); } }
        internal static Bitmap profile_1 { get { return (Bitmap)ResourceManager.GetObject("profile_1"); } }
        internal static Bitmap nordelix_small { get { return (Bitmap)ResourceManager.GetObject("nordelix_small"); } }
    }
}
