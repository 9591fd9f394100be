// Stand-in for the Windows API Code Pack's shell properties (Microsoft.WindowsAPICodePack.Shell),
// which no package serves: only ShellFile's media duration, read with Debian's ffprobe.
using System;
using System.Diagnostics;
using System.Globalization;

namespace Microsoft.WindowsAPICodePack.Shell
{
    public class ShellFile
    {
        public ShellProperties Properties { get; private set; }

        public static ShellFile FromFilePath(string path)
        {
            ShellFile objFile = new ShellFile();
            objFile.Properties = new ShellProperties(path);
            return objFile;
        }
    }

    public class ShellProperties
    {
        /// <summary>
        /// System and Media return this same object in this stub; in the Code Pack they are
        /// separate property groups.
        /// </summary>
        public ShellProperties System { get { return this; } }
        public ShellProperties Media { get { return this; } }
        public ShellProperty<ulong?> Duration { get; private set; }

        internal ShellProperties(string strPath)
        {
            Duration = new ShellProperty<ulong?>(ReadDuration(strPath));
        }

        /// <summary>
        /// The duration in 100-nanosecond units, or null when ffprobe can't read it.
        /// </summary>
        static ulong? ReadDuration(string strPath)
        {
            try
            {
                ProcessStartInfo objStartInfo = new ProcessStartInfo("ffprobe", "-v error -show_entries format=duration -of csv=p=0 \"" + strPath + "\"");
                objStartInfo.UseShellExecute = false;
                objStartInfo.RedirectStandardOutput = true;
                using (Process objProcess = Process.Start(objStartInfo))
                {
                    string strOutput = objProcess.StandardOutput.ReadToEnd();
                    objProcess.WaitForExit();
                    double dSeconds;
                    if (double.TryParse(strOutput.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out dSeconds))
                    {
                        return (ulong)(dSeconds * 10000000);
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }
    }

    public class ShellProperty<T>
    {
        public T Value { get; private set; }

        internal ShellProperty(T value)
        {
            Value = value;
        }
    }
}
