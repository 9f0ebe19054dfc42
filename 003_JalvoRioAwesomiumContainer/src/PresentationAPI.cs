using JalvoRio.WCFContracts;

namespace JalvoRio.AwesomiumContainer
{
    /// <summary>
    /// Given to pages as "presentation": hands their calls to the add-in's plug-in server.
    /// </summary>
    public class PresentationAPI
    {
        private readonly IPluginServer server;

        public PresentationAPI(IPluginServer server)
        {
            this.server = server;
        }

        public void HandleBrowserEvent(int key)
        {
            server.HandleBrowserEvent(key);
        }

        public void NotifyLoginFromPoll(string sessionValue)
        {
            server.NotifyLoginFromPoll(sessionValue);
        }
    }
}
