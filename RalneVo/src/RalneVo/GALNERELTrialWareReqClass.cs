/*
 * Declares a COM class with no managed body. Creating it activates the server registered under the
 * CLSID in its Guid attribute, calls are marshalled to that server through IKTSTrialWareReq, and
 * events are exposed through the listed source interface.
 */
namespace RalneVo
{
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// GALNERELTrialWareReqClass
    /// Default Interface: RalneVo.IKTSTrialWareReq
    /// Events Interface : RalneVo._IKTSTrialWareReqEvents
    /// </summary>
    [ComImport]
    [ComSourceInterfaces("RalneVo._IKTSTrialWareReqEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("82F42C08-15AE-4798-9A33-1AC68A497C83")]
    public class GALNERELTrialWareReqClass : IKTSTrialWareReq, GALNERELTrialWareReq, _IKTSTrialWareReqEvents_Event
    {
        
        /// <summary>
        /// Marshals the three strings as BSTRs and returns the server's BSTR result; dispatch id 2
        /// matches the interface declaration, so both resolve to the same member.
        /// </summary>
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        public virtual extern string get_RegistrationKeyEx([MarshalAs(UnmanagedType.BStr)] string strIP, [MarshalAs(UnmanagedType.BStr)] string strAppCode, [MarshalAs(UnmanagedType.BStr)] string strRegistrationName);
    }
}
