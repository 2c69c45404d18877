using UnityEngine;
using UnityEngine.UI;

namespace TRIVIA
{
    /// <summary>
    /// The "+5" / "-5" shown on the tapped option; it removes itself after its lifetime.
    /// </summary>
    public class TRIVIA_BonusTimePopup : MonoBehaviour
    {
        public Text bonusTxt;

        public void Inintialize(float lifeTime, string text, Color color)
        {
            bonusTxt.text = text;
            bonusTxt.color = color;
            Destroy(gameObject, lifeTime);
        }
    }
}
