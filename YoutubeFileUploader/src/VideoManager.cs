/*
 * Keeps an in-memory list of VideoInfo records that callers add to and remove from, either by
 * position or by the record object itself.
 */
using System.Collections.Generic;

namespace YoutubeFileUploader
{
    class VideoManager
    {
        #region properties
        public List<VideoInfo> VideoInfoList
        {
            get { return m_VideoInfoList; }
            set { m_VideoInfoList = value; }
        }
        #endregion
        List<VideoInfo> m_VideoInfoList = new List<VideoInfo>();


        public void AddVideoInfo(VideoInfo Info)
        {
            m_VideoInfoList.Add(Info);
        }

        /// <summary>
        /// RemoveAt throws ArgumentOutOfRangeException for an index outside the list; otherwise the
        /// result is true.
        /// </summary>
        public bool DeleteVideoInfo(int iIndex)
        {
            m_VideoInfoList.RemoveAt(iIndex);
            return true;
        }
        /// <summary>
        /// Matches by reference and removes only the first occurrence. It returns true whether or
        /// not anything was removed.
        /// </summary>
        public bool DeleteVideoInfo(VideoInfo Info)
        {
            for (int i = 0; i < m_VideoInfoList.Count; i++)
            {
                if (m_VideoInfoList[i] == Info)
                {
                    m_VideoInfoList.RemoveAt(i);
                    break;
                }
            }
            return true;
        }

        public void EditInfo(VideoInfo info)
        {

        }

      

        public void SettingsInfo(VideoInfo info)
        {

        }
    }
}
