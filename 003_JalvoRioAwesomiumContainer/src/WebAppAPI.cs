namespace JalvoRio.AwesomiumContainer
{
    /// <summary>
    /// Given to pages as "webApp": hands their calls to the app window that shows them.
    /// </summary>
    public class WebAppAPI
    {
        private readonly AppWindow window;

        public WebAppAPI(AppWindow window)
        {
            this.window = window;
        }

        public void Close()
        {
            if (window != null)
            {
                window.Close();
            }
        }
    }
}
