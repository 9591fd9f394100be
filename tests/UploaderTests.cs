using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace YoutubeFileUploader.Tests
{
    public class UploaderTests : Start
    {
        [Fact]
        public void LoginIsRememberedWithItsPassword()
        {
            Assert.Contains("login", Run("upload"));
            Run("login", "alice", "s3cret");
            RememberSettings objLogin = new RememberSettings();
            Assert.NotNull(objLogin.Load());
            Assert.Equal("alice", objLogin.Username);
            Assert.Equal("s3cret", objLogin.DecriptPassword);
        }

        [Fact]
        public void VideosAreAddedRemovedAndLoadedBack()
        {
            Run("add", "one.mp4", "One");
            Run("add", "two.mp4", "Two", "the second", "a,b", "Comedy", "Private");
            Assert.Contains("no video 9", Run("remove", "9"));
            Run("remove", "1");
            VideoInfo objInfo = Assert.Single(VideoInfo.LoadtheVideodetails());
            Assert.Equal("Two", objInfo.VideoTitle);
            Assert.Equal("Comedy", objInfo.VideoCategory);
            Assert.Equal("Private", objInfo.VideoPrivacy);
        }

        [Fact]
        public void SavedVideosAreUploaded()
        {
            string strOne = Path.Combine(m_strFolder, "one.mp4");
            string strTwo = Path.Combine(m_strFolder, "two.avi");
            File.WriteAllBytes(strOne, new byte[3000]);
            File.WriteAllBytes(strTwo, new byte[5000]);
            Run("login", "alice", "s3cret");
            Run("add", strOne, "One", "", "", "Comedy", "Private");
            Run("add", strTwo, "Two");
            string strOutput = Run("upload");
            Assert.Equal(2, Count(strOutput, "SingleFileUploaded:"));
            Assert.Equal(1, Count(strOutput, "UploadFinished:"));
            string strRecords = string.Join("\n", Uploaded("alice"));
            Assert.Equal(2, Uploaded("alice").Length);
            Assert.Contains("Title: One\nDescription: \nKeywords: \nCategory: Comedy\nPrivate: True", strRecords);
            Assert.Contains("Title: Two\nDescription: \nKeywords: \nCategory: Entertainment\nPrivate: False", strRecords);
            Assert.Contains("2. " + strTwo + " | Two | Public | SingleFileUploaded", Run("list"));
        }

        [Fact]
        public void MissingVideoIsRetriedThenFails()
        {
            Run("login", "alice", "s3cret");
            Run("add", Path.Combine(m_strFolder, "gone.mp4"), "Gone");
            string strOutput = Run("upload");
            Assert.Equal(5, Count(strOutput, "UploadRetrying:"));
            Assert.Equal(1, Count(strOutput, "UploadFinishedWithError:"));
            Assert.Empty(Uploaded("alice"));
        }
    }
}
