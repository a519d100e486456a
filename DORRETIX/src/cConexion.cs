/*
 * Bridges one virtual COM port to a TCP host in both directions. CrearCom creates the port and
 * subscribes to its events. When an application opens the port, Abrir counts it against a license
 * limit shared by every instance and starts a background thread in Conectar; that thread resolves
 * the host, connects, flushes data held while connecting, and then relays host data to the port in
 * Recibir. Bytes the application writes arrive in puerto_OnRxChar and are sent, held or dropped.
 * The sesion counter ties each thread to one opening, and a 500 ms timer publishes status
 * snapshots through OnEstadoChanging.
 */
namespace DORRETIX
{
	using System;
	using System.Net;
	using System.Net.Sockets;
	using System.Threading;
	using VSPortLib;

	/// <summary>
	/// Redirige un puerto COM virtual a su host TCP y de vuelta.
	/// </summary>
	public class cConexion
	{
		#region Constantes
		/// <summary>
		/// Also sets the chunk size Recibir reads from the socket.
		/// </summary>
		private const int TAMAÑO_BUFFER		= 4096;	// datos guardados antes de conectar
		private const int PAUSA_REINTENTO	= 2000;	// milisegundos entre reintentos
		private const string ABIERTO		= "Abierto";
		private const string CERRADO		= "Cerrado";
		private const string BLOQUEADO		= "Bloqueado";
		private const string DESCONECTADO	= "Desconectado";
		private const string RESOLVIENDO	= "Resolviendo";
		private const string CONECTANDO		= "Conectando";
		private const string CONECTADO		= "Conectado";
		#endregion

		#region Propiedades de la Clase
		// Puertos abiertos y redirigidos entre todas las conexiones, limitados por la licencia
		private static int comsAbiertos = 0;
		/// <summary>
		/// Guards comsAbiertos, which every instance reads and changes from its own event calls.
		/// </summary>
		private static readonly object bloqueo = new object();

		private cPropiedades propiedades;
		private VSPortAxClass puerto;
		private Socket socket;
		/// <summary>
		/// Its lock is also taken while Conectar publishes the new socket. New writes therefore
		/// wait until the held data has been sent first, and bytes are not reordered.
		/// </summary>
		private cBuffer bufferEspera = new cBuffer(TAMAÑO_BUFFER);
		/// <summary>
		/// A Windows Forms timer raises Tick on the thread that runs the message loop, so status
		/// events reach the UI thread.
		/// </summary>
		private System.Windows.Forms.Timer timerEstados = new System.Windows.Forms.Timer();
		private bool isAbierto, isBloqueado, isDTR, isDSR, isDCD, isRTS, isCTS;
		/// <summary>
		/// Written by the connect thread and read by the port handlers and the timer, hence
		/// volatile.
		/// </summary>
		private volatile string estadoSocket = DESCONECTADO;
		// Cambia en cada apertura y cierre: los hilos de una apertura anterior terminan
		private volatile int sesion = 0;
		private long bytesTX, bytesRX;
		#endregion

		#region Constructor de la Clase
		/// <summary>
		/// Guarda las propiedades recibidas, que cPrincipal sigue editando: cada conexion usa los
		/// valores del momento.
		/// </summary>
		public cConexion(cPropiedades propiedades)
		{
			this.propiedades = propiedades;
			// The timer stays off until ActivarEventosEstados(true).
			timerEstados.Interval = 500;
			timerEstados.Tick += new EventHandler(timerEstados_Tick);
		}
		#endregion

		#region Eventos
		public event Conex_EventHandler OnEventLogging;
		public event Conex_EventHandler OnEstadoChanging;

		private void Log(string mensaje)
		{
			if(OnEventLogging != null) OnEventLogging(this, new cConexEventArgs(mensaje));
		}
		#endregion

		/// <summary>
		/// Numero del puerto: COM5 da 5.
		/// </summary>
		public ushort iCom
		{
			// Remove(0, 3) drops the first three characters. A name whose rest is not decimal
			// digits throws FormatException.
			get {return Convert.ToUInt16(propiedades.Com.Remove(0, 3), 10);}
		}

