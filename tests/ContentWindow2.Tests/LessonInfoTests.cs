/*
 * Checks that LessonInfo parses lesson progress XML into a title and an exercise list.
 */
using ContentWindow2;
using Xunit;

namespace ContentWindow2.Tests
{
    public class LessonInfoTests
    {
        [Fact]
        public void ParsesTitleAndExercises()
        {
            LessonInfo info = new LessonInfo(
                "<LessonInfo>\n <title>Fractions</title>\n <exercises>\n"
                + "  <exercise id=\"1\"><title>Halves</title><totalscore>3</totalscore><maxscore>5</maxscore><status>2</status></exercise>\n"
                + "  <exercise id=\"x\"><title>Broken id</title></exercise>\n"
                + "  <exercise id=\"2\">\n   <title>Thirds</title>\n   <totalscore>n/a</totalscore>\n   <maxscore>4</maxscore>\n   <status>1</status>\n  </exercise>\n"
                + " </exercises>\n</LessonInfo>");

            Assert.Equal("Fractions", info.Title);
            // The exercise whose id is "x" is not kept, which leaves two entries.
            Assert.Equal(2, info.Exercises.Length);
            Assert.Equal("Halves", info.Exercises[0].Title);
            // Score comes from totalscore (3), and TotalScore comes from maxscore (5).
            Assert.Equal(3, info.Exercises[0].Score);
            Assert.Equal(5, info.Exercises[0].TotalScore);
            Assert.Equal(2, info.Exercises[0].Status);
            Assert.Equal("Thirds", info.Exercises[1].Title);
            // A non-numeric totalscore of "n/a" yields 0, and the exercise is still kept.
            Assert.Equal(0, info.Exercises[1].Score);
            Assert.Equal(4, info.Exercises[1].TotalScore);
            Assert.Equal(1, info.Exercises[1].Status);
        }
    }
}
