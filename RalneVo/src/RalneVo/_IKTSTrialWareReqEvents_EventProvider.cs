/*
 * Links a COM object's IKTSTrialWareReqEvents connection point to .NET sinks: Init finds the point
 * by interface ID and starts an empty helper list, and Dispose unadvises each listed helper by its
 * cookie, then releases the point.
 */
namespace RalneVo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Collections;
    using System.Runtime.InteropServices.ComTypes;

    //
    //Source interface wrapper : IKTSTrialWareReqEvents
    //
    internal sealed partial class _IKTSTrialWareReqEvents_EventProvider: _IKTSTrialWareReqEvents_Event, IDisposable
    {
	    private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
	    private ArrayList m_aEventSinkHelpers;
	    private System.Runtime.InteropServices.ComTypes.IConnectionPoint              m_ConnectionPoint;

	    private void Init()
	    {
		    System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP;
		    Guid              iid;

		    iid = new Guid(new Byte[] { 0x4c,0x56,0xb4,0xf0,0xa6,0x4f,0xf3,0x42,0x91,0xe3,0xd3,0x8f,0x1d,0xd6,0xd0,0x8c });
		    m_ConnectionPointContainer.FindConnectionPoint(ref iid, out pCP);
		    m_ConnectionPoint = pCP;
		    m_aEventSinkHelpers = new ArrayList();
	    }

	    public _IKTSTrialWareReqEvents_EventProvider(Object pContainer)
	    {
		    // The cast throws if the object is not a connection-point container; the lookup of the
		    // point waits for Init.
		    m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)pContainer;
	    }

        public void Dispose()
	    {
		    Finalize();
            GC.SuppressFinalize(this);
	    }

	    private void Finalize()
	    {
		    // Init never ran, so no sink was advised.
		    if (m_ConnectionPoint == null)
		    {
			    return;
		    }
		    foreach (_IKTSTrialWareReqEvents_SinkHelper SinkHelper in m_aEventSinkHelpers)
		    {
			    // Each cookie is the one issued when that helper was advised, so it removes only
			    // that helper's subscription.
			    m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
		    }
		    Marshal.ReleaseComObject(m_ConnectionPoint);
		    // Nulling the field makes a later call return early rather than release the point
		    // twice.
		    m_ConnectionPoint = null;
	    }
    }
}
