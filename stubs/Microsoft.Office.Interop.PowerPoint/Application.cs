// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint), which only a
// PowerPoint installation provides. The host that stands in for PowerPoint creates an Application
// and raises its events through the Raise methods.
namespace Microsoft.Office.Interop.PowerPoint
{
    public delegate void EApplication_SlideSelectionChangedEventHandler(SlideRange SldRange);
    public delegate void EApplication_PresentationBeforeSaveEventHandler(Presentation Pres, ref bool Cancel);
    public delegate void EApplication_SlideShowBeginEventHandler(SlideShowWindow Wn);
    public delegate void EApplication_SlideShowEndEventHandler(Presentation Pres);
    public delegate void EApplication_SlideShowNextSlideEventHandler(SlideShowWindow Wn);
    public delegate void EApplication_PresentationOpenEventHandler(Presentation Pres);

    public class Presentation
    {
    }

    public class SlideRange
    {
    }

    public class SlideShowWindow
    {
    }

    public class Application
    {
        /// <summary>
        /// PowerPoint's Application is created through COM with no arguments and reports the
        /// version that is running. In this stub, the host passes the text that Version returns.
        /// </summary>
        public Application(string version)
        {
            Version = version;
        }

        public string Version { get; private set; }

        public event EApplication_SlideSelectionChangedEventHandler SlideSelectionChanged;
        public event EApplication_PresentationBeforeSaveEventHandler PresentationBeforeSave;
        public event EApplication_SlideShowBeginEventHandler SlideShowBegin;
        public event EApplication_SlideShowEndEventHandler SlideShowEnd;
        public event EApplication_SlideShowNextSlideEventHandler SlideShowNextSlide;
        public event EApplication_PresentationOpenEventHandler PresentationOpen;

        public void RaiseSlideSelectionChanged(SlideRange range)
        {
            if (SlideSelectionChanged != null) SlideSelectionChanged(range);
        }

        /// <summary>Returns whether a handler cancelled the save.</summary>
        public bool RaisePresentationBeforeSave(Presentation presentation)
        {
            bool cancel = false;
            if (PresentationBeforeSave != null) PresentationBeforeSave(presentation, ref cancel);
            return cancel;
        }

        public void RaiseSlideShowBegin(SlideShowWindow window)
        {
            if (SlideShowBegin != null) SlideShowBegin(window);
        }

        public void RaiseSlideShowNextSlide(SlideShowWindow window)
        {
            if (SlideShowNextSlide != null) SlideShowNextSlide(window);
        }

        public void RaiseSlideShowEnd(Presentation presentation)
        {
            if (SlideShowEnd != null) SlideShowEnd(presentation);
        }
    }
}
