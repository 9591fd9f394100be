namespace RalneVo
{
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// IKTSTrialWareReq Interface
    /// </summary>
    [ComImport]
    [Guid("FADF3944-5385-4061-8F44-B26A1D5846E3")]
    [TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDual)]
    public interface IKTSTrialWareReq
    {
        /// <summary>Returns the set value of the RegistrationKeyEx property.
        /// </summary>
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        string get_RegistrationKeyEx([MarshalAs(UnmanagedType.BStr)] string strIP, [MarshalAs(UnmanagedType.BStr)] string strAppCode, [MarshalAs(UnmanagedType.BStr)] string strRegistrationName);
    }
}
