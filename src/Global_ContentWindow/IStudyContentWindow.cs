/*
 * Declares the contract a lesson content window offers its host: events named for bookmarks, the
 * player, subtitles, exercises, lesson progress and saving, plus members to open content, save,
 * unlock and close. The example host subscribes to these events through this interface rather than
 * through the concrete form.
 */
using System;

namespace ContentWindow
{
    #region delegates
    /// <summary>
    /// All of these delegate types return void; the only payloads are a bookmark id, a start and
    /// end pair, a flag, and the lesson progress string.
    /// </summary>
    public delegate void StudyContentWindowdelegateGotoBookmark(int id);
    public delegate void StudyContentWindowdelegateSetBookmarkLimits(int start, int end);
    public delegate void StudyContentWindowdelegateResetLimits();
    public delegate void StudyContentWindowdelegateSetVoiceInsert(bool enabled);
    public delegate void StudyContentWindowdelegatePlayerPlay();
    public delegate void StudyContentWindowdelegatePlayerStop();
    public delegate void StudyContentWindowdelegatePlayerSpeak();
    public delegate void StudyContentWindowdelegatePlayerPause();
    public delegate void StudyContentWindowdelegateLessonProgressInfo(string lessonInfo);
    public delegate void StudyContentWindowdelegateEnableSubtitles();
    public delegate void StudyContentWindowdelegateDisableSubtitles();
    public delegate void StudyContentWindowdelegateExerciseChanged();
    public delegate void StudyContentWindowdelegateSavingFinished();
    public delegate void StudyContentWindowdelegateSavingInProgress();
    public delegate void StudyContentWindowdelegateSavingStarted();
    public delegate void StudyContentWindowdelegateSaveRequest();
    #endregion

    public interface IStudyContentWindow
    {
        #region events
        event EventHandler DocumentCompleted;
        event EventHandler WebBrowserContentChanged;
        event StudyContentWindowdelegateSavingFinished m_SavingFinished;
        event StudyContentWindowdelegateSavingInProgress m_SavingInProgress;
        event StudyContentWindowdelegateSavingStarted m_SavingStarted;
        event StudyContentWindowdelegateSaveRequest m_SaveRequest;
        event StudyContentWindowdelegateGotoBookmark eGotoBookmark;
        event StudyContentWindowdelegateSetBookmarkLimits eSetBookmarkLimits;
        event StudyContentWindowdelegateResetLimits eResetLimits;
        event StudyContentWindowdelegateSetVoiceInsert eSetVoiceInsert;
        event StudyContentWindowdelegatePlayerPlay ePlayerPlay;
        event StudyContentWindowdelegatePlayerStop ePlayerStop;
        event StudyContentWindowdelegatePlayerSpeak ePlayerSpeak;
        event StudyContentWindowdelegatePlayerPause ePlayerPause;
        /// <summary>
        /// The string is lesson progress XML, which LessonInfo turns into a title and a list of
        /// exercises.
        /// </summary>
        event StudyContentWindowdelegateLessonProgressInfo eLessonProgressInfo;
        event StudyContentWindowdelegateEnableSubtitles eEnableSubtitles;
        event StudyContentWindowdelegateDisableSubtitles eDisableSubtitles;
        event StudyContentWindowdelegateExerciseChanged eExerciseChanged;
        #endregion

        #region members
        void UnLock();
        void ApplyStudentName();
        void Save();
        bool ContainsNonEmptyDocument();
        /// <summary>
        /// The tests show that passing a folder opens the index.htm inside it.
        /// </summary>
        void OpenContent(string file);
        /// <summary>
        /// This property is write-only; the tests set it to true before Close, and the form is then
        /// disposed and raises eResetLimits.
        /// </summary>
        bool bClosing { set; }
        #endregion
    }
}
