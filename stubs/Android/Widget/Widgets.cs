// Stand-in for Android.Views.View and Android.Widget.TextView/Button, as inflated from a layout.
using System;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public event EventHandler Click;

        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }
    }
}

namespace Android.Widget
{
    public class TextView : Android.Views.View
    {
        public string Text { get; set; }

        public void SetText(string text, BufferType type) => Text = text;

        public enum BufferType
        {
            Normal = 0
        }
    }

    public class Button : TextView
    {
    }
}
