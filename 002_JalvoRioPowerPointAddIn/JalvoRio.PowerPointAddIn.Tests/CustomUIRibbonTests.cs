/*
 * Tests the custom UI ribbon singleton. Values and actions stored under "#control.property" keys
 * are read back by control id, and enabled and visible default to true for unknown controls. The
 * component's ribbon XML, reached through the static Adapter instance, is passed on unchanged when
 * valid. The same XML with sliders in place of buttons is rejected with an empty string.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using JalvoRio.PowerPointAdaptee;
using Microsoft.Office.Core;
using Xunit;
using CustomUIRibbon = JalvoRio.PowerPointAddIn.CustomUI.Ribbon;

namespace JalvoRio.PowerPointAddIn.Tests
{
    public class CustomUIRibbonTests : AddInFixture
    {
        /// <summary>
        /// Minimal IRibbonControl carrying only an id, which is all the callbacks read.
        /// </summary>
        class Control : IRibbonControl
        {
            public Control(string id) { Id = id; }
            public string Id { get; private set; }
        }

        [Fact]
        public void ValuesAndActionsAreStoredByControlAndProperty()
        {
            CustomUIRibbon ribbon = CustomUIRibbon.Instance;
            ribbon.Set("#status.label", "Ready");
            ribbon.Set("#status.enabled", false);
            bool clicked = false;
            ribbon.Set("#status.onclick", new Action(() => clicked = true));

            string label;
            // Values set under "#status.label" are looked up as "status!label", and actions under
            // "#status.onclick" as "status?onclick".
            ribbon.Get("status!label", out label);
            Assert.Equal("Ready", label);
            Assert.Equal("Ready", ribbon.GetLabel(new Control("status")));
            Assert.False(ribbon.GetEnabled(new Control("status")));
            // A control never set reports enabled and visible as true.
            Assert.True(ribbon.GetEnabled(new Control("unknown")));
            Assert.True(ribbon.GetVisible(new Control("unknown")));
            Action action;
            ribbon.Get("status?onclick", out action);
            Assert.NotNull(action);

            ribbon.OnAction(new Control("status"));
            Assert.True(clicked);
            // OnAction for a control with no stored action is expected to do nothing and not
            // throw.
            ribbon.OnAction(new Control("unknown"));
        }

        [Fact]
        public void TheComponentsRibbonXmlIsUsedOnlyWhenItValidates()
        {
            // Built without its constructor, given the loaded shim as Remote and installed as the
            // static instance; finally resets it to null.
            Adapter adapter = (Adapter)FormatterServices.GetUninitializedObject(typeof(Adapter));
            adapter.Remote = LoadedShim();
            typeof(Adapter).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, adapter);
            try
            {
                RecordingAdaptee.Xml = "<customUI xmlns='http://schemas.microsoft.com/office/2006/01/customui' onLoad='Load'><ribbon><tabs>"
                    + "<tab id='jalvoRio' label='JalvoRio'><group id='actions' getVisible='GetVisible'>"
                    + "<button id='update' getLabel='GetLabel' getImage='GetImage' getEnabled='GetEnabled' onAction='OnAction' size='large'/>"
                    + "</group></tab></tabs></ribbon></customUI>";
                Assert.Equal(RecordingAdaptee.Xml, CustomUIRibbon.Instance.GetCustomUI("Microsoft.PowerPoint.Presentation"));

                // Swapping buttons for sliders makes the XML invalid, so GetCustomUI returns an
                // empty string.
                RecordingAdaptee.Xml = RecordingAdaptee.Xml.Replace("<button", "<slider");
                Assert.Equal("", CustomUIRibbon.Instance.GetCustomUI("Microsoft.PowerPoint.Presentation"));
            }
            finally
            {
                typeof(Adapter).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
        }
    }
}
