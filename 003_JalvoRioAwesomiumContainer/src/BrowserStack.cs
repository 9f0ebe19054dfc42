using System.Windows.Controls;
using System.Windows.Data;

namespace JalvoRio.AwesomiumContainer
{
    /// <summary>
    /// Shows the current view of the BrowserStackModel that is its DataContext.
    /// </summary>
    public class BrowserStack : ContentControl
    {
        public BrowserStack()
        {
            SetBinding(ContentProperty, new Binding("CurrentView"));
        }
    }
}
