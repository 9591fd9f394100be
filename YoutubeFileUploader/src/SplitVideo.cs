/*
 * Cuts each source video into fixed-length pieces by running ffmpeg on a background thread. For
 * each source, one ffmpeg run with only "-i" reports the duration on standard error, and then one
 * ffmpeg run per segment starts at an offset and lasts Duration minutes. The worker waits on the
 * shared m_bStillSpitting flag, which the process's Exited handler clears, so each segment
 * finishes before the next starts. m_proc holds the running segment so Stop can kill it. Callers
 * set SourcefileNames, DestinationFolderName, Duration and Format, then call SplitVideos (progress
 * and Splitted) or SplitVideosautomatically (Split, errors rethrown).
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
namespace YoutubeFileUploader
{
    /// <summary>
    /// Splits each source video into segments of Duration minutes with ffmpeg, writing them to
    /// DestinationFolderName as sourcename_index.Format.
    /// </summary>
    class SplitVideo
    {     
                   /// <summary>
                   /// Replaced for every segment, so these always refer to the ffmpeg run in
                   /// progress, which is what Stop kills.
                   /// </summary>
                   private ProcessStartInfo m_procStartInfo;
          private Process m_proc;
          public string[] strSourcefilename;
          public string strDestinationfolderName;
          public string strDuration;
          public string strformat;

          /// <summary>
          /// Set true before each segment starts and cleared by m_proc_Exited on the thread that
          /// raises Exited; the worker sleeps until it reads false.
          /// </summary>
          private bool m_bStillSpitting;
          private string m_strCurrentFileName;
          /// <summary>
          /// Collects the path of every segment. Neither split method clears it, so a second run
          /// appends to the first run's entries.
          /// </summary>
          private List<string> strOutputFiles;

          public delegate void delegateSplitted(SplitVideo objSplitVideo);
          public delegate void delegateSplit(SplitVideo objSplitVideo);
          /// <summary>
          /// Receives the index of the segment just started and the last index, not the count:
          /// seven segments report 0..6 with a total of 6.
          /// </summary>
          public delegate void delegateSplitProgress(int iValue,int iTotalValue);

          /// <summary>
          /// All three events are raised on the worker thread, so handlers that touch controls must
          /// marshal to the UI thread.
          /// </summary>
          public event delegateSplitted Splitted;
          public event delegateSplit Split;
          public event delegateSplitProgress SplitProgress;

          public string[] SourcefileNames
          {
              get { return strSourcefilename; }
              set 
              {
                  strSourcefilename = value; 
              }

          }

          public string DestinationFolderName
          {
              get { return strDestinationfolderName; }
              set { strDestinationfolderName = value; }
          }

    
        
          public List<string> OutputFiles
          {
              get { return strOutputFiles; }
              set { strOutputFiles = value; }
          }

          public string Duration
          {
              get { return strDuration; }
              set { strDuration = value; }
          }

          public string Format
          {
              get { return strformat; }
              set { strformat = value; }
          }

          /// <summary>
          /// SourcefileNames stays null and Duration empty here, so both must be set before a split
          /// starts.
          /// </summary>
          public SplitVideo()
          {
              strDestinationfolderName = string.Empty;
              strDuration = string.Empty; 
              strformat = string.Empty;
              
              m_bStillSpitting=false;
              
              strOutputFiles = new List<string>();
          }

        /// <summary>
        /// Returns at once; as a background thread the work does not keep the application alive
        /// when it exits.
        /// </summary>
        public void SplitVideos()
        {
          Thread threadSplitVideos = new Thread(SplitVideoThreadMethod);
          threadSplitVideos.SetApartmentState(ApartmentState.MTA);
          threadSplitVideos.IsBackground = true;
          threadSplitVideos.Start();
        }


        /// <summary>
        /// Runs SplitVideoMethod instead, so there is no progress reporting and any exception it
        /// rethrows surfaces on this worker thread.
        /// </summary>
        public void SplitVideosautomatically()
        {
           Thread threadSplitVideos = new Thread(SplitVideoMethod );
           threadSplitVideos.SetApartmentState(ApartmentState.MTA);
            threadSplitVideos.IsBackground = true;
            threadSplitVideos.Start();
        }

          ~SplitVideo()
          {
          }

          private delegate void SetControlValue();

          public void SplitVideoThreadMethod()
          {
              int i;
              // Duration must be whole minutes as text; an empty or non-numeric value throws here,
              // before the try block, so no message box shows it.
              int iduration = Convert.ToInt32(strDuration);
              string sArgs;
              TimeSpan t2 = new TimeSpan(0, 0, 0, 0);
              // t1 is the segment length and also the -t value: 10 minutes formats as "00:10:00".
              TimeSpan t1 = new TimeSpan(0, 0, iduration, 0);  
              
              String stradduration = t1.ToString();
              try
              {
                  foreach (string strSourceFile in strSourcefilename)
                  {
                      m_bStillSpitting = true;
                      t2 = new TimeSpan(0, 0, 0, 0);
                      Process procss;
                      string output;
                      string args;
                      
                      procss = new System.Diagnostics.Process();
                      procss.StartInfo.UseShellExecute = false;
                      procss.StartInfo.ErrorDialog = false;
                      procss.StartInfo.RedirectStandardError = true;
                      // The probe runs the ffmpeg.exe beside the application executable, while
                      // segment runs below start plain "ffmpeg", which the process launcher
                      // resolves by its own search.
                      procss.StartInfo.FileName = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "ffmpeg.exe");
                      args = "\"" + strSourceFile + "\"";
                      procss.StartInfo.Arguments = "-i " + args;
                      procss.StartInfo.CreateNoWindow = true;
                      procss.Start();
                      // With only an input given, ffmpeg prints the stream details to standard
                      // error and exits; ReadToEnd blocks until that stream closes.
                      output = procss.StandardError.ReadToEnd();
                      // Takes the 11 characters after the marker, for example "00:04:05.32". If
                      // the marker is absent, IndexOf returns -1 and the slice starts at index 9
                      // instead.
                      string duration = output.Substring(output.IndexOf("Duration: ") + ("Duration: ").Length, ("00:00:00.99".Length));
                      
                      procss.Close();
                      double dTotalSeconds = TimeSpan.Parse(duration).TotalSeconds;
                      
                      // Rounds to the nearest second, so 245.32 s becomes 245.
                      int iTotalSeconds =Convert.ToInt32(dTotalSeconds);
                      int iSplitDuration = iduration * 60;
                      // A file no longer than one segment produces no output and adds nothing to
                      // OutputFiles.
                      if (iTotalSeconds > iSplitDuration)
                      {
                          // Example: 3725 s with 600 s segments gives 6 full segments. The loop
                          // then runs 7 times (i = 0..6), the last one covering the remaining 125
                          // s. 1200 s gives 1, so the loop runs twice and no empty segment follows.
                          int iSplittingFileCount = (iTotalSeconds - 1) / iSplitDuration;
                          for (i = 0; i < iSplittingFileCount + 1; i++)
                          {
                              m_bStillSpitting = true;

                              string sSourceFileName = string.Format("\"{0}\"", strSourceFile);

                              // The destination is the folder, a backslash, the source name
                              // without extension, "_", the index and Format, quoted because paths
                              // may contain spaces: "talk.avi" with index 0 and "mp4" gives
                              // "talk_0.mp4" in that folder.
                              string sDestinationFileName = string.Format("\"{0}\"", strDestinationfolderName + "\\" + Path.GetFileNameWithoutExtension(strSourceFile) + "_" + i + "." + strformat);

                              // t2 is the start offset of this segment, from 00:00:00 for each file,
                              // and grows by t1 after each one: 00:00:00, 00:10:00, 00:20:00, ...
                              string sTime = String.Format("{0:00}:{1:00}:{2:00}", t2.Hours, t2.Minutes, t2.Seconds);

                              // For the second 10-minute segment this yields -sameq -ss 00:10:00
                              // -t 00:10:00 -i "source" "dest"; on the last segment -t exceeds
                              // what remains, and ffmpeg stops at the end of the input.
                              sArgs = "-sameq -ss " + sTime + " -t " + stradduration + " -i " + sSourceFileName + " " + sDestinationFileName;
                              m_procStartInfo = new ProcessStartInfo("ffmpeg", sArgs);
                              // The unquoted path is recorded before ffmpeg runs, so it is listed
                              // even if that run produces no file.
                              m_strCurrentFileName = strDestinationfolderName + "\\" + Path.GetFileNameWithoutExtension(strSourceFile) + "_" + i + "." + strformat;
                              strOutputFiles.Add(m_strCurrentFileName);
                              m_procStartInfo.RedirectStandardOutput = true;
                              m_procStartInfo.UseShellExecute = false;
                              m_procStartInfo.CreateNoWindow = true;
                              m_proc = new Process();
                              // Without this, Exited is never raised, the flag never clears, and
                              // the wait loop below never ends.
                              m_proc.EnableRaisingEvents = true;
                              m_proc.Exited += new EventHandler(m_proc_Exited);
                              m_proc.StartInfo = m_procStartInfo;
                              m_proc.Start();

                              // Reported when a segment starts, not when it ends, so the first
                              // report is 0 while segment 0 is still being written.
                              SplitProgress(i, iSplittingFileCount);
                              // Polls once a second, which adds up to a second of delay after each
                              // segment finishes.
                              while (m_bStillSpitting == true)
                              {

                                  Thread.Sleep(1000);
                              }
                              m_proc.Close();

                              // Moves the start offset on by one segment length for the next pass.
                              t2 = t2.Add(t1);
                          }
                      }
                  }
                  // Raised once after every source has been handled, including sources skipped as
                  // too short.
                  Splitted(this);
              }
              catch (Exception ex)
              {
                  // Any failure ends the whole run: remaining sources and segments are not
                  // processed and Splitted is not raised.
                  MessageBox.Show(ex.Message);
              }
        }
          
          /// <summary>
          /// Follows the same steps as SplitVideoThreadMethod, with no progress event; on success
          /// it raises Split, otherwise the exception propagates out of the thread.
          /// </summary>
          public void SplitVideoMethod()
          {
              int i;
              int iduration = Convert.ToInt32(strDuration);
              string sArgs;
              TimeSpan t2 = new TimeSpan(0, 0, 0, 0);
              TimeSpan t1 = new TimeSpan(0, 0, iduration, 0);

              String stradduration = t1.ToString();
              try
              {
                  foreach (string strSourceFile in strSourcefilename)
                  {
                      m_bStillSpitting = true;
                      t2 = new TimeSpan(0, 0, 0, 0);
                      Process procss;
                      string output;
                      string args;

                      procss = new System.Diagnostics.Process();
                      procss.StartInfo.UseShellExecute = false;
                      procss.StartInfo.ErrorDialog = false;
                      procss.StartInfo.RedirectStandardError = true;
                      procss.StartInfo.FileName = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "ffmpeg.exe");
                      args = "\"" + strSourceFile + "\"";
                      procss.StartInfo.Arguments = "-i " + args;
                      procss.StartInfo.CreateNoWindow = true;
                      procss.Start();
                      output = procss.StandardError.ReadToEnd();
                      string duration = output.Substring(output.IndexOf("Duration: ") + ("Duration: ").Length, ("00:00:00.99".Length));
                      procss.Close();
                      double dTotalSeconds = TimeSpan.Parse(duration).TotalSeconds;

                      int iTotalSeconds = Convert.ToInt32(dTotalSeconds);
                      int iSplitDuration = iduration * 60;
                      if (iTotalSeconds > iSplitDuration)
                      {
                          // Same count as in SplitVideoThreadMethod: full segments in the total,
                          // with one more pass added by the loop bound.
                          int iSplittingFileCount = (iTotalSeconds - 1) / iSplitDuration;
                          for (i = 0; i < iSplittingFileCount + 1; i++)
                          {
                              m_bStillSpitting = true;

                              string sSourceFileName = string.Format("\"{0}\"", strSourceFile);

                              string sDestinationFileName = string.Format("\"{0}\"", strDestinationfolderName + "\\" + Path.GetFileNameWithoutExtension(strSourceFile) + "_" + i + "." + strformat);

                              // Offset of this segment, restarted at zero for each source file.
                              string sTime = String.Format("{0:00}:{1:00}:{2:00}", t2.Hours, t2.Minutes, t2.Seconds);

                              sArgs = "-sameq -ss " + sTime + " -t " + stradduration + " -i " + sSourceFileName + " " + sDestinationFileName;
                              m_procStartInfo = new ProcessStartInfo("ffmpeg", sArgs);
                              m_strCurrentFileName = strDestinationfolderName + "\\" + Path.GetFileNameWithoutExtension(strSourceFile) + "_" + i + "." + strformat;
                              strOutputFiles.Add(m_strCurrentFileName);
                              m_procStartInfo.RedirectStandardOutput = true;
                              m_procStartInfo.UseShellExecute = false;
                              m_procStartInfo.CreateNoWindow = true;
                              m_proc = new Process();
                              m_proc.EnableRaisingEvents = true;
                              m_proc.Exited += new EventHandler(m_proc_Exited);
                              m_proc.StartInfo = m_procStartInfo;
                              m_proc.Start();


                              // Same wait as above: the next segment starts only after
                              // m_proc_Exited has cleared the flag.
                              while (m_bStillSpitting == true)
                              {

                                  Thread.Sleep(1000);
                              }
                              m_proc.Close();

                              t2 = t2.Add(t1);
                          }
                      }
                  }

              }




              catch (Exception ex)
              {
                  
                  // The exception leaves the worker thread with no handler above it, and Split
                  // below is skipped.
                  throw ex;
              }
              // Outside the try, so it is reached only when every source finished without an
              // exception.
              Split(this);
          }

          /// <summary>
          /// Kills only the current segment. Its Exited event clears the flag, so the worker loop
          /// goes on to the next segment rather than ending the run.
          /// </summary>
          public void Stop()
          {
              m_proc.Kill();
          }

          /// <summary>
          /// This handler is the only place the flag is cleared, which is what releases the
          /// worker's wait loop.
          /// </summary>
          void m_proc_Exited(object sender, EventArgs e)
          {
              m_bStillSpitting = false;
          }

    }
}
