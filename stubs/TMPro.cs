// Stand-in for TextMeshPro: a text component that only holds its text.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
