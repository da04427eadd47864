using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the reward panel with the sprite matching the SpinToWin script's current reward.
/// </summary>
public class ShowReward : MonoBehaviour {
    [SerializeField] private GameObject claimButton;
    [SerializeField] private GameObject rewardView;
    [SerializeField] private GameObject claimCloseButton;
    [SerializeField] private SpinToWin spinToWinScript;
    [SerializeField] private Sprite[] items_img;
    [SerializeField] private Image item_img;

    public void showReward() {
        // The reward value indexes items_img directly, so it must fall between 0 and
        // items_img.Length - 1.
        item_img.sprite = items_img[spinToWinScript.reward];
        rewardView.SetActive(true);
        claimCloseButton.SetActive(true);
        // claimButton needs a Button component, or GetComponent returns null here.
        claimButton.GetComponent<Button>().interactable = true;
    }
}
