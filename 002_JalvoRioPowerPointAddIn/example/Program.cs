using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using JalvoRio.PowerPointAddIn;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace JalvoRio.PowerPointAddIn.Example
{
    /// <summary>
    /// Does PowerPoint's part: starts the add-in, then raises the ribbon's and the application's
    /// events that are typed on standard input, until "quit".
    /// </summary>
    class Program
    {
        class Host : IServiceProvider
        {
            public PowerPoint.Application Application = new PowerPoint.Application("16.0");

            public object GetService(Type serviceType)
            {
                return serviceType == typeof(PowerPoint.Application) ? Application : null;
            }
        }

        static void Main()
        {
            Trace.Listeners.Add(new ConsoleTraceListener());
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            Host host = new Host();
            Factory factory = new Factory();
            IEntryPoint addIn = new ThisAddIn(factory, host);
            addIn.Initialize();
            addIn.InitializeDataBindings();
            addIn.FinishInitialization();
            RibbonBase ribbon = factory.GetRibbonFactory().Ribbons.Single();
            PowerPoint.Presentation presentation = new PowerPoint.Presentation();
            PowerPoint.SlideShowWindow window = new PowerPoint.SlideShowWindow();
            Console.WriteLine("Commands: click NAME, load, select, save, begin, next, end, quit");

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                string command = words.Length > 0 ? words[0] : "";
                if (command == "quit")
                {
                    break;
                }
                else if (command == "click" && words.Length == 2)
                {
                    RibbonButton button = ribbon.Tabs.SelectMany(t => t.Groups).SelectMany(g => g.Items)
                        .OfType<RibbonButton>().FirstOrDefault(b => b.Name == words[1]);
                    if (button == null)
                    {
                        Console.WriteLine("No button named " + words[1]);
                        continue;
                    }
                    button.PerformClick();
                    Console.WriteLine("Clicked {0}: label \"{1}\", enabled {2}, visible {3}", button.Name, button.Label, button.Enabled, button.Visible);
                }
                else if (command == "load")
                {
                    ribbon.RaiseLoad();
                    Console.WriteLine("Ribbon loaded: tab \"{0}\"", ribbon.Tabs[0].Label);
                }
                else if (command == "select")
                {
                    host.Application.RaiseSlideSelectionChanged(new PowerPoint.SlideRange());
                    Console.WriteLine("Raised SlideSelectionChanged");
                }
                else if (command == "save")
                {
                    host.Application.RaisePresentationBeforeSave(presentation);
                    Console.WriteLine("Raised PresentationBeforeSave");
                }
                else if (command == "begin")
                {
                    host.Application.RaiseSlideShowBegin(window);
                    Console.WriteLine("Raised SlideShowBegin");
                }
                else if (command == "next")
                {
                    host.Application.RaiseSlideShowNextSlide(window);
                    Console.WriteLine("Raised SlideShowNextSlide");
                }
                else if (command == "end")
                {
                    host.Application.RaiseSlideShowEnd(presentation);
                    Console.WriteLine("Raised SlideShowEnd");
                }
                else if (command.Length > 0)
                {
                    Console.WriteLine("Unknown command: " + line);
                }
            }
            addIn.OnShutdown();
            Console.WriteLine("Add-in shut down");
        }
    }
}
