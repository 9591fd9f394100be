namespace RalneVo
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Event interface for _IKTSTrialWareReqEvents, which declares no events.
    /// </summary>
    [ComEventInterface(typeof(_IKTSTrialWareReqEvents), typeof(_IKTSTrialWareReqEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _IKTSTrialWareReqEvents_Event
    {
    }
}
