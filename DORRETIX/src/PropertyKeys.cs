/*
 * Names small short values used as keys and as setting states.
 */
namespace DORRETIX
{
	/// <summary>
	/// Summary description for PropertyKeys.
	/// </summary>
	public class PropertyKeys
	{
		public const short COM = 0 ;
		public const short DIRHOST = 1;
		public const short PUERTO = 2;
		public const short RECUPERAR = 3 ; 
		public const short DCD = 4 ; 
		public const short DSR = 5 ;
		public const short DATOS = 6 ; 
		public const short STRICTBAUD = 7 ; 

		/// <summary>
		/// These reuse 0 to 2, so they equal COM, DIRHOST and PUERTO numerically.
		/// </summary>
		public const short ON		= 0 ; 
		public const short OFF		= 1 ; 
		public const short SEGUIR	= 2 ; 

	}
}
