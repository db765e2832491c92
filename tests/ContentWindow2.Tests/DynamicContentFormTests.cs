/*
 * Drives DynamicContentForm the way a host does. Each test gets a fresh temp lesson folder holding
 * an empty index.htm, a main form at (100, 100, 400, 300) and the content form docked to its
 * right, all created in the constructor and torn down in Dispose. Page calls go straight to the
 * browser's scripting object, as the page's script would make them. Results are read back from
 * form events, bounds, files and the temp log.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ContentWindow2;
using DockHelper;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ContentWindow2.Tests
{
    // Joins the form as a host does: a main window shown, the content window docked to it and shown.
    public class DynamicContentFormTests : IDisposable
    {
        private string m_sLessonFolder;
        private Form m_MainForm;
        private DynamicContentForm m_Form;

        public DynamicContentFormTests()
        {
            // A GUID in the folder name keeps each fixture's folder unique across tests and runs,
            // and so also any file name derived from it.
            m_sLessonFolder = Path.Combine(Path.GetTempPath(), "cw2-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_sLessonFolder);
            File.WriteAllText(Path.Combine(m_sLessonFolder, "index.htm"), "<html></html>");

            m_MainForm = new Form();
            m_MainForm.StartPosition = FormStartPosition.Manual;
            m_MainForm.Bounds = new System.Drawing.Rectangle(100, 100, 400, 300);
            m_MainForm.Show();
            m_Form = new DynamicContentForm(Path.Combine(m_sLessonFolder, "index.htm"), "Product", "1.0", null, false,
                m_MainForm, FormDockHelper.DockLocation.Right);
            m_Form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            // bClosing is set before Close so the form actually closes at teardown, as the closing
            // test shows.
            m_Form.bClosing = true;
            m_Form.Close();
            m_MainForm.Close();
            Directory.Delete(m_sLessonFolder, true);
        }

        private JavaScriptObject Page
        {
            // This assumes the form's first control is the WebBrowser and that its scripting
            // object is a JavaScriptObject; either cast throws otherwise.
            get { return (JavaScriptObject)((WebBrowser)m_Form.Controls[0]).ObjectForScripting; }
        }

        [Fact]
        public void DocksToTheMainFormsRightAndFollowsIt()
        {
            int screenRight = Screen.GetWorkingArea(m_MainForm).Right;
            // The main form's right edge is 100 + 400 = 500, so the window starts there, takes the
            // main form's top and height, and fills to the working area's right edge; after the
            // move to (150, 120) it follows to x = 550.
            Assert.Equal(new System.Drawing.Rectangle(500, 100, screenRight - 500, 300), m_Form.Bounds);

            m_MainForm.Location = new System.Drawing.Point(150, 120);
            Application.DoEvents();
            Assert.Equal(new System.Drawing.Rectangle(550, 120, screenRight - 550, 300), m_Form.Bounds);
        }

        [Fact]
        public void PageCallsRaiseTheFormsEvents()
        {
            string calls = "";
            m_Form.eGotoBookmark += delegate(int id) { calls += "goto " + id + ";"; };
            m_Form.eSetBookmarkLimits += delegate(int start, int end) { calls += "limits " + start + "-" + end + ";"; };
            m_Form.eResetLimits += delegate { calls += "reset;"; };
            m_Form.eSetVoiceInsert += delegate(bool enabled) { calls += "voice " + enabled + ";"; };
            m_Form.ePlayerPlay += delegate { calls += "play;"; };
            m_Form.ePlayerSpeak += delegate { calls += "speak;"; };
            m_Form.ePlayerStop += delegate { calls += "stop;"; };
            m_Form.ePlayerPause += delegate { calls += "pause;"; };
            m_Form.eLessonProgressInfo += delegate(string info) { calls += "info " + info + ";"; };
            m_Form.eEnableSubtitles += delegate { calls += "subtitles on;"; };
            m_Form.eDisableSubtitles += delegate { calls += "subtitles off;"; };
            m_Form.eExerciseChanged += delegate { calls += "exercise;"; };

            Page.GotoBookmark(7);
            Page.SetBookmarkLimits(2, 9);
            Page.ResetLimits();
            Page.EnableVoiceInsert(true);
            // Player states map 1 to play, 2 to speak, 3 to stop and 4 to pause, as the expected
            // string below shows.
            Page.SetPlayerState(1);
            Page.SetPlayerState(2);
            Assert.False(m_Form.ContainsNonEmptyDocument());
            Page.SetPlayerState(3);
            Page.SetPlayerState(4);
            Page.LessonInfo("<LessonInfo/>");
            Page.EnableSubtitles();
            Page.DisableSubtitles();
            Page.ExerciseChanged();

            Assert.Equal("goto 7;limits 2-9;reset;voice True;play;speak;stop;pause;info <LessonInfo/>;"
                + "subtitles on;subtitles off;exercise;", calls);
            Assert.True(m_Form.ContainsNonEmptyDocument());
        }

        [Fact]
        public void SavesAnswersInsideTheLessonFolderOnly()
        {
            string answer = Path.Combine(m_sLessonFolder, "answer.txt");
            Page.SaveAnswerFile("answer.txt", "first");
            // With 0 as the last argument the existing file keeps "first"; a plain SaveAnswerFile
            // then replaces it.
            Page.SaveAnswerFileOverwrite("answer.txt", "second", 0);
            Assert.Equal("first", File.ReadAllText(answer));
            Page.SaveAnswerFile("answer.txt", "third");
            Assert.Equal("third", File.ReadAllText(answer));

            string outside = Path.GetFileName(m_sLessonFolder) + "-outside.txt";
            // A relative path climbing out of the lesson folder must not create a file in the temp
            // folder, and the refusal is logged with the file name, which the folder's GUID makes
            // unique in a log that grows across runs.
            Page.SaveAnswerFile(".." + Path.DirectorySeparatorChar + outside, "escaped");
            Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), outside)));
            Assert.Contains(outside, File.ReadAllText(Path.Combine(Path.GetTempPath(), "ContentWindow2.log")));
        }

        [Fact]
        public void ClosingAllowedClosesWithoutQuestionAndResetsLimits()
        {
            bool reset = false;
            m_Form.eResetLimits += delegate { reset = true; };
            m_Form.bClosing = true;
            m_Form.Close();
            // Close on a shown form disposes it, so IsDisposed proves the close was not cancelled.
            Assert.True(m_Form.IsDisposed);
            Assert.True(reset);
        }

        [Fact]
        public void OpenContentOnAFolderOpensItsIndex()
        {
            m_Form.OpenContent(m_sLessonFolder);
            Assert.Equal(Path.Combine(m_sLessonFolder, "index.htm"), m_Form.ContentPath);
        }
    }
}
