using Privador;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coin counter on the menu: its child text "Coins" shows the wallet.
/// </summary>
public class CoinsDisplay : MonoBehaviour
{
    public static CoinsDisplay Instance = null;

    Text _coins;

    void Awake()
    {
        Instance = this;
        _coins = GlobalHelper.FindChildGameObject(transform, "Coins", true).GetComponent<Text>();
    }

    void Start()
    {
        UpdateCoins(SingleTon<StoreManager>.Instance.GetCoins());
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void UpdateCoins(int coins)
    {
        _coins.text = coins.ToString();
    }

    public void EnableCoinDisplay(bool enable)
    {
        gameObject.SetActive(enable);
    }
}
