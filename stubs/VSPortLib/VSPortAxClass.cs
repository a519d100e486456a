// STAND-IN: replaces the virtual-serial-port driver and its ActiveX control (VSPortLib), which
// can't run here (a Windows device driver; under Mono `new` of the ComImport class throws). It
// builds under the same assembly name (Interop.VSPortLib) and namespace, with only the types and
// members that DORRETIX calls. Each port COMn is a TCP listener on 127.0.0.1 at the base port of
// the environment variable VSPORT_BASE (20000 when unset) plus n: the first client that connects
// is the serial application opening the port, what it sends is what the application writes, what
// the program writes goes to it, and its disconnect closes the port. Line notifications that a
// socket can't carry are not raised, except RTS by RaiseOnRTS, for tests only.
namespace VSPortLib
{
	using System;
	using System.Collections.Generic;
	using System.Net;
	using System.Net.Sockets;
	using System.Threading;

	public delegate void _IVSPortAxEvents_OnRxCharEventHandler(int Count);
	public delegate void _IVSPortAxEvents_OnDTREventHandler(bool Dtr);
	public delegate void _IVSPortAxEvents_OnRTSEventHandler(bool Rts);
	public delegate void _IVSPortAxEvents_OnRINGEventHandler();
	public delegate void _IVSPortAxEvents_OnOpenCloseEventHandler(bool Opened);
	public delegate void _IVSPortAxEvents_OnTimeoutsEventHandler(int ReadIntervalTimeout, int ReadTotalTimeoutMultiplier, int ReadTotalTimeoutConstant, int WriteTotalTimeoutMultiplier, int WriteTotalTimeoutConstant);
	public delegate void _IVSPortAxEvents_OnLineControlEventHandler(int StopBits, int Parity, int WordLength);
	public delegate void _IVSPortAxEvents_OnHandflowEventHandler(int ControlHandShake, int FlowReplace, int XOnLimit, int XOffLimit);
	public delegate void _IVSPortAxEvents_OnBaudRateEventHandler(int Baudrate);
	public delegate void _IVSPortAxEvents_OnBreakEventHandler(bool bBreak);

	public class VSPortAxClass
	{
		// Ports that exist in this process, in the order they were created.
		private static readonly List<VSPortAxClass> puertos = new List<VSPortAxClass>();

		private string nombre;
		private TcpListener listener;
		private TcpClient aplicacion;
		private readonly Queue<byte> escritos = new Queue<byte>();

		public bool Dsr, Dcd, Cts, StrictBaudrate;

		// A socket carries no line notifications: most of these events are never raised.
#pragma warning disable 0067
		public event _IVSPortAxEvents_OnRxCharEventHandler OnRxChar;
		public event _IVSPortAxEvents_OnDTREventHandler OnDTR;
		public event _IVSPortAxEvents_OnRTSEventHandler OnRTS;
		public event _IVSPortAxEvents_OnRINGEventHandler OnRING;
		public event _IVSPortAxEvents_OnOpenCloseEventHandler OnOpenClose;
		public event _IVSPortAxEvents_OnTimeoutsEventHandler OnTimeouts;
		public event _IVSPortAxEvents_OnLineControlEventHandler OnLineControl;
		public event _IVSPortAxEvents_OnHandflowEventHandler OnHandflow;
		public event _IVSPortAxEvents_OnBaudRateEventHandler OnBaudRate;
		public event _IVSPortAxEvents_OnBreakEventHandler OnBreak;
#pragma warning restore 0067

		private static int PuertoBase
		{
			get
			{
				string valor = Environment.GetEnvironmentVariable("VSPORT_BASE");
				return String.IsNullOrEmpty(valor) ? 20000 : Convert.ToInt32(valor, 10);
			}
		}

		public bool CreatePort(string PortName)
		{
			int numero;
			if(listener != null || !PortName.StartsWith("COM") || !Int32.TryParse(PortName.Substring(3), out numero)) return false;
			lock(puertos)
			{
				if(puertos.Exists(p => p.nombre == PortName)) return false;
				try
				{
					listener = new TcpListener(IPAddress.Loopback, PuertoBase + numero);
					listener.Start();
				}
				catch(SocketException)
				{
					listener = null;
					return false;
				}
				nombre = PortName;
				puertos.Add(this);
			}
			new Thread(Escuchar) { IsBackground = true }.Start(listener);
			return true;
		}

		public bool Delete()
		{
			lock(puertos)
			{
				if(listener == null) return false;
				listener.Stop();
				listener = null;
				if(aplicacion != null) aplicacion.Close();
				puertos.Remove(this);
				return true;
			}
		}

		public string EnumVirtualPort(int NumberPort)
		{
			lock(puertos) return (NumberPort >= 0 && NumberPort < puertos.Count) ? puertos[NumberPort].nombre : "";
		}

		// Takes up to Count of the bytes that the application wrote.
		public object ReadArray(int Count)
		{
			lock(escritos)
			{
				byte[] datos = new byte[Math.Min(Count, escritos.Count)];
				for(int i = 0; i < datos.Length; i++) datos[i] = escritos.Dequeue();
				return datos;
			}
		}

		// Sends the bytes to the application; 0 when the port is not open.
		public int WriteArray(object Buffer)
		{
			byte[] datos = (byte[])Buffer;
			TcpClient cliente = aplicacion;
			if(cliente == null) return 0;
			try
			{
				cliente.GetStream().Write(datos, 0, datos.Length);
				return datos.Length;
			}
			catch(Exception)
			{
				return 0;
			}
		}

		public bool SetDSR(bool Dsr) { this.Dsr = Dsr; return true; }
		public bool SetDCD(bool Dcd) { this.Dcd = Dcd; return true; }
		public bool SetCTS(bool Cts) { this.Cts = Cts; return true; }
		public bool SetStrictBaudrate(bool StrictBaudrate) { this.StrictBaudrate = StrictBaudrate; return true; }

		public void RaiseOnRTS(bool Rts) { if(OnRTS != null) OnRTS(Rts); }

		// Accepts the application; a client that connects while the port is open is turned away.
		private void Escuchar(object escucha)
		{
			try
			{
				while(true)
				{
					TcpClient cliente = ((TcpListener)escucha).AcceptTcpClient();
					if(aplicacion != null)
						cliente.Close();
					else
					{
						aplicacion = cliente;
						new Thread(Atender) { IsBackground = true }.Start(cliente);
					}
				}
			}
			catch(Exception)
			{
				// Delete stopped the listener.
			}
		}

		private void Atender(object objeto)
		{
			TcpClient cliente = (TcpClient)objeto;
			if(OnOpenClose != null) OnOpenClose(true);
			byte[] datos = new byte[4096];
			int leidos, cantidad;
			try
			{
				while((leidos = cliente.GetStream().Read(datos, 0, datos.Length)) > 0)
				{
					lock(escritos)
					{
						for(int i = 0; i < leidos; i++) escritos.Enqueue(datos[i]);
						cantidad = escritos.Count;
					}
					if(OnRxChar != null) OnRxChar(cantidad);
				}
			}
			catch(Exception)
			{
				// The application or Delete closed the connection.
			}
			cliente.Close();
			lock(escritos) escritos.Clear();
			if(OnOpenClose != null) OnOpenClose(false);
			aplicacion = null;
		}
	}
}
