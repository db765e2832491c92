/*
 * Relays calls made on this COM-visible object into .NET events. Each public method such as
 * GotoBookmark or SetPlayerState forwards its arguments to a matching event, and does nothing when
 * no handler is attached. Handlers subscribe through the e-prefixed events, which add to and
 * remove from private delegate fields that those methods invoke. The object also records when the
 * player is stopped with state 3 and returns the product name and version given at construction.
 * It writes answer files into the folder containing the constructor's file path and opens links
 * found under that same folder. Both file operations pass the caller's relative name through
 * GetPathInside, so paths that resolve outside that folder are rejected.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using ContentWindow;
using Logger;


namespace ContentWindow2
{
    /// <summary>
    /// ComVisible exposes the public methods below through COM so callers outside .NET can invoke
    /// them, while .NET code observes those calls through the events.
    /// </summary>
    [ComVisible(true)]
    public class JavaScriptObject
    {
        #region private members

        /// <summary>
        /// Each delegate field holds the combined handlers of one event below and stays null until
        /// a handler is added, which is why every raising method checks for null first.
        /// </summary>
        private StudyContentWindowdelegateGotoBookmark DelegateGotoBookmark;
        private StudyContentWindowdelegateSetBookmarkLimits DelegateSetBookmarkLimits;
        private StudyContentWindowdelegateResetLimits DelegateResetLimits;
        private StudyContentWindowdelegateSetVoiceInsert DelegateSetVoiceInsert;
        private StudyContentWindowdelegatePlayerPlay DelegatePlayerPlay;
        private StudyContentWindowdelegatePlayerStop DelegatePlayerStop;
        private StudyContentWindowdelegatePlayerSpeak DelegatePlayerSpeak;
        private StudyContentWindowdelegatePlayerPause DelegatePlayerPause;
        private StudyContentWindowdelegateLessonProgressInfo DelegateLessonProgressInfo;
        private StudyContentWindowdelegateEnableSubtitles DelegateEnableSubtitles;
        private StudyContentWindowdelegateDisableSubtitles DelegateDisableSubtitles;
        private StudyContentWindowdelegateExerciseChanged DelegateExerciseChanged;
        private EngineReady DelegateEngineReady;
        /// <summary>
        /// Set to true only when SetPlayerState receives 3, and nothing in this class clears it, so
        /// HasBeenAnswered stays true for the rest of the object's life.
        /// </summary>
        private bool _playerHasAlreadyBeenAnswered = false;
        /// <summary>
        /// The folder containing this path is the root for answer files and links: for
        /// C:\a\lesson\index.htm both operations work inside C:\a\lesson.
        /// </summary>
        private string _filePath;
        private string _productName = string.Empty;
        private string _productVersion = string.Empty;

        #endregion

        #region Events

        /// <summary>
        /// Explicit add and remove accessors attach subscribers to the private field that
        /// GotoBookmark invokes. The events below follow the same pattern, each with its own field.
        /// </summary>
        public event StudyContentWindowdelegateGotoBookmark eGotoBookmark
        {
            add { DelegateGotoBookmark += value; }
            remove { DelegateGotoBookmark -= value; }
        }

        public event StudyContentWindowdelegateSetBookmarkLimits eSetBookmarkLimits
        {
            add { DelegateSetBookmarkLimits += value; }
            remove { DelegateSetBookmarkLimits -= value; }
        }

        public event StudyContentWindowdelegateResetLimits eResetLimits
        {
            add { DelegateResetLimits += value; }
            remove { DelegateResetLimits -= value; }
        }

        public event StudyContentWindowdelegateSetVoiceInsert eSetVoiceInsert
        {
            add { DelegateSetVoiceInsert += value; }
            remove { DelegateSetVoiceInsert -= value; }
        }

        public event StudyContentWindowdelegatePlayerPlay ePlayerPlay
        {
            add { DelegatePlayerPlay += value; }
            remove { DelegatePlayerPlay -= value; }
        }

        public event StudyContentWindowdelegatePlayerStop ePlayerStop
        {
            add { DelegatePlayerStop += value; }
            remove { DelegatePlayerStop -= value; }
        }

        public event StudyContentWindowdelegatePlayerSpeak ePlayerSpeak
        {
            add { DelegatePlayerSpeak += value; }
            remove { DelegatePlayerSpeak -= value; }
        }

        public event StudyContentWindowdelegatePlayerPause ePlayerPause
        {
            add { DelegatePlayerPause += value; }
            remove { DelegatePlayerPause -= value; }
        }

        public event StudyContentWindowdelegateLessonProgressInfo eLessonProgressInfo
        {
            add { DelegateLessonProgressInfo += value; }
            remove { DelegateLessonProgressInfo -= value; }
        }

        public event StudyContentWindowdelegateEnableSubtitles eEnableSubtitles
        {
            add { DelegateEnableSubtitles += value; }
            remove { DelegateEnableSubtitles -= value; }
        }

        public event StudyContentWindowdelegateDisableSubtitles eDisableSubtitles
        {
            add { DelegateDisableSubtitles += value; }
            remove { DelegateDisableSubtitles -= value; }
        }

        public event StudyContentWindowdelegateExerciseChanged eExerciseChanged
        {
            add { DelegateExerciseChanged += value; }
            remove { DelegateExerciseChanged -= value; }
        }

        public event EngineReady eventEngineReady
        {
            add { DelegateEngineReady += value; }
            remove { DelegateEngineReady -= value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Stores the three values as given. filePath is not checked here and is only used later by
        /// the answer-file and link methods.
        /// </summary>
        public JavaScriptObject(string filePath, string productName, string productVersion)
        {
            _filePath = filePath;
            _productName = productName;
            _productVersion = productVersion;
        }

        #endregion Constructor

        public bool HasBeenAnswered
        {
            get { return this._playerHasAlreadyBeenAnswered; }
        }

        #region Members

        /// <summary>
        /// Forwards the bookmark id unchanged to eGotoBookmark handlers, and with none attached the
        /// call is silently ignored.
        /// </summary>
        public void GotoBookmark(int id)
        {
            if (DelegateGotoBookmark != null)
                DelegateGotoBookmark(id);
        }

        /// <summary>
        /// start and end are passed through as they are, with no check on their order or range.
        /// </summary>
        public void SetBookmarkLimits(int start, int end)
        {
            if (DelegateSetBookmarkLimits != null)
                DelegateSetBookmarkLimits(start, end);
        }

        public void ResetLimits()
        {
            if (DelegateResetLimits != null)
                DelegateResetLimits();
        }

        public void EnableVoiceInsert(bool enabled)
        {
            if (DelegateSetVoiceInsert != null)
                DelegateSetVoiceInsert(enabled);
        }

        /// <summary>
        /// Maps a numeric state to an event: 1 is play, 2 is speak, 3 is stop and 4 is pause. Any
        /// other value is ignored.
        /// </summary>
        public void SetPlayerState(int id)
        {
            switch (id)
            {
                case 1:
                    if (DelegatePlayerPlay != null)
                        DelegatePlayerPlay();
                    break;
                case 2:
                    if (DelegatePlayerSpeak != null)
                        DelegatePlayerSpeak();
                    break;
                case 3:
                    // The answered flag is raised before the stop handlers run, so a handler
                    // reading HasBeenAnswered already sees true.
                    _playerHasAlreadyBeenAnswered = true;
                    if (DelegatePlayerStop != null)
                        DelegatePlayerStop();
                    break;
                case 4:
                    if (DelegatePlayerPause != null)
                        DelegatePlayerPause();
                    break;
            }
        }

        /// <summary>
        /// Always replaces an existing file, because the overwrite value 1 is not 0.
        /// </summary>
        public void SaveAnswerFile(string filename, string filecontent)
        {
            SaveAnswerFileOverwrite(filename, filecontent, 1);
        }

        /// <summary>
        /// Writes filecontent as text to filename, resolved inside the folder containing _filePath.
        /// Any exception, including the rejection of a path outside that folder, is caught and
        /// logged, so callers get no error signal.
        /// </summary>
        public void SaveAnswerFileOverwrite(string filename, string filecontent, int overwrite)
        {
            try
            {
                DirectoryInfo diWorkingDir = new DirectoryInfo(_filePath);
                // GetPathInside returns null when filename climbs out of the folder, for example
                // ..\x.txt.
                string targetPath = GetPathInside(diWorkingDir.Parent.FullName, filename);
                if (targetPath == null)
                    throw new UnauthorizedAccessException("File name points outside the answer folder.");
                // An overwrite value of 0 keeps an existing file untouched, and any other value
                // replaces it.
                if (overwrite == 0)
                {
                    if (File.Exists(targetPath))
                        return;
                }
                // Deleting first means CreateText starts a fresh file. File.Delete does nothing
                // when the file is absent.
                File.Delete(targetPath);
                StreamWriter fsOut =
                    File.CreateText(targetPath);
                fsOut.Write(filecontent);
                fsOut.Flush();
                fsOut.Close();
                fsOut.Dispose();
            }
            catch (Exception e)
            {
                // The inner try keeps a failure during logging, such as a bad _filePath, from
                // escaping the handler.
                try
                {
                    DirectoryInfo diWorkingDir = new DirectoryInfo(_filePath);
                    // The logged name is joined from the raw filename, not from the resolved
                    // target path.
                    LoggerClient.Log.LogError("Error saving answer file", new string[] { @"file name : " + diWorkingDir.Parent.FullName + @"\" + filename + " exception : " + e.ToString() });
                }
                catch
                { }
            }
        }

        public string GetProductName()
        {
            return _productName;
        }

        public string GetProductVersion()
        {
            return _productVersion;
        }

        public void LessonInfo(string sLessonInfo)
        {
            if (DelegateLessonProgressInfo != null)
                DelegateLessonProgressInfo(sLessonInfo);
        }

        public void EnableSubtitles()
        {
            if (DelegateEnableSubtitles != null)
                DelegateEnableSubtitles();
        }

        public void DisableSubtitles()
        {
            if (DelegateDisableSubtitles != null)
                DelegateDisableSubtitles();
        }

        /// <summary>
        /// Copies the application's temp folder next to _filePath, then opens url resolved inside
        /// the folder containing _filePath. Mode 0 uses the shell's default handler, mode 1 starts
        /// iexplore.exe, and other modes open nothing.
        /// </summary>
        public void OpenExternalLink(string url, int mode)
        {
            string appPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + @"\temp\";
            string linkPath = GetPathInside(new FileInfo(_filePath).DirectoryName, url);
            string tempFolderPath = new FileInfo(_filePath).DirectoryName + @"\temp\";

            // The copy runs before the link is checked, so it happens even when the link is
            // rejected, and any exception it throws reaches the caller.
            CopyDirectory(appPath, tempFolderPath, true);

            if (linkPath == null)
                return;

            switch (mode)
            {
                case 0:
                    Process.Start(linkPath);
                    break;
                case 1:
                    // Quotes are stripped from the path and it is wrapped in one pair, so it
                    // reaches iexplore.exe as a single argument even when it contains spaces.
                    Process.Start("iexplore.exe", "\"" + linkPath.Replace("\"", string.Empty) + "\"");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Resolves relativePath under baseDir and returns the full path only when it stays inside
        /// that folder. The trailing separator on basePath stops a sibling such as C:\a\lesson2
        /// from matching C:\a\lesson, and the comparison ignores case. With base C:\a\lesson,
        /// ans\q1.xml gives C:\a\lesson\ans\q1.xml. ..\x.txt gives C:\a\x.txt, which fails the
        /// prefix test and yields null.
        /// </summary>
        private static string GetPathInside(string baseDir, string relativePath)
        {
            string basePath = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(basePath + relativePath);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase) ? fullPath : null;
        }

        /// <summary>
        /// Copies every file of sourceDirName into destDirName, overwriting existing ones, and
        /// recurses into subfolders when copySubDirs is true. A file that fails to copy is skipped
        /// without notice.
        /// </summary>
        private static void CopyDirectory(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get the subdirectories for the specified directory.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            // If the destination directory doesn't exist, create it.
            if (!Directory.Exists(destDirName))
            {
                // CreateDirectory also creates any missing parent folders of the destination.
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                try
                {
                    string temppath = Path.Combine(destDirName, file.Name);
                    file.CopyTo(temppath, true);
                }
                catch
                {
                }
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    // Passing copySubDirs on copies the whole tree depth-first.
                    CopyDirectory(subdir.FullName, temppath, copySubDirs);
                }
            }
        }

        /// <summary>
        /// Raises eventEngineReady, and with no handler attached the call has no effect.
        /// </summary>
        public void JSEngineReady()
        {
            if (DelegateEngineReady != null)
                DelegateEngineReady();
        }

        public void ExerciseWorkStarted()
        {
        }

        public void ExerciseChanged()
        {
            if (DelegateExerciseChanged != null)
                DelegateExerciseChanged();
        }

        #endregion Members

        /// <summary>
        /// Signature of eventEngineReady, which takes no arguments and returns nothing.
        /// </summary>
        public delegate void EngineReady();


    }
}
