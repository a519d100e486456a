/*
 * Declares the COM surface of the virtual port control: the coclass interface, its event
 * interface, and the event members of VSPortAxClass. Event wiring is done by hand. Adding a
 * handler through _IVSPortAxEvents_EventProvider stores it in the dispatch-id slot of a single
 * sink object, advising the control's connection point with the first handler. The control then
 * calls the sink's methods by dispatch id, and each method invokes the handlers in its slot.
 * Removing the last handler unadvises the sink.
 */
namespace VSPortLib
{
	using System;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;

	/// <summary>
	/// Coclass interface of the control: its methods and the events the program subscribes to.
	/// </summary>
	[ComImport]
	[Guid("49CD4B3F-7BB6-4952-BA69-158CF9B03EA6")]
	[CoClass(typeof(VSPortAxClass))]
	public interface VSPortAx : IVSPortAx, _IVSPortAxEvents_Event
	{
	}

	/// <summary>
	/// Events of _IVSPortAxEvents; the runtime connects them through _IVSPortAxEvents_EventProvider.
	/// </summary>
	[ComVisible(false)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComEventInterface(typeof(_IVSPortAxEvents), typeof(_IVSPortAxEvents_EventProvider))]
	public interface _IVSPortAxEvents_Event
	{
		/// <summary>
		/// Each event here maps to a fixed dispatch-id slot in the event provider.
		/// </summary>
		event _IVSPortAxEvents_OnRxCharEventHandler OnRxChar;
		event _IVSPortAxEvents_OnDTREventHandler OnDTR;
		event _IVSPortAxEvents_OnRTSEventHandler OnRTS;
		event _IVSPortAxEvents_OnRINGEventHandler OnRING;
		event _IVSPortAxEvents_OnOpenCloseEventHandler OnOpenClose;
		event _IVSPortAxEvents_OnTimeoutsEventHandler OnTimeouts;
		event _IVSPortAxEvents_OnLineControlEventHandler OnLineControl;
		event _IVSPortAxEvents_OnHandflowEventHandler OnHandflow;
		event _IVSPortAxEvents_OnBaudRateEventHandler OnBaudRate;
		event _IVSPortAxEvents_OnBreakEventHandler OnBreak;
	}

	public partial class VSPortAxClass
	{
		/// <summary>
		/// Declared extern, so no C# body is given for these events here.
		/// </summary>
		public virtual extern event _IVSPortAxEvents_OnRxCharEventHandler OnRxChar;
		public virtual extern event _IVSPortAxEvents_OnDTREventHandler OnDTR;
		public virtual extern event _IVSPortAxEvents_OnRTSEventHandler OnRTS;
		public virtual extern event _IVSPortAxEvents_OnRINGEventHandler OnRING;
		public virtual extern event _IVSPortAxEvents_OnOpenCloseEventHandler OnOpenClose;
		public virtual extern event _IVSPortAxEvents_OnTimeoutsEventHandler OnTimeouts;
		public virtual extern event _IVSPortAxEvents_OnLineControlEventHandler OnLineControl;
		public virtual extern event _IVSPortAxEvents_OnHandflowEventHandler OnHandflow;
		public virtual extern event _IVSPortAxEvents_OnBaudRateEventHandler OnBaudRate;
		public virtual extern event _IVSPortAxEvents_OnBreakEventHandler OnBreak;
	}

	/// <summary>
	/// Connects the handlers to the control's connection point: one sink, advised on the first
	/// handler and unadvised when the last one is removed. Index i holds the handlers of dispatch id i.
	/// </summary>
	internal sealed class _IVSPortAxEvents_EventProvider : _IVSPortAxEvents_Event
	{
		private IConnectionPoint punto;
		private _IVSPortAxEvents_SinkHelper sink;
		/// <summary>
		/// The cookie returned by Advise is needed by Unadvise to detach the same sink.
		/// </summary>
		private int cookie;

		public _IVSPortAxEvents_EventProvider(object contenedor)
		{
			// The IID of the event interface selects the connection point. An object that does not
			// implement IConnectionPointContainer makes the cast throw InvalidCastException.
			Guid iid = typeof(_IVSPortAxEvents).GUID;
			((IConnectionPointContainer)contenedor).FindConnectionPoint(ref iid, out punto);
		}

		private void Agregar(int dispId, Delegate manejador)
		{
			// The lock makes sink creation and Advise happen once, even when handlers are added
			// from several threads.
			lock(this)
			{
				if(sink == null)
				{
					sink = new _IVSPortAxEvents_SinkHelper();
					punto.Advise(sink, out cookie);
				}
				// Delegate.Combine with a null slot just returns the handler.
				sink.Manejadores[dispId] = Delegate.Combine(sink.Manejadores[dispId], manejador);
			}
		}

