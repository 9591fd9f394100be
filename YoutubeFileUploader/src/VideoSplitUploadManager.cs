/*
 * Splits each given video file into parts on a background thread, then builds an upload list of
 * those parts, reporting progress through two events. Start runs proc on a new thread, and proc
 * hands each file to SplitVideo and raises On_Status_Changed at each stage. It then asks
 * On_Split_Completed for the upload settings and whether to cancel, and builds one upload item per
 * part. On_Status_Changed needs a handler and VideoInfo must be set before Start, since proc uses
 * both without null checks.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Diagnostics;

namespace YoutubeFileUploader
{
    public class VideoSplitUploadManager
    {
        #region Variables

        /// <summary>
        /// This holds the caller's list, not a copy, so changing it while proc runs makes the
        /// foreach throw.
        /// </summary>
        List<string> m_strVideoFilesToProcess;
        SplitSettings m_SplitSettings;
        VideoInfo m_videoInfo;
        string m_strYoutubeUsername;
        string m_strYoutubePassword;
        /// <summary>
        /// This stays null until Start, and Stop checks it, so calling Stop first only kills ffmpeg
        /// processes.
        /// </summary>
        System.Threading.Thread m_processThread;
        #endregion

        #region Events

        public event OnSplitCompleted On_Split_Completed;
        public event OnStatusChanged On_Status_Changed;
        #endregion

        #region Properities

        public string YoutubeUsername
        {
            get { return m_strYoutubeUsername; }
            set { m_strYoutubeUsername = value; }
        }
        public string YoutubePassword
        {
            get { return m_strYoutubePassword; }
            set { m_strYoutubePassword = value; }
        }
        public VideoInfo VideoInfo
        {
            get { return m_videoInfo; }
            set { m_videoInfo = value; }
        }
        #endregion
        #region Delegates

        /// <summary>
        /// The settings and the cancel flag are passed by ref. A handler can alter or replace the
        /// upload settings, or set bCancel to true to end processing of all remaining files.
        /// </summary>
        public delegate void OnSplitCompleted(object sender, string strFileName, ref VideoUploadEX videoUploadSettings, ref bool bCancel);
        public delegate void OnStatusChanged(object sender, StatusType type, string strStatus);
        #endregion

        #region constructor

        public VideoSplitUploadManager(List<string> strVideoFilesToProcess, SplitSettings splitSettings)
        {
            m_strVideoFilesToProcess = strVideoFilesToProcess;
            m_SplitSettings = splitSettings;
            m_processThread = null;
        }
        #endregion
       
        public void Start()
        {
            m_processThread = new System.Threading.Thread(proc);
            m_processThread.Start();
        }
        public void Stop()
        {
            // Processes are matched by name, so every running ffmpeg process on the machine is
            // killed, including ones this manager did not start.
            Process[] pros = Process.GetProcessesByName("ffmpeg");
            if (pros.Length > 0)
            {
                foreach (Process pro in pros)
                {
                    pro.Kill();
                }
            }
            if (m_processThread != null)
            {
                m_processThread.Abort();
            }
        }

        /// <summary>
        /// This method is used to Slipt and upload the file to Youtube.
        /// </summary>
        void proc()
        {
           //Slipt file
            foreach (string strVideoFile in m_strVideoFilesToProcess)
            {
                //Raise splitting started event
                this.On_Status_Changed(this, StatusType.SplitStarted, "Splitting " + strVideoFile + " ...");
                // A new SplitVideo is built for each source file from the shared SplitSettings,
                // with a one-element source array.
                SplitVideo splitvideo = new SplitVideo();
                splitvideo.DestinationFolderName = this.m_SplitSettings.DestinationFolder;
                splitvideo.Duration = this.m_SplitSettings.VideoDuration;
                splitvideo.Format = this.m_SplitSettings.Videoformat;
                splitvideo.SourcefileNames = new string[] { strVideoFile };
                splitvideo.Split += new SplitVideo.delegateSplit(splitvideo_Split);
                try
                {
                    //call split video method
                    splitvideo.SplitVideoMethod();

                }
                catch (Exception ex)
                {
                    // A split exception ends proc entirely, and the return skips every remaining
                    // file, not just this one.
                    this.On_Status_Changed(this, StatusType.SplitCompletedWithErrors, ex.Message);
                    return;
                }
                //Check if any output files were produced
                if (splitvideo.OutputFiles.Count == 0)
                {
                    //Raise splitting Compeleted with error event
                    this.On_Status_Changed(this, StatusType.SplitCompletedWithErrors, "Splited completed with errors.No files output files");
                    // Zero parts is treated like a failure and likewise stops all remaining files.
                    return;
                }
                //Raise splitting Completed event
                if (this.On_Split_Completed != null)
                {
                    // Parts are uploaded only when an On_Split_Completed handler exists. Without
                    // one, the loop moves straight to the next file.
                    bool bCancel = false;
                    VideoUploadEX videoUploadSettings = new VideoUploadEX();
                    videoUploadSettings.UserName = m_strYoutubeUsername;
                    videoUploadSettings.Password = m_strYoutubePassword;
                    videoUploadSettings.Title = m_videoInfo.VideoTitle;
                    videoUploadSettings.Tags = m_videoInfo.VideoTags;
                    videoUploadSettings.Description = m_videoInfo.Videodescription;
                    videoUploadSettings.Category = m_videoInfo.VideoCategory;
                    videoUploadSettings.Privacy = m_videoInfo.VideoPrivacy;
                    // Filename starts as the VideoInfo path, but each per-part item below sets its
                    // own Filename to the part's path.
                    videoUploadSettings.Filename = m_videoInfo.VideoPath;

                    this.On_Split_Completed(this, strVideoFile, ref videoUploadSettings, ref bCancel);
                    // Cancelling returns from proc, so this file's parts and all later files are
                    // skipped.
                    if (bCancel)
                    {
                        return;
                    }
            //Upload files to Youtube
            List<VideoUploadEX> uploadfilelist = new List<VideoUploadEX>();
            // The UploadStarted and UploadCompleted events for each part fire while the list is
            // being built, before Upload is called.
            foreach (string strOutputFile in splitvideo.OutputFiles)
            {
                //Raise Upload started event
                this.On_Status_Changed(this,StatusType.UploadStarted, "Uploading " + strOutputFile + " ...");
                // Each part gets its own item with the settings' title, tags, description, category
                // and privacy, so that one run of videoUploadSettings uploads every part once.
                VideoUploadEX objPart = new VideoUploadEX();
                objPart.UserName = videoUploadSettings.UserName;
                objPart.Password = videoUploadSettings.Password;
                objPart.Title = videoUploadSettings.Title;
                objPart.Tags = videoUploadSettings.Tags;
                objPart.Description = videoUploadSettings.Description;
                objPart.Category = videoUploadSettings.Category;
                objPart.Privacy = videoUploadSettings.Privacy;
                objPart.Filename = strOutputFile;
                uploadfilelist.Add(objPart);
                 //Raise Upload Completed event
                this.On_Status_Changed(this, StatusType.UploadCompleted, "Uploaded " + strOutputFile);
            }
            // Upload is called on videoUploadSettings as the handler left it, so a replacement
            // passed back through ref does the work. For example, three parts give a three-item
            // list uploaded in one call.
            videoUploadSettings.Upload(uploadfilelist);
        }
    }
        }
        #region Function
        /// <summary>
        /// SplitVideoMethod raises Split with no null check, so it needs a handler.
        /// </summary>
        void splitvideo_Split(SplitVideo objSplitVideo)
        {

        }

        /// <summary>
        /// This method is used to handle Events
        /// </summary>
        void videoUploadSettings_CurrentlistStatus(string strlistName)
        {
            
        }

        /// <summary>
        /// Reports a stopped upload as UploadCompletedWithError with empty text.
        /// </summary>
        void videoUploadSettings_UploadStoped()
        {
            this.On_Status_Changed(this, StatusType.UploadCompletedWithError, "");
        }

        /// <summary>
        /// Passes upload progress text through unchanged as an UploadStatus event.
        /// </summary>
        void videoUploadSettings_UploadStatusChanged(string strUploadStatus)
        {
            this.On_Status_Changed(this, StatusType.UploadStatus, strUploadStatus);
        }

        void videoUploadSettings_UploadStarted()
        {

        }

        void videoUploadSettings_UploadListStatusChanged(string strUploadListStatus)
        {
           
        }

        /// <summary>
        /// Reports a finished upload as UploadCompleted with empty text, the same type proc raises
        /// for each part.
        /// </summary>
        void videoUploadSettings_UploadFinished()
        {
            this.On_Status_Changed(this, StatusType.UploadCompleted, "");
        }
        #endregion
    }
}
