/*
 * Holds fixed Spanish texts as public string constants for serial-line signals, name resolution,
 * virtual-port state and connection progress. Being const, each value is copied into callers when
 * they compile, so a change needs those callers rebuilt.
 */
namespace DORRETIX
{
	/// <summary>
	/// Summary description for LogMessages.
	/// </summary>
	public class LogMessages
	{
	
		/// <summary>
		/// Constants that end in a colon and a space carry no value of their own and read as labels
		/// to be followed by one.
		/// </summary>
		public const string BAUDRATE	= "BaudRate: ";
		public const string HANDFLOW	= "Control de fujo: ";
		public const string LINECONTROL = "Linea de Control: ";
		public const string RING		= "Se detecta RING";
		public const string RTS			= "RTS: ";
		public const string DTR			= "DTR: ";
		public const string TIMEOUT		= "Time out: ";
		public const string BREAK		= "BREAK: ";
		public const string WAIT_DNS	= "Esperando la Resolucion de la direccion destino."	;
		public const string DNS_RESOLVE	= "Resolviendo direccion de host destino..."		;
		public const string DNS_OK		= "Host Destino resuelto."							;
		public const string COM_ABIERTO		= "Puerto Virtual:ABIERTO"							;
		public const string COM_CERRADO		= "Puerto Virtual:CERRADO"							;
		public const string COM_BLOQUEADO	= "Puerto Virtual:BLOQUEADO ,Hay mas Conexiones que las permitidas por la licencia.";
		public const string CONECTANDO		= "CONECTANDO..."									;
		public const string CONECTADO		= "La CONEXION fué exitosa!!!"						;
		public const string DESCONECTANDO	= "DESCONECTANDO..."									;
		public const string REINTENTO		= "Reintentando conexion..."						;
		public const string CIERRE_SERVIDOR	= "Se ha cerrado en forma prolija el servidor. Se cierra el Socket.";
		/// <summary>
		/// RX and TX hold only a direction marker plus a space, with no words, so the text after
		/// them stands alone.
		/// </summary>
		public const string RX				= "<< ";
		public const string TX				= ">> ";
		public const string ERROR			= "Error: ";
		/// <summary>
		/// Unlike RTS, DTR and CTS, the DCD and DSR states have fixed On and Off texts rather than
		/// a prefix.
		/// </summary>
		public const string DCD_ON			= "DCD: On";
		public const string DCD_OFF			= "DCD: Off";
		public const string DSR_ON			= "DSR: On";
		public const string DSR_OFF			= "DSR: Off";
		public const string CTS				= "CTS: ";
	}
}
