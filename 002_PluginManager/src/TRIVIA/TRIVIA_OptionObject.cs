/*
 * Backs one answer button: its text, its image and whether it holds the correct answer. The UI
 * manager fills and clears it for each question and has it colour the button on click, on reveal
 * and for a powerup.
 */
using TRIVIA;
using UnityEngine;
using UnityEngine.UI;

namespace TRIVIA
{
    public class TRIVIA_OptionObject : MonoBehaviour
    {

        [Header("Is Correct Answer?")]
        public bool isCorrectAnswer;

        [Header("TextObjectRef")]
        public Text optionTxt;

        [Header("ButtonImgRef")]
        public Image ButtonImg;

        public void RefreshOption(Color DefaultColor)
        {
            optionTxt.text = string.Empty;
            ButtonImg.color = DefaultColor;
            // Dropping the flag here means no stale correct answer survives until FillOption sets
            // the new one.
            isCorrectAnswer = false;
        }

        public void FillOption(string optionString, bool _isCorrectAnswer)
        {
            isCorrectAnswer = _isCorrectAnswer;
            optionTxt.text = optionString;
        }


        public void HandleClick()
        {
            if(!isCorrectAnswer)
            {
                ButtonImg.color = TRIVIA_UIManager.Instance.WrongAnswerColor;
            }
            else
            {
                ButtonImg.color = TRIVIA_UIManager.Instance.CorrectAnswerColor;
            }
        }

        /// <summary>
        /// The UI manager subscribes this to its button event, so after any click the correct
        /// option turns the correct colour.
        /// </summary>
        public void buttonUpdate()
        {
            if (isCorrectAnswer)
                ButtonImg.color = TRIVIA_UIManager.Instance.CorrectAnswerColor;
        }

        /// <summary>
        /// Returns true only when it coloured a wrong option, which DisableTwoWrongAnswers counts.
        /// It changes the colour only.
        /// </summary>
        public bool MarkButtonWrong()
        {
            if (!isCorrectAnswer)
            {
                ButtonImg.color = TRIVIA_UIManager.Instance.WrongAnswerColor;
                return true;
            }
            return false;
        }
    }
}
