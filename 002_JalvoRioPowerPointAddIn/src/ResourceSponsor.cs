/*
 * Remoting sponsor that renews any lease it sponsors for 365 days per request. It returns null
 * from InitializeLifetimeService, so the sponsor itself never expires.
 */
namespace JalvoRio.PowerPointAddIn
{
    using System;
    using System.Diagnostics;
    using System.Runtime.Remoting.Lifetime;

    public class ResourceSponsor : MarshalByRefObject, ISponsor
    {
        public TimeSpan Renewal(ILease lease)
        {
            Trace.TraceInformation("Renew lease for object");
            return TimeSpan.FromDays(365);
        }
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
