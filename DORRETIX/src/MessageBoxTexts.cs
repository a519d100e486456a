/*
 * Gathers Spanish dialog texts and titles as string constants for license-key checks, trial
 * expiry, virtual-port deletion and port-number validation. Constants suffixed _1 and _2 are the
 * halves of one sentence and bracket a value placed between them.
 */
using System;

namespace DORRETIX
{
	/// <summary>
	/// Summary description for MessageBoxTexts.
	/// </summary>
	public class MessageBoxTexts
	{
		/// <summary>
		/// For example, joining CLAVE_CORRECTA_1, the number 4 and CLAVE_CORRECTA_2 gives a second
		/// line reading "Hay 4 puertos Habilitados."
		/// </summary>
		public const string CLAVE_CORRECTA_1	= "La clave es correcta y ha sido guardada.\nHay ";
		public const string CLAVE_CORRECTA_2	= " puertos Habilitados.";
        public const string DORREVEL_COM_PORT_REDIRECTOR = "Dorrevel Com Port Redirector";
		public const string CLAVE_INCORRECTA	= "La clave ingresada es incorrecta";
		public const string ERROR				= "ERROR";
		public const string VERSION_ERRONEA		= "La Clave no corresponde (version erronea)";
		public const string PUERTOS_HABILITADOS_1 = "Version ";
		public const string PUERTOS_HABILITADOS_2 = " - Cantidad de Puertos de licencia: ";
		public const string NUMERO_LICENCIA_VALIDA = "Colocar numero de Licencia valida.";
		public const string COM_EN_USO_1 = "El puerto virtual ";
		public const string COM_EN_USO_2 = " esta en uso, no puede ser eliminado.";
		public const string PUERTO_SIN_CARACTERES = "Caracter no validos como numero de puerto(1-65536)";
		public const string PUERTO_FUERA_DE_RANGO = "El puerto debe estar entre 1 y 65535";
		/// <summary>
		/// Joined as PUERTO_USADO_1 + 8080 + PUERTO_USADO_2, these read as one sentence saying that
		/// port 8080 is in use by another application.
		/// </summary>
		public const string PUERTO_USADO_1 = "El Puerto ";
		public const string PUERTO_USADO_2 = " esta siendo utilizado por otra aplicacion";
		public const string ATENCION = "Atención!";
		public const string ACCESO_DENEGADO_HKEY_LOCAL ="No puede tener acceso en la registry a HKEY_LOCAL_MACHINE";
		public const string EXCEPCION_ACTUALIZAR_LISTA = "Excepcion al actualizar Lista de Coms.\n";
		public const string CLAVE_VENCIDA = "Los 30 días de prueba han expirado.\nRequiere una licencia para poder seguir utilizando el Dorrevel Com Port Redirector";
		public const string TITULO_CLAVE_VENCIDA = "Periodo de Prueba finalizado";
		
	}
}
