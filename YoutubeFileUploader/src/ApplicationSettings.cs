/*
 * Persists application settings, a flag and two lists of ProjectFile entries (path plus status
 * text), as XML in Settings.config under a YoutubeUploader folder in the user's local application
 * data. Save writes the current instance over any existing file, and the static Load reads it
 * back, falling back to a default instance when the file cannot be read. Both build the same
 * folder path and create the folder first, so either can run first.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace YoutubeFileUploader
{
    /// <summary>
    /// XmlSerializer round-trips this type through its public parameterless constructor and public
    /// read/write properties. The private fields are reached only through those properties.
    /// </summary>
    public class ApplicationSettings
    {
        #region Variables
        bool m_bNeedToLoadSettings;
      
        List<ProjectFile> m_ListOfFilesToSplit;
        List<ProjectFile> m_listOfFilesToUpload;
        #endregion

        #region properties
        public bool NeedToLoadSettings
        {
            get { return m_bNeedToLoadSettings; }
            set { m_bNeedToLoadSettings = value; }
        }
        public List<ProjectFile> ListOfFilesToSplit
        {
            get { return m_ListOfFilesToSplit; }
            set { m_ListOfFilesToSplit = value; }
        }
        public List<ProjectFile> ListOfFilesToUpload
        {
            get { return m_listOfFilesToUpload; }
            set { m_listOfFilesToUpload = value; }
        }
        #endregion
        #region constructor

        /// <summary>
        /// Both lists start empty rather than null, so callers can add items without a null check.
        /// </summary>
        public ApplicationSettings()
        {
            m_bNeedToLoadSettings = false;
            
            m_ListOfFilesToSplit = new List<ProjectFile>();
            m_listOfFilesToUpload = new List<ProjectFile>();
        }
        #endregion

        public void Save()
        {
            string FolderName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            FolderName = System.IO.Path.Combine(FolderName, "YoutubeUploader");
            System.IO.Directory.CreateDirectory(FolderName);
             FileStream _fs = null;
            try
            {

                
                // FileMode.Create truncates an existing Settings.config, so each Save replaces the
                // whole file with the current state.
                _fs = new FileStream(FolderName + "//Settings.config", FileMode.Create);
                XmlSerializer _settingsSerial = new XmlSerializer(this.GetType());
                _settingsSerial.Serialize(_fs, this);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (_fs != null)
                {
                    _fs.Close();
                    _fs.Dispose();
                }
            }
        }

        public static ApplicationSettings Load()
        {
            FileStream fs = null;
            string FolderName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            FolderName = System.IO.Path.Combine(FolderName, "YoutubeUploader");
            System.IO.Directory.CreateDirectory(FolderName);
            try
            {
                
                // FileMode.Open throws when the file does not exist yet, as on a first run, and
                // the catch below turns that into a default instance.
                fs = new FileStream(FolderName + "//Settings.config", FileMode.Open);
                XmlSerializer _serializer = new XmlSerializer(typeof(ApplicationSettings));
                return _serializer.Deserialize(fs) as ApplicationSettings;
            }
            catch (Exception)
            {
                // Any failure, such as a missing file, a locked file or malformed XML, returns
                // defaults: NeedToLoadSettings false and both lists empty.
                return new ApplicationSettings();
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

    /// <summary>
    /// One file entry with a path and a free-form status string, both null until set.
    /// </summary>
    public class ProjectFile
    {
        #region Variables
       
        string m_strPath;
        string m_strStatus;
       

        #endregion
        #region Properities
        public string Path
        {
            get { return m_strPath; }
            set { m_strPath = value; }
        }
        public string Status
        {
            get { return m_strStatus; }
            set { m_strStatus = value; }
        }
        #endregion
    }
}
