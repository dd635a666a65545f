/*
 * Awake shows the check image only when the current localization language matches the sibling
 * CustomSetLanguage's language; later language changes from that component go to the options menu.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class CheckIconController : MonoBehaviour {
    Image checkImage;

    void Awake() {
        checkImage = GetComponent<Image> ();

        if(LocalizationManager.CurrentLanguage == GetComponent<CustomSetLanguage> ()._Language) {
            checkImage.enabled = true;
        } else
            checkImage.enabled = false;
    }

    void Start() {
        GetComponent<CustomSetLanguage>().LanguageChanged += ChangeCheckIcon;
    }

    void ChangeCheckIcon() {
        OptionsMenuController.Instance.ChangeCheckImage (checkImage);
    }
}
