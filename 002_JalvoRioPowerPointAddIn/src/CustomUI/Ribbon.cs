namespace JalvoRio.PowerPointAddIn.CustomUI
{
    using AutoUpdaterDotNET;
    using Microsoft.Office.Core;
    using stdole;
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Runtime.Remoting.Lifetime;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.Schema;


    /// <summary>
    /// Singleton that holds all ribbon state in one table. Values are keyed 'id!property' and click
    /// actions 'id?function'.
    /// </summary>
    [ComVisible(true)]
    [Serializable]
    public class Ribbon : MarshalByRefObject, IRibbonExtensibility, Interface.IRibbon
    {
        private static Ribbon instance;

        private static readonly object padlock = new object();

        private ConcurrentDictionary<string, object> binding;
        private IRibbonUI ribbonUI;

        public static Ribbon Instance
        {
            get
            {
                // Locked so two threads can't each create a Ribbon with its own table.
                lock (padlock)
                {
                    if (instance == null)
                        instance = new Ribbon();
                }
                return instance;
            }
        }

        private Ribbon()
        {
            this.binding = new ConcurrentDictionary<string, object>();
        }

        public IRibbonUI RibbonUI
        {
            get { return this.ribbonUI; }
            set { this.ribbonUI = value; }
        }

        #region IRibbonExtensibility Members

        /// <summary>
        /// An empty string comes back when the XML fails the schema check, so no custom ribbon is
        /// shown.
        /// </summary>
        public string GetCustomUI(string ribbonID)
        {
            
            var ribbonXml = Adapter.Instance.Remote.RibbonXml();
            Trace.TraceInformation("Loading ribbon " + ribbonXml);
            if (this.validRibbonXml(ribbonXml))
            {
                return ribbonXml;
            }
            return "";
        }
        #endregion

        public void Load(IRibbonUI ribbonUI)
        {
            try
            {
                this.RibbonUI = ribbonUI;
                // Makes Office re-query every control's callbacks.
                this.RibbonUI.Invalidate();

                // RibbonUI is set above, so each Set below also invalidates its control.
                Instance.Set("#actions.visible", false);
                Instance.Set("#update.visible", false);
                Instance.Set("#update.enabled", true);
                Instance.Set("#update.label", "Update");
                Instance.Set("#update.onclick", new Action(() =>
                {
                    var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\JalvoRio", true);
                    Trace.TraceInformation("Updating BririRia");
                    // Stays 0 when the registry key is missing, which skips the first-run prompt
                    // below.
                    var autoUpdate = 0;
                    if (key != null)
                    {
                        // A value of -1 means it was never set. Storing 1 means the prompt dialog
                        // shows only on this first update.
                        autoUpdate = (int)key.GetValue("AutoUpdate", -1);
                        if (autoUpdate == -1)
                        {
                            key.SetValue("AutoUpdate", 1);
                        }
                        key.Close();
                    }

                    // The button is disabled and relabelled before the dialogs open.
                    Instance.Set("#update.enabled", false);
                    Instance.Set("#update.label", "Updating");
                    if (Adapter.Instance.Remote != null)
                    {
                        // Shutdown runs on a worker task so the click doesn't wait on the remote
                        // domain.
                        var shutdownTask = new System.Threading.Tasks.Task(() => { Adapter.Instance.Remote.Shutdown(); });
                        shutdownTask.Start();
                    }
                    if (autoUpdate == -1)
                    {
                        AutoUpdater.Instance().ShowAutoUpdateDialog();
                        AutoUpdater.Instance().ShowDownloadDialog();
                    }
                    else
                    {
                        AutoUpdater.Instance().ShowDownloadDialog();
                    }
                }));
                Instance.Set("#update.image", Properties.Resources.update);
                Instance.Set("#settings.onclick", new Action(() =>
                {
                    var settingsDialog = new SettingsForm();
                    settingsDialog.ShowDialog();
                }));
                Instance.Set("#settings.image", Properties.Resources.gear);
            }
            catch (Exception e)
            {
                Trace.TraceError("Load ribbon failed: {0}", e.Message);
            }
        }

        public void OnAction(IRibbonControl control)
        {
            try
            {
                Action action = null;
                // Looks up 'id?onclick'. A control with no stored action does nothing.
                Ribbon.Instance.Get(control.Id + "?onclick", out action);
                if (action != null)
                {
                    action();
                }
            }
            catch (Exception e)
            {
                Trace.TraceError("OnAction for control {0}: {1}", control.Id, e.Message);
            }
        }

        public stdole.IPictureDisp GetImage(Microsoft.Office.Core.IRibbonControl control)
        {
            try
            {
                Bitmap btm = null;
                Ribbon.Instance.Get(control.Id + "!image", out btm);
                if (btm != null)
                {
                    return OleConverter.ImageToPictureDisp(btm);
                }
            }
            catch (Exception e)
            {
                Trace.TraceError("GetImage for control {0}: {1}", control.Id, e.Message);
            }
            // Fallback image when nothing is stored or the conversion throws.
            return OleConverter.ImageToPictureDisp(Properties.Resources.gear);
        }

        public bool GetEnabled(IRibbonControl control)
        {
            try
            {
                bool result;
                // A missing key makes the unboxing cast throw, and the catch below then returns
                // true.
                Ribbon.Instance.Get(control.Id + "!enabled", out result);
                return result;
            }
            catch (System.Exception e)
            {
                Trace.TraceError("GetEnabled for control {0}: {1}", control.Id, e.Message);
            }
            return true;
        }

        public bool GetVisible(IRibbonControl control)
        {
            try
            {
                bool result;
                // Same fallback as GetEnabled: no stored value means visible.
                Ribbon.Instance.Get(control.Id + "!visible", out result);
                return result;
            }
            catch (System.Exception e)
            {
                Trace.TraceError("GetVisible for control {0}: {1}", control.Id, e.Message);
            }
            return true;
        }

        public string GetLabel(IRibbonControl control)
        {
            try
            {
                string label = null;
                Ribbon.Instance.Get(control.Id + "!label", out label);
                if (label != null)
                {
                    return label;
                }
            }
            catch (Exception e)
            {
                Trace.TraceError("GetLabel: " + e.Message);
            }
            // An empty label when nothing is stored or the lookup throws.
            return "";
        }

        #region Helpers
        /// <summary>
        /// Keys are '#' followed by letters, dots and hyphens only. Digits fail the check.
        /// </summary>
        private bool validKey(string key)
        {
            var regex = new Regex(@"^#[a-zA-Z\.-]+$");
            var match = regex.Match(key);
            if (!match.Success)
                Trace.TraceInformation("Incorrect ribbon id format");
            return match.Success;
        }

        /// <summary>
        /// x counts parts from the end. For '#update.visible', x=0 gives 'visible' and x=1 gives
        /// '#update'. Keys need at least one dot.
        /// </summary>
        private string getKeyAtReverseIndex(string key, int x)
        {
            if (this.validKey(key))
            {
                var keyParts = key.Split('.');
                return keyParts[keyParts.Length - 1 - x];
            }
            return "";
        }
        private string getIdFromKey(string key)
        {
            return this.getKeyAtReverseIndex(key, 1).Substring(1); // Names have '#' at the start of them so we take them off
        }

        private string getFunctionFromKey(string key)
        {
            return this.getKeyAtReverseIndex(key, 0);
        }

        /// <summary>
        /// Type and function are the same last part of the key.
        /// </summary>
        private string getTypeFromKey(string key)
        {
            return this.getFunctionFromKey(key);
        }



        private bool validRibbonXml(string ribbonXml)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, DTDs and external entities are not fetched.
            doc.XmlResolver = null;
            doc.LoadXml(ribbonXml);
            XmlSchemaSet schemaSet = new XmlSchemaSet();
            // Validates against the 2006 customUI schema stored as the customui12 resource.
            schemaSet.Add("http://schemas.microsoft.com/office/2006/01/customui", XmlReader.Create(new StringReader(Properties.Resources.customui12)));
            doc.Schemas = schemaSet;

            try
            {
                doc.Validate(new ValidationEventHandler(ValidationEventHandler));
            }
            catch (XmlException e)
            {
                Trace.TraceError("XmlDocumentValidationExample.XmlException: {0}", e.Message);
                return false;
            }
            catch (XmlSchemaValidationException e)
            {
                Trace.TraceError("XmlDocumentValidationExample.XmlSchemaValidationException: {0}", e.Message);
                return false;
            }
            catch (Exception e)
            {
                Trace.TraceError("XmlDocumentValidationExample.Exception: {0}", e.Message);
                return false;
            }
            return true;
        }

        // Display any validation errors.
        private static void ValidationEventHandler(object sender, ValidationEventArgs args)
        {
            if (args.Severity == XmlSeverityType.Warning)
            {
                Trace.TraceError("Warning");
            }
            else if (args.Severity == XmlSeverityType.Error)
            {
                Trace.TraceError("Error");
            }
            Trace.TraceError(args.Message);
            // An error ends the validation, so validRibbonXml refuses the XML.
            if (args.Severity == XmlSeverityType.Error)
            {
                throw args.Exception;
            }
        }

        /// <summary>
        /// Bitmap is a MarshalByRefObject. The sponsor keeps renewing its remoting lease so a
        /// bitmap used across domains stays connected. An unmarshaled bitmap has no lease, and
        /// nothing is registered.
        /// </summary>
        private Bitmap setImageLifetimeServiceSponsor(Bitmap image)
        {
            
            ILease lease = (ILease)image.GetLifetimeService();
            if (lease != null)
                lease.Register(new ResourceSponsor());
            return image;
        }

        #endregion

        #region Interface's ribbon methods
        /// <summary>
        /// '#update.label' is stored as 'update!label', replacing any earlier value. The 'update'
        /// control is then invalidated so Office re-reads it.
        /// </summary>
        public void Set(string key, string val)
        {
            this.binding.AddOrUpdate(this.getIdFromKey(key) + "!" + this.getTypeFromKey(key),
                k => val,
                (k, v) => v = val
                );
            if (this.RibbonUI != null)
            {
                this.RibbonUI.InvalidateControl(getIdFromKey(key));
            }
        }

        public void Set(string key, bool val)
        {
            this.binding.AddOrUpdate(this.getIdFromKey(key) + "!" + this.getTypeFromKey(key),
                k => val,
                (k, v) => v = val
                );
            if (this.RibbonUI != null)
            {
                this.RibbonUI.InvalidateControl(getIdFromKey(key));
            }
        }

        public void Set(string key, Bitmap val)
        {
            this.setImageLifetimeServiceSponsor(val);
            this.binding.AddOrUpdate(this.getIdFromKey(key) + "!" + this.getFunctionFromKey(key),
                k => val,
                (k, v) => v = val
                );
            if (this.RibbonUI != null)
            {
                this.RibbonUI.InvalidateControl(getIdFromKey(key));
            }
        }

        /// <summary>
        /// Stored under 'id?function', e.g. '#update.onclick' becomes 'update?onclick'. No
        /// invalidation, since an action changes nothing displayed.
        /// </summary>
        public void Set(string key, Action action)
        {
            this.binding.AddOrUpdate(this.getIdFromKey(key) + "?" + this.getFunctionFromKey(key),
                k => action,
                (k, v) => v = action
                );
        }

        /// <summary>
        /// A missing key leaves val null.
        /// </summary>
        public void Get(string key, out string val)
        {
            object val2;
            Ribbon.Instance.binding.TryGetValue(key, out val2);
            val = (string)val2;
        }

        /// <summary>
        /// A missing key makes the unboxing of null throw NullReferenceException.
        /// </summary>
        public void Get(string key, out bool val)
        {
            object val2;
            Ribbon.Instance.binding.TryGetValue(key, out val2);
            val = (bool)val2;
        }

        public void Get(string key, out Bitmap image)
        {
            object image2;
            Ribbon.Instance.binding.TryGetValue(key, out image2);
            image = (Bitmap)image2;
        }

        public void Get(string key, out Action action)
        {
            object action2;
            Ribbon.Instance.binding.TryGetValue(key, out action2);
            action = (Action)action2;
        }

        #endregion
    }
}