		#region Puerto virtual
		public bool CrearCom()
		{
			// Handlers are attached before CreatePort, so they are in place as soon as the port
			// exists.
			puerto = new VSPortAxClass();
			puerto.OnOpenClose += new _IVSPortAxEvents_OnOpenCloseEventHandler(puerto_OnOpenClose);
			puerto.OnRxChar += new _IVSPortAxEvents_OnRxCharEventHandler(puerto_OnRxChar);
			puerto.OnDTR += new _IVSPortAxEvents_OnDTREventHandler(puerto_OnDTR);
			puerto.OnRTS += new _IVSPortAxEvents_OnRTSEventHandler(puerto_OnRTS);
			puerto.OnRING += new _IVSPortAxEvents_OnRINGEventHandler(puerto_OnRING);
			puerto.OnBaudRate += new _IVSPortAxEvents_OnBaudRateEventHandler(puerto_OnBaudRate);
			puerto.OnLineControl += new _IVSPortAxEvents_OnLineControlEventHandler(puerto_OnLineControl);
			puerto.OnHandflow += new _IVSPortAxEvents_OnHandflowEventHandler(puerto_OnHandflow);
			puerto.OnTimeouts += new _IVSPortAxEvents_OnTimeoutsEventHandler(puerto_OnTimeouts);
			puerto.OnBreak += new _IVSPortAxEvents_OnBreakEventHandler(puerto_OnBreak);

			if(!puerto.CreatePort(propiedades.Com)) return false;
			puerto.SetStrictBaudrate(propiedades.StrictBaudRate);
			// With forzar true, DSR and DCD are pushed to the new port even when the computed
			// values already equal isDSR and isDCD, for example both false with emulation OFF.
			ActualizarLineas(true);
			return true;
		}

		/// <summary>
		/// Un puerto abierto por una aplicacion no se elimina.
		/// </summary>
		public bool DeleteCOM()
		{
			// isAbierto is set by Abrir even for a blocked opening, so a blocked port also cannot
			// be deleted while open.
			if(isAbierto) return false;
			CerrarSocket(socket);
			timerEstados.Enabled = false;
			return puerto.Delete();
		}

		private void puerto_OnOpenClose(bool Opened)
		{
			// Exceptions are logged here so they do not travel back into the control's event call.
			try
			{
				if(Opened)
					Abrir();
				else
					Cerrar();
			}
			catch(Exception ex)
			{
				Log(LogMessages.ERROR + ex.Message);
			}
		}

		private void Abrir()
		{
			bytesTX = 0;
			bytesRX = 0;
			bufferEspera.Length = 0;
			isAbierto = true;
			// The check and the increment share one lock, so two ports opening together cannot
			// both take the last slot. Example: with a limit of 2 and comsAbiertos at 2, the port
			// is blocked and the count stays at 2.
			lock(bloqueo)
			{
				isBloqueado = comsAbiertos >= cClave.Validar();
				if(!isBloqueado) comsAbiertos++;
			}
			// A blocked port stays open for the application but never connects. OnRxChar drops its
			// data, and the status shows Bloqueado.
			if(isBloqueado)
			{
				Log(LogMessages.COM_BLOQUEADO);
				return;
			}
			Log(LogMessages.COM_ABIERTO);
			// The thread receives the new value. Example: sesion goes from 4 to 5 and the thread
			// keeps 5; Cerrar later makes it 6, and the thread's loop ends.
			sesion++;
			new Thread(new ParameterizedThreadStart(Conectar)) {IsBackground = true}.Start(sesion);
		}

		private void Cerrar()
		{
			isAbierto = false;
			// Changed before the socket is closed, so the connect thread treats the closure as its
			// own end: no error log, no server-closed log, no retry.
			sesion++;
			// Only unblocked openings were counted in Abrir, so only they give the slot back.
			if(!isBloqueado)
			{
				lock(bloqueo) comsAbiertos--;
				Log(LogMessages.DESCONECTANDO);
				CerrarSocket(socket);
			}
			isBloqueado = false;
			Log(LogMessages.COM_CERRADO);
		}

		/// <summary>
		/// Lo que escribe la aplicacion va al host; sin conexion se guarda (Datos) o se descarta.
		/// </summary>
		private void puerto_OnRxChar(int Count)
		{
			try
			{
				// The bytes are read before the blocked check, so they are taken from the port
				// even when they are discarded.
				byte[] datos = (byte[])puerto.ReadArray(Count);
				if(isBloqueado || datos.Length == 0) return;
				lock(bufferEspera)
				{
					if(estadoSocket == CONECTADO)
						Enviar(datos);
					else
					{
						if(estadoSocket == RESOLVIENDO) Log(LogMessages.WAIT_DNS);
						// With Datos off, whatever the application writes before the connection is
						// up is lost.
						if(propiedades.Datos) bufferEspera.Buffer = datos;
					}
				}
			}
			catch(Exception ex)
			{
				Log(LogMessages.ERROR + ex.Message);
			}
		}
		#endregion

