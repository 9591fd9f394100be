/*
 * Uploads a queue of video files to YouTube through the GData client one file at a time, and
 * reports progress, retries and completion through an event. Each instance is both the uploader
 * and a per-file record: the list passed to Upload holds instances whose title, description, tags,
 * category, privacy, file name and credentials describe one file each. Upload starts a background
 * thread that runs YoutubeUpload. YoutubeUpload takes the first entry, keeps the rest in
 * m_uploadfilelist and starts an asynchronous insert with Progress and OnDone attached. OnDone
 * either resends the failed file until the retry limit is reached, or calls YoutubeUpload again
 * with the remaining entries until none are left. Log lines from every instance go to the same
 * Error.txt, guarded by one static mutex.
 */
using System;
using System.Collections.Generic;

using Google.GData.Client;
using Google.GData.Extensions;
using Google.GData.YouTube;
using Google.YouTube;
using Google.GData.Extensions.MediaRss;
using System.ComponentModel;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using System.Management;

using Microsoft.WindowsAPICodePack.Shell;

namespace YoutubeFileUploader
{
    public class VideoUploadEX
    {
        /// <summary>
        /// Public as fields and through UserName/Password; the uploading instance overwrites both
        /// with each queued entry's values, so each file can carry its own account.
        /// </summary>
        public string strUserName;
        public string strPassword;
        string strTitle;
        string strPrivacy;
        string strDescription;
        string strTags;
        string strCategory;
        string strFilenames;
        string m_strCurrentFile;

        string m_strUpload;
        string m_strFinished;
        string m_strPreviousUsername;
        public bool bUploadCompleted;
        public string strFullpath;
        public string strFileWithExtension;

        public Thread OnUpLoadThread;
        private bool stopUploading;
        /// <summary>
        /// Number of resends allowed per file; the default of 5 gives up to six attempts in total.
        /// </summary>
        private int m_iUploadRetyCount;
        /// <summary>
        /// Resends already made for the current file; OnDone compares it with m_iUploadRetyCount
        /// before each resend.
        /// </summary>
        private int m_iNoOfUploadTrials;
        private bool UploadingError;

        /// <summary>
        /// Entries still waiting after the one being uploaded; OnDone starts the next file from
        /// this list and reports UploadFinished once it is empty.
        /// </summary>
        private List<VideoUploadEX> m_uploadfilelist;
        private YouTubeRequest m_uploadRequest;
        /// <summary>
        /// The video being uploaded; it is also the user-state object given to InsertAsync, so
        /// StopUploading passes it to CancelAsync to identify that operation.
        /// </summary>
        private Google.YouTube.Video m_video;
        /// <summary>
        /// Checked before a file starts and before UploadFinished is raised; set by StopUploading
        /// and cleared by Upload.
        /// </summary>
        private bool m_bStopUpload = false;
     

        /// <summary>
        /// Passed along with the user name and password to every YouTubeRequestSettings built in
        /// this class.
        /// </summary>
        private string developerKey = "YOUR_DEVELOPER_KEY";
        UploadSettings vSetting = new UploadSettings();

        public int UploadRetyCount
        {
            get
            {
                return m_iUploadRetyCount;
            }
            set
            {
                m_iUploadRetyCount = value;
            }
        }
        public bool UploadCompleted
        {
            get { return bUploadCompleted; }
            set { bUploadCompleted = value; }
        }
        public string CurrentFile
        {
            get { return m_strCurrentFile; }
            set { m_strCurrentFile = value; }
        }
        public string Filename
        {
            set
            {
                strFilenames = value;
            }
            get
            {
                return strFilenames;
            }
        }
        public string Category
        {
            set
            {
                strCategory = value;
            }
            get
            {
                return strCategory;
            }
        }
        public string PreviousUsername
        {
            get { return m_strPreviousUsername; }
            set { m_strPreviousUsername = value; }

        }


