/*
 * Numbers ten status slots, 0 to 9, as ushort constants.
 */
namespace DORRETIX
{
	/// <summary>
	/// Summary description for StatusIndexes.
	/// </summary>
	public class StatusIndexes
	{
		public const ushort NUM_COM			= 0 ;
		public const ushort ESTADO_COM		= 1 ;
		public const ushort TX				= 2 ;
		public const ushort RX				= 3 ;
		public const ushort DTR				= 4 ;
		public const ushort DSR				= 5 ;
		public const ushort DCD				= 6 ;
		public const ushort RTS				= 7 ;
		public const ushort CTS				= 8 ;
		public const ushort ESTADO_SOCKET	= 9 ;
		/// <summary>
		/// Equals the slot count, one past ESTADO_SOCKET, so it can size an array indexed by the
		/// constants above.
		/// </summary>
		public const ushort MAX_ESTADOS		= 10 ;
	}
}
