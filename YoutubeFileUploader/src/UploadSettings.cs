/*
 * Declares an empty UploadSettings class whose constructor does nothing.
 */
using Google.GData.YouTube;

namespace YoutubeFileUploader
{
    public class UploadSettings
    {
        public UploadSettings()
        {
           
        }
    }
}
