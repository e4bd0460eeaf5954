using GameCore;
using UnityEngine;

namespace GameLogic
{
    /// <summary>
    /// Game state, money and start-up: loads the balance book and initializes the shop.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public enum GameState
        {
            Game,
            Tutorial,
            Lose
        }

        public static string balanceSheetId;

        static GameManager instance;

        public bool IsAngryAnimal;
        public GameState state;
        public ShopController shopController;
        public Tutorial tutorial;

        public static GameManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<GameManager>();
                }
                return instance;
            }
        }

        public int money
        {
            get { return PlayerPrefs.GetInt("money"); }
            private set
            {
                PlayerPrefs.SetInt("money", value);
                UIController.Instance.SetMoney(value);
            }
        }

        void Awake()
        {
            instance = this;
            // Loaded before the animals wake, so their cloud tuning reads this book.
            if (!string.IsNullOrEmpty(balanceSheetId))
            {
                GoogleSheet.Load(balanceSheetId);
            }
        }

        void Start()
        {
            UIController.Instance.SetMoney(money);
            shopController.Initialize();
        }

        /// <summary>
        /// Pays when the money is enough; otherwise returns false and nothing changes.
        /// </summary>
        public bool Buy(int price)
        {
            if (money < price)
            {
                return false;
            }
            money -= price;
            return true;
        }

        public void AddMoney(int amount)
        {
            money += amount;
        }

        public void Lose()
        {
            SetGameState(GameState.Lose, true);
        }

        /// <summary>
        /// With apply off only the state is recorded; with it on the state takes effect (the
        /// Tutorial state shows the tutorial).
        /// </summary>
        public void SetGameState(GameState newState, bool apply)
        {
            state = newState;
            if (apply && newState == GameState.Tutorial)
            {
                tutorial.gameObject.SetActive(true);
            }
        }

        public void ExitTutorial()
        {
            tutorial.gameObject.SetActive(false);
            Time.timeScale = 1;
            SetGameState(GameState.Game, true);
        }
    }
}
