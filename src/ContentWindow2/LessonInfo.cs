/*
 * Parses a lesson description in XML into a title and a list of ExerciseInfo records, all during
 * construction. SetInfo walks the string with a forward-only XmlReader: it finds LessonInfo and
 * reads its title, then visits each later exercise element. It keeps only exercises whose id
 * attribute parses to zero or more. Each exercise's title, scores and status are read in that
 * order, and a missing or non-numeric value falls back to an empty title or 0. Exercises hands out
 * a new array, so callers cannot change the stored list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ContentWindow;
using System.Xml;

namespace ContentWindow2
{
    public class LessonInfo
    {
        private string m_title;
        private List<ExerciseInfo> m_exerciseInfo = new List<ExerciseInfo>();

        public LessonInfo(String xmlString)
        {
            SetInfo(xmlString);
        }

        public string Title { get { return m_title; } }

        public ExerciseInfo[] Exercises { get { return m_exerciseInfo.ToArray(); } }

        private void SetInfo(string xml)
        {
            m_exerciseInfo.Clear();

            // The reader only moves forward, so every lookup below depends on the order of
            // elements in the XML.
            XmlReader xreader = XmlReader.Create(new StringReader(xml));

            try
            {
                // Without a LessonInfo element the lesson keeps a null title and no exercises.
                if (xreader.ReadToDescendant("LessonInfo"))
                {
                    if (!xreader.ReadToDescendant("title"))
                        return;

                    m_title = xreader.ReadString();

                    if (xreader.ReadToDescendant("exercises"))
                        return;

                    // ReadToFollowing searches the rest of the document, not only LessonInfo's
                    // children, so any later exercise element counts.
                    while (xreader.ReadToFollowing("exercise"))
                    {
                        if (xreader.HasAttributes)
                        {
                            int id = -1;

                            string title = string.Empty;
                            int score = 0;
                            int totalScore = 0;
                            int status = 0;

                            try
                            {
                                // All attributes are scanned, and if id appears more than once the
                                // last value wins. A non-integer id skips the whole exercise
                                // through continue.
                                while (xreader.MoveToNextAttribute())
                                {
                                    if (xreader.Name == "id")
                                    {
                                        id = int.Parse(xreader.Value);
                                    }
                                }
                            }
                            catch (FormatException)
                            {
                                continue;
                            }

                            // Moves back from the attributes to the exercise element so
                            // ReadToDescendant can search its children.
                            xreader.MoveToElement();

                            // A missing or negative id drops the exercise, and the id itself is
                            // not stored.
                            if (id >= 0)
                            {
                                if (xreader.ReadToDescendant("title"))
                                {
                                    title = xreader.ReadString();
                                }

                                try
                                {
                                    // score is read from the totalscore element and totalScore
                                    // from maxscore. Each is found with ReadToNextSibling, so
                                    // after title they are sought in the order totalscore,
                                    // maxscore, status, and one not found this way stays 0.
                                    if (xreader.ReadToNextSibling("totalscore"))
                                    {
                                        score = int.Parse(xreader.ReadString());
                                    }
                                }
                                catch (FormatException)
                                {
                                }

                                try
                                {
                                    if (xreader.ReadToNextSibling("maxscore"))
                                    {
                                        totalScore = int.Parse(xreader.ReadString());
                                    }
                                }
                                catch (FormatException)
                                {
                                }

                                try
                                {
                                    if (xreader.ReadToNextSibling("status"))
                                    {
                                        status = int.Parse(xreader.ReadString());
                                    }
                                }
                                catch (FormatException)
                                {
                                }

                                // For <exercise
                                // id="3"><title>A</title><totalscore>5</totalscore><maxscore>10</maxscore><status>2</status></exercise>,
                                // this adds title A, score 5, total 10 and status 2.
                                m_exerciseInfo.Add(new ExerciseInfo(title, score, totalScore, status));
                            }
                        }
                    }
                }
            }
            finally
            {
                // Closing in finally releases the reader even when malformed XML throws, and that
                // exception then propagates out of the constructor.
                xreader.Close();
            }
        }
    }
}
