/*
 * Drives cPrincipal through its tray menu and reaches its private fields and windows by
 * reflection. Each test starts with no dorretix.cfg, a new cPrincipal and a loopback listener.
 * Configurar opens the configuration window, leaves exactly the given ports selected and points
 * COM13 at that listener, so COM13 is the only port that reaches the test's host. Dispose closes
 * every open form, deletes the COM of each enabled port, disposes the tray icon and removes the
 * settings file, leaving the next test a clean start.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace DORRETIX.Tests
{
	/// <summary>
	/// The tray program: its menu, the configuration, monitor and status windows, and the saved settings.
	/// </summary>
	public class cPrincipalTests : IDisposable
	{
		/// <summary>
		/// The settings file written when the configuration window closes; it is removed before and
		/// after each test.
		/// </summary>
		private string archivo = Application.StartupPath + @"\dorretix.cfg";
		private cPrincipal principal;
		private TcpListener host = new TcpListener(IPAddress.Loopback, 0);

		public cPrincipalTests()
		{
			Ayudantes.Iniciar();
			File.Delete(archivo);
			principal = new cPrincipal();
			host.Start();
		}

		public void Dispose()
		{
			// OpenForms is copied first because closing a form removes it from the collection
			// being enumerated.
			foreach(Form form in new System.Collections.ArrayList(Application.OpenForms)) form.Close();
			// Index i is the COM number minus one, so v_propiedades[11] is COM12. Only enabled
			// ports have a COM to delete, and DeleteCOM is retried because it fails while the port
			// is open.
			for(ushort i = 0; i < global.MAX_COM; i++)
				if(Ayudantes.Campo<cPropiedades[]>(principal, "v_propiedades")[i].Habilitado)
					Ayudantes.Esperar(() => Ayudantes.Campo<cConexion[]>(principal, "v_conexion")[i].DeleteCOM());
			Ayudantes.Campo<NotifyIcon>(principal, "_notifyIcon").Dispose();
			File.Delete(archivo);
			host.Stop();
		}

		private void Menu(string texto)
		{
			// Every menu item whose text matches is clicked.
			foreach(MenuItem item in Ayudantes.Campo<NotifyIcon>(principal, "_notifyIcon").ContextMenu.MenuItems)
				if(item.Text == texto) item.PerformClick();
		}

		// In Configuración, "Seleccionar..." and accept with exactly these ports checked
		private void Seleccionar(FormConfigurar configurar, params string[] coms)
		{
			Ayudantes.Campo<Button>(configurar, "buttonAgregar").PerformClick();
			FormAgregarComs agregar = Ayudantes.Campo<FormAgregarComs>(configurar, "FormAgregarCOMs");
			CheckedListBox lista = Ayudantes.Campo<CheckedListBox>(agregar, "checkedListCOMs");
			// Items are "COMn" strings; ports missing from coms are unchecked, so accepting also
			// removes ports that were selected before.
			for(int i = 0; i < lista.Items.Count; i++) lista.SetItemChecked(i, Array.IndexOf(coms, lista.Items[i]) >= 0);
			Ayudantes.Campo<Button>(agregar, "buttonAceptar").PerformClick();
		}

		private FormConfigurar Configurar(params string[] coms)
		{
			Menu("Configuracion...");
			FormConfigurar configurar = Ayudantes.Campo<FormConfigurar>(principal, "formConfigurar");
			Seleccionar(configurar, coms);
			// Index 12 is COM13.
			Ayudantes.Campo<cPropiedades[]>(principal, "v_propiedades")[12].Puerto = (ushort)((IPEndPoint)host.LocalEndpoint).Port;
			return configurar;
		}

		[Fact]
		public void LaConfiguracionCreaYEliminaPuertosEditaSusPropiedadesYLasGuarda()
		{
			FormConfigurar configurar = Configurar("COM11", "COM12");
			ListBox listCom = Ayudantes.Campo<ListBox>(configurar, "listCom");
			Assert.Equal(new object[] {"COM11", "COM12"}, listCom.Items.Cast<object>());

			listCom.SelectedIndex = 1;
			TextBox puerto = Ayudantes.Campo<TextBox>(configurar, "textBoxPuerto");
			Assert.Equal("1000", puerto.Text);
			puerto.Text = "2345";
			Ayudantes.Campo<TextBox>(configurar, "textBoxHost").Text = "localhost";
			// Text that is not a number shows an error box and puts back the previous value.
			Assert.Equal(MessageBoxTexts.ERROR, Ayudantes.CerrarMensaje(() => puerto.Text = "2345a"));
			Assert.Equal("2345", puerto.Text);
			// "65536" is outside the ushort range; after the error the box holds "6553", the text
			// without its last digit, and the property takes 6553.
			Assert.Equal(MessageBoxTexts.ERROR, Ayudantes.CerrarMensaje(() => puerto.Text = "65536"));
			Assert.Equal("6553", puerto.Text);
			cPropiedades com12 = Ayudantes.Campo<cPropiedades[]>(principal, "v_propiedades")[11];
			// Edits reach the port's cPropiedades immediately, without accepting anything.
			Assert.Equal(6553, com12.Puerto);
			Assert.Equal("localhost", com12.DirHost);

			Seleccionar(configurar, "COM12");
			Assert.Equal(new object[] {"COM12"}, listCom.Items.Cast<object>());
			// Unselecting COM11 deletes its virtual port.
			Assert.Throws<SocketException>(() => Ayudantes.AbrirCom(11));

			// Closing saves dorretix.cfg; the next start creates the enabled port again with its settings.
			configurar.Close();
			Assert.True(File.Exists(archivo));
			// The first instance's COM12 is deleted so the second cPrincipal can create it again
			// from the saved file; the second instance's tray icon is disposed at once.
			Ayudantes.Invocar(principal, "EliminarConexion", (ushort)11);
			cPrincipal otro = new cPrincipal();
			Ayudantes.Campo<NotifyIcon>(otro, "_notifyIcon").Dispose();
			cPropiedades[] guardadas = Ayudantes.Campo<cPropiedades[]>(otro, "v_propiedades");
			Assert.True(guardadas[11].Habilitado);
			Assert.Equal(6553, guardadas[11].Puerto);
			Assert.False(guardadas[10].Habilitado);
			// Dispose only cleans up principal, so the second instance's COM12 is deleted here.
			Ayudantes.Invocar(otro, "EliminarConexion", (ushort)11);
		}

		[Fact]
		public void ElMonitorMuestraLosDatosEnAsciiYHexaYElFiltroOcultaUnPuerto()
		{
			// Both ports are enabled, but only COM13 points to the test's host.
			Configurar("COM13", "COM14").Close();
			Menu("Monitorear...");
			FormMonitor monitor = Ayudantes.Campo<FormMonitor>(principal, "formMonitor");
			// Capture is switched on before any traffic.
			Ayudantes.Campo<CheckBox>(monitor, "checkBoxCapturar").Checked = true;
			richText_withScrollPos ascii = Ayudantes.Campo<richText_withScrollPos>(monitor, "richTextASCII");
			richText_withScrollPos hexa = Ayudantes.Campo<richText_withScrollPos>(monitor, "richTextHEX");

			Socket aplicacion = Ayudantes.AbrirCom(13).Client;
			Socket servidor = Ayudantes.Aceptar(host);
			Assert.True(Ayudantes.Esperar(() => ascii.Text.Contains(LogMessages.CONECTADO)));
			Ayudantes.Escribir(aplicacion, "hola\r");
			Assert.Equal("hola\r", Ayudantes.Leer(servidor, 5));
			// The ASCII view prefixes the port name and shows "\r" as "^M"; the hex view shows
			// each byte as two uppercase digits, so "hola\r" becomes 68 6F 6C 61 0D.
			Assert.True(Ayudantes.Esperar(() => ascii.Text.Contains("COM13 :  " + LogMessages.TX + "hola^M")));
			Assert.True(Ayudantes.Esperar(() => hexa.Text.Contains("COM13 :  " + LogMessages.TX + "686F6C610D")));

			Menu("Monitorear...");
			// A second menu click reuses the same monitor window.
			Assert.Same(monitor, Ayudantes.Campo<FormMonitor>(principal, "formMonitor"));
			// While the filter window is open the monitor is disabled; both ports start checked.
			Ayudantes.Invocar(monitor, "menuFiltro_Click", this, EventArgs.Empty);
			Assert.False(monitor.Enabled);
			FormAgregarComs filtro = (FormAgregarComs)Application.OpenForms["FormAgregarComs"];
			CheckedListBox lista = Ayudantes.Campo<CheckedListBox>(filtro, "checkedListCOMs");
			Assert.Equal(new object[] {"COM13", "COM14"}, lista.CheckedItems.Cast<object>());
			// Unchecking COM13 and closing the filter enables the monitor again and hides COM13's
			// messages.
			lista.SetItemChecked(0, false);
			filtro.Close();
			Assert.True(monitor.Enabled);

			Ayudantes.Escribir(aplicacion, "oculto");
			Assert.Equal("oculto", Ayudantes.Leer(servidor, 6));
			// A second of message pumping gives COM13's later traffic time to appear if it were
			// still shown.
			DateTime fin = DateTime.Now.AddSeconds(1);
			Ayudantes.Esperar(() => DateTime.Now > fin);
			Assert.DoesNotContain("oculto", ascii.Text);

			// Messages logged by several threads at once all reach the view
			Thread[] hilos = new Thread[4];
			// Four threads log 500 messages each for COM14; 2000 arrivals split the text into 2001
			// pieces.
			for(int h = 0; h < hilos.Length; h++) (hilos[h] = new Thread(() => { for(int i = 0; i < 500; i++) monitor.AddMensaje(14, "simultaneo"); })).Start();
			foreach(Thread hilo in hilos) hilo.Join();
			Assert.True(Ayudantes.Esperar(() => ascii.Text.Split(new[] {"simultaneo"}, StringSplitOptions.None).Length == 2001));
			aplicacion.Close();
		}

		[Fact]
		public void ElEstadoMuestraCuentasLineasYConexionDeUnPuertoAbierto()
		{
			Configurar("COM13").Close();
			Menu("Estado...");
			ListView lista = Ayudantes.Campo<ListView>(Ayudantes.Campo<FormEstado>(principal, "formEstado"), "listView");
			Assert.Equal("COM13", lista.Items[0].Text);

			Socket aplicacion = Ayudantes.AbrirCom(13).Client;
			Socket servidor = Ayudantes.Aceptar(host);
			// While the port is connected its row has five columns and the fifth reads
			// "Conectado".
			Assert.True(Ayudantes.Esperar(() => lista.Items[0].SubItems.Count == 5 && lista.Items[0].SubItems[4].Text == "Conectado"));
			Ayudantes.Escribir(aplicacion, "abc");
			Assert.Equal("abc", Ayudantes.Leer(servidor, 3));
			Ayudantes.Escribir(servidor, "de");
			Assert.Equal("de", Ayudantes.Leer(aplicacion, 2));
			// Column 1 counts the 3 bytes the application sent, and column 2 the 2 bytes it
			// received.
			Assert.True(Ayudantes.Esperar(() => lista.Items[0].SubItems[1].Text == "3" && lista.Items[0].SubItems[2].Text == "2"));
			Assert.Equal(" 0   1   1   0    0", lista.Items[0].SubItems[3].Text);

			aplicacion.Close();
			// After the port closes the row keeps only the port name.
			Assert.True(Ayudantes.Esperar(() => lista.Items[0].SubItems.Count == 1));
		}
	}
}
