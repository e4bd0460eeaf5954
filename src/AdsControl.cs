/*
 * Shows an interstitial ad after the player dies, once a death count kept in PlayerPrefs reaches
 * requiredKLoseCount or once the level has run longer than secondsN seconds. The component is a
 * singleton: Instance finds or creates it, and Awake claims the slot and deactivates any later
 * copies. Start records the level start time and, when everyNLose is set, subscribes to the
 * player's Health events, so Player.Instance must already exist by then.
 */
using UnityEngine;

/// <summary>
/// "Умная" реклама на сессию
/// </summary>
public class AdsControl : MonoBehaviour
{
    [Header("Использовать рекламу с условием по последнему урону")]
    [SerializeField] private bool useLastDamageAds = true;
    [SerializeField] private bool freeModeOnly = true;

    [Header("Использовать рекламу 'Каждый K проигрыш (но, если уровень длится дольше N секунд - показ по окончанию, независимо от этой схемы)'")]
    [SerializeField] private bool everyNLose = true;
    [SerializeField] private int requiredKLoseCount = 2;
    [SerializeField] private float secondsN = 180;

    /// <summary>
    /// Stored in PlayerPrefs, so the count survives scene reloads and app restarts; an absent key
    /// reads as 0.
    /// </summary>
    private int CountWinLose
    {
        get { return PlayerPrefs.GetInt("countWinLose"); }
        set { PlayerPrefs.SetInt("countWinLose", value); }
    }

    private int countPauses;
    private int countUpgrades;

    private static AdsControl _instance;

    private float startUnscaledTime;

    public static float lastFreeModeAds;

    private Health playerHealth;

    /// <summary>
    /// Returns the cached instance, otherwise searches the scene, otherwise creates a new
    /// GameObject that carries the component.
    /// </summary>
    public static AdsControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (AdsControl)FindObjectOfType(typeof(AdsControl));

                if (_instance == null)
                {
                    GameObject singleton = new GameObject("AdsControl", typeof(AdsControl));
                    _instance = singleton.GetComponent<AdsControl>();
                }
            }

            return _instance;
        }
    }

    void Awake()
    {
        // The first instance to wake claims the slot; later copies are deactivated, not destroyed.
        if (_instance == null)
            _instance = this;
        else if (_instance != this)
            gameObject.SetActive(false);


        lastFreeModeAds = Time.realtimeSinceStartup;
    }

    void Start()
    {
        // Unscaled time is used so that time spent with timeScale at 0 still counts toward
        // secondsN.
        startUnscaledTime = Time.unscaledTime;

        playerHealth = Player.Instance.GetAbility<Health>();

        if (everyNLose)
        {
            playerHealth.Death += OnPlayerDeath;
            playerHealth.Damaged += OnPlayerDamaged;
        }
    }

    void OnPlayerDamaged(string source, Health health)
    {
        if (health.playerAbility)
        {
        }
    }

    void OnPlayerDeath(string source, Health health)
    {
        // Death events from Health components that do not belong to the player are ignored.
        if (health.playerAbility)
        {
            CountWinLose += 1;
            // With K=2, the first death leaves 1 (1+1>2 is false) and the second reaches 2, which
            // resets it and shows an interstitial. A level longer than secondsN does so at any count.
            if (Time.unscaledTime - startUnscaledTime > secondsN || CountWinLose + 1 > requiredKLoseCount)
            {
                CountWinLose = 0;
                AdvertisingPack.AdvTools.Interstitial.Show();
            }
        }
    }
}
