using System;
using System.Windows.Forms;
using DORRETIX;

namespace DORRETIX
{
	/// <summary>
	/// Summary description for cComsEventArgs.
	/// </summary>
	public class cComsEventArgs : System.EventArgs
	{
		#region Propiedades de la Clase 

		/// <summary>
		/// Array de valores Boleanos que indican los Coms puestos en el Servidor
		/// </summary>
		private bool[] com = new bool [DORRETIX.global.MAX_COM ] ;

		#endregion 

		#region Constructor de la Clase 

		/// <summary>
		/// Property Constructor vacio
		/// </summary>
		public cComsEventArgs ( )
		{
		}

		/// <summary>
		/// Property Constructor; Recibe un CheckedListBox y llena el campo com[] segun los tilde
		/// que tenga la lista
		/// </summary>
		/// <param name="lista"></param>
		public cComsEventArgs ( CheckedListBox lista )
		{
			// Index 0 stands for COM1, so com[n] holds the state of port COM(n+1); with MAX_COM at
			// 256 that runs from COM1 to COM256.
			for ( ushort i = 0 ; i < DORRETIX.global.MAX_COM ; i++ ) 
			{
				// The match is on the exact item text, so a list item spelled "com1" or "COM 1"
				// leaves that port false.
				com[i] = lista.CheckedItems.Contains("COM"+Convert.ToString((i+1) ,10) ) ;
			} //for
		}
		#endregion 

		#region Metodos de la Clase 
		/// <summary>
		/// indice is zero-based, one below the COM number; a value of MAX_COM or more throws
		/// IndexOutOfRangeException.
		/// </summary>
		public bool ComState  ( ushort indice )
		{
			return com[indice];
		}

		#endregion

	}
}
