using System.Collections.Generic;

namespace TRIVIA
{
    /// <summary>
    /// One quiz question; options[0] is the correct answer.
    /// </summary>
    public class QuestionData
    {
        public string question;
        public List<string> options;
    }
}
