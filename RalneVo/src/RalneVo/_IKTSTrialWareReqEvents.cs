namespace RalneVo
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// _IKTSTrialWareReqEvents Interface; the component raises no events through it.
    /// </summary>
    [ComImport]
    [Guid("F0B4564C-4FA6-42F3-91E3-D38F1DD6D08C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IKTSTrialWareReqEvents
    {
    }
}
