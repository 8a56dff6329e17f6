using System;
using System.IO;
using Inferno.Utilities;

namespace BrariVio.Framework
{
    /// <summary>
    /// State shared by the whole program: the main window, the licence, the project's working
    /// folder (zipped into the project file), the coverage gradient and the WLAN scanner.
    /// </summary>
    public class Session
    {
        private static readonly Session instance = new Session();

        public MainForm MainForm;
        public bool ProjectChanged;
        public Configuration licConfig;
        public string directoryToZip;
        public GradientTypeEditorUI gradient;
        public WlanHelper wlanhelper;

        private Session()
        {
            CreateProjectTempDirectory();
            AppDomain.CurrentDomain.ProcessExit += delegate { DeleteDirectory(directoryToZip); };
        }

        public static Session Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Gives the project a new empty working folder and removes the previous one.
        /// </summary>
        public void CreateProjectTempDirectory()
        {
            string previous = directoryToZip;
            directoryToZip = Path.Combine(Path.GetTempPath(), "BrariVio_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directoryToZip);
            DeleteDirectory(previous);
        }

        private static void DeleteDirectory(string path)
        {
            try
            {
                if (path != null && Directory.Exists(path))
                    Directory.Delete(path, true);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