        public string Tags
        {
            set
            {
                strTags = value;
            }
            get
            {
                return strTags;
            }
        }
        /// <summary>
        /// Only the exact value "Private" makes an upload private; any other value, including
        /// empty, uploads it as public.
        /// </summary>
        public string Privacy
        {
            set
            {
                strPrivacy = value;
            }
            get
            {
                return strPrivacy;
            }
        }
        public string Description
        {
            set
            {
                strDescription = value;
            }
            get
            {
                return strDescription;
            }
        }
        public string UserName
        {
            get
            {
                return strUserName;
            }
            set
            {
                strUserName = value;
            }
        }
        public string Password
        {
            set
            {
                strPassword = value;
            }
            get
            {
                return strPassword;
            }
        }
        public string Title
        {
            set
            {
                strTitle = value;
            }
            get
            {
                return strTitle;
            }
        }
        public string UploadStatusInfo
        {
            get { return m_strUpload; }
            set { m_strUpload = value; }
        }

        public bool StopUpload
        {
            get { return stopUploading; }
            set { stopUploading = value; }
        }

        public bool Uploadingerror
        {
            set { UploadingError = value; }
            get { return UploadingError; }
        }

        public VideoUploadEX()
        {
            strUserName = string.Empty;
            strPassword = string.Empty;
            strTitle = string.Empty;
            strDescription = string.Empty;
            strTags = string.Empty;
            strPrivacy = string.Empty;
            m_strFinished = string.Empty;
            m_strUpload = string.Empty;
            m_strPreviousUsername = string.Empty;
            stopUploading = false;
            // Default retry limit, which callers can change through UploadRetyCount before
            // uploading.
            m_iUploadRetyCount = 5;
            m_iNoOfUploadTrials = 0;
            m_strCurrentFile = string.Empty;
            m_bStopUpload = false;
            UploadingError = false;
            m_uploadfilelist = new List<VideoUploadEX>();
            m_video = new Video();
           
        }

        /// <summary>
        /// The list is handed to the thread as is; the thread only runs the first YoutubeUpload
        /// call, which returns once InsertAsync has started, and later files are started from
        /// OnDone.
        /// </summary>
        public void Upload(List<VideoUploadEX> uploadfilelist)
        {
            OnUpLoadThread = new System.Threading.Thread(new ParameterizedThreadStart(YoutubeUpload));
            OnUpLoadThread.SetApartmentState(ApartmentState.MTA);
            OnUpLoadThread.IsBackground = true;
            OnUpLoadThread.Start(uploadfilelist);
            m_bStopUpload = false;
        }

        /// <summary>
        /// strCurrentFileIfAny is the current file name, or empty for UploadFinished.
        /// </summary>
        public delegate void OnUploadStatusChanged(object sender, UploadStatusType statusType, string strData, string strCurrentFileIfAny);
        /// <summary>
        /// Raised with no null check from Progress and OnDone, so a handler needs to be attached
        /// before Upload is called.
        /// </summary>
        public event OnUploadStatusChanged On_Upload_StatusChanged;

