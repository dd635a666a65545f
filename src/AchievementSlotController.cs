/*
 * Holds the UI references of one achievement row: title, description, background and icon.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class AchievementSlotController : CustomMonoBehaviour
{
    public TextMeshProUGUI achievementTitle;
    public TextMeshProUGUI unachievedDescription;
    public Image achievementBackgroundImage;
    public Image achievementIcon;
}