		#region Lineas de control
		private static string OnOff(bool valor) {return valor ? "On" : "Off";}

		private void puerto_OnDTR(bool Dtr)
		{
			isDTR = Dtr;
			Log(LogMessages.DTR + OnOff(Dtr));
		}

		// CTS responde a RTS
		private void puerto_OnRTS(bool Rts)
		{
			isRTS = Rts;
			Log(LogMessages.RTS + OnOff(Rts));
			// CTS echoes RTS, so an application that raises RTS and waits for CTS can proceed.
			puerto.SetCTS(Rts);
			isCTS = Rts;
			Log(LogMessages.CTS + OnOff(Rts));
		}

		private void puerto_OnRING() {Log(LogMessages.RING);}

		private void puerto_OnBaudRate(int Baudrate) {Log(LogMessages.BAUDRATE + Baudrate);}

		private void puerto_OnLineControl(int StopBits, int Parity, int WordLength)
		{
			Log(LogMessages.LINECONTROL + StopBits + ", " + Parity + ", " + WordLength);
		}

		private void puerto_OnHandflow(int ControlHandShake, int FlowReplace, int XOnLimit, int XOffLimit)
		{
			Log(LogMessages.HANDFLOW + ControlHandShake + ", " + FlowReplace + ", " + XOnLimit + ", " + XOffLimit);
		}

		private void puerto_OnTimeouts(int ReadIntervalTimeout, int ReadTotalTimeoutMultiplier, int ReadTotalTimeoutConstant, int WriteTotalTimeoutMultiplier, int WriteTotalTimeoutConstant)
		{
			Log(LogMessages.TIMEOUT + ReadIntervalTimeout + ", " + ReadTotalTimeoutMultiplier + ", " + ReadTotalTimeoutConstant + ", " +
				WriteTotalTimeoutMultiplier + ", " + WriteTotalTimeoutConstant);
		}

		private void puerto_OnBreak(bool bBreak) {Log(LogMessages.BREAK + OnOff(bBreak));}

		/// <summary>
		/// DSR y DCD segun su emulacion: ON, OFF o SEGUIR la conexion TCP. Cada cambio se fija en
		/// el puerto; forzar los fija aunque no cambien.
		/// </summary>
		private void ActualizarLineas(bool forzar)
		{
			// Example: DSR set to SEGUIR and DCD set to ON while not connected gives dsr false and
			// dcd true.
			bool conectado = estadoSocket == CONECTADO;
			bool dsr = propiedades.DSR == PropertyKeys.ON || (propiedades.DSR == PropertyKeys.SEGUIR && conectado);
			bool dcd = propiedades.DCD == PropertyKeys.ON || (propiedades.DCD == PropertyKeys.SEGUIR && conectado);
			if(forzar || dsr != isDSR)
			{
				puerto.SetDSR(dsr);
				isDSR = dsr;
				Log(dsr ? LogMessages.DSR_ON : LogMessages.DSR_OFF);
			}
			if(forzar || dcd != isDCD)
			{
				puerto.SetDCD(dcd);
				isDCD = dcd;
				Log(dcd ? LogMessages.DCD_ON : LogMessages.DCD_OFF);
			}
		}
		#endregion

