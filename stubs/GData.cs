// Stand-in for Google's GData client (Google.GData.Client, Google.GData.YouTube,
// Google.GData.Extensions.MediaRss, Google.YouTube), which no package serves, and for the YouTube
// upload service, which can't be reached: only the members the program calls. The service is
// played on this machine: an upload copies the media file into the folder named by the setting
// YOUTUBE_STANDIN_FOLDER (default: <local application data>/YouTubeStandIn), one folder for each
// signed-in user, as <id>.<extension> with a record <id>.txt of the entry's details beside it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Security.Authentication;
using System.Threading;
using Google.GData.Client;
using Google.GData.Extensions.MediaRss;
using Google.GData.YouTube;

namespace Google.GData.Client
{
    public class AtomEntry
    {
    }

    public class GDataRequestFactory
    {
        /// <summary>
        /// This stub stores Timeout but never reads it, while the GData library applies it to its
        /// HTTP requests.
        /// </summary>
        public int Timeout { get; set; }
    }

    public class MediaFileSource
    {
        internal string m_strFileName;
        internal string m_strContentType;

        public MediaFileSource(string fileName, string contentType)
        {
            m_strFileName = fileName;
            m_strContentType = contentType;
        }

        public static string GetContentTypeForFileName(string fileName)
        {
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".mp4": return "video/mp4";
                case ".avi": return "video/avi";
                case ".mov": return "video/quicktime";
                case ".mpg": case ".mpeg": return "video/mpeg";
                case ".wmv": return "video/x-ms-wmv";
                case ".flv": return "video/x-flv";
                case ".3gp": return "video/3gpp";
                default: return "application/octet-stream";
            }
        }
    }

    public delegate void AsyncOperationProgressEventHandler(object sender, AsyncOperationProgressEventArgs e);
    public delegate void AsyncOperationCompletedEventHandler(object sender, AsyncOperationCompletedEventArgs e);

    public class AsyncOperationProgressEventArgs : ProgressChangedEventArgs
    {
        public AsyncOperationProgressEventArgs(int progressPercentage, object userState) : base(progressPercentage, userState)
        {
        }
    }

    public class AsyncOperationCompletedEventArgs : AsyncCompletedEventArgs
    {
        public AsyncOperationCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState)
        {
        }
    }
}

namespace Google.GData.Extensions.MediaRss
{
    public class MediaCategory
    {
        internal string m_strLabel;

        /// <summary>
        /// The scheme is dropped in this stub; the GData library keeps it on the category.
        /// </summary>
        public MediaCategory(string label, string scheme)
        {
            m_strLabel = label;
        }
    }
}

namespace Google.GData.YouTube
{
    public class YouTubeEntry : AtomEntry
    {
        internal Google.YouTube.Video m_video;

        public MediaFileSource MediaSource { get; set; }
    }

    public class YouTubeService
    {
        string m_strUsername;
        string m_strPassword;
        List<object> m_cancelled = new List<object>();

        public GDataRequestFactory RequestFactory { get; } = new GDataRequestFactory();
        public event AsyncOperationProgressEventHandler AsyncOperationProgress;
        public event AsyncOperationCompletedEventHandler AsyncOperationCompleted;

        internal YouTubeService(string strUsername, string strPassword)
        {
            m_strUsername = strUsername;
            m_strPassword = strPassword;
        }

        /// <summary>
        /// Uploads on a background thread, then raises AsyncOperationCompleted with userData.
        /// </summary>
        public void InsertAsync(Uri uriFeed, AtomEntry newEntry, object userData)
        {
            Thread objThread = new Thread(delegate()
            {
                Exception objError = null;
                bool bCancelled = false;
                try
                {
                    bCancelled = !Insert((YouTubeEntry)newEntry, userData);
                }
                catch (Exception ex)
                {
                    objError = ex;
                }
                if (AsyncOperationCompleted != null)
                {
                    AsyncOperationCompleted(this, new AsyncOperationCompletedEventArgs(objError, bCancelled, userData));
                }
            });
            objThread.IsBackground = true;
            objThread.Start();
        }

