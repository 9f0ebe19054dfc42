/*
 * Installs a COM message filter for the calling thread, so outgoing calls that a busy COM server
 * rejects are retried rather than failed. Register installs a new instance and Revoke clears it;
 * the filter returned as the previous one is discarded in both cases.
 */
using System;
using System.Runtime.InteropServices;

namespace JalvoRio.PowerPointAddIn
{
    #region Message Filter
    public class MessageFilter : IOleMessageFilter
    {
        [DllImport("Ole32.dll")]
        private static extern int CoRegisterMessageFilter(IOleMessageFilter newFilter, out IOleMessageFilter oldFilter);

        public static void Register()
        {
            IOleMessageFilter newFilter = new MessageFilter();
            IOleMessageFilter oldFilter = null;
            // The HRESULT is ignored, so a failed registration goes unnoticed.
            CoRegisterMessageFilter(newFilter, out oldFilter);
        }

        public static void Revoke()
        {
            IOleMessageFilter oldFilter = null;
            CoRegisterMessageFilter(null, out oldFilter);
        }

        #region IOleMessageFilter Members

        int IOleMessageFilter.HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            //Return the flag SERVERCALL_ISHANDLED.
            return 0;
        }

        /// <summary>
        /// A reject type of 2 is SERVERCALL_RETRYLATER. Returning a value from 0 to 99 tells COM to
        /// retry immediately, and -1 cancels the call, so other reject types fail at once.
        /// </summary>
        int IOleMessageFilter.RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            // thread is busy
            if (dwRejectType == 2)
            {
                // retry immediately
                return 99;
            }
            // Too busy; cancel call.
            return -1;
        }

        int IOleMessageFilter.MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            //Return the flag PENDINGMSG_WAITDEFPROCESS.
            return 2;
        }
        #endregion
    }
    #endregion
}
