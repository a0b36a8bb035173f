namespace Game.GUI
{
    /// <summary>
    /// A screen the Frontend opens (Show, Push, ShowDialog); Close tells the Frontend.
    /// </summary>
    public abstract class View : GUIBehaviour
    {
        internal bool IsOpen { get; private set; }

        public void Close()
        {
            if (!IsOpen)
                return;

            IsOpen = false;
            OnClose();
            SetActive(false);
            Frontend.OnViewClosed(this);
        }

        internal void Open()
        {
            IsOpen = true;
            SetActive(true);
            OnOpen();
        }

        protected virtual void OnOpen()
        {
        }

        protected virtual void OnClose()
        {
        }
    }
}
