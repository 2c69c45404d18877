using System.Collections.Generic;
using UnityEngine;

namespace Privador.UI
{
    /// <summary>
    /// Shows one screen at a time among the scene's screens (its children), keeps the way back, and
    /// routes Escape to the open screen.
    /// </summary>
    public class UIScreenManager : MonoBehaviour
    {
        public static UIScreenManager Instance { get; private set; }

        UIScreen _current;
        UIEnums.UIScreenID _previous = UIEnums.UIScreenID.NONE;
        readonly List<UIEnums.UIScreenID> _history = new List<UIEnums.UIScreenID>();

        private void Awake()
        {
            Instance = this;
        }

        // The screen the scene left active opens first.
        private void Start()
        {
            foreach (UIScreen screen in GetComponentsInChildren<UIScreen>(true))
            {
                if (screen.gameObject.activeSelf && _current == null)
                {
                    _current = screen;
                    screen.IsOpen = true;
                }
            }
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && _current != null)
            {
                if (_current.onEscape != null)
                {
                    _current.onEscape();
                }
                else if (_current.canGoBack)
                {
                    GoBack();
                }
                else
                {
                    _current.SendMessage("OnEscape", SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        UIScreen FindScreen(UIEnums.UIScreenID id)
        {
            foreach (UIScreen screen in GetComponentsInChildren<UIScreen>(true))
            {
                if (screen.screenID == id)
                {
                    return screen;
                }
            }
            return null;
        }

        /// <summary>
        /// NONE hides every screen. addToHistory keeps the screen being left, for GoBack.
        /// </summary>
        public void GoToScreen(UIEnums.UIScreenID id = UIEnums.UIScreenID.NONE, bool addToHistory = false)
        {
            UIScreen next = null;
            if (id != UIEnums.UIScreenID.NONE)
            {
                next = FindScreen(id);
                if (next == null)
                {
                    Debug.LogError("UIScreenManager : no screen " + id + " in this scene");
                    return;
                }
            }
            if (_current != null)
            {
                if (addToHistory)
                {
                    _history.Add(_current.screenID);
                }
                _previous = _current.screenID;
                Show(_current, false);
            }
            _current = next;
            if (next != null)
            {
                Show(next, true);
            }
        }

        void Show(UIScreen screen, bool open)
        {
            screen.IsOpen = open;
            Animator animator = screen.GetComponent<Animator>();
            if (animator != null)
            {
                animator.SetBool("IsOpen", open);
            }
            screen.gameObject.SetActive(open);
        }

        /// <summary>
        /// Back to the last screen kept; with none kept, to the main menu.
        /// </summary>
        public void GoBack()
        {
            UIEnums.UIScreenID target = UIEnums.UIScreenID.MainMenu;
            if (_history.Count > 0)
            {
                target = _history[_history.Count - 1];
                _history.RemoveAt(_history.Count - 1);
            }
            GoToScreen(target);
        }

        public bool IsPrevScreenThis(UIEnums.UIScreenID id)
        {
            return _previous == id;
        }

        /// <summary>
        /// Drops the kept entry of the screen just left, so going there again and back returns here.
        /// </summary>
        public void SwapScreens()
        {
            if (_history.Count > 0 && _history[_history.Count - 1] == _previous)
            {
                _history.RemoveAt(_history.Count - 1);
            }
        }
    }
}
