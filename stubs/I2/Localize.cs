// Stand-in for I2 Localization's Localize component (namespace I2.Loc): fills the text beside it with its term (stubs/I2).
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        internal static readonly List<Localize> all = new List<Localize>();

        public string mTerm;
        string lastLocalizedLanguage;

        public string Term
        {
            get { return mTerm; }
            set { SetTerm(value); }
        }

        void Awake()
        {
            if (!all.Contains(this)) all.Add(this);
        }

        void OnEnable() { OnLocalize(); }

        void OnDestroy() { all.Remove(this); }

        public void SetTerm(string primary)
        {
            mTerm = primary;
            OnLocalize(true);
        }

        public void OnLocalize(bool Force = false)
        {
            if (!Force && (!isActiveAndEnabled || lastLocalizedLanguage == LocalizationManager.CurrentLanguage)) return;
            var translation = LocalizationManager.GetTermTranslation(mTerm);
            if (translation == null) return;
            LocalizationManager.ApplyLocalizationParams(ref translation, this);
            // Only a TMP_Text beside it is filled; I2's Localize also drives other targets, such
            // as Unity UI Text and sprites.
            var target = GetComponent<TMP_Text>();
            if (target != null) target.text = translation;
            lastLocalizedLanguage = LocalizationManager.CurrentLanguage;
        }
    }
}
