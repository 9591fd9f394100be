/*
 * Exercises the uploader end to end by driving it through Run with command words such as login,
 * add, remove, list and upload, then checking its text output, the saved settings and video list,
 * and the records returned by Uploaded for a user. Test parallelization is disabled for the whole
 * assembly, so these tests run one after another. The last test calls VideoUploadEX directly and
 * follows its status events, because it needs to react while retries are in progress.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace YoutubeFileUploader.Tests
{
    public class UploaderTests : Start
    {
        [Fact]
        public void LoginIsRememberedWithItsPassword()
        {
            // Before any login, an upload attempt produces output that mentions login.
            Assert.Contains("login", Run("upload"));
            Run("login", "alice", "s3cret");
            RememberSettings objLogin = new RememberSettings();
            Assert.NotNull(objLogin.Load());
            Assert.Equal("alice", objLogin.Username);
            // DecriptPassword gives back the plain password that login stored.
            Assert.Equal("s3cret", objLogin.DecriptPassword);
            // Saved again, as a login screen does, the plain password stays out of the file
            objLogin.Password = objLogin.Encryption("s3cret");
            Assert.True(objLogin.Save());
            Assert.DoesNotContain("s3cret", File.ReadAllText(Path.Combine(m_strFolder, "YoutubeUploader", "ApplicationSettings.xml")));
        }

        [Fact]
        public void VideosAreAddedRemovedAndLoadedBack()
        {
            Run("add", "one.mp4", "One");
            // The add arguments run in this order: file, title, description, keywords, category
            // and privacy, as the upload records in the next test show.
            Run("add", "two.mp4", "Two", "the second", "a,b", "Comedy", "Private");
            Assert.Contains("no video 9", Run("remove", "9"));
            // Video numbers start at 1, so this removes "One". The out-of-range number 9 above
            // only reports "no video 9".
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
            // Each file reports SingleFileUploaded, but the whole batch reports UploadFinished
            // only once.
            Assert.Equal(2, Count(strOutput, "SingleFileUploaded:"));
            Assert.Equal(1, Count(strOutput, "UploadFinished:"));
            string strRecords = string.Join("\n", Uploaded("alice"));
            Assert.Equal(2, Uploaded("alice").Length);
            Assert.Contains("Title: One\nDescription: \nKeywords: \nCategory: Comedy\nPrivate: True", strRecords);
            // A video added with only a file and a title is uploaded with category Entertainment
            // and Private False.
            Assert.Contains("Title: Two\nDescription: \nKeywords: \nCategory: Entertainment\nPrivate: False", strRecords);
            // Each list line reads: number, path, title, privacy and status. Here video 2 shows
            // the default privacy of Public and its last upload status.
            Assert.Contains("2. " + strTwo + " | Two | Public | SingleFileUploaded", Run("list"));
        }

        [Fact]
        public void MissingVideoIsRetriedThenFails()
        {
            Run("login", "alice", "s3cret");
            Run("add", Path.Combine(m_strFolder, "gone.mp4"), "Gone");
            string strOutput = Run("upload");
            // A file that is never there is retried five times, then the batch ends with one
            // UploadFinishedWithError and no record.
            Assert.Equal(5, Count(strOutput, "UploadRetrying:"));
            Assert.Equal(1, Count(strOutput, "UploadFinishedWithError:"));
            Assert.Empty(Uploaded("alice"));
        }

        [Fact]
        public void EachFileHasItsOwnRetries()
        {
            string strLate = Path.Combine(m_strFolder, "late.mp4");
            string strGone = Path.Combine(m_strFolder, "gone.mp4");
            // Each item carries its own credentials and file, and the separate instance below runs
            // the batch.
            List<VideoUploadEX> uploadfilelist = new List<VideoUploadEX>();
            foreach (string strFile in new string[] { strLate, strGone })
            {
                VideoUploadEX objItem = new VideoUploadEX();
                objItem.UserName = "alice";
                objItem.Password = "s3cret";
                objItem.Filename = strFile;
                uploadfilelist.Add(objItem);
            }
            VideoUploadEX objUpload = new VideoUploadEX();
            ManualResetEvent objFinished = new ManualResetEvent(false);
            int iRetries = 0;
            objUpload.On_Upload_StatusChanged += delegate(object sender, UploadStatusType statusType, string strData, string strCurrentFileIfAny)
            {
                if (statusType == UploadStatusType.UploadRetrying && strCurrentFileIfAny == strLate)
                {
                    // The first file turns up after its first failure, so it is uploaded on a retry
                    lock (uploadfilelist)
                    {
                        if (!File.Exists(strLate)) File.WriteAllBytes(strLate, new byte[1000]);
                    }
                }
                // Only the retries of the missing file are counted here, so the retry of the late
                // file does not use up its allowance of five.
                if (statusType == UploadStatusType.UploadRetrying && strCurrentFileIfAny == strGone) iRetries++;
                if (statusType == UploadStatusType.UploadFinishedWithError) objFinished.Set();
            };
            objUpload.Upload(uploadfilelist);
            // Upload reports through events, so the test waits up to 60 seconds for the error that
            // the missing file must end with.
            Assert.True(objFinished.WaitOne(60000));
            // Only the late file is uploaded, on its retry.
            Assert.Single(Uploaded("alice"));
            Assert.Equal(5, iRetries);
        }
    }
}
