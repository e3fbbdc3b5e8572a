// Stand-in for Unity's UI, not rebuilt.
namespace UnityEngine.UI;

public class Button : Component
{
    public ButtonClickedEvent onClick = new();

    internal override void Copied() => onClick = new();

    public class ButtonClickedEvent
    {
        private Action listeners;

        public void AddListener(Action call) => listeners += call;

        public void Invoke() => listeners?.Invoke();
    }
}

public class Image : Component
{
    public Sprite sprite;
}

public class Text : Component
{
    public string text;
}

public class ScrollRect : Component
{
}
