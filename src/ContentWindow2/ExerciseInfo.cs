/*
 * Holds one exercise's title, score, total score and status as read-only values set once in the
 * constructor. LessonInfo builds these from lesson XML, and status stays a plain int.
 */
using ContentWindow;
using Logger;


namespace ContentWindow2
{
    public class ExerciseInfo
    {
        private string m_title;
        private int m_score;
        private int m_totalScore;
        private int m_status;

        public ExerciseInfo(string title, int score, int totalscore, int status)
        {
            m_title = title;
            m_score = score;
            m_totalScore = totalscore;
            m_status = status;
        }

        public string Title { get { return m_title; } }
        public int Score { get { return m_score; } }
        public int TotalScore { get { return m_totalScore; } }
        public int Status { get { return m_status; } }
    }
}
