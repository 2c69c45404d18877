/*
 * Drives a single popup under this object. Awake finds its parts by child name, wires the three
 * buttons and hides it. ShowPopup fills it and shows it either as a Yes/No prompt or as an Ok
 * message, and every button hides it again through Close, which then runs the chosen callback if
 * there is one.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Privador.UI
{
    /// <summary>
    /// One popup for the scene: a question with Yes and No, or a message with Ok.
    /// </summary>
    public class UIPopUpManager : MonoBehaviour
    {
        public static UIPopUpManager Instance { get; private set; }

        GameObject _popup;
        Text _title;
        Text _message;
        GameObject _yes;
        GameObject _no;
        GameObject _ok;
        UnityAction _onYes;
        UnityAction _onNo;

        private void Awake()
        {
            Instance = this;
            _popup = GlobalHelper.FindChildGameObject(transform, "Popup");
            _title = GlobalHelper.FindChildGameObject(_popup.transform, "Title").GetComponent<Text>();
            _message = GlobalHelper.FindChildGameObject(_popup.transform, "Message").GetComponent<Text>();
            _yes = GlobalHelper.FindChildGameObject(_popup.transform, "Yes");
            _no = GlobalHelper.FindChildGameObject(_popup.transform, "No");
            _ok = GlobalHelper.FindChildGameObject(_popup.transform, "Ok");
            // The lambdas read _onYes and _onNo at click time, so they call whatever the most
            // recent ShowPopup stored.
            _yes.GetComponent<Button>().onClick.AddListener(() => Close(_onYes));
            _no.GetComponent<Button>().onClick.AddListener(() => Close(_onNo));
            _ok.GetComponent<Button>().onClick.AddListener(() => Close(null));
            _popup.SetActive(false);
        }

        public void ShowPopup(string message, UnityAction onYes, UnityAction onNo)
        {
            // Show clears both callbacks, so they must be stored after it returns; the prompt's
            // title is left empty.
            Show(UIEnums.UIPopupType.Prompt, string.Empty, message);
            _onYes = onYes;
            _onNo = onNo;
        }

        public void ShowPopup(string title, string message)
        {
            Show(UIEnums.UIPopupType.Info, title, message);
        }

        void Show(UIEnums.UIPopupType type, string title, string message)
        {
            _onYes = null;
            _onNo = null;
            _title.text = title;
            _message.text = message;
            _yes.SetActive(type == UIEnums.UIPopupType.Prompt);
            _no.SetActive(type == UIEnums.UIPopupType.Prompt);
            _ok.SetActive(type == UIEnums.UIPopupType.Info);
            _popup.SetActive(true);
        }

        void Close(UnityAction action)
        {
            // Hiding comes first, so a callback may open a new popup without that popup being
            // closed again; the callback was already passed in, so a new popup replacing the
            // fields does not change which one runs.
            _popup.SetActive(false);
            if (action != null)
            {
                action();
            }
        }
    }
}
