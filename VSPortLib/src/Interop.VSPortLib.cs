/*
 * Declares the managed side of a COM component for virtual serial ports. IVSPortAx is a dual
 * dispatch interface whose DispIds decide which member a late-bound call reaches. VSPortAxClass is
 * a ComImport coclass whose extern methods have no managed bodies, so each call is forwarded by
 * the runtime to the COM object registered under its GUID. Data goes out through Write, WriteStr
 * and WriteArray and comes in through Read, ReadStr and ReadArray, with strings marshaled as BSTR
 * and the array forms as VARIANT. Notifications come back through _IVSPortAxEvents, named as the
 * outgoing interface in ComSourceInterfaces, and each delegate below copies the signature of one
 * of its methods. The coclass repeats every interface member with the same DispId and marshaling,
 * so a change to one declaration has to be made in both, and the gaps in the numbering (7, 8, 15,
 * 17, 21, 22) must not be filled without the COM side matching.
 */
namespace VSPortLib
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    ///VSPortAx
    ///</summary>
    [System.Runtime.InteropServices.GuidAttribute("49CD4B3F-7BB6-4952-BA69-158CF9B03EA6")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDual)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface IVSPortAx
    {
        
        /// <summary>
        ///CreatePort 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        bool CreatePort([System.Runtime.InteropServices.InAttribute()] [MarshalAs(UnmanagedType.BStr)] string PortName);
        
        /// <summary>
        ///Delete 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        bool Delete();
        
        /// <summary>
        ///Write 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        int Write(
                    [System.Runtime.InteropServices.InAttribute()] ref byte Buffer, 
                    [System.Runtime.InteropServices.InAttribute()] int Count);
        
        /// <summary>
        ///Read 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        
        int Read(out byte Buffer, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int Count);
        
        /// <summary>
        ///SetDSR 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        bool SetDSR([System.Runtime.InteropServices.InAttribute()] bool Dsr);
        
        /// <summary>
        ///SetCTS 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        bool SetCTS([System.Runtime.InteropServices.InAttribute()] bool Cts);
        
        /// <summary>
        ///PurgeQueue 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        bool PurgeQueue();
        
        /// <summary>
        ///ResetBus 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        bool ResetBus();
        
        /// <summary>
        ///Attach 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        bool Attach([System.Runtime.InteropServices.InAttribute()] [MarshalAs(UnmanagedType.BStr)] string PortName);
        
        /// <summary>
        ///SetRING 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        bool SetRING([System.Runtime.InteropServices.InAttribute()] bool Ring);
        
        /// <summary>
        ///SetDCD 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        bool SetDCD([System.Runtime.InteropServices.InAttribute()] bool Dcd);
        
        /// <summary>
        ///SetTimeouts 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        bool SetTimeouts(
                    [System.Runtime.InteropServices.InAttribute()] int ReadIntervalTimeout, 
                    [System.Runtime.InteropServices.InAttribute()] int ReadTotalTimeoutMultiplier, 
                    [System.Runtime.InteropServices.InAttribute()] int ReadTotalTimeoutConstant, 
                    [System.Runtime.InteropServices.InAttribute()] int WriteTotalTimeoutMultiplier, 
                    [System.Runtime.InteropServices.InAttribute()] int WriteTotalTimeoutConstant);
        
        /// <summary>
        ///SetStrictBaudrate 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        bool SetStrictBaudrate([System.Runtime.InteropServices.InAttribute()] bool StrictBaudrate);
        
        /// <summary>
        ///SetBreak 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        bool SetBreak([System.Runtime.InteropServices.InAttribute()] bool Break);
        
        /// <summary>
        ///SetWiring 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        bool SetWiring(
                    [System.Runtime.InteropServices.InAttribute()] int Dtr, 
                    [System.Runtime.InteropServices.InAttribute()] int Rts, 
                    [System.Runtime.InteropServices.InAttribute()] int Out1, 
                    [System.Runtime.InteropServices.InAttribute()] int Out2);
        
        /// <summary>
        ///EnumVirtualPort 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string EnumVirtualPort([System.Runtime.InteropServices.InAttribute()] int NumberPort);
        
        /// <summary>
        ///WriteStr 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        int WriteStr([System.Runtime.InteropServices.InAttribute()] [MarshalAs(UnmanagedType.BStr)] string String);
        
        /// <summary>
        ///ReadStr 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ReadStr();
        
        /// <summary>
        ///ReadArray 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ReadArray([System.Runtime.InteropServices.InAttribute()] int Count);
        
        /// <summary>
        ///WriteArray 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(26)]
        
        int WriteArray([System.Runtime.InteropServices.InAttribute()] [MarshalAs(UnmanagedType.Struct)] object Buffer);
    }
    
    /// <summary>
    ///VSPortAx
    ///</summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("VSPortLib._IVSPortAxEvents\0\0")]
    [System.Runtime.InteropServices.GuidAttribute("E0947E75-CDA3-445F-A577-14A3D40EFCAB")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate | System.Runtime.InteropServices.TypeLibTypeFlags.FLicensed)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class VSPortAxClass : IVSPortAx, VSPortLib.VSPortAx, _IVSPortAxEvents_Event
    {
        
        /// <summary>
        ///CreatePort 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern bool CreatePort([System.Runtime.InteropServices.InAttribute()] [MarshalAs(UnmanagedType.BStr)] string PortName);
        
        /// <summary>
        ///Delete 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        public virtual extern bool Delete();
        
        /// <summary>
        ///Write 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        public virtual extern int Write(
                    [System.Runtime.InteropServices.InAttribute()] ref byte Buffer, 
                    [System.Runtime.InteropServices.InAttribute()] int Count);
        
        /// <summary>
        ///Read 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        public virtual extern int Read(out byte Buffer, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int Count);
        
        /// <summary>
        ///SetDSR 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        public virtual extern bool SetDSR([System.Runtime.InteropServices.InAttribute()] bool Dsr);
        
        /// <summary>
        ///SetCTS 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual extern bool SetCTS([System.Runtime.InteropServices.InAttribute()] bool Cts);
        
        /// <summary>
        ///PurgeQueue 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        public virtual extern bool PurgeQueue();
        
        /// <summary>
        ///ResetBus 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual extern bool ResetBus();
        
        /// <summary>
        ///Attach 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        public virtual extern bool Attach([System.Runtime.InteropServices.InAttribute()] [MarshalAs(UnmanagedType.BStr)] string PortName);
        
        /// <summary>
        ///SetRING 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        public virtual extern bool SetRING([System.Runtime.InteropServices.InAttribute()] bool Ring);
        
        /// <summary>
        ///SetDCD 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        public virtual extern bool SetDCD([System.Runtime.InteropServices.InAttribute()] bool Dcd);
        
        /// <summary>
        ///SetTimeouts 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        public virtual extern bool SetTimeouts(
                    [System.Runtime.InteropServices.InAttribute()] int ReadIntervalTimeout, 
                    [System.Runtime.InteropServices.InAttribute()] int ReadTotalTimeoutMultiplier, 
                    [System.Runtime.InteropServices.InAttribute()] int ReadTotalTimeoutConstant, 
                    [System.Runtime.InteropServices.InAttribute()] int WriteTotalTimeoutMultiplier, 
                    [System.Runtime.InteropServices.InAttribute()] int WriteTotalTimeoutConstant);
        
        /// <summary>
        ///SetStrictBaudrate 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        public virtual extern bool SetStrictBaudrate([System.Runtime.InteropServices.InAttribute()] bool StrictBaudrate);
        
        /// <summary>
        ///SetBreak 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        public virtual extern bool SetBreak([System.Runtime.InteropServices.InAttribute()] bool Break);
        
        /// <summary>
        ///SetWiring 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        public virtual extern bool SetWiring(
                    [System.Runtime.InteropServices.InAttribute()] int Dtr, 
                    [System.Runtime.InteropServices.InAttribute()] int Rts, 
                    [System.Runtime.InteropServices.InAttribute()] int Out1, 
                    [System.Runtime.InteropServices.InAttribute()] int Out2);
        
        /// <summary>
        ///EnumVirtualPort 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string EnumVirtualPort([System.Runtime.InteropServices.InAttribute()] int NumberPort);
        
        /// <summary>
        ///WriteStr 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        public virtual extern int WriteStr([System.Runtime.InteropServices.InAttribute()] [MarshalAs(UnmanagedType.BStr)] string String);
        
        /// <summary>
        ///ReadStr 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ReadStr();
        
        /// <summary>
        ///ReadArray 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object ReadArray([System.Runtime.InteropServices.InAttribute()] int Count);
        
        /// <summary>
        ///WriteArray 方法
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(26)]
        public virtual extern int WriteArray([System.Runtime.InteropServices.InAttribute()] [MarshalAs(UnmanagedType.Struct)] object Buffer);
    }
    
    /// <summary>
    /// Handler type for OnBaudRate, DispId 10 on _IVSPortAxEvents, carrying one int named Baudrate.
    /// ComVisible(false) keeps this delegate out of what the assembly exposes to COM, so it serves
    /// managed subscribers and is not part of the component's own contract. Its parameter list
    /// copies the event method exactly, in type and order, so a handler receives the same argument
    /// the event method declares. IVSPortAx has no matching setter for the rate; the nearest
    /// member, SetStrictBaudrate, takes a bool rather than an int.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVSPortAxEvents_OnBaudRateEventHandler([System.Runtime.InteropServices.InAttribute()] int Baudrate);
    
    /// <summary>
    /// Handler type for OnBreak, DispId 12, with one bool named bBreak. SetBreak on IVSPortAx also
    /// takes a single bool, named Break there, so only the parameter names differ and a value from
    /// this event has the right type to be passed straight back to SetBreak. Because the event
    /// interface is IDispatch-based, the flag crosses as a dispatch argument of VARIANT_BOOL type
    /// before reaching the managed bool. Keep the single-bool shape unchanged, or the delegate no
    /// longer mirrors the event method.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVSPortAxEvents_OnBreakEventHandler([System.Runtime.InteropServices.InAttribute()] bool bBreak);
    
    /// <summary>
    /// Handler type for OnDTR, DispId 2, with one bool named Dtr. IVSPortAx has no SetDTR. The only
    /// member there with a Dtr parameter is SetWiring, which takes it as an int alongside Rts, Out1
    /// and Out2, so this event's bool and that setter's int are different types. Code that relays
    /// the event back to the component has to make that conversion itself. The delegate stays
    /// hidden from COM through ComVisible(false), like every handler type here.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVSPortAxEvents_OnDTREventHandler([System.Runtime.InteropServices.InAttribute()] bool Dtr);
    
    /// <summary>
    /// Handler type for OnEvent, DispId 11, carrying one int named EvtMask. Nothing in these
    /// declarations defines which bits or values that int holds, so a handler should pass it on as
    /// received rather than rely on a layout. It is the one event whose payload is a single int
    /// without a matching name in IVSPortAx. The delegate keeps the exact signature of the event
    /// method so handlers line up with it.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVSPortAxEvents_OnEventEventHandler([System.Runtime.InteropServices.InAttribute()] int EvtMask);
    
    /// <summary>
    /// Handler type for OnHandflow, DispId 8, with four ints in the order ControlHandShake,
    /// FlowReplace, XOnLimit, XOffLimit. The order matches the event method and must not be
    /// rearranged, since all four share one type and a swap would compile but hand each value to
    /// the wrong parameter. IVSPortAx has no member that sets these values. They reach managed code
    /// through this event and not through any call on the interface.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVSPortAxEvents_OnHandflowEventHandler(
                [System.Runtime.InteropServices.InAttribute()] int ControlHandShake, 
                [System.Runtime.InteropServices.InAttribute()] int FlowReplace, 
                [System.Runtime.InteropServices.InAttribute()] int XOnLimit, 
                [System.Runtime.InteropServices.InAttribute()] int XOffLimit);
    
    /// <summary>
    /// Handler type for OnLineControl, DispId 7, with three ints in the order StopBits, Parity,
    /// WordLength. Stop bits come first and word length last, so a handler written for a different
    /// order would misread the values without any compile error, because all three are int. As with
    /// handshake settings, IVSPortAx has no setter for these fields, so this event is the only
    /// point in these declarations where they appear.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVSPortAxEvents_OnLineControlEventHandler(
                [System.Runtime.InteropServices.InAttribute()] int StopBits, 
                [System.Runtime.InteropServices.InAttribute()] int Parity, 
                [System.Runtime.InteropServices.InAttribute()] int WordLength);
    
    /// <summary>
    /// Handler type for OnOpenClose, DispId 5, with one bool named Opened. A single event covers
    /// both directions, and handlers tell them apart by the flag rather than by subscribing to
    /// separate events. The parameter is marked In like every event argument here, so nothing a
    /// handler assigns to it travels back to the component.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVSPortAxEvents_OnOpenCloseEventHandler([System.Runtime.InteropServices.InAttribute()] bool Opened);
    
    /// <summary>
    /// Handler type for OnRING, DispId 4, which takes no arguments. It is the only event with an
    /// empty parameter list. SetRING on IVSPortAx takes a bool, but this notification carries no
    /// level, so a handler learns only that the event fired. Adding a parameter here would break
    /// its match with the event method.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVSPortAxEvents_OnRINGEventHandler();
    
    /// <summary>
    /// Handler type for OnRTS, DispId 3, with one bool named Rts. As with DTR, IVSPortAx has no
    /// dedicated RTS setter. SetWiring takes Rts as an int, so the event's bool and that argument
    /// differ in type. The delegate keeps the event method's single-bool signature.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVSPortAxEvents_OnRTSEventHandler([System.Runtime.InteropServices.InAttribute()] bool Rts);
    
    /// <summary>
    /// Handler type for OnRxChar, DispId 1, with one int named Count. It is the first method of the
    /// event interface. Its type matches the Count arguments on the reading side of IVSPortAx: Read
    /// takes Count by ref as an in-out int, and ReadArray takes it by value. The declarations
    /// themselves tie the three together only by type and name.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVSPortAxEvents_OnRxCharEventHandler([System.Runtime.InteropServices.InAttribute()] int Count);
    
    /// <summary>
    /// Handler type for OnSpecialChars, DispId 9, with six ints in the order EofChar, ErrorChar,
    /// BreakChar, EventChar, XOnChar, XOffChar. Each character arrives as a 32-bit int rather than
    /// as char or byte, so any narrowing is left to the handler. With six parameters of one type,
    /// the order is the only thing that tells them apart, so it must stay identical to the event
    /// method's.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVSPortAxEvents_OnSpecialCharsEventHandler(
                [System.Runtime.InteropServices.InAttribute()] int EofChar, 
                [System.Runtime.InteropServices.InAttribute()] int ErrorChar, 
                [System.Runtime.InteropServices.InAttribute()] int BreakChar, 
                [System.Runtime.InteropServices.InAttribute()] int EventChar, 
                [System.Runtime.InteropServices.InAttribute()] int XOnChar, 
                [System.Runtime.InteropServices.InAttribute()] int XOffChar);
    
    /// <summary>
    /// Handler type for OnTimeouts, DispId 6, with five ints. Their names and order are the same as
    /// the parameters of SetTimeouts (DispId 14) on IVSPortAx: ReadIntervalTimeout,
    /// ReadTotalTimeoutMultiplier, ReadTotalTimeoutConstant, WriteTotalTimeoutMultiplier,
    /// WriteTotalTimeoutConstant. A handler can therefore pass the arguments it receives straight
    /// to SetTimeouts position by position. Changing the order in either place would break that
    /// match without a compile error.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVSPortAxEvents_OnTimeoutsEventHandler(
                [System.Runtime.InteropServices.InAttribute()] int ReadIntervalTimeout, 
                [System.Runtime.InteropServices.InAttribute()] int ReadTotalTimeoutMultiplier, 
                [System.Runtime.InteropServices.InAttribute()] int ReadTotalTimeoutConstant, 
                [System.Runtime.InteropServices.InAttribute()] int WriteTotalTimeoutMultiplier, 
                [System.Runtime.InteropServices.InAttribute()] int WriteTotalTimeoutConstant);
    
    /// <summary>
    ///_IVSPortAxEvents
    ///</summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.GuidAttribute("63BFB825-3877-46BB-99D3-47084EDCF250")]
    public interface _IVSPortAxEvents
    {
        
        /// <summary>
        ///OnRxChar 事件
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void OnRxChar([System.Runtime.InteropServices.InAttribute()] int Count);
        
        /// <summary>
        ///OnDTR 事件
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void OnDTR([System.Runtime.InteropServices.InAttribute()] bool Dtr);
        
        /// <summary>
        ///OnRTS 事件
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        void OnRTS([System.Runtime.InteropServices.InAttribute()] bool Rts);
        
        /// <summary>
        ///OnRING 事件
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        void OnRING();
        
        /// <summary>
        ///OnOpenClose 事件
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        void OnOpenClose([System.Runtime.InteropServices.InAttribute()] bool Opened);
        
        /// <summary>
        ///OnTimeouts 事件
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        void OnTimeouts(
                    [System.Runtime.InteropServices.InAttribute()] int ReadIntervalTimeout, 
                    [System.Runtime.InteropServices.InAttribute()] int ReadTotalTimeoutMultiplier, 
                    [System.Runtime.InteropServices.InAttribute()] int ReadTotalTimeoutConstant, 
                    [System.Runtime.InteropServices.InAttribute()] int WriteTotalTimeoutMultiplier, 
                    [System.Runtime.InteropServices.InAttribute()] int WriteTotalTimeoutConstant);
        
        /// <summary>
        ///OnLineControl 事件
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        void OnLineControl(
                    [System.Runtime.InteropServices.InAttribute()] int StopBits, 
                    [System.Runtime.InteropServices.InAttribute()] int Parity, 
                    [System.Runtime.InteropServices.InAttribute()] int WordLength);
        
        /// <summary>
        ///OnHandflow 事件
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        void OnHandflow(
                    [System.Runtime.InteropServices.InAttribute()] int ControlHandShake, 
                    [System.Runtime.InteropServices.InAttribute()] int FlowReplace, 
                    [System.Runtime.InteropServices.InAttribute()] int XOnLimit, 
                    [System.Runtime.InteropServices.InAttribute()] int XOffLimit);
        
        /// <summary>
        ///OnSpecialChars 事件
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        void OnSpecialChars(
                    [System.Runtime.InteropServices.InAttribute()] int EofChar, 
                    [System.Runtime.InteropServices.InAttribute()] int ErrorChar, 
                    [System.Runtime.InteropServices.InAttribute()] int BreakChar, 
                    [System.Runtime.InteropServices.InAttribute()] int EventChar, 
                    [System.Runtime.InteropServices.InAttribute()] int XOnChar, 
                    [System.Runtime.InteropServices.InAttribute()] int XOffChar);
        
        /// <summary>
        ///OnBaudRate 事件
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        void OnBaudRate([System.Runtime.InteropServices.InAttribute()] int Baudrate);
        
        /// <summary>
        ///OnEvent 事件
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        void OnEvent([System.Runtime.InteropServices.InAttribute()] int EvtMask);
        
        /// <summary>
        ///OnBreak 事件
        ///</summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        void OnBreak([System.Runtime.InteropServices.InAttribute()] bool bBreak);
    }
}
