/*
 * One player's slot in a tournament bracket. Init stores the player's name and id and fills the
 * labels, then SetActive picks a sprite and star for the local player, a player who lost or any
 * other player. It also dims the slot with a configurable alpha when it is not active. An optional
 * label marks the player as offline.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TournamentFlowElement : MonoBehaviour
{
    [HideInInspector]
    public PlayerData playerData;

    [SerializeField]
    Image elementImage;
    [SerializeField]
    Sprite myPlayerTexture;
    [SerializeField]
    Sprite otherPlayerTexture;
    [SerializeField]
    Sprite lostPlayerTexture;
    [SerializeField]
    GameObject myStar;
    [SerializeField]
    GameObject otherPlayerStar;
    [SerializeField]
    CanvasGroup canvasGroup;
    [SerializeField]
    float inactiveAlpha;
    [SerializeField]
    TextMeshProUGUI userName;
    [SerializeField]
    TextMeshProUGUI userLevel;
    [SerializeField]
    GameObject offlineTextObject;

    void Awake()
    {
        // Placeholder labels stay until Init supplies real data.
        userName.text = "Unknown";
        userLevel.text = "1";
    }

    public void Init(PlayerData data, bool isActive, bool isLooser)
    {
        // Only name and id go into the stored copy, which SetActive uses to spot the local player.
        playerData = new PlayerData(data.name, data.id);

        // Without these references Init stops after storing the player data and changes no
        // visuals.
        if (userName == null || canvasGroup == null)
        {
            return;
        }

        userName.text = data.name;
        // An id of 0 leaves the level label at its "1" placeholder.
        if (playerData.id != 0)
        {
            userLevel.text = data.level.ToString();
        }

        SetActive(isActive, isLooser);
    }

    private void SetActive(bool state, bool isLooser)
    {
        // The local player's check comes first, so the local player never gets the lost sprite
        // even when flagged as a loser.
        if (UserInfo.ID == playerData.id)
        {
            elementImage.sprite = myPlayerTexture;
            myStar.SetActive(true);
            otherPlayerStar.SetActive(false);
        }
        else if(isLooser)
        {
            elementImage.sprite = lostPlayerTexture;
            myStar.SetActive(false);
            // Losing and other players both show the other-player star; only the sprite differs.
            otherPlayerStar.SetActive(true);
        }
        else
        {
            elementImage.sprite = otherPlayerTexture;
            myStar.SetActive(false);
            otherPlayerStar.SetActive(true);
        }
        // Inactive slots fade to the inspector-set alpha and stop taking input.
        canvasGroup.alpha = state ? 1 : inactiveAlpha;
        canvasGroup.interactable = state;
    }

    public void UpdateOnlineStatus(bool isOnline)
    {
        // A slot without an offline label ignores status updates.
        if(offlineTextObject == null)
        {
            return;
        }
        // The label shows while the player is offline.
        offlineTextObject.SetActive(!isOnline);
    }
}
