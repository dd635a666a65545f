// Stand-in for TextMesh Pro's UI text (namespace TMPro) (stubs/TMPro).
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        [SerializeField]
        string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public void SetText(string sourceText) { text = sourceText; }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
