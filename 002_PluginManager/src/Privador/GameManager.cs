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

        ProjectConfiguration _projectSettings;

        // The project's settings asset, read once.
        public ProjectConfiguration ProjectSettings
        {
            get
            {
                if (_projectSettings == null)
                {
                    _projectSettings = Resources.Load<ProjectConfiguration>("ProjectConfiguration");
                }
                return _projectSettings;
            }
        }

        // The store's items, filled by DataManager.LoadStoreData; an item's id is its index.
        public System.Collections.Generic.List<DataManager.StoreData> StoreInfo = new System.Collections.Generic.List<DataManager.StoreData>();

        // Ratings run 0 to 100: below 60 is one star, below 80 two, else three.
        public StarType GetStarsByRating(float rating)
        {
            if (rating < 60)
            {
                return StarType.OneStar;
            }
            return rating < 80 ? StarType.TwoStar : StarType.ThreeStar;
        }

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
