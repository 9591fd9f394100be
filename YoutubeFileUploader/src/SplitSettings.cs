/*
 * Holds three text values for splitting video: a duration, a format and a destination folder. They
 * are set together through the constructor and can be changed afterwards through the properties.
 */
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace YoutubeFileUploader
{
    public class SplitSettings
    {
        /// <summary>
        /// The duration is kept as text, and nothing here parses it or checks its range.
        /// </summary>
        string m_strVideoDuration;
        string m_strVideoformat;
        string m_strDestinationFolder;
       

        #region Public Properties
        public string VideoDuration
        {
            get
            {
                return m_strVideoDuration;
            }
            set
            {
                m_strVideoDuration = value;
            }

        }

        public string Videoformat
        {
            get
            {
                return m_strVideoformat;
            }
            set
            {
                m_strVideoformat = value;
            }
        }

        public string DestinationFolder
        {
            get
            {
                return m_strDestinationFolder;
            }
            set
            {
                m_strDestinationFolder = value;
            }
        }
        /// <summary>
        /// Values are stored unchecked, so null or empty strings pass through. Without a
        /// parameterless constructor, XmlSerializer cannot handle this type.
        /// </summary>
        public SplitSettings(string strVideoDuration,string strVideoFormat,string strDestinationFolder)
        {
            m_strVideoDuration = strVideoDuration;
            m_strVideoformat = strVideoFormat;
            m_strDestinationFolder = strDestinationFolder;
        }
        #endregion
        
    }
}
