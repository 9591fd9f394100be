/*
 * Two enums with explicit values. StatusType marks split and upload phases, and UploadStatusType
 * marks the steps of one upload from initialization to finish, failure or retry.
 */
using Google.GData.Client;
using Google.GData.Extensions;
using Google.GData.YouTube;
using System.Management;
using System.Runtime.ConstrainedExecution;
using Microsoft.WindowsAPICodePack.Shell;


namespace YoutubeFileUploader
{
    #region StatusType
    public enum StatusType
    {
        SplitStarted = 0,
        SplitCompletedWithErrors = 1,

        UploadStarted = 2,
        UploadStatus = 3,
        UploadCompleted = 4,
        UploadCompletedWithError = 5
    }
    #endregion

    #region UploadStatusType
    /// <summary>
    /// The values run from 0 to 7 with no gaps, so any int cast from that range names a member.
    /// </summary>
    public enum UploadStatusType
    {
        InitializingUpload = 0,
        UploadStarted = 1,
        SingleFileUploaded =2,
        Uploading = 3,
        UploadRetrying = 4,
        UploadFailed = 5,
        UploadFinished = 6,
        UploadFinishedWithError = 7
    }
    #endregion

   
}