        public void CancelAsync(object userData)
        {
            lock (m_cancelled)
            {
                m_cancelled.Add(userData);
            }
        }

        /// <summary>
        /// Copies the media in steps of at most one percent; false when cancelled on the way.
        /// </summary>
        internal bool Insert(YouTubeEntry entry, object userData)
        {
            if (string.IsNullOrEmpty(m_strUsername) || string.IsNullOrEmpty(m_strPassword))
            {
                throw new AuthenticationException("Invalid credentials: sign-in refused");
            }
            string strFolder = Environment.GetEnvironmentVariable("YOUTUBE_STANDIN_FOLDER");
            if (string.IsNullOrEmpty(strFolder))
            {
                strFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "YouTubeStandIn");
            }
            strFolder = Path.Combine(strFolder, m_strUsername);
            Directory.CreateDirectory(strFolder);
            string strFileName = entry.MediaSource.m_strFileName;
            string strId = Path.Combine(strFolder, Guid.NewGuid().ToString("N").Substring(0, 11));
            string strTarget = strId + Path.GetExtension(strFileName);
            bool bCancelled = false;
            using (FileStream objSource = File.OpenRead(strFileName))
            using (FileStream objTarget = File.Create(strTarget))
            {
                byte[] buffer = new byte[Math.Max(1, Math.Min(objSource.Length / 100, 1 << 20))];
                int iPercent = 0;
                int iRead;
                while (!bCancelled && (iRead = objSource.Read(buffer, 0, buffer.Length)) > 0)
                {
                    objTarget.Write(buffer, 0, iRead);
                    int iNow = (int)(objTarget.Length * 100 / objSource.Length);
                    if (iNow > iPercent && AsyncOperationProgress != null)
                    {
                        AsyncOperationProgress(this, new AsyncOperationProgressEventArgs(iNow, userData));
                    }
                    iPercent = iNow;
                    lock (m_cancelled)
                    {
                        bCancelled = m_cancelled.Remove(userData);
                    }
                }
            }
            if (bCancelled)
            {
                File.Delete(strTarget);
                return false;
            }
            Google.YouTube.Video video = entry.m_video;
            List<string> categories = new List<string>();
            foreach (MediaCategory category in video.Tags)
            {
                categories.Add(category.m_strLabel);
            }
            File.WriteAllLines(strId + ".txt", new string[]
            {
                "File: " + strFileName,
                "Title: " + video.Title,
                "Description: " + video.Description,
                "Keywords: " + video.Keywords,
                "Category: " + string.Join(", ", categories),
                "Private: " + video.Private,
                "ContentType: " + entry.MediaSource.m_strContentType
            });
            return true;
        }
    }
}

namespace Google.YouTube
{
    public class YouTubeRequestSettings
    {
        internal string m_strUsername;
        internal string m_strPassword;

        /// <summary>
        /// applicationName and developerKey are ignored in this stub; the GData library keeps them
        /// and sends them with its requests.
        /// </summary>
        public YouTubeRequestSettings(string applicationName, string developerKey, string username, string password)
        {
            m_strUsername = username;
            m_strPassword = password;
        }
    }

    public class YouTubeRequest
    {
        public YouTubeService Service { get; private set; }

        public YouTubeRequest(YouTubeRequestSettings settings)
        {
            Service = new YouTubeService(settings.m_strUsername, settings.m_strPassword);
        }

        /// <summary>
        /// Uploads at once; throws when the upload fails.
        /// </summary>
        public Video Upload(Video video)
        {
            Service.Insert(video.YouTubeEntry, video);
            return video;
        }
    }

    public class Video
    {
        YouTubeEntry m_entry = new YouTubeEntry();

        public Video()
        {
            m_entry.m_video = this;
            Tags = new List<MediaCategory>();
        }

        public string Title { get; set; }
        public string Description { get; set; }
        public string Keywords { get; set; }
        public bool Private { get; set; }
        public List<MediaCategory> Tags { get; private set; }

        public YouTubeEntry YouTubeEntry
        {
            get { return m_entry; }
        }

        public AtomEntry AtomEntry
        {
            get { return m_entry; }
        }
    }
}
