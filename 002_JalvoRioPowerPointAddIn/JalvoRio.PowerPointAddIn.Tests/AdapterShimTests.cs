/*
 * Tests the shim that loads the feature component from a folder. Loading from the test output
 * folder creates one RecordingAdaptee. Every shim call and ribbon action is handed on to it in
 * order, and RecomposeAdaptee builds a fresh one. A folder without the component makes
 * LoadAssembly throw FileNotFoundException and leaves the shim with no component.
 */
using System;
using System.IO;
using JalvoRio.Interface;
using JalvoRio.PowerPointAdaptee;
using Xunit;

namespace JalvoRio.PowerPointAddIn.Tests
{
    public class AdapterShimTests : AddInFixture
    {
        [Fact]
        public void TheShimLoadsTheComponentFromItsFolderAndHandsOnEachCall()
        {
            // Created is a static counter shared by all tests, so counts are measured against its
            // value here.
            int created = RecordingAdaptee.Created;
            AdapterShim shim = LoadedShim();
            Assert.True(shim.hasAdaptee);
            Assert.Equal(created + 1, RecordingAdaptee.Created);

            RecordingAdaptee.Xml = "<customUI/>";
            // Array lengths 1, 2 and 3 let the recorded "Setup 1 2 3" show the arrays reach the
            // component.
            shim.Setup(IntPtr.Zero, IntPtr.Zero, new IntPtr[1], new IntPtr[2], new IntPtr[3]);
            shim.SetProxy("host", 8080, "user", "pass");
            shim.Startup(IntPtr.Zero);
            shim.SlideSelectionChanged(IntPtr.Zero);
            shim.Save(IntPtr.Zero);
            shim.Begin(IntPtr.Zero);
            shim.Next(IntPtr.Zero);
            shim.End(IntPtr.Zero, true);
            shim.FireLoginStateChanged(this);
            shim.AdapteeRibbon.Polls();
            shim.AdapteeRibbon.Paste();
            shim.AdapteeRibbon.Login();
            shim.AdapteeRibbon.Logout();
            shim.AdapteeRibbon.About(true);
            shim.Shutdown();
            // RibbonXml returns whatever text the component holds, set just above.
            Assert.Equal("<customUI/>", shim.RibbonXml());
            Assert.Equal(new[] { "Setup 1 2 3", "SetProxy host 8080 user pass", "Startup", "SlideSelectionChanged", "Save", "Begin", "Next", "End True",
                "FireLoginStateChanged AdapterShimTests", "Polls", "Paste", "Login", "Logout", "About True", "Shutdown" }, RecordingAdaptee.Calls);

            // Recomposing replaces the component, raising the construction count by one more.
            shim.RecomposeAdaptee();
            Assert.True(shim.hasAdaptee);
            Assert.Equal(created + 2, RecordingAdaptee.Created);
        }

        [Fact]
        public void AFolderWithoutTheComponentLeavesTheShimEmpty()
        {
            // A new folder with a GUID name, so it starts empty.
            string empty = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(empty);
            AdapterShim shim = new AdapterShim();
            Assert.Throws<FileNotFoundException>(() => shim.LoadAssembly(empty));
            Assert.False(shim.hasAdaptee);
            // Recomposing with nothing loaded still leaves no component.
            shim.RecomposeAdaptee();
            Assert.False(shim.hasAdaptee);
            Directory.Delete(empty);
        }
    }
}
