/*
 * Appends timestamped lines to a debug text file. Log also echoes each line to the console, while
 * Debug writes only to the file. Write errors are printed to the console instead of being thrown.
 */
using System;
using System.IO;

namespace BrariVio
{
	public static class Logger
	{
        static string path;

        static Logger()
        {
            // Until Init runs, output goes to debug.txt relative to the current directory.
            path = "debug.txt";
        }

		public static void Init()
		{
            // Init moves output to the user's Personal folder and deletes the old file, so each
            // run starts with an empty log.
            path = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.Personal ), "BrariVio_debug.txt" );

            try
            {
                File.Delete(path);
                Log("Logger::Init");
            }
            catch (Exception ex)
            {
                Console.WriteLine("Debug output error: " + ex.Message);
            }
		}

		public static void Log( string s )
		{
            try
            {
                string str = string.Format("{0}\t{1}\n", System.DateTime.Now, s);
                // str already ends in \n, so the console shows a blank line after each entry.
                Console.WriteLine(str);
                File.AppendAllText(path, str);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Debug output error: " + ex.Message);
            }
		}

        public static void Debug(string s)
        {
            try
            {
                File.AppendAllText(path, string.Format("{0}\t{1}\n", System.DateTime.Now, s));
            }
            catch (Exception ex)
            {
                Console.WriteLine("Debug output error: " + ex.Message);
            }
		}
	}
}
