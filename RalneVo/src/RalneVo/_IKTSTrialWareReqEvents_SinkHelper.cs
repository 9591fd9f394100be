/*
 * Implements _IKTSTrialWareReqEvents as a sealed, hidden object that declares no event methods of
 * its own, only a public cookie field set to zero.
 */
namespace RalneVo
{
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// SinkHelper class for _IKTSTrialWareReqEvents.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IKTSTrialWareReqEvents_SinkHelper : _IKTSTrialWareReqEvents
    {
        
        public int m_dwCookie;
        
        /// <summary>
        /// Internal, so only code in this assembly can create the sink.
        /// </summary>
        internal _IKTSTrialWareReqEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }
}
