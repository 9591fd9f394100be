using System;
using System.IO;

namespace YoutubeFileUploader.Tests
{
    /// <summary>
    /// Runs the start's commands in a folder of their own (its local application data) and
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

        protected static string Run(params string[] args)
        {
            StringWriter objOutput = new StringWriter();
            TextWriter objConsole = Console.Out;
            Console.SetOut(objOutput);
            try
            {
                Program.Main(args);
            }
            finally
            {
                Console.SetOut(objConsole);
            }
            return objOutput.ToString();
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
