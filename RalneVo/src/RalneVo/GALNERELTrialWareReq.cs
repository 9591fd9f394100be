namespace RalneVo
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// GALNERELTrialWareReq coclass interface
    /// Default Interface: RalneVo.IKTSTrialWareReq
    /// </summary>
    [ComImport]
    [Guid("FADF3944-5385-4061-8F44-B26A1D5846E3")]
    [CoClass(typeof(GALNERELTrialWareReqClass))]
    public interface GALNERELTrialWareReq : IKTSTrialWareReq, _IKTSTrialWareReqEvents_Event
    {
    }
}