		private void Quitar(int dispId, Delegate manejador)
		{
			lock(this)
			{
				if(sink == null) return;
				// Removing a handler that is not in the slot leaves the slot unchanged.
				sink.Manejadores[dispId] = Delegate.Remove(sink.Manejadores[dispId], manejador);
				// Example: after handlers are added for OnRxChar and OnDTR and both are removed,
				// every slot is null, so the sink is unadvised; the next Agregar builds a fresh
				// sink and advises again.
				if(Array.TrueForAll(sink.Manejadores, m => m == null))
				{
					punto.Unadvise(cookie);
					sink = null;
				}
			}
		}

		public event _IVSPortAxEvents_OnRxCharEventHandler OnRxChar { add { Agregar(1, value); } remove { Quitar(1, value); } }
		public event _IVSPortAxEvents_OnDTREventHandler OnDTR { add { Agregar(2, value); } remove { Quitar(2, value); } }
		public event _IVSPortAxEvents_OnRTSEventHandler OnRTS { add { Agregar(3, value); } remove { Quitar(3, value); } }
		public event _IVSPortAxEvents_OnRINGEventHandler OnRING { add { Agregar(4, value); } remove { Quitar(4, value); } }
		public event _IVSPortAxEvents_OnOpenCloseEventHandler OnOpenClose { add { Agregar(5, value); } remove { Quitar(5, value); } }
		public event _IVSPortAxEvents_OnTimeoutsEventHandler OnTimeouts { add { Agregar(6, value); } remove { Quitar(6, value); } }
		public event _IVSPortAxEvents_OnLineControlEventHandler OnLineControl { add { Agregar(7, value); } remove { Quitar(7, value); } }
		public event _IVSPortAxEvents_OnHandflowEventHandler OnHandflow { add { Agregar(8, value); } remove { Quitar(8, value); } }
		/// <summary>
		/// Ids 9 and 11 have no event here; the sink's OnSpecialChars and OnEvent, which sit at
		/// those places, invoke nothing.
		/// </summary>
		public event _IVSPortAxEvents_OnBaudRateEventHandler OnBaudRate { add { Agregar(10, value); } remove { Quitar(10, value); } }
		public event _IVSPortAxEvents_OnBreakEventHandler OnBreak { add { Agregar(12, value); } remove { Quitar(12, value); } }
	}

	/// <summary>
	/// Sink that the control calls by dispatch id; each call invokes the handlers kept for that id.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IVSPortAxEvents_SinkHelper : _IVSPortAxEvents
	{
		/// <summary>
		/// 13 slots so that index 12 is valid; slot 0 is never used.
		/// </summary>
		internal Delegate[] Manejadores = new Delegate[13];

		private void Lanzar(int dispId, params object[] args)
		{
			// DynamicInvoke is late-bound: a handler's exception arrives wrapped in
			// TargetInvocationException, and later handlers in the same slot do not run.
			if(Manejadores[dispId] != null) Manejadores[dispId].DynamicInvoke(args);
		}

		public void OnRxChar(int Count) { Lanzar(1, Count); }
		public void OnDTR(bool Dtr) { Lanzar(2, Dtr); }
		public void OnRTS(bool Rts) { Lanzar(3, Rts); }
		public void OnRING() { Lanzar(4); }
		public void OnOpenClose(bool Opened) { Lanzar(5, Opened); }
		public void OnTimeouts(int ReadIntervalTimeout, int ReadTotalTimeoutMultiplier, int ReadTotalTimeoutConstant, int WriteTotalTimeoutMultiplier, int WriteTotalTimeoutConstant)
		{ Lanzar(6, ReadIntervalTimeout, ReadTotalTimeoutMultiplier, ReadTotalTimeoutConstant, WriteTotalTimeoutMultiplier, WriteTotalTimeoutConstant); }
		public void OnLineControl(int StopBits, int Parity, int WordLength) { Lanzar(7, StopBits, Parity, WordLength); }
		public void OnHandflow(int ControlHandShake, int FlowReplace, int XOnLimit, int XOffLimit) { Lanzar(8, ControlHandShake, FlowReplace, XOnLimit, XOffLimit); }
		/// <summary>
		/// Empty, so special-character notifications are dropped.
		/// </summary>
		public void OnSpecialChars(int EofChar, int ErrorChar, int BreakChar, int EventChar, int XOnChar, int XOffChar) { }
		public void OnBaudRate(int Baudrate) { Lanzar(10, Baudrate); }
		/// <summary>
		/// Empty, so event-mask notifications are dropped.
		/// </summary>
		public void OnEvent(int EvtMask) { }
		public void OnBreak(bool bBreak) { Lanzar(12, bBreak); }
	}
}
