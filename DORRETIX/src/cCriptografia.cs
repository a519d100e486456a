namespace DORRETIX
{
	using System;
	using System.Security.Cryptography;
	using System.Text;

	/// <summary>
	/// Desencripta la clave de licencia (texto Base64 cifrado con AES).
	/// </summary>
	public class cCriptografia
	{
		#region Constantes
		private static readonly byte[] CLAVE = {
			0x86, 0x87, 0x3D, 0x8C, 0x90, 0xA1, 0x65, 0x22, 0xE3, 0x77, 0xE3, 0x97, 0xEF, 0xDB, 0x50, 0x42,
			0xEF, 0x84, 0xAE, 0x34, 0x85, 0xFB, 0x38, 0x2B, 0x41, 0xAE, 0xC0, 0xCE, 0x9F, 0x22, 0xCE, 0x46 };
		private static readonly byte[] VECTOR = {
			0xE5, 0x2F, 0xC5, 0x84, 0x40, 0x95, 0x45, 0x7E, 0x50, 0x16, 0xA4, 0xA4, 0xE9, 0x8B, 0x09, 0x9A };
		#endregion

		/// <summary>
		/// Texto que no se puede desencriptar da "".
		/// </summary>
		public string DecryptString(string texto)
		{
			try
			{
				byte[] cifrado = Convert.FromBase64String(texto);
				using(Aes aes = Aes.Create())
				{
					byte[] datos = aes.CreateDecryptor(CLAVE, VECTOR).TransformFinalBlock(cifrado, 0, cifrado.Length);
					return Encoding.ASCII.GetString(datos);
				}
			}
			catch(Exception)
			{
				return "";
			}
		}
	}
}