        /// <summary>
        /// Static, so appends to Error.txt from all instances and threads happen one at a time.
        /// </summary>
        static Mutex mutex = new Mutex();
        /// <summary>
        /// Writes a newline, short date, two spaces, short time, the tip and, when an exception is
        /// given, " Details :  " plus its message; any failure, including in the write, is
        /// swallowed.
        /// </summary>
        private static void LogErrorToTextFile(string strErrorTip, Exception Ex)
        {
            try
            {
                string strErrorToWrite = string.Empty;
                if (Ex != null)
                {
                    strErrorToWrite = "\r\n" + DateTime.Now.ToShortDateString() + "  " + DateTime.Now.ToShortTimeString() + " " + strErrorTip + " Details :  " + Ex.Message;
                }
                else
                {
                    strErrorToWrite = "\r\n" + DateTime.Now.ToShortDateString() + "  " + DateTime.Now.ToShortTimeString() + " " + strErrorTip;
                }
                mutex.WaitOne();
                try
                {
                    File.AppendAllText("Error.txt", strErrorToWrite);
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Each call handles one file. For a list [A, B, C], A is uploaded and [B, C] is kept;
        /// OnDone then calls back with [B, C], keeps [C], and so on until an empty list remains.
        /// </summary>
        private void YoutubeUpload(object param)
        {
          
            
                List<VideoUploadEX> uploadfilelist = param as List<VideoUploadEX>;
                // An empty list returns without raising any event.
                if (uploadfilelist.Count == 0)
                {
                    return;
                }
                // A new list is built rather than removing items, so the list passed in, which may
                // be the old m_uploadfilelist, is left unchanged.
                m_uploadfilelist = new List<VideoUploadEX>();
                for (int i = 1; i < uploadfilelist.Count; i++)
                {
                    m_uploadfilelist.Add(uploadfilelist[i]);
                }
                VideoUploadEX upload = uploadfilelist[0];
                if (m_bStopUpload)
                    return;
                m_strCurrentFile = upload.Filename;
                // Gives each file its own set of retries.
                m_iNoOfUploadTrials = 0;

                LogViewToTextFile("Uploading File is" + m_strCurrentFile, null);

                strUserName = upload.UserName;
                strPassword = upload.Password;
                // A new request is built per file because the credentials come from that file's
                // entry.
                YouTubeRequestSettings settings = new YouTubeRequestSettings("youtubeuploader", developerKey, strUserName, strPassword);
                m_uploadRequest = new YouTubeRequest(settings);
                Google.YouTube.Video newVideo = new Video();
                strTitle = upload.Title;
                strTags = upload.Tags;
                strDescription = upload.Description;
                strCategory = upload.Category;
                strPrivacy = upload.Privacy;
                strFilenames = upload.strFilenames;

                newVideo.Title = strTitle;
                newVideo.Description = strDescription;
                newVideo.Tags.Add(new MediaCategory(strCategory, "http://gdata.youtube.com/schemas/2007/categories.cat"));
                if (strPrivacy == "Private")
                {
                    newVideo.Private = true;
                }
                else
                {
                    newVideo.Private = false;
                }
                newVideo.Keywords = strTags;
                try
                {
                    // The content type is taken from the file name's extension, and the file is
                    // read through this media source when the insert runs.
                    newVideo.YouTubeEntry.MediaSource = new MediaFileSource(strFilenames, MediaFileSource.GetContentTypeForFileName(strFilenames));
                    strFullpath = strFilenames;
                    // Rebuilds the file name portion of the path, for example "C:\v\clip.mp4"
                    // becomes "clip" plus ".mp4", giving "clip.mp4".
                    strFileWithExtension = System.IO.Path.GetFileNameWithoutExtension(strFilenames) + System.IO.Path.GetExtension(strFilenames);
                    m_video = newVideo;
                    // Called before each file starts; the matching Disable runs only after the
                    // last file finishes.
                    ScreensaverEnableDisable.Enable();
                    m_uploadRequest.Service.RequestFactory.Timeout = 99999999;
                    m_uploadRequest.Service.AsyncOperationProgress += new AsyncOperationProgressEventHandler(Progress);
                    m_uploadRequest.Service.AsyncOperationCompleted += new AsyncOperationCompletedEventHandler(OnDone);
                    // The Video object goes along as user state so OnDone can resend the same
                    // entry on failure.
                    m_uploadRequest.Service.InsertAsync(new Uri("https://uploads.gdata.youtube.com/feeds/api/users/default/uploads"), newVideo.AtomEntry, newVideo);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
        }

        public void Progress(object sender, AsyncOperationProgressEventArgs e)
        {
            try
            {
                string progressdata = e.ProgressPercentage.ToString();
                On_Upload_StatusChanged(this, UploadStatusType.Uploading, progressdata, m_strCurrentFile);
                // The percentage is compared as text, so SingleFileUploaded is raised only for a
                // progress report of exactly 99.
                if (progressdata == "99")
                {
                    m_strFinished = "Finished";
                    On_Upload_StatusChanged(this, UploadStatusType.SingleFileUploaded, m_strFinished, m_strCurrentFile);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs when an insert completes or fails and drives the rest of the queue. Errors lead to
        /// a resend or a final error report, while success starts the next queued file or reports
        /// that everything is done.
        /// </summary>
        private void OnDone(object sender, AsyncOperationCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null)
                {
                    LogViewToTextFile("An error occuered while uploading", e);
                    // With the default limit of 5, failures 1 to 5 are resent, raising the counter
                    // from 0 to 5, and the sixth failure ends here.
                    if (m_iUploadRetyCount == m_iNoOfUploadTrials)
                    {
                        Uploadingerror = true;
                        On_Upload_StatusChanged(this, UploadStatusType.UploadFinishedWithError, e.Error.Message, m_strCurrentFile);
                        LogViewToTextFile("Upload Failed", e);
                        return;
                    }

                    // Checked only after the retry limit, so this message ends the file without a
                    // resend on any attempt below the limit.
                    if (e.Error.Message.Contains("System.OutOfMemoryException") == true)
                    {
                        On_Upload_StatusChanged(this, UploadStatusType.UploadFinishedWithError, "Upload Failed (Upload duration limit reached)", m_strCurrentFile);
                        LogViewToTextFile("Upload Failed", e);
                        return;
                    }

                    // A fresh request with its own handlers is built for the resend, using the
                    // credentials of the file that failed.
                    Google.YouTube.Video newVideo = e.UserState as Google.YouTube.Video;
                    YouTubeRequestSettings settings = new YouTubeRequestSettings("youtubeuploader", developerKey, strUserName, strPassword);
                    m_uploadRequest = new YouTubeRequest(settings);
                    m_uploadRequest.Service.RequestFactory.Timeout = 99999999;
                    m_uploadRequest.Service.AsyncOperationProgress += new AsyncOperationProgressEventHandler(Progress);
                    m_uploadRequest.Service.AsyncOperationCompleted += new AsyncOperationCompletedEventHandler(OnDone);
                    m_uploadRequest.Service.InsertAsync(new Uri("https://uploads.gdata.youtube.com/feeds/api/users/default/uploads"), newVideo.AtomEntry, newVideo);
                    // The counter is reset by YoutubeUpload when the next file starts.
                    m_iNoOfUploadTrials = m_iNoOfUploadTrials + 1;
                    On_Upload_StatusChanged(this, UploadStatusType.UploadRetrying, e.Error.Message, m_strCurrentFile);
                    LogViewToTextFile("Upload Failed,Retrying", e);
                }
                else
                {
                    if (m_uploadfilelist.Count == 0)
                    {
                        // A stop request suppresses the final UploadFinished event and the Disable
                        // call.
                        if (m_bStopUpload)
                            return;
                        On_Upload_StatusChanged(this, UploadStatusType.UploadFinished, "", "");
                        LogViewToTextFile("All Uploadings are finished", null);
                        ScreensaverEnableDisable.Disable();
                    }
                    else
                    {
                        LogViewToTextFile("Uploading Finished"+m_strCurrentFile, null);
                        // Runs on the completion callback, not on OnUpLoadThread, and passes the
                        // remaining entries so YoutubeUpload drops the next one from the front.
                        YoutubeUpload(m_uploadfilelist);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same entry format and shared file as LogErrorToTextFile, but the message comes from
        /// e.Error, and any failure during the write is thrown to the caller.
        /// </summary>
        private static void LogViewToTextFile(string strErrorTip, AsyncOperationCompletedEventArgs e)
        {
            try
            {
                string strErrorToWrite = string.Empty;
                if (e != null)
                {
                    strErrorToWrite = "\r\n" + DateTime.Now.ToShortDateString() + "  " + DateTime.Now.ToShortTimeString() + " " + strErrorTip + " Details :  " + e.Error.Message;
                }
                else
                {
                    strErrorToWrite = "\r\n" + DateTime.Now.ToShortDateString() + "  " + DateTime.Now.ToShortTimeString() + " " + strErrorTip;
                }
                mutex.WaitOne();
                try
                {
                    File.AppendAllText("Error.txt", strErrorToWrite);
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sets the stop flag, cancels the asynchronous insert matched by m_video, waits 500 ms and
        /// then joins the upload thread. If any step throws, it cancels again and aborts the
        /// thread.
        /// </summary>
        public void StopUploading()
        {
            try
            {
                    m_bStopUpload = true;
                    m_uploadRequest.Service.CancelAsync(m_video);
                    Thread.Sleep(500);
                    OnUpLoadThread.Join();
                
            }
            catch (Exception)
            {
                m_uploadRequest.Service.CancelAsync(m_video);
                OnUpLoadThread.Abort();
            }
        }

    }
}
