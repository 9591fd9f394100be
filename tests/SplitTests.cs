using System.Diagnostics;
using System.IO;
using Xunit;

namespace YoutubeFileUploader.Tests
{
    public class SplitTests : Start
    {
        /// <summary>
        /// A test video of iSeconds made with ffmpeg's lavfi source.
        /// </summary>
        string MakeVideo(int iSeconds)
        {
            string strVideo = Path.Combine(m_strFolder, "clip" + iSeconds + ".mp4");
            // -y overwrites a clip of the same length, and the small frame and low rate keep
            // encoding quick. Waiting for exit means the file is complete before it is split.
            Process objProcess = Process.Start(new ProcessStartInfo("ffmpeg", "-loglevel error -f lavfi -i testsrc=duration=" + iSeconds + ":size=160x120:rate=10 -y " + strVideo) { UseShellExecute = false });
            objProcess.WaitForExit();
            return strVideo;
        }

        /// <summary>
        /// A video's length in seconds, as ffprobe gives it.
        /// </summary>
        static string Seconds(string strVideo)
        {
            Process objProcess = Process.Start(new ProcessStartInfo("ffprobe", "-v error -show_entries format=duration -of csv=p=0 " + strVideo) { UseShellExecute = false, RedirectStandardOutput = true });
            // Output is read to the end before waiting, so a full pipe cannot stall ffprobe.
            string strSeconds = objProcess.StandardOutput.ReadToEnd().Trim();
            objProcess.WaitForExit();
            return strSeconds;
        }

        [Fact]
        public void VideoIsSplitIntoParts()
        {
            string strParts = Path.Combine(m_strFolder, "parts");
            Directory.CreateDirectory(strParts);
            // With "1", parts are 60 seconds long: 150 s gives 60+60+30 and 90 s gives 60+30,
            // which is 5 parts in all.
            string strOutput = Run("split", "1", "mp4", strParts, MakeVideo(150), MakeVideo(90));
            Assert.Equal(5, Count(strOutput, "Part: "));
            Assert.Equal(5, Directory.GetFiles(strParts, "*.mp4").Length);
            // The second video's parts are cut from its own start
            Assert.Equal("60.000000", Seconds(Path.Combine(strParts, "clip90_0.mp4")));
            Assert.Equal("30.000000", Seconds(Path.Combine(strParts, "clip90_1.mp4")));
            Assert.Contains("clip150.mp4 | Splitted", Run("list"));
        }

        [Fact]
        public void SplitPartsAreEachUploadedOnce()
        {
            string strParts = Path.Combine(m_strFolder, "parts");
            Directory.CreateDirectory(strParts);
            Run("login", "alice", "s3cret");
            Run("add", MakeVideo(150), "Long one", "", "", "Comedy");
            string strOutput = Run("splitupload", "1", "mp4", strParts, "1");
            // The three parts make one batch, so it finishes once.
            Assert.Equal(1, Count(strOutput, "UploadFinished:"));
            string strRecords = string.Join("\n", Uploaded("alice"));
            Assert.Equal(3, Uploaded("alice").Length);
            for (int i = 0; i < 3; i++)
            {
                Assert.Contains(strParts + "\\clip150_" + i + ".mp4\nTitle: Long one", strRecords);
            }
        }

        [Fact]
        public void VideoNoLongerThanOnePartEndsWithSplitError()
        {
            Run("login", "alice", "s3cret");
            Run("add", MakeVideo(40), "Short one");
            // A 40 s video fits in one part, so splitting writes no files and nothing is uploaded.
            Assert.Contains("SplitCompletedWithErrors: Splited completed with errors.No files output files", Run("splitupload", "1", "mp4", m_strFolder, "1"));
            Assert.Empty(Uploaded("alice"));
        }
    }
}
