/*
 * Hosts study content in a WebBrowser that opens a crossword page and relays the page's script
 * callbacks to the host as this form's own events. On Load, AttachJS creates the scripting bridge
 * and subscribes forwarding handlers to it. OpenContent builds the navigation address. When
 * loading completes, the completion handler measures the page, raises DocumentCompleted and marks
 * the engine ready. UnLock and that handler share m_bEngineReady and m_bUnlockRequested under
 * lock(this), so an unlock requested before the page is ready is carried out once it is. A user
 * close asks for confirmation unless bClosing was set.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Drawing;
using ContentWindow;
using DockHelper;

namespace ContentWindow2
{
    public partial class DynamicContentForm : Form, IStudyContentWindow
    {
        /// <summary>
        /// Null until AttachJS runs on Load; ContainsNonEmptyDocument returns false while it is
        /// still null.
        /// </summary>
        private JavaScriptObject m_JSObject = null;
        private bool m_bLocked = false;
        private bool m_bAllowClosing = false;
        /// <summary>
        /// Holds the body's ScrollRectangle from the latest completed load; it is an empty
        /// rectangle before the first load.
        /// </summary>
        private Rectangle m_ContentSize;
        private string m_sContentPath;
        /// <summary>
        /// Set only by the completion handler; UnLock reads it to decide whether to call the page
        /// now or defer the call.
        /// </summary>
        private bool m_bEngineReady = false;
        /// <summary>
        /// Records an UnLock that arrived before the engine was ready. It is never cleared, so
        /// every later completion calls UnLock again.
        /// </summary>
        private bool m_bUnlockRequested = false;
        /// <summary>
        /// Starts true and is set back to true in FormClosed; the first LocationChanged clears it
        /// and has no other effect.
        /// </summary>
        private bool m_Initializing = true;
        private string m_sProductName = "";
        private string m_sProductVersion = "";
        /// <summary>
        /// Default confirmation text, replaced by a non-empty closeQueryText from the constructor.
        /// </summary>
        private string m_CloseQueryText = "Вы действительно хотите закрыть окно браузера? При необходимости, вы сможете вернуть это окно с помощью меню \"Вид\" главного окна \"Википедия для школьников\".";
        private string studentName = String.Empty;

        /// <summary>
        /// Binds a dock helper to this form and dockForm at dockLoc, then stores the settings. The
        /// locked flag later decides whether OpenContent points the page at locked.htm.
        /// </summary>
        public DynamicContentForm(
            string contentPath, 
            string productName, 
            string productVersion,
            string closeQueryText,
            bool locked,
            System.Windows.Forms.Form dockForm, 
            DockHelper.FormDockHelper.DockLocation dockLoc)
        {
            InitializeComponent();
            m_DockHelper = new DockHelper.FormDockHelper(this, dockForm, dockLoc, false);
            m_DockHelper.FillToRight(true);

            m_bLocked = locked;
            m_sContentPath = contentPath;
            m_sProductName = productName;
            m_sProductVersion = productVersion;
            // A null or empty argument keeps the default question.
            if ((closeQueryText != null)&&(closeQueryText != string.Empty))
            {
                m_CloseQueryText = closeQueryText;
            }
        }

        #region events
        /// <summary>
        /// Raised after each completed load and after the content size has been read.
        /// </summary>
        public event EventHandler DocumentCompleted;
        public event EventHandler WebBrowserContentChanged;
        public event StudyContentWindowdelegateSavingFinished m_SavingFinished;
        public event StudyContentWindowdelegateSavingInProgress m_SavingInProgress;
        public event StudyContentWindowdelegateSavingStarted m_SavingStarted;
        public event StudyContentWindowdelegateSaveRequest m_SaveRequest;       
        /// <summary>
        /// Each event from here on is raised by a forwarding handler below when the matching
        /// JavaScriptObject event fires. eResetLimits is also raised when the form closes.
        /// </summary>
        public event StudyContentWindowdelegateGotoBookmark eGotoBookmark;
        public event StudyContentWindowdelegateSetBookmarkLimits eSetBookmarkLimits;
        public event StudyContentWindowdelegateResetLimits eResetLimits;
        public event StudyContentWindowdelegateSetVoiceInsert eSetVoiceInsert;
        public event StudyContentWindowdelegatePlayerPlay ePlayerPlay;
        public event StudyContentWindowdelegatePlayerStop ePlayerStop;
        public event StudyContentWindowdelegatePlayerSpeak ePlayerSpeak;
        public event StudyContentWindowdelegatePlayerPause ePlayerPause;
        public event StudyContentWindowdelegateLessonProgressInfo eLessonProgressInfo;
        public event StudyContentWindowdelegateEnableSubtitles eEnableSubtitles;
        public event StudyContentWindowdelegateDisableSubtitles eDisableSubtitles;
        public event StudyContentWindowdelegateExerciseChanged eExerciseChanged;        
        #endregion

        #region Docker
        FormDockHelper m_DockHelper;
        public FormDockHelper Docker
        {
            get
            {
                return m_DockHelper;
            }
        }
        #endregion // Docker

        public string ContentPath
        {
            get
            {
                return m_sContentPath;
            }
        }

        public bool FormEnabled
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                this.Enabled = value;
            }
        }

        public string StudentName
        {
            get
            {
                return studentName;
            }
            set
            {
                studentName = value;
            }
        }

        #region JS event handling
        private void eventEngineReady()
        {
        }

        #region JS attaching 
        /// <summary>
        /// Creates the bridge from the current content path and product data and sets it as
        /// ObjectForScripting, so page script can reach it through window.external. Every bridge
        /// callback is then routed to a handler on this form.
        /// </summary>
        private void AttachJS(object sender, EventArgs e)
        {
            m_JSObject = new JavaScriptObject(m_sContentPath, m_sProductName, m_sProductVersion);
            webBrowserMain.ObjectForScripting = m_JSObject;

            m_JSObject.ePlayerPause += new StudyContentWindowdelegatePlayerPause(event_PlayerPause);
            m_JSObject.ePlayerPlay += new StudyContentWindowdelegatePlayerPlay(event_PlayerPlay);
            m_JSObject.ePlayerStop += new StudyContentWindowdelegatePlayerStop(event_PlayerStop);
            m_JSObject.ePlayerSpeak += new StudyContentWindowdelegatePlayerSpeak(event_PlayerSpeak);
            m_JSObject.eSetVoiceInsert += new StudyContentWindowdelegateSetVoiceInsert(event_SetVoiceInsert);
            m_JSObject.eGotoBookmark += new StudyContentWindowdelegateGotoBookmark(event_GotoBookmark);
            m_JSObject.eSetBookmarkLimits += new StudyContentWindowdelegateSetBookmarkLimits(event_SetBookmarkLimits);
            m_JSObject.eResetLimits += new StudyContentWindowdelegateResetLimits(event_ResetLimits);
            m_JSObject.eLessonProgressInfo += new StudyContentWindowdelegateLessonProgressInfo(event_LessonProgressInfo);
            m_JSObject.eEnableSubtitles += new StudyContentWindowdelegateEnableSubtitles(event_EnableSubtitles);
            m_JSObject.eDisableSubtitles += new StudyContentWindowdelegateDisableSubtitles(event_DisableSubtitles);

            // This handler is empty, so readiness is tracked by document completion and not by
            // this callback.
            m_JSObject.eventEngineReady += new JavaScriptObject.EngineReady(eventEngineReady);
            m_JSObject.eExerciseChanged += new StudyContentWindowdelegateExerciseChanged(m_JSObject_eExerciseChanged); 
        }



        /// <summary>
        /// Each forwarding handler checks for subscribers before raising its event. A callback with
        /// no subscribers is dropped.
        /// </summary>
        void m_JSObject_eExerciseChanged()
        {
            if (eExerciseChanged != null)
            {
                eExerciseChanged();
            }
        }

        void event_DisableSubtitles()
        {
            if (eDisableSubtitles != null)
            {
                eDisableSubtitles();
            }
        }

        void event_EnableSubtitles()
        {
            if (eEnableSubtitles != null)
            {
                eEnableSubtitles();
            }
        }

        void event_LessonProgressInfo(string lessonInfo)
        {
            if (eLessonProgressInfo != null)
            {
                eLessonProgressInfo(lessonInfo);
            }
        }

        void event_ResetLimits()
        {
            if (eResetLimits != null)
            {
                eResetLimits();
            }
        }

        void event_SetBookmarkLimits(int startPos, int endPos)
        {
            if (eSetBookmarkLimits != null)
            {
                eSetBookmarkLimits(startPos, endPos);
            }
        }

        void event_GotoBookmark(int position)
        {
            if (eGotoBookmark != null)
            {
                eGotoBookmark(position);
            }
        }

        void event_SetVoiceInsert(bool enabled)
        {
            if (eSetVoiceInsert != null)
            {
                eSetVoiceInsert(enabled);
            }
        }

        void event_PlayerSpeak()
        {
            if (ePlayerSpeak != null)
            {
                ePlayerSpeak();
            }
        }

        void event_PlayerStop()
        {
            if (ePlayerStop != null)
            {
                ePlayerStop();
            }
        }

        void event_PlayerPlay()
        {
            if (ePlayerPlay != null)
            {
                ePlayerPlay();
            }
        }

        void event_PlayerPause()
        {
            if (ePlayerPause != null)
            {
                ePlayerPause();
            }
        }
        #endregion
        #endregion
        
        #region IStudyContentWindow Members
        /// <summary>
        /// When the page is ready, this calls the page's UnLock function at once; otherwise it only
        /// sets the flag, and the completion handler makes the call later.
        /// </summary>
        public void UnLock()
        {
            lock (this) // form draws its content in UI thread, so don't allow to lock the content in other threads
            {
                if (m_bEngineReady)
                    webBrowserMain.Document.InvokeScript("UnLock");
                else
                    m_bUnlockRequested = true;
            }
        }

        /// <summary>
        /// Passes the current StudentName to the page's StudentName function. A document must
        /// already be loaded, because Document is used without a null check.
        /// </summary>
        public void ApplyStudentName()
        {
            webBrowserMain.Document.InvokeScript("StudentName", new object[] { StudentName });            
        }

        public void Save()
        {
        }

        /// <summary>
        /// Reports the bridge's HasBeenAnswered. Any exception, including the one thrown when the
        /// bridge does not exist yet, yields false.
        /// </summary>
        public bool ContainsNonEmptyDocument()
        {
            try
            {
                return m_JSObject.HasBeenAnswered;
            }
            catch
            {
                return false;
            }
        }

        public void OpenContent(string file)
        {
            if (Directory.Exists(file))
                file = Path.Combine(file, "index.htm");

            m_sContentPath = file;
            DirectoryInfo dir = new DirectoryInfo(file);
            string documentsPath = new Uri(dir.Parent.FullName + "\\").ToString();
            Uri crosswordScriptsUri = new Uri(Path.GetDirectoryName(Application.ExecutablePath) + "\\Resources\\crossword_JS\\");

            if (m_bLocked)
            {
                documentsPath = documentsPath + "locked.htm";
            }

            webBrowserMain.Navigate(crosswordScriptsUri.ToString() + "crossword.htm?documents_path=" + documentsPath);
        }
        #endregion


        public Rectangle ContentSize
        {
            get
            {
                return m_ContentSize;
            }
        }

        #region IStudyContentWindow Members

        /// <summary>
        /// Write-only switch: when true, FormClosing lets the window close without asking.
        /// </summary>
        public bool bClosing
        {
            set 
            {
                m_bAllowClosing = value;
            }
        }

        #endregion

        #region web browser events handlers
        /// <summary>
        /// Only consumes the first move after creation or after closing; later moves do nothing.
        /// </summary>
        private void event_WindowMoved(object sender, EventArgs e)
        {
            if (m_Initializing)
            {
                m_Initializing = false;
                return;
            }
        }

        private delegate void DocumentCompletedCallback(object sender, WebBrowserDocumentCompletedEventArgs args);

        /// <summary>
        /// BeginInvoke queues the real work on the form's thread, so it runs after this browser
        /// event has returned and not inside it.
        /// </summary>
        private void webBrowserMain_Document_Completed(object sender, WebBrowserDocumentCompletedEventArgs args)
        {
            this.BeginInvoke(new DocumentCompletedCallback(_webBrowserMain_Document_Completed), new object[] { sender, args });
        }

        private void _webBrowserMain_Document_Completed(object sender, WebBrowserDocumentCompletedEventArgs args)
        {
            // Blocks the UI thread for one second before the body is measured.
            Thread.Sleep(1000);
            // ScrollRectangle is read only when a document with a body exists; otherwise the
            // previous size is kept.
            if ((webBrowserMain.Document != null) && (webBrowserMain.Document.Body != null))
                m_ContentSize = webBrowserMain.Document.Body.ScrollRectangle;
            if (DocumentCompleted != null)
                DocumentCompleted(sender, args);

            // Setting the ready flag and checking for a pending unlock under the same lock as
            // UnLock means a request cannot slip between the check and the set.
            lock (this) // form draws its content in UI thread, so don't allow to lock the content in other threads
            {
                m_bEngineReady = true;
                if (m_bUnlockRequested)
                    webBrowserMain.Document.InvokeScript("UnLock");
            }
        }

        /// <summary>
        /// Resets m_Initializing, so the next first move is ignored again, and raises eResetLimits
        /// so subscribers drop any bookmark limits set by the page.
        /// </summary>
        private void DynamicContentForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.m_Initializing = true;

            if (eResetLimits != null)
            {
                eResetLimits();
            }
        }

        /// <summary>
        /// Confirmation is asked only when closing is not allowed and the user started the close;
        /// answering No cancels it. Other close reasons, such as system shutdown, close without a
        /// prompt.
        /// </summary>
        private void DynamicContentForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!m_bAllowClosing)
                if (e.CloseReason == CloseReason.UserClosing)
                    e.Cancel = (MessageBox.Show(this.m_CloseQueryText, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No);

        }
        #endregion //web browser events handlers
    }
}
