/*
 * Checks licence handling: with no key file, or with a key file whose key can't be used,
 * cClave.Validar answers 1 port, and FormClave shows the licence text and refuses a wrong key
 * without writing a file.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace DORRETIX.Tests
{
	public class cClaveTests
	{
		private string archivo = Application.StartupPath + @"\dorretix.clv";

		[Fact]
		public void SinArchivoDeClaveSeHabilitaUnPuerto()
		{
			// The test needs no dorretix.clv beside the executable, so the other tests here must
			// leave none behind.
			Assert.False(File.Exists(archivo));
			Assert.Equal(1, cClave.Validar());
		}

		[Fact]
		public void UnaClaveQueNoSeDesencriptaOValidaHabilitaUnPuerto()
		{
			try
			{
				// Not Base64; Base64 that doesn't decrypt; Base64 that decrypts to anything but a key
				foreach(string clave in new string[] {"no es base64!", Convert.ToBase64String(new byte[20]), Convert.ToBase64String(new byte[32])})
				{
					// The key goes on the third line after the characters "00"; the first two
					// lines are zeros.
					File.WriteAllLines(archivo, new string[] {"0", "0", "00" + clave});
					Assert.Equal(1, cClave.Validar());
				}
			}
			finally
			{
				// Deleting in finally keeps the no-file precondition of the other tests even when
				// an assertion fails.
				File.Delete(archivo);
			}
		}

		[Fact]
		public void FormClaveMuestraLaLicenciaYRechazaUnaClaveIncorrectaSinEscribirNada()
		{
			FormClave form = new FormClave();
			bool cerrado = false;
			form.OnClaveClosing += delegate { cerrado = true; };
			form.Show();
			string version = Ayudantes.Campo<Label>(form, "labelVersion").Text;
			Assert.StartsWith(MessageBoxTexts.PUERTOS_HABILITADOS_1 + "1.0.0", version);
			Assert.EndsWith(MessageBoxTexts.PUERTOS_HABILITADOS_2 + "1", version);

			Ayudantes.Campo<TextBox>(form, "textBoxClave").Text = "clave incorrecta";
			Assert.Equal(MessageBoxTexts.ERROR, Ayudantes.CerrarMensaje(() => Ayudantes.Campo<Button>(form, "buttonAceptar").PerformClick()));
			// A rejected key must not create the key file.
			Assert.False(File.Exists(archivo));

			form.Close();
			// Closing the window raises OnClaveClosing synchronously.
			Assert.True(cerrado);
		}
	}
}
