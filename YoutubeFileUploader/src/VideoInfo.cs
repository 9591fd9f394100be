/*
 * Holds the metadata for one video upload: title, path, description, tags, category, privacy,
 * account id, upload status and an untyped tag. It also saves or loads a whole list of such
 * records as XML in videoApplicationSettings.xml under a YoutubeUploader folder in local
 * application data. SavevideoDetails writes the list it is given, not the instance it is called
 * on. The static LoadtheVideodetails reads the file back and returns an empty list on any failure,
 * and both methods create the folder before opening the file.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;


namespace YoutubeFileUploader
{
   public class VideoInfo
    {
        /// <summary>
        /// The defaults are title untitled, privacy Public and category Entertainment. The second
        /// assignment to m_strCategory replaces the empty string set earlier.
        /// </summary>
        public VideoInfo()
        {
            m_strVideoPath = "";
            m_strVideoTitle = "untitled";
            m_strVideoDescription = "";
            m_strTags = "";
            m_strCategory = "";
            m_strPrivacy = "Public";
            m_strCategory = "Entertainment";
            m_strGmailId = string.Empty;
            m_strUploadstatus = string.Empty;
            m_tag = null; 
        }

       #region Mediabackup

       
        string m_strVideoTitle;
        public string VideoTitle
        {
            get { return m_strVideoTitle; }
            set { m_strVideoTitle = value; }
        }

        string m_strVideoPath;
        public string VideoPath
        {
            get { return m_strVideoPath; }
            set { m_strVideoPath = value; }
        }

        string m_strVideoDescription;
        public string Videodescription
        {
            get { return m_strVideoDescription; }
            set { m_strVideoDescription = value; }
        }

        string m_strTags;
        public string VideoTags
        {
            get { return m_strTags; }
            set { m_strTags = value; }
        }

        string m_strCategory;
        public string VideoCategory
        {
            get { return m_strCategory; }
            set { m_strCategory = value; }
        }

        string m_strPrivacy;
        public string VideoPrivacy
        {
            get { return m_strPrivacy; }
            set { m_strPrivacy = value; }
        }

        string m_strUploadstatus;
        public string Uploadstatus
        {
            get { return m_strUploadstatus; }
            set { m_strUploadstatus = value; }
        }

        string m_strGmailId;
        public string GmailId
        {
            get {return m_strGmailId; }
            set { m_strGmailId = value; }
        }

         /// <summary>
         /// This is declared as object, so a null value serializes fine. A value whose type the
         /// XmlSerializer was not told about makes SavevideoDetails throw.
         /// </summary>
         object m_tag;
        public object Tag
        {
            get { return m_tag; }
            set { m_tag = value; }
        }

        
      
        #endregion

        /// <summary>
        /// Only the list argument is used and the instance's own fields play no part, so any
        /// VideoInfo, even a new one, can save a list.
        /// </summary>
        public void SavevideoDetails(List<VideoInfo> VideoInfolist)
        {
            string FolderName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            FolderName = System.IO.Path.Combine(FolderName, "YoutubeUploader");
            System.IO.Directory.CreateDirectory(FolderName);
            FileStream fs = null;
            XmlSerializer serializer = null;
            try
            {
                
                // FileMode.Create replaces the previous file, so the saved list is the complete
                // set of records and is not appended to earlier ones.
                fs = new FileStream(FolderName + "//videoApplicationSettings.xml", FileMode.Create);
                serializer = new XmlSerializer(typeof(List<VideoInfo>));
                serializer.Serialize(fs, VideoInfolist);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }
        public static List<VideoInfo> LoadtheVideodetails()
        {
            FileStream fs = null;
            string FolderName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            FolderName = System.IO.Path.Combine(FolderName, "YoutubeUploader");
            System.IO.Directory.CreateDirectory(FolderName);
            try
            {
                // A missing file, bad XML or an unexpected root element all land in the catch
                // below.
                XmlSerializer serializer = new XmlSerializer(typeof(List<VideoInfo>));
                fs = new FileStream(FolderName + "//videoApplicationSettings.xml", FileMode.Open);
                return (List<VideoInfo>)serializer.Deserialize(fs);
            }
            catch (Exception)
            {
                // On any failure the caller gets an empty list, so a first run with no file starts
                // with no records.
                return new List<VideoInfo>();
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }
        }   
    }
}