		#region Socket
		/// <summary>
		/// Conecta con el host y recibe hasta que se cierra; con Recuperar reintenta mientras el
		/// puerto siga abierto.
		/// </summary>
		private void Conectar(object objeto)
		{
			int miSesion = (int)objeto;
			// The loop ends as soon as Abrir or Cerrar changes sesion.
			while(miSesion == sesion)
			{
				Socket nuevo = null;
				try
				{
					estadoSocket = RESOLVIENDO;
					Log(LogMessages.DNS_RESOLVE);
					// This call can block; meanwhile the state is RESOLVIENDO, so writes from the
					// application log WAIT_DNS.
					IPAddress[] direcciones = Dns.GetHostAddresses(propiedades.DirHost);
					Log(LogMessages.DNS_OK);
					estadoSocket = CONECTANDO;
					Log(LogMessages.CONECTANDO);
					nuevo = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
					nuevo.Connect(direcciones, propiedades.Puerto);
					// If the port closed or reopened during the connect, the socket is dropped
					// without being published.
					if(miSesion != sesion)
					{
						nuevo.Close();
						break;
					}
					lock(bufferEspera)
					{
						socket = nuevo;
						estadoSocket = CONECTADO;
						Log(LogMessages.CONECTADO);
						if(!bufferEspera.IsEmpty) Enviar(bufferEspera.Buffer);
					}
					// Runs after the state becomes CONECTADO, so lines set to SEGUIR turn on.
					ActualizarLineas(false);
					// Blocks until the host closes the connection. If Cerrar closes the socket
					// instead, Receive throws and the catch handles it.
					Recibir(nuevo);
					if(miSesion == sesion) Log(LogMessages.CIERRE_SERVIDOR);
				}
				catch(Exception ex)
				{
					if(miSesion == sesion) Log(LogMessages.ERROR + ex.Message);
				}
				// nuevo is null when resolution or socket creation failed. Otherwise, when it is
				// the current socket, CerrarSocket also resets the state and the lines.
				CerrarSocket(nuevo);
				// A retry happens only when Recuperar is set and this thread still owns the
				// current opening.
				if(miSesion != sesion || !propiedades.Recuperar) break;
				Log(LogMessages.REINTENTO);
				Thread.Sleep(PAUSA_REINTENTO);
			}
		}

		// Lo que envia el host va al puerto, hasta que lo cierra (0 bytes)
		private void Recibir(Socket s)
		{
			byte[] buffer = new byte[TAMAÑO_BUFFER];
			int leidos;
			while((leidos = s.Receive(buffer)) > 0)
			{
				// Copied to the exact length, so WriteArray gets only the bytes received.
				byte[] datos = new byte[leidos];
				Array.Copy(buffer, datos, leidos);
				puerto.WriteArray(datos);
				bytesRX += leidos;
				Log(LogMessages.RX + Texto(datos));
			}
		}

		private void Enviar(byte[] datos)
		{
			// Both callers hold the bufferEspera lock, so sends never interleave.
			socket.Send(datos);
			bytesTX += datos.Length;
			Log(LogMessages.TX + Texto(datos));
		}

		private void CerrarSocket(Socket s)
		{
			if(s == null) return;
			// Only the current socket resets the state. A socket from an older opening closing
			// late leaves a newer connection untouched.
			if(s == socket)
			{
				socket = null;
				estadoSocket = DESCONECTADO;
				ActualizarLineas(false);
			}
			s.Close();
		}

		// Un caracter por byte
		private static string Texto(byte[] datos)
		{
			// Code page 28591 is ISO-8859-1, which maps each byte 0–255 to a character, so the log
			// text never loses a byte.
			return System.Text.Encoding.GetEncoding(28591).GetString(datos);
		}
		#endregion

		#region Estados
		public void ActivarEventosEstados(bool activar)
		{
			timerEstados.Enabled = activar;
		}

		private void timerEstados_Tick(object sender, EventArgs e)
		{
			string[] estado = new string[StatusIndexes.MAX_ESTADOS];
			estado[StatusIndexes.NUM_COM]		= propiedades.Com;
			// Bloqueado takes precedence over Abierto; line states are reported as "1" or "0".
			estado[StatusIndexes.ESTADO_COM]	= isBloqueado ? BLOQUEADO : (isAbierto ? ABIERTO : CERRADO);
			estado[StatusIndexes.TX]			= Convert.ToString(bytesTX);
			estado[StatusIndexes.RX]			= Convert.ToString(bytesRX);
			estado[StatusIndexes.DTR]			= isDTR ? "1" : "0";
			estado[StatusIndexes.DSR]			= isDSR ? "1" : "0";
			estado[StatusIndexes.DCD]			= isDCD ? "1" : "0";
			estado[StatusIndexes.RTS]			= isRTS ? "1" : "0";
			estado[StatusIndexes.CTS]			= isCTS ? "1" : "0";
			estado[StatusIndexes.ESTADO_SOCKET]	= estadoSocket;
			if(OnEstadoChanging != null) OnEstadoChanging(this, new cConexEventArgs(estado));
		}
		#endregion
	}
}
