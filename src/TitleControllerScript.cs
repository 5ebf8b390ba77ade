/*
 * Runs a title screen that goes from a keypress to a level list, then to speed and chaos sliders,
 * then into the Game scene. Start builds one button per level in the GameManager's level list, and
 * each button's click stores its level in _level. Update turns the level list's next button on
 * only once a level is held. The final next button hands the level, speed and chaos to GameManager
 * before loading the scene.
 */
using MCH_Global;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleControllerScript : MonoBehaviour
{
    [Header("Level Selection")]
    public RectTransform TransmissionContainer;
    public RectTransform LevelSelectContainer;
    public GameObject LevelSelectItemPrefab;
    public Button LevelSelectBack;
    public Button LevelSelectNext;
    [Header("Options Selection")]
    public RectTransform OptionsContainer;
    public Slider SpeedSlider;
    public Slider ChaosSlider;
    public int Speed;
    public int Chaos;
    public Button OptionsBack;
    public Button OptionsNext;

    private Levels _level;

    // Start is called before the first frame update
    void Start()
    {
        SpeedSlider.value = Speed;
        ChaosSlider.value = Chaos;

        // Each item takes 60 units of height (a 50-unit button and a 10-unit gap), plus 10 units
        // of padding, so three levels give 190.
        LevelSelectContainer.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (GameManager.Instance.LevelList.Count * 60) + 10);

        for (int i = 0; i < GameManager.Instance.LevelList.Count; i++)
        {
            // This local hides the _level field, and the click lambda captures this per-iteration
            // copy, so each button reports its own level name.
            Levels _level = GameManager.Instance.LevelList[i];
            GameObject LevelItem = Instantiate(LevelSelectItemPrefab);
            LevelItem.transform.SetParent(LevelSelectContainer);
            LevelItem.transform.GetChild(0).GetComponent<Text>().text = _level.Name;
            LevelItem.GetComponent<Button>().onClick.AddListener(() => OnSelectedLevelChanged(_level.Name));
            RectTransform levelItemRect = LevelItem.GetComponent<RectTransform>();
            levelItemRect.anchoredPosition = new Vector2(500, (-i * 60));
            levelItemRect.anchorMin = new Vector2(0, 1);
            levelItemRect.anchorMax = new Vector2(1, 1);
            // These offsets fix the item's final rect and stretch it across the container with 10
            // units of margin on each side; item 2 spans y from -120 down to -170.
            levelItemRect.offsetMax = new Vector2(-10, (-(i * 60)));
            levelItemRect.offsetMin = new Vector2(10, (-(i * 60) - 50));
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Any key opens the level list only while neither panel is showing, so keypresses on the
        // options panel do not bring it back.
        if (Input.anyKeyDown && !TransmissionContainer.gameObject.activeInHierarchy && !OptionsContainer.gameObject.activeInHierarchy)
        {
            Debug.Log("show level select");
            TransmissionContainer.gameObject.SetActive(true);
        }

        if (_level != null)
        {
            // Turning off the Button component stops it from reacting to clicks until a level has
            // been chosen.
            LevelSelectNext.enabled = true;
        }
        else
        {
            LevelSelectNext.enabled = false;
        }
    }

    //Level select events
    public void OnSelectedLevelChanged(string LevelName)
    {
        // If no level matches, _level becomes null and the next Update turns the next button off
        // again.
        _level = GameManager.Instance.GetLevelByName(LevelName);
        if (_level != null)
        {
            Debug.Log(_level.Message);
        }
    }

    public void OnLevelBackButton()
    {
        TransmissionContainer.gameObject.SetActive(false);
    }

    public void OnLevelNextButton()
    {
        TransmissionContainer.gameObject.SetActive(false);
        OptionsContainer.gameObject.SetActive(true);
    }

    //Option select events
    public void OnSpeedSliderValueChanged()
    {
        // The int cast drops the fraction, so 2.9 becomes 2.
        Speed = (int)SpeedSlider.value;
    }

    public void OnChaosSliderValueChanged()
    {
        Chaos = (int)ChaosSlider.value;
    }

    public void OnOptionBackButton()
    {
        OptionsContainer.gameObject.SetActive(false);
        TransmissionContainer.gameObject.SetActive(true);
    }

    public void OnOptionNextButton()
    {
        // LoadScene with one argument replaces the current scene, so the choices are handed to
        // GameManager.Instance before it runs.
        GameManager.Instance.SelectedLevel = _level;
        GameManager.Instance.SelectedSpeed = Speed;
        GameManager.Instance.SelectedChaos = Chaos;
        SceneManager.LoadScene("Game");
    }
}
