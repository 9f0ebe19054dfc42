using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Input;
using CefSharp;
using CefSharp.Wpf;
using Xunit;

namespace JalvoRio.AwesomiumContainer.Tests
{
    public class ErrorSchemeHandlerTests
    {
        class Request : IRequest
        {
            public string Url { get; set; }
        }

        class Response : ISchemeHandlerResponse
        {
            public Stream ResponseStream { get; set; }
            public string MimeType { get; set; }
        }

        static Response Serve(string url)
        {
            Response response = new Response();
            bool completed = false;
            Assert.True(new ErrorSchemeHandlerFactory().Create().ProcessRequestAsync(new Request { Url = url }, response, () => completed = true));
            Assert.True(completed);
            return response;
        }

        [Fact]
        public void TheErrorPageItsStyleAndImageAreServedWithTheirTypes()
        {
            Response page = Serve("error://error/");
            Assert.Equal("text/html", page.MimeType);
            Assert.Contains("<html", new StreamReader(page.ResponseStream, Encoding.UTF8).ReadToEnd());
            Assert.Equal("text/css", Serve("error://error/error_style.css").MimeType);
            Response image = Serve("error://error/images/loading.gif");
            Assert.Equal("image/gif", image.MimeType);
            Assert.True(image.ResponseStream.Length > 1);
        }

        [Fact]
        public void AnUnknownPathIsStillCompletedWithNoBody()
        {
            Response response = Serve("error://error/missing.js");
            Assert.Null(response.ResponseStream);
            Assert.Null(response.MimeType);
        }
    }

    public class BrowserStackModelTests
    {
        class Browser : IWpfWebBrowser
        {
            public string Address { get; set; }
            public IRequestHandler RequestHandler { get; set; }
            public ICommand ReloadCommand { get { return null; } }
            public void Load(string url) { Address = url; }
            public void ExecuteScriptAsync(string script) { }
            public void RegisterJsObject(string name, object objectToBind, bool camelCaseJavascriptNames) { }
        }

        class View : IMainView
        {
            public IWpfWebBrowser WebView { get; set; }

            public IMainView Clone(object data)
            {
                return new View { WebView = new Browser { Address = (string)data } };
            }
        }

        [Fact]
        public void TabsAreAddedReusedByAddressAndChosenByIndex()
        {
            BrowserStackModel model = new BrowserStackModel(new View());
            int changes = 0;
            model.PropertyChanged += (sender, e) => changes++;

            Assert.Equal(-1, model.AddTab(""));
            Assert.Equal(0, model.AddTab("http://a.example/"));
            Assert.Equal(1, model.ChangeTab("http://b.example/"));
            Assert.Equal(1, model.ChangeTab("http://b.example/"));
            Assert.Equal(2, model.ChangeTab("http://a.example/"));
            Assert.Equal(-1, model.AtUrl("http://c.example/"));
            Assert.Equal(3, model.Count);

            Assert.Equal("http://b.example/", model.AtIndex(1).Address);
            Assert.Equal("http://b.example/", model.AtIndex(1).Address);
            Assert.Equal(1, changes);
            Assert.Null(model.AtIndex(3));
            Assert.Equal("http://b.example/", model.Current.Address);
            Assert.Equal("http://a.example/", model.ChangeAt(0).Address);
            Assert.Equal("http://b.example/", model.Current.Address);
        }

        [Fact]
        public void NextAndPreviousStopAtTheEnds()
        {
            BrowserStackModel model = new BrowserStackModel(new View());
            Assert.Equal(-1, model.AddTabs(0));
            Assert.Equal(-1, model.AddTabs(-1));
            Assert.Equal(1, model.AddTabs(2));
            model.Previous();
            Assert.Null(model.Current);
            model.Next();
            model.Next();
            model.Next();
            Assert.Same(model.ChangeAt(1), model.Current);
            model.Previous();
            model.Previous();
            Assert.Same(model.ChangeAt(0), model.Current);
            Assert.Equal("about:blank", model.Current.Address);
        }

        [Fact]
        public void CleanUpAllForgetsTabsAndAddresses()
        {
            BrowserStackModel model = new BrowserStackModel(new View());
            model.AtIndex(model.ChangeTab("http://a.example/"));
            model.CleanUpAll();
            Assert.Equal(0, model.Count);
            Assert.Null(model.CurrentView);
            Assert.Equal(-1, model.AtUrl("http://a.example/"));
            Assert.Equal(0, model.ChangeTab("http://a.example/"));
        }
    }

    public class ChangeAndNotifyTests
    {
        string name = "old";
        public string Name { get { return name; } }

        [Fact]
        public void ANewValueIsStoredAndNotifiedFromTheOwner()
        {
            object sender = null;
            string property = null;
            PropertyChangedEventHandler handler = (s, e) => { sender = s; property = e.PropertyName; };

            Assert.False(handler.ChangeAndNotify(ref name, "old", () => Name));
            Assert.Null(property);
            Assert.True(handler.ChangeAndNotify(ref name, "new", () => Name));
            Assert.Equal("new", name);
            Assert.Same(this, sender);
            Assert.Equal("Name", property);
            Assert.True(((PropertyChangedEventHandler)null).ChangeAndNotify(ref name, "newer", () => Name));
            Assert.Equal("newer", name);
        }

        [Fact]
        public void TheMemberMustBeAProperty()
        {
            PropertyChangedEventHandler handler = (s, e) => { };
            Assert.Throws<ArgumentNullException>(() => handler.ChangeAndNotify(ref name, "x", null));
            Assert.Throws<ArgumentException>(() => handler.ChangeAndNotify(ref name, "x", () => "constant"));
        }
    }
}
