using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Privador.UI
{
    /// <summary>
    /// A menu screen. Awake wires the child Buttons to OnClick and the child Toggles to
    /// OnValueChange; UIScreenManager shows and hides screens by screenID and routes Escape to
    /// onEscape.
    /// </summary>
    public class UIScreen : MonoBehaviour
    {
        protected static int IsOpen_AnimID = Animator.StringToHash("IsOpen");

        public UIEnums.UIScreenID screenID;

        // Called on Escape instead of going back, while set.
        public UnityAction onEscape;

        public bool IsOpen;

        protected internal bool canGoBack = true;

        public UIScreen() { }

        public virtual void Awake()
        {
            foreach (Button button in GetComponentsInChildren<Button>(true))
            {
                Button b = button;
                b.onClick.AddListener(() => OnClick(b));
            }
            foreach (Toggle toggle in GetComponentsInChildren<Toggle>(true))
            {
                Toggle t = toggle;
                t.onValueChanged.AddListener(value => OnValueChange(t, value));
            }
        }

        public virtual void Update()
        {
        }

        public virtual void OnClick(Button button)
        {
        }

        public virtual void OnValueChange(Toggle toggle, bool value)
        {
        }
    }
}
