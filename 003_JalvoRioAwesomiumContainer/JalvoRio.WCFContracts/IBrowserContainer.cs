/*
 * Defines the duplex WCF contract between the container and the add-in's component. The component
 * calls the IBrowserContainer operations, and the container calls it back through IPluginServer,
 * the callback contract. All three IPluginServer operations are one-way.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace JalvoRio.WCFContracts
{
    /// <summary>
    /// The browser container's service: the add-in's component shows polls, a remote control and web
    /// apps over the slide show through it.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IPluginServer))]
    public interface IBrowserContainer
    {
        /// <summary>
        /// These operations lack IsOneWay, so each is request-reply: the component's call waits for
        /// the container to return, even when the return type is void, and a fault raised in the
        /// container reaches the caller.
        /// </summary>
        [OperationContract]
        void Ping();

        [OperationContract]
        void Startup(string username, string password, string officeVersion);

        [OperationContract]
        void Shutdown();

        [OperationContract]
        void BeginSlideShow(List<PESlide> slides, int slideShowHwnd, int hint, string remoteControlUrl, bool debug);

        [OperationContract]
        void EndSlideShow(bool preserveCache);

        [OperationContract]
        void SetProxy(string proxy);

        [OperationContract]
        void ShowPolls(int index);

        [OperationContract]
        void Login(CookieInfo info);

        [OperationContract]
        void Logout();

        /// <summary>
        /// The only operation that returns a value to the component.
        /// </summary>
        [OperationContract]
        bool CheckIfUserLoggedInFromPoll();

        [OperationContract]
        void HideAll();

        [OperationContract]
        void Hide(PESlide slide);

        [OperationContract]
        void SessionValueFromKey(CookieInfo info);

        [OperationContract]
        void CreateWebApp(string url, string title, int width, int height, int x, int y, bool incognito);

        [OperationContract]
        void ShowWebApp(int width, int height, int x, int y);

        [OperationContract]
        void CloseWebApp();
    }

    /// <summary>
    /// The add-in component's side, called back by the browser container.
    /// </summary>
    public interface IPluginServer
    {
        /// <summary>
        /// One-way: the container's call returns once the message is sent, without waiting for the
        /// component to handle it, and exceptions in the handler do not come back to the container.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void HandleBrowserEvent(int key);

        [OperationContract(IsOneWay = true)]
        void NotifyLoginFromPoll(string sessionValue);

        [OperationContract(IsOneWay = true)]
        void HandleBrowserError(string url, int errorCode, string embedId);
    }
}
