// Stand-in for TextMesh Pro (TMPro): a text in the world, kept for the host to show; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text;
        public int sortingOrder;
    }
}
