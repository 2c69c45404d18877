using Privador.GameConsts.Enums;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Privador
{
    /// <summary>
    /// The game's state across scenes: which scene is loaded, the game state, quitting.
    /// </summary>
    public class GameManager : SingleTon<GameManager>
    {
        public enum GameState
        {
            Menu,
            Paused
        }

        public GameState gameState;
        public GameMode GameMode;

        private void Awake()
        {
            DoNotDestroyOnLoad = true;
        }

        public void SetGameState(GameState state)
        {
            gameState = state;
        }

        public void LoadLevel(Scenes scene)
        {
            SceneManager.LoadScene(GetSceneName(scene));
        }

        // The main menu's scene is named "Menu"; every other scene goes by its enum name.
        static string GetSceneName(Scenes scene)
        {
            return scene == Scenes.MainMenu ? "Menu" : scene.ToString();
        }

        public Scenes GetCurrentScene()
        {
            string name = SceneManager.GetActiveScene().name;
            foreach (Scenes scene in System.Enum.GetValues(typeof(Scenes)))
            {
                if (GetSceneName(scene) == name)
                {
                    return scene;
                }
            }
            return Scenes.Logos;
        }

        public void QuitApplication()
        {
            Application.Quit();
        }
    }
}
