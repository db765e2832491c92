/*
 * Runs a demo host from the command line. It shows a plain main window, creates the content window
 * for the given lesson page docked against that window's right edge, and subscribes a console
 * printer to the content window's events. It then runs the message loop on the main window. The
 * events are hooked through the IStudyContentWindow interface, so each printed name shows which
 * interface event fired.
 */
using System;
using System.Windows.Forms;
using ContentWindow;
using ContentWindow2;
using DockHelper;

namespace ContentWindow2Example
{
    // Example host: a main window with the content window docked to its right, printing the content window's events.
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            // Without a lesson path there is nothing to open, so it prints the usage line and
            // exits with code 1 before any window is created.
            if (args.Length < 1)
            {
                Console.WriteLine("usage: ContentWindow2Example.exe <lesson folder>/index.htm");
                return 1;
            }

            Form mainForm = new Form();
            mainForm.Text = "ContentWindow2 example";
            mainForm.StartPosition = FormStartPosition.Manual;
            mainForm.Bounds = new System.Drawing.Rectangle(0, 0, 400, 500);
            // The main form is placed and shown first because the content form is docked relative
            // to its bounds; with these bounds a right-docked window starts at x = 400.
            mainForm.Show();

            DynamicContentForm contentForm = new DynamicContentForm(args[0], Application.ProductName, Application.ProductVersion,
                null, false, mainForm, FormDockHelper.DockLocation.Right);
            IStudyContentWindow window = contentForm;
            // The parameterless anonymous delegate form fits any of these delegate types,
            // including EventHandler's sender and args, so one short style covers most
            // subscriptions here.
            window.DocumentCompleted += delegate { Print("DocumentCompleted"); };
            window.WebBrowserContentChanged += delegate { Print("WebBrowserContentChanged"); };
            window.m_SavingFinished += delegate { Print("SavingFinished"); };
            window.m_SavingInProgress += delegate { Print("SavingInProgress"); };
            window.m_SavingStarted += delegate { Print("SavingStarted"); };
            window.m_SaveRequest += delegate { Print("SaveRequest"); };
            window.eGotoBookmark += delegate(int id) { Print("GotoBookmark " + id); };
            window.eSetBookmarkLimits += delegate(int start, int end) { Print("SetBookmarkLimits " + start + " " + end); };
            window.eResetLimits += delegate { Print("ResetLimits"); };
            window.eSetVoiceInsert += delegate(bool enabled) { Print("SetVoiceInsert " + enabled); };
            window.ePlayerPlay += delegate { Print("PlayerPlay"); };
            window.ePlayerStop += delegate { Print("PlayerStop"); };
            window.ePlayerSpeak += delegate { Print("PlayerSpeak"); };
            window.ePlayerPause += delegate { Print("PlayerPause"); };
            // Lesson progress arrives as an XML string, and this named handler parses it into
            // LessonInfo to print each exercise.
            window.eLessonProgressInfo += new StudyContentWindowdelegateLessonProgressInfo(PrintLessonProgress);
            window.eEnableSubtitles += delegate { Print("EnableSubtitles"); };
            window.eDisableSubtitles += delegate { Print("DisableSubtitles"); };
            window.eExerciseChanged += delegate { Print("ExerciseChanged"); };

            contentForm.Show();
            // The path already given to the constructor is opened explicitly once the form is
            // visible.
            window.OpenContent(args[0]);

            // Application.Run returns when the main form closes, and Main then exits with 0.
            Application.Run(mainForm);
            return 0;
        }

        private static void Print(string line)
        {
            Console.WriteLine(line);
        }

        private static void PrintLessonProgress(string lessonInfo)
        {
            LessonInfo info = new LessonInfo(lessonInfo);
            Print("LessonProgressInfo " + info.Title);
            foreach (ExerciseInfo exercise in info.Exercises)
            {
                Print("  exercise " + exercise.Title + ": score " + exercise.Score + " of " + exercise.TotalScore + ", status " + exercise.Status);
            }
        }
    }
}
