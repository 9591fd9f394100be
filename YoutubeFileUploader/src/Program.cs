using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace YoutubeFileUploader
{
    /// <summary>
    /// The start: typed commands that create the program's classes and set them going. Ctrl+C
    /// stops a running split or upload through its own stop method.
    /// </summary>
    static class Program
    {
        const string USAGE = "Commands:\n" +
            "  login <username> <password>\n" +
            "  add <video> <title> [description] [tags] [category] [privacy]\n" +
            "  remove <number>\n" +
            "  list\n" +
            "  upload\n" +
            "  split <minutes> <format> <folder> <video>...\n" +
            "  splitupload <minutes> <format> <folder> <number>";

        static void Main(string[] args)
        {
            switch (args.Length > 0 ? args[0] : string.Empty)
            {
                case "login" when args.Length == 3:
                    Login(args[1], args[2]);
                    break;
                case "add" when args.Length >= 3:
                    Add(args);
                    break;
                case "remove" when args.Length == 2:
                    Remove(args[1]);
                    break;
                case "list":
                    List();
                    break;
                case "upload":
                    Upload();
                    break;
                case "split" when args.Length >= 5:
                    Split(args);
                    break;
                case "splitupload" when args.Length == 5:
                    SplitUpload(args);
                    break;
                default:
                    Console.WriteLine(USAGE);
                    break;
            }
        }

        #region Commands
        static void Login(string strUsername, string strPassword)
        {
            RememberSettings objSettings = new RememberSettings();
            objSettings.Username = strUsername;
            objSettings.Password = objSettings.Encryption(strPassword);
            objSettings.AutologinStatus = true;
            Console.WriteLine(objSettings.Save() ? "Login saved for " + strUsername + "." : "The login could not be saved.");
        }

        static void Add(string[] args)
        {
            VideoManager objManager = new VideoManager();
            objManager.VideoInfoList = VideoInfo.LoadtheVideodetails();
            VideoInfo objInfo = new VideoInfo();
            objInfo.VideoPath = Path.GetFullPath(args[1]);
            objInfo.VideoTitle = args[2];
            if (args.Length > 3) objInfo.Videodescription = args[3];
            if (args.Length > 4) objInfo.VideoTags = args[4];
            if (args.Length > 5) objInfo.VideoCategory = args[5];
            if (args.Length > 6) objInfo.VideoPrivacy = args[6];
            objManager.AddVideoInfo(objInfo);
            objInfo.SavevideoDetails(objManager.VideoInfoList);
            PrintVideos(objManager.VideoInfoList);
        }

        static void Remove(string strNumber)
        {
            VideoManager objManager = new VideoManager();
            objManager.VideoInfoList = VideoInfo.LoadtheVideodetails();
            int iNumber;
            int.TryParse(strNumber, out iNumber);
            try
            {
                objManager.DeleteVideoInfo(iNumber - 1);
            }
            catch (ArgumentOutOfRangeException)
            {
                Console.WriteLine("There is no video " + strNumber + ".");
                return;
            }
            new VideoInfo().SavevideoDetails(objManager.VideoInfoList);
            PrintVideos(objManager.VideoInfoList);
        }

        static void List()
        {
            PrintVideos(VideoInfo.LoadtheVideodetails());
            ApplicationSettings objSettings = ApplicationSettings.Load();
            if (objSettings.NeedToLoadSettings)
            {
                PrintFiles("Last split run:", objSettings.ListOfFilesToSplit);
                PrintFiles("Last upload run:", objSettings.ListOfFilesToUpload);
            }
        }

        static void Upload()
        {
            RememberSettings objLogin = LoadLogin();
            List<VideoInfo> videoInfoList = VideoInfo.LoadtheVideodetails();
            if (objLogin == null || videoInfoList.Count == 0)
            {
                Console.WriteLine(objLogin == null ? "No login saved: run login <username> <password> first." : "No videos saved: add one first.");
                return;
            }
            List<VideoUploadEX> uploadfilelist = new List<VideoUploadEX>();
            foreach (VideoInfo objInfo in videoInfoList)
            {
                VideoUploadEX objItem = new VideoUploadEX();
                objItem.UserName = objLogin.Username;
                objItem.Password = objLogin.DecriptPassword;
                objItem.Title = objInfo.VideoTitle;
                objItem.Description = objInfo.Videodescription;
                objItem.Tags = objInfo.VideoTags;
                objItem.Category = objInfo.VideoCategory;
                objItem.Privacy = objInfo.VideoPrivacy;
                objItem.Filename = objInfo.VideoPath;
                objInfo.Uploadstatus = UploadStatusType.InitializingUpload.ToString();
                uploadfilelist.Add(objItem);
            }
            VideoUploadEX objUpload = new VideoUploadEX();
            ManualResetEvent objFinished = new ManualResetEvent(false);
            WatchUpload(objUpload, videoInfoList, objFinished);
            Console.CancelKeyPress += delegate { objUpload.StopUploading(); };
            objUpload.Upload(uploadfilelist);
            objFinished.WaitOne();
            new VideoInfo().SavevideoDetails(videoInfoList);

            ApplicationSettings objSettings = ApplicationSettings.Load();
            objSettings.ListOfFilesToUpload = new List<ProjectFile>();
            foreach (VideoInfo objInfo in videoInfoList)
            {
                objSettings.ListOfFilesToUpload.Add(CreateProjectFile(objInfo.VideoPath, objInfo.Uploadstatus));
            }
            objSettings.NeedToLoadSettings = true;
            objSettings.Save();
        }

        static void Split(string[] args)
        {
            SplitVideo objSplitVideo = new SplitVideo();
            objSplitVideo.Duration = args[1];
            objSplitVideo.Format = args[2];
            objSplitVideo.DestinationFolderName = args[3];
            objSplitVideo.SourcefileNames = new string[args.Length - 4];
            Array.Copy(args, 4, objSplitVideo.SourcefileNames, 0, args.Length - 4);
            string strStatus = "SplitFailed";
            objSplitVideo.SplitProgress += delegate(int iValue, int iTotalValue)
            {
                Console.WriteLine("Splitting part {0} of {1}", iValue + 1, iTotalValue + 1);
            };
            objSplitVideo.Splitted += delegate(SplitVideo objSplitted)
            {
                foreach (string strOutputFile in objSplitted.OutputFiles)
                {
                    Console.WriteLine("Part: " + strOutputFile);
                }
                strStatus = "Splitted";
            };
            Console.CancelKeyPress += delegate { objSplitVideo.Stop(); };
            // Run on this thread, so the command ends once a failure's message box is closed.
            objSplitVideo.SplitVideoThreadMethod();

            ApplicationSettings objSettings = ApplicationSettings.Load();
            objSettings.ListOfFilesToSplit = new List<ProjectFile>();
            foreach (string strSource in objSplitVideo.SourcefileNames)
            {
                objSettings.ListOfFilesToSplit.Add(CreateProjectFile(strSource, strStatus));
            }
            objSettings.NeedToLoadSettings = true;
            objSettings.Save();
        }

        static void SplitUpload(string[] args)
        {
            RememberSettings objLogin = LoadLogin();
            List<VideoInfo> videoInfoList = VideoInfo.LoadtheVideodetails();
            int iNumber;
            int.TryParse(args[4], out iNumber);
            if (objLogin == null || iNumber < 1 || iNumber > videoInfoList.Count)
            {
                Console.WriteLine(objLogin == null ? "No login saved: run login <username> <password> first." : "There is no video " + args[4] + ".");
                return;
            }
            VideoInfo objInfo = videoInfoList[iNumber - 1];
            VideoSplitUploadManager objManager = new VideoSplitUploadManager(new List<string>() { objInfo.VideoPath }, new SplitSettings(args[1], args[2], args[3]));
            objManager.VideoInfo = objInfo;
            objManager.YoutubeUsername = objLogin.Username;
            objManager.YoutubePassword = objLogin.DecriptPassword;
            ManualResetEvent objFinished = new ManualResetEvent(false);
            objManager.On_Status_Changed += delegate(object sender, StatusType type, string strStatus)
            {
                Console.WriteLine(type + ": " + strStatus);
                if (type == StatusType.SplitCompletedWithErrors)
                {
                    objFinished.Set();
                }
            };
            objManager.On_Split_Completed += delegate(object sender, string strFileName, ref VideoUploadEX videoUploadSettings, ref bool bCancel)
            {
                WatchUpload(videoUploadSettings, videoInfoList, objFinished);
            };
            Console.CancelKeyPress += delegate { objManager.Stop(); };
            objManager.Start();
            objFinished.WaitOne();
        }
        #endregion

        #region Functions
        static RememberSettings LoadLogin()
        {
            RememberSettings objLogin = new RememberSettings();
            return objLogin.Load() == null ? null : objLogin;
        }

        /// <summary>
        /// Prints each upload event, keeps the status of the saved video it names, and sets
        /// objFinished at the run's last event.
        /// </summary>
        static void WatchUpload(VideoUploadEX objUpload, List<VideoInfo> videoInfoList, ManualResetEvent objFinished)
        {
            objUpload.On_Upload_StatusChanged += delegate(object sender, UploadStatusType statusType, string strData, string strCurrentFileIfAny)
            {
                Console.WriteLine(statusType + ": " + strData + " " + strCurrentFileIfAny);
                foreach (VideoInfo objInfo in videoInfoList)
                {
                    if (statusType != UploadStatusType.Uploading && objInfo.VideoPath == strCurrentFileIfAny)
                    {
                        objInfo.Uploadstatus = statusType.ToString();
                    }
                }
                if (statusType == UploadStatusType.UploadFinished || statusType == UploadStatusType.UploadFinishedWithError)
                {
                    objFinished.Set();
                }
            };
        }

        static void PrintVideos(List<VideoInfo> videoInfoList)
        {
            for (int i = 0; i < videoInfoList.Count; i++)
            {
                VideoInfo objInfo = videoInfoList[i];
                Console.WriteLine("{0}. {1} | {2} | {3} | {4}", i + 1, objInfo.VideoPath, objInfo.VideoTitle, objInfo.VideoPrivacy, objInfo.Uploadstatus);
            }
        }

        static void PrintFiles(string strHeading, List<ProjectFile> files)
        {
            Console.WriteLine(strHeading);
            foreach (ProjectFile objFile in files)
            {
                Console.WriteLine("  " + objFile.Path + " | " + objFile.Status);
            }
        }

        static ProjectFile CreateProjectFile(string strPath, string strStatus)
        {
            ProjectFile objFile = new ProjectFile();
            objFile.Path = strPath;
            objFile.Status = strStatus;
            return objFile;
        }
        #endregion
    }
}
