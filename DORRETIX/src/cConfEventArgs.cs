using System;

namespace DORRETIX
{
	/// <summary>
	/// Datos de un cambio en la configuracion de un puerto.
	/// </summary>
	public class cConfEventArgs : System.EventArgs
	{
		#region Propiedades de la Clase

		/// <summary>
		/// 0 cuando se eligio otro puerto; 1 a 7 el campo que cambio, segun cPropiedades.CambiarPropiedad.
		/// </summary>
		private short cambio;
		private cPropiedades propiedades = new cPropiedades();

		#endregion

		#region Metodos de las Properties
		public short Cambio
		{
			get {return cambio;}
			set {cambio = value;}
		}

		public cPropiedades Propiedades
		{
			get {return propiedades;}
		}
		#endregion
	}
}
