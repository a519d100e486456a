namespace DORRETIX
{
 using System;
	using System.Windows.Forms;
	using System.IO;

	/// <summary>
	/// Summary description for cClave.
	/// </summary>
	public class cClave
	{
		public const string DIR_REGISTRY_DORREVEL	= @"SOFTWARE\Dorrevel\DORRETIX";

		public const int TRIAL = -1;
		public const int INVALIDA = 0;

		//<Summary = Valida la clave / busca si hay licencia si no es prueba>
		public static int Validar()
		{
			// A missing key file returns 1.
			if( ! File.Exists(Application.StartupPath + @"\dorretix.clv") ) return 1;//clave inválida

			StreamReader sr = new StreamReader(Application.StartupPath + @"\dorretix.clv",true);

			// The file must have at least three lines. Otherwise the third ReadLine returns null
			// and Substring throws.
			string linea_leida = sr.ReadLine();	// 1er linea de solo 1 numero
			linea_leida = sr.ReadLine();		// 2da linea de solo 1 numero
			linea_leida = sr.ReadLine();		// 3er linea con la clave encriptada
			sr.Close();

			// The first two characters of the third line are skipped before decrypting. The
			// decrypted key needs at least 15 characters for Substring(12, 3).
			cCriptografia criptografia = new cCriptografia();

			// desencripto la clave
			string clave = criptografia.DecryptString(linea_leida.Substring(2));
			// validamos clave
			if(cHash.HashValidate(clave))
				clave = clave.Substring(12, 3);
			else
				return 1;

			if(clave.Equals("-1"))	// si clave es -1 => version trial
				clave = "1";
			// Non-numeric text throws FormatException, and a negative number throws
			// OverflowException.
			ushort v_clave = Convert.ToUInt16(clave, 10);
            
            return v_clave;
		}

		public static bool IsVencida()
		{
			return false;
		}
	}
}
