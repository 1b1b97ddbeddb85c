using CADImport;

namespace CadNetCSharpWrapper
{
    /// <summary>
    /// The bend data of the drawing last read: the sheet thickness is the header's $THICKNESS.
    /// </summary>
    public class BendInfoManager
    {
        private static BendInfoManager instance;

        public float Thickness { get; private set; }

        public static BendInfoManager Instance()
        {
            return instance;
        }

        /// <summary>
        /// Reads the file's bend data; throws where the file cannot be read.
        /// </summary>
        public static void Init(string fileName)
        {
            instance = null;
            CADImage image = CADImage.CreateImageByExtension(fileName);
            image.LoadFromFile(fileName);
            instance = new BendInfoManager { Thickness = (float)image.Thickness };
        }
    }
}
