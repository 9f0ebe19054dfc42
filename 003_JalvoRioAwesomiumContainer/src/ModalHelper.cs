using System;
using System.Windows;
using System.Windows.Threading;

namespace JalvoRio.AwesomiumContainer
{
    /// <summary>
    /// While polls are on screen, keeps the container's visible windows above the slide show, which
    /// would otherwise come back to the front when it is clicked.
    /// </summary>
    public class ModalHelper
    {
        private DispatcherTimer timer;

        public void Start()
        {
            if (timer == null)
            {
                timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
                timer.Tick += (sender, e) => BringToFront();
            }
            BringToFront();
            timer.Start();
        }

        public void Stop()
        {
            if (timer != null)
            {
                timer.Stop();
            }
        }

        public void ResetModalHelper()
        {
            Stop();
            timer = null;
        }

        private static void BringToFront()
        {
            if (Application.Current == null)
            {
                return;
            }
            foreach (Window window in Application.Current.Windows)
            {
                if (window.IsVisible)
                {
                    window.Topmost = false;
                    window.Topmost = true;
                }
            }
        }
    }
}
