// Stand-in for the Unity engine (UnityEngine.UI): plain replacement so the game's scripts run here.
namespace UnityEngine.UI
{
    // Holds its sprite; SetNativeSize sizes the rect to the sprite.
    public class Image : Behaviour
    {
        public Sprite sprite;
        public RectTransform rectTransform => (RectTransform)transform;
        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }
}
