using System;

namespace DORRETIX
{
	/// <summary>
	/// Summary description for cConexEventArgs.
	/// </summary>
    
    public class cConexEventArgs : System.EventArgs
	{
		#region Propiedades de la Clase 

		/// <summary>
		/// Each constructor sets only one of these two fields, so the other stays null.
		/// </summary>
		private string s_mensaje;
        private string[] state;

    #endregion

		#region Constructor de la Clase 

		/// <summary>
		/// Constructor 2 
		/// </summary>
		/// <param name="mens">string a enviar atraves de la property</param>
		public cConexEventArgs ( string mens )  
		{
			// Built this way, State stays null, so a handler must check which of the two was
			// filled.
			this.Mensaje = mens ;
		}

        /// <summary>
        /// The array is stored as passed, not copied, so later changes by the caller show through
        /// State.
        /// </summary>
        public cConexEventArgs(string[] state)
        {
            this.State = state;
        }

        #endregion

        //*********************
        // Agregado para el Port Mapping
        // ********************

        #region Metodos de las Properties 
		/// <summary>
		/// Propiedad Mensaje , guarda un string que sera enviado al puerto serie.
		/// </summary>
		public string Mensaje
		{
			set
			{
				s_mensaje = value;
			}
			get
			{
				return ( s_mensaje ) ;
			}
		}

        /// <summary>
        /// When filled, the entries are presumably laid out by the StatusIndexes positions, with
        /// MAX_ESTADOS as their count.
        /// </summary>
        public string[] State
        {
            set
            {
                this.state = value;
            }
            get
            {
                return (this.state);
            }
        }
        #endregion
    }
}
