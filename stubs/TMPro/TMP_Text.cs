// Stand-in for TMPro's TMP_Text and TextMeshProUGUI (TextMesh Pro not rebuilt): the text only, nothing drawn
namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
