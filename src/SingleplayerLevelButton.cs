/*
 * Level-select button that shows a level's number, lock state and earned stars. A press stores the
 * chosen level in MatchInfo and opens the booster scene, which is told to go on to the
 * singleplayer game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SingleplayerLevelButton : MonoBehaviour
{
    [SerializeField]
    private Button button;
    [SerializeField]
    private Image image;
    [SerializeField]
    private Sprite lockedSprite;
    [SerializeField]
    private Sprite defaultSprite;
    [SerializeField]
    private TextMeshProUGUI levelNumberText;
    [SerializeField]
    private GameObject[] stars;
    [SerializeField]
    private GameObject[] starsBg;

    private int levelIndex;

    public void ButtonPressed()
    {
        // Clears state left over from earlier matches before the new level's details are written.
        MatchInfo.ClearInfo();
        BoostersInfo.ClearInfo();

        // Guards against a button index beyond the configured level list; the press then does
        // nothing but log an error.
        if (LevelsManager.Instance.levels.Count <= levelIndex)
        {
            Debug.LogError(string.Format("There is no element at index {0} in levels array!", levelIndex));
            return;
        }

        LevelToLoad level = LevelsManager.Instance.levels[levelIndex];

        MatchInfo.LastLevelLocation = level.location;
        MatchInfo.LastLevelNumber = level.levelNumber;
        MatchInfo.LastSingleplayerLevelIndex = levelIndex;

        // Sets the scene the booster screen leads to next.
        BoostersInfo.LastSceneIndex = SceneInfo.GameSingleplayerSceneIndex;

        Application.LoadLevel(SceneInfo.BoostersSceneIndex);
    }

    public void SetState(int levelIndex, bool isOpened, int numberOfStars)
    {
        this.levelIndex = levelIndex;

        SetActive(isOpened);
        // Indexes start at 0 but are shown starting from 1.
        levelNumberText.text = (levelIndex + 1).ToString();

        // The first numberOfStars stars are shown and the rest show their empty background: with 3
        // slots and 2 stars, slots 0 and 1 are filled and slot 2 is empty. starsBg must be at
        // least as long as stars.
        for (int i = 0; i < stars.Length; ++i)
        {
            bool isStarActived = i < numberOfStars;
            stars[i].SetActive(isStarActived);
            starsBg[i].SetActive(!isStarActived);
        }
    }

    private void SetActive(bool state)
    {
        // Locked levels get the locked sprite and cannot be clicked.
        image.sprite = state ? defaultSprite : lockedSprite;
        button.interactable = state;
    }
}
