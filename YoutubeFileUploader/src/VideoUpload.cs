/*
 * Uploads a list of local video files to YouTube on one background thread, one entry at a time,
 * and reports progress through events. Each VideoUpload in the list carries its own account,
 * metadata and file path. The uploading instance copies each entry's values into its own fields,
 * reads the file's duration through shell properties, and uploads only files shorter than 720
 * seconds. Every event is invoked directly, so each one needs a handler before Upload is called.
 * Errors are appended to Error.txt under a static mutex, and a failed file can be retried, which
 * restarts the rest of the list on a new thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Google.GData.YouTube;
using Google.GData.Client;
using Google.GData.Extensions.MediaRss;
using Google.YouTube;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Management;
using Microsoft.WindowsAPICodePack.Shell;
namespace YoutubeFileUploader
{
    /// <summary>
    /// One type plays two roles: list entries hold per-file settings, and the instance whose Upload
    /// is called runs the loop.
    /// </summary>
    public class VideoUpload
    {
        #region Thread

        //Thread for uploading.
        public Thread OnUpLoadThread;
        bool stopUploading = false;
        /// <summary>
        /// Returns at once; the entries are processed in list order on the new thread.
        /// </summary>
        public void Upload(List<VideoUpload> uploadfilelist)
        {
            //Initializing the Thread variable...
            OnUpLoadThread = new Thread(new ParameterizedThreadStart(YoutubeUpload));
            
            //Setting the Thread to MTA Mode.
            OnUpLoadThread.SetApartmentState(ApartmentState.MTA);
            
            //Setting the Thread to Background...
            OnUpLoadThread.IsBackground = true;
            // The list itself is handed to the thread, so the caller must not add or remove
            // entries while it runs, or the foreach there throws InvalidOperationException.
            OnUpLoadThread.Start(uploadfilelist);
            StopUpload = true;
        }
        #endregion

        #region Events And Delegates
        //Uploading Start...
        public delegate void delegateUploadStarted();
        /// <summary>
        /// Raised once per file, after the media source is attached and just before the status
        /// messages for that file.
        /// </summary>
        public event delegateUploadStarted UploadStarted;

        //Upload Percentage...
        public delegate void delegateUploadStatusChanged(string strUploadStatus);
        /// <summary>
        /// Receives plain status text such as the file name being uploaded or a failure notice.
        /// </summary>
        public event delegateUploadStatusChanged UploadStatusChanged;

        //Current List Status...
        public delegate void delegateCurrentlistStatus(string strlistName);
        /// <summary>
        /// Receives the full path of the file now being handled.
        /// </summary>
        public event delegateCurrentlistStatus CurrentlistStatus;

        //Upload Stopped...
        public delegate void deligateUploadStoped();
        /// <summary>
        /// Raised after every file whatever its outcome: success, too long, or an exception.
        /// </summary>
        public event deligateUploadStoped UploadStoped;

        //Upload List Status...
        public delegate void delegateUploadListStatusChaged(string strUploadListStatus);
        /// <summary>
        /// Receives a full path, once at the start of a file and again when it ends.
        /// </summary>
        public event delegateUploadListStatusChaged UploadListStatusChanged;

        //Upload Finished...
        public delegate void delegateUploadFinished();
        public event delegateUploadFinished UploadFinished;
        #endregion

        #region Delegates
        //Delegate Method to clear youtube uploading window textboxes...
        public delegate void delegateClearUploadWindow();
        #endregion

        #region Uploading Variables
        string developerKey = "YOUR_DEVELOPER_KEY";
        /// <summary>
        /// These backing fields are also public, so they can be set without the properties.
        /// </summary>
        public string strUserName, strPassword;
        /// <summary>
        /// Overwritten for each list entry during the upload loop, so after a run they hold the
        /// last file's values.
        /// </summary>
        string strTitle,  strPrivacy, strDescription, strTags, strCategory,strFilenames;
        UploadSettings vSetting = new UploadSettings();
        
        #endregion

        #region Properities
        //Video File Name (Full Path)...
        public string Filename
        {
            get { return strFilenames; }
            set { strFilenames = value; }
        }

        //Video Category...
        public string Category
        {
            get { return strCategory; }
            set { strCategory = value; }
        }

        //Video Tags...
        public string Tags
        {
            get { return strTags; }
            set { strTags = value; }
        }

        //Video Privacy...
        public string Privacy
        {
            get { return strPrivacy; }
            set { strPrivacy = value; }
        }
        //Video Description...
        public string Description
        {
            get { return strDescription; }
            set { strDescription = value; }
        }

        //YouTube User UserName...
        public string UserName
        {
            get { return strUserName; }
            set { strUserName = value; }
        }

        //YouTube User Password...
        public string Password
        {
            get { return strPassword; }
            set { strPassword = value; }
        }

        //Video Title...
        public string Title
        {
            get { return strTitle; }
            set { strTitle = value; }
        }
        //Upload booleans

        public bool bUploadCompleted=false;     //if all uploading completed called on uploadfinished..
        /// <summary>
        /// Both are set per file inside the try block, before any event for that file.
        /// </summary>
        public string strFullpath;              //current file filename with path...
        public string strFileWithExtension;     //current file name with extesion...
        #endregion

        #region Constructor
        /// <summary>
        /// Category and the file name are left null; the other text fields start empty.
        /// </summary>
        public VideoUpload()
        {
            strUserName = string.Empty;
            strPassword = string.Empty;
            strTitle = string.Empty;
            strDescription = string.Empty;
            strTags = string.Empty;
            strPrivacy = string.Empty;
            stopUploading = false;
            
        }
        #endregion

        public bool StopUpload
        {
            get
            {
                return stopUploading;
            }
            set
            {
                stopUploading = value;
            }
        }
        /// <summary>
        /// Static, so every instance and thread shares it and appends to the log never interleave.
        /// </summary>
        static Mutex mutex = new Mutex();
        /// <summary>
        /// Builds one line with date, time, tip and, if given, the exception message, then appends
        /// it to Error.txt relative to the working directory; any failure is swallowed so logging
        /// never throws to the caller.
        /// </summary>
        private static void LogErrorToTextFile(string strErrorTip, Exception Ex)
        {
            try
            {
                string strErrorLog = string.Empty;
                if (Ex != null)
                    strErrorLog = "\r\n" + DateTime.Now.ToShortDateString() + "  " + DateTime.Now.ToShortTimeString() + " " + strErrorTip + " Details :  " + Ex.Message;
                else
                    strErrorLog = "\r\n" + DateTime.Now.ToShortDateString() + "  " + DateTime.Now.ToShortTimeString() + " " + strErrorTip;
                // Acquired before the inner try so the finally only releases a mutex this thread
                // holds.
                mutex.WaitOne();
                try
                {
                    File.AppendAllText("Error.txt", strErrorLog);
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



        //Uploading Thread...
        void YoutubeUpload(object param)
        {
            //Login to youtube...
            List<VideoUpload> files = param as List<VideoUpload>;
            foreach (VideoUpload file in files)
            {
                // Credentials come from each entry, so files in one list can go to different
                // accounts.
                strUserName = file.UserName;
                strPassword = file.Password;
                UploadStatusChanged("Authenticating User");
                // Each Sleep adds one second; a successful file waits four seconds besides the
                // upload itself.
                Thread.Sleep(1000);
                YouTubeRequestSettings settings = new YouTubeRequestSettings("youtubeuploader", developerKey, strUserName, strPassword);
                YouTubeRequest request = new YouTubeRequest(settings);


                //Getting the Video...
                Video newVideo = new Video();


                //Video Title...
                strTitle = file.Title;
                strTags = file.Tags;
                strDescription = file.Description;
                strCategory = file.Category;
                strPrivacy = file.Privacy;
                // Reads the entry's backing field directly; it matches its Filename property.
                strFilenames = file.strFilenames;

                UploadStatusChanged("Adding Video Details");
                Thread.Sleep(1000);

                //Allocating all the uploading details...
                newVideo.Title = strTitle;


                //Allocating video Description...
                newVideo.Description = strDescription;
                newVideo.Tags.Add(new MediaCategory(strCategory, "http://gdata.youtube.com/schemas/2007/categories.cat"));

                //Privacy...
                if (strPrivacy == "Private")
                {
                    newVideo.Private = true;
                }
                else
                {
                    newVideo.Private = false;
                }
                // The tag string is passed whole as the keyword text, without splitting.
                newVideo.Keywords = strTags;

                try
                {

                    //Getting the Local File...
                    newVideo.YouTubeEntry.MediaSource = new MediaFileSource(strFilenames, "video/quicktime");
                    strFullpath = strFilenames;
                    // Gives the same result as the bare file name: "C:\v\clip.mp4" becomes
                    // "clip.mp4".
                    strFileWithExtension = Path.GetFileNameWithoutExtension(strFilenames) + Path.GetExtension(strFilenames);

                    UploadStarted();
                    UploadStatusChanged("Uploading...");
                    CurrentlistStatus(strFilenames);
                    UploadListStatusChanged(strFilenames);
                    Thread.Sleep(1000);
                    UploadStatusChanged("Uploading  " + strFileWithExtension);

                    ShellFile shellFile = ShellFile.FromFilePath(strFilenames);
                    double dDuration;
                    // Duration comes in 100-nanosecond units, ticks, so dividing by the ticks per
                    // second gives seconds: 6,000,000,000 becomes 600 s. A duration with no value
                    // gives an empty string, which parses as 0 and passes the check below.
                    double.TryParse(shellFile.Properties.System.Media.Duration.Value.ToString(), out dDuration);
                    dDuration /= TimeSpan.TicksPerSecond;
                    // Convert.ToInt32 rounds to the nearest whole number, so 719.6 s becomes 720
                    // and fails the check below, while 719.4 s becomes 719 and passes.
                    double dSeconds = Convert.ToInt32(dDuration);
                    if (dSeconds < 720)
                    {
                        // The timeout is in milliseconds: 99,999,999 ms is about 27.8 hours.
                        request.Service.RequestFactory.Timeout = 99999999;
                        // Blocks this thread until the whole file is sent or the request throws.
                        request.Upload(newVideo);

                        UploadStatusChanged("Successfuly  Uploaded");
                        UploadListStatusChanged(strFilenames);
                        Thread.Sleep(1000);
                        UploadStoped();
                    }
                    else
                    {
                        // Either button leads to the same path: the file is reported as failed and
                        // the loop moves on to the next entry.
                        MessageBox.Show(strFileWithExtension + " is more than 10 minutes..\n\nPlease use video splitter..", "PC Internet Utility Manager", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                        UploadStatusChanged("Upload Failed !!!");
                        UploadListStatusChanged(strFullpath);
                        UploadStoped();
                    }




                }
                catch (Exception ex)
                {
                    // Reached by errors from attaching the file, reading its duration or the
                    // upload itself.
                    LogErrorToTextFile("An error occuered while uploading", ex);
                    UploadStoped();
                    DialogResult dr = MessageBox.Show("Upload Failed,Try Again..!!!", "Youtube Uploader", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                    if (dr == DialogResult.OK)
                    {
                        UploadStatusChanged("Retring upload.....");
                        // OK re-runs the list from this file on a new thread. OnUpLoadThread
                        // then points at that thread, and this loop ends.
                        this.Upload(files.GetRange(files.IndexOf(file), files.Count - files.IndexOf(file)));
                        return;
                    }
                    else
                    {
                        // On Cancel the file is reported as failed and the loop continues with the
                        // next entry.
                        UploadStatusChanged("Upload Failed !!!");
                        UploadListStatusChanged(strFullpath);
                    }



                }

            }
        }
        /// <summary>
        /// Aborts only the thread currently held in OnUpLoadThread, which after a retry is the
        /// newest one; if Upload was never called the field is null and this throws.
        /// </summary>
        public void StopUploading()
        {
            OnUpLoadThread.Abort();
        }
    }
}
