/*
 * Test screen that loads ad-pack data and a spreadsheet book, then lists the rows of the
 * "characters" sheet in a text field. OnEnable shows the loading panel and registers both load
 * callbacks, and Start begins loading the book named by bookId. The ad callback hides the panel at
 * once. The sheet callback hides it only if the ad data has already arrived. Both listeners are
 * removed in OnDisable.
 */
using AdvertisingPack;
using GameCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Тест работы с облаком
/// </summary>
public class CloudSheetTest : MonoBehaviour
{
    [System.Serializable]
    public class CharInfo
    {
        public string name;
        public int age;
        public float health;
    }

    [SerializeField] private GameObject loadingPanel;
    [SerializeField] private Text charText;
    [SerializeField] private string bookId;

    bool adsLoaded = false;
    bool balanceLoaded = false;


    private void Start()
    {
        charText.text = "Загрузка данных..\n";
        GoogleSheet.Load(bookId);

    }
    private void OnEnable()
    {
        loadingPanel.SetActive(true);
        PackControl.AddOnLoadListener(OnAdsLoad);
        GoogleSheet.AddOnLoadListener(OnLoad);
    }

    private void OnDisable()
    {
        PackControl.RemoveOnLoadListener(OnAdsLoad);
        GoogleSheet.RemoveOnLoadListener(OnLoad);
    }

    void OnAdsLoad(bool ok)
    {
        charText.text += ok ? "Загружены данные по Crosspromo и Youtube\n" : "Не загружены данные по Crosspromo и Youtube\n";
        adsLoaded = true;
        loadingPanel.SetActive(false);
    }

    /// <summary>
    /// Callbacks for other book ids are ignored. When succsess is false, the messages report that
    /// the cloud was unavailable and that data came from the local file.
    /// </summary>
    private void OnLoad(string id, bool succsess)
    {
        if (id == bookId)
        {
            CharInfo[] readCharacters = GoogleSheet.ReadSheet<CharInfo>(bookId, "characters");
            if (readCharacters != null)
            {
                charText.text += succsess ? "Облако доступно\nЗагружены данные из <b>облака</b>\n" : "<color=red>Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n";

                // Each row prints as "index - name (age) health", with health in red rich text.
                for (int i = 0; i < readCharacters.Length; i++)
                    charText.text += i.ToString() + " - " + readCharacters[i].name + " (" + readCharacters[i].age + ") <color=red>" + readCharacters[i].health + "</color>" + "\n";
            }
            else
            {
                charText.text += succsess ? "Облако доступно\nДанных нет\n" : "<color=red>Облако недоступно</color>\nДанных в файле нет\n";
            }

            balanceLoaded = true;
            // The panel stays up until the ad callback, which hides it on its own.
            if (adsLoaded)
            {
                loadingPanel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the loading panel again and reloads scene 0.
    /// </summary>
    public void Restart()
    {
        loadingPanel.SetActive(true);
        SceneManager.LoadScene(0);
    }

    public void Reward()
    {
        charText.text = "Reward\n";
    }
}
