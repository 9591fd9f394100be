using System;
using System.Diagnostics;
using System.IO;

namespace YoutubeFileUploader.Tests
{
    /// <summary>
    /// Runs the start's commands in a folder of their own (also their local application data) and
    /// returns what they print.
    /// </summary>
    public abstract class Start : IDisposable
    {
        protected readonly string m_strFolder;

        protected Start()
        {
            m_strFolder = Path.Combine(Path.GetTempPath(), "yfu-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_strFolder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_strFolder);
        }

        public void Dispose()
        {
            Directory.Delete(m_strFolder, true);
        }

        /// <summary>
        /// Starts the built exe beside the tests, as the README's start command does.
        /// </summary>
        protected string Run(params string[] args)
        {
            ProcessStartInfo objStartInfo = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "YoutubeFileUploader.exe") + "\" \"" + string.Join("\" \"", args) + "\"");
            objStartInfo.UseShellExecute = false;
            objStartInfo.RedirectStandardOutput = true;
            objStartInfo.WorkingDirectory = m_strFolder;
            using (Process objProcess = Process.Start(objStartInfo))
            {
                string strOutput = objProcess.StandardOutput.ReadToEnd();
                objProcess.WaitForExit();
                return strOutput;
            }
        }

        protected static int Count(string strOutput, string strLineStart)
        {
            int iCount = 0;
            foreach (string strLine in strOutput.Split('\n'))
            {
                if (strLine.StartsWith(strLineStart)) iCount++;
            }
            return iCount;
        }

        /// <summary>
        /// The records of what reached the YouTube stand-in for a user.
        /// </summary>
        protected string[] Uploaded(string strUsername)
        {
            string strFolder = Path.Combine(m_strFolder, "YouTubeStandIn", strUsername);
            return Directory.Exists(strFolder) ? Array.ConvertAll(Directory.GetFiles(strFolder, "*.txt"), File.ReadAllText) : new string[0];
        }
    }
}
