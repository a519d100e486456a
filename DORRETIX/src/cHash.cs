namespace DORRETIX
{
	using System;
	using System.Security.Cryptography;
	using System.Text;

	/// <summary>
	/// Valida la clave de licencia: los primeros 15 caracteres son los datos (con la cantidad de
	/// puertos en 12 a 14) y el resto el SHA-256 de esos datos en hexadecimal.
	/// </summary>
	public class cHash
	{
		private const int LARGO_DATOS = 15;

		public static bool HashValidate(string clave)
		{
			if(clave.Length <= LARGO_DATOS) return false;
			using(SHA256 sha = SHA256.Create())
			{
				byte[] hash = sha.ComputeHash(Encoding.ASCII.GetBytes(clave.Substring(0, LARGO_DATOS)));
				return clave.Substring(LARGO_DATOS) == BitConverter.ToString(hash).Replace("-", "");
			}
		}
	}
}
