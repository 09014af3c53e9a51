using System;
using System.Text;
using System.IO;

namespace Logging {
    
    internal class FileLogger {
        
        internal static void Log(string text) {
            // This function logs the given text to the ewallet_log.txt file on the desktop 
            using (StreamWriter sw = new StreamWriter(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "ewallet_log.txt"), true, Encoding.Unicode)){   // Open log file for appending
                sw.Write(Environment.TickCount);
                sw.Write(" - ");
                sw.WriteLine(text);
            }   // Returns with log file closed, regardless of whether there was an exception
        }
    }
}
