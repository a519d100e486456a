using System;
using System.Windows.Forms;

namespace DORRETIX
{
	/// <summary>
	/// Summary description for global.
	/// </summary>
	
	public class global
	{
		#region Constructor 
		public global()
		{
		}
		#endregion

		#region Constantes
		/// <summary>
		/// Cantidad de Coms disponibles para usar.
		/// </summary>
		public const int MAX_COM = 256 ;

		/// <summary>
		/// This starts with a backslash and has no drive, so it has to be joined to a base folder
		/// before use.
		/// </summary>
		public const string PATH_AYUDA = @"\Ayuda\AyudaDorretix.chm";

		/// <summary>
		/// A fixed message code kept as an integer constant.
		/// </summary>
		public const Int32 RF_TESTMESSAGE	= 0xA0A3 ; 
		#endregion 
	}
}
