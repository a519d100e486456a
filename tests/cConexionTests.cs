/*
 * Tests cConexion through cEnlace: each test creates a virtual COMn whose connection targets a
 * loopback listener of the test, opens the COM as the serial application over TCP, and waits on
 * log entries to learn that the connection reached a state. The cases are relaying in both
 * directions, the one-port licence limit, data written before the host accepts, reconnecting after
 * the host closes, modem lines, and deleting an open port. Each test uses a different COM number.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading;
using VSPortLib;
using Xunit;

namespace DORRETIX.Tests
{
	public class cConexionTests
	{
		[Fact]
		public void RedirigeEnAmbosSentidosYCerrarElPuertoCierraElHost()
		{
			// Disposing closes the application socket, retries DeleteCOM until it succeeds and
			// stops the listener.
			using(cEnlace enlace = new cEnlace(5))
			{
				enlace.Abrir();
				Socket host = Ayudantes.Aceptar(enlace.Host);
				Assert.True(enlace.Esperar(LogMessages.CONECTADO));
				Ayudantes.Escribir(enlace.Aplicacion, "uno\r");
				// Leer waits for exactly this many bytes or the 10 second receive timeout; "\r"
				// and "\x01" show that control bytes pass unchanged.
				Assert.Equal("uno\r", Ayudantes.Leer(host, 4));
				Ayudantes.Escribir(host, "dos\x01");
				Assert.Equal("dos\x01", Ayudantes.Leer(enlace.Aplicacion, 4));
				Ayudantes.Escribir(enlace.Aplicacion, "tres");
				Assert.Equal("tres", Ayudantes.Leer(host, 4));
				Ayudantes.Escribir(host, "cuatro");
				Assert.Equal("cuatro", Ayudantes.Leer(enlace.Aplicacion, 6));

				enlace.Aplicacion.Close();
				// Receive answers 0 once the peer has closed, so closing the COM also closes the
				// connection to the host.
				Assert.Equal(0, host.Receive(new byte[1]));
				Assert.True(enlace.Esperar(LogMessages.COM_CERRADO));
				// Each transfer is logged once, as the TX or RX prefix followed by the data.
				Assert.Equal(1, enlace.Cuenta(LogMessages.TX + "uno\r"));
				Assert.Equal(1, enlace.Cuenta(LogMessages.RX + "dos\x01"));
			}
		}

		[Fact]
		public void SinLicenciaUnSegundoPuertoAbiertoQuedaBloqueadoHastaCerrarse()
		{
			// With no key file only one port may connect at a time.
			Assert.Equal(1, cClave.Validar());
			using(cEnlace primero = new cEnlace(6))
			using(cEnlace segundo = new cEnlace(7))
			{
				primero.Abrir();
				Assert.True(primero.Esperar(LogMessages.CONECTADO));
				segundo.Abrir();
				Assert.True(segundo.Esperar(LogMessages.COM_BLOQUEADO));
				Ayudantes.Escribir(segundo.Aplicacion, "nada");
				// The pause gives a connection attempt time to happen; no pending connection and
				// no CONECTANDO entry show that the blocked port never tried.
				Thread.Sleep(500);
				Assert.False(segundo.Host.Pending());
				Assert.Equal(0, segundo.Cuenta(LogMessages.CONECTANDO));

				// The blocked port frees no licence when it closes; the first one does.
				segundo.Aplicacion.Close();
				Assert.True(segundo.Esperar(LogMessages.COM_CERRADO));
				primero.Aplicacion.Close();
				Assert.True(primero.Esperar(LogMessages.COM_CERRADO));
				// Reopening the second port now connects, so closing the first one freed the
				// licence.
				segundo.Abrir();
				Assert.True(segundo.Esperar(LogMessages.CONECTADO));
			}
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void LoEscritoAntesDeConectarLlegaAlHostSoloConDatos(bool datos)
		{
			using(cEnlace enlace = new cEnlace(8, p => p.Datos = datos))
			{
				// With the listener stopped, connection attempts fail and log REINTENTO.
				enlace.Host.Stop();
				enlace.Abrir();
				Assert.True(enlace.Esperar(LogMessages.REINTENTO));
				Ayudantes.Escribir(enlace.Aplicacion, "antes");
				Thread.Sleep(300);
				// The new listener uses the same port number that Propiedades points to.
				enlace.Host = new TcpListener(IPAddress.Loopback, enlace.Propiedades.Puerto);
				enlace.Host.Start();
				Socket host = Ayudantes.Aceptar(enlace.Host);
				Assert.True(enlace.Esperar(LogMessages.CONECTADO));
				Ayudantes.Escribir(enlace.Aplicacion, "despues");
				// With Datos on, the 5 bytes "antes" are sent first, giving 12 bytes; with it off
				// they are dropped and only the 7 bytes "despues" arrive.
				Assert.Equal(datos ? "antesdespues" : "despues", Ayudantes.Leer(host, datos ? 12 : 7));
			}
		}

		[Fact]
		public void ConRecuperarVuelveAConectarCuandoElHostCierra()
		{
			using(cEnlace enlace = new cEnlace(9))
			{
				enlace.Abrir();
				// Accepting and immediately closing makes the server end the connection.
				Ayudantes.Aceptar(enlace.Host).Close();
				Assert.True(enlace.Esperar(LogMessages.CIERRE_SERVIDOR));
				Assert.True(enlace.Esperar(LogMessages.REINTENTO));
				Socket host = Ayudantes.Aceptar(enlace.Host);
				// CONECTADO is counted twice: the first connection and the reconnection.
				Assert.True(enlace.Esperar(LogMessages.CONECTADO, 2));
				Ayudantes.Escribir(enlace.Aplicacion, "otra vez");
				Assert.Equal("otra vez", Ayudantes.Leer(host, 8));
			}
		}

		[Fact]
		public void DsrSigueLaConexionYCtsRespondeARts()
		{
			// DSR follows the connection state, DCD stays off, and with Recuperar off closing the
			// host leaves the port without retries.
			using(cEnlace enlace = new cEnlace(10, p => { p.DSR = PropertyKeys.SEGUIR; p.DCD = PropertyKeys.OFF; p.Recuperar = false; }))
			{
				// The virtual port is read from the private field "puerto".
				VSPortAxClass puerto = Ayudantes.Campo<VSPortAxClass>(enlace.Conexion, "puerto");
				Assert.False(puerto.Dsr);
				enlace.Abrir();
				Socket host = Ayudantes.Aceptar(enlace.Host);
				Assert.True(enlace.Esperar(LogMessages.DSR_ON));
				Assert.True(puerto.Dsr);
				Assert.False(puerto.Dcd);
				host.Close();
				Assert.True(enlace.Esperar(LogMessages.DSR_OFF, 2));
				Assert.False(puerto.Dsr);
				Assert.Equal(0, enlace.Cuenta(LogMessages.REINTENTO));

				// Raising RTS sets CTS at once; it is asserted without waiting.
				puerto.RaiseOnRTS(true);
				Assert.True(puerto.Cts);
				Assert.Equal(1, enlace.Cuenta(LogMessages.CTS + "On"));
			}
		}

		[Fact]
		public void UnPuertoAbiertoNoSeElimina()
		{
			// No using block: the test deletes the COM itself and stops the listener by hand.
			cEnlace enlace = new cEnlace(11);
			enlace.Abrir();
			Assert.True(enlace.Esperar(LogMessages.COM_ABIERTO));
			Assert.False(enlace.Conexion.DeleteCOM());
			enlace.Aplicacion.Close();
			Assert.True(enlace.Esperar(LogMessages.COM_CERRADO));
			Assert.True(enlace.Conexion.DeleteCOM());
			Assert.Throws<SocketException>(() => Ayudantes.AbrirCom(11));
			enlace.Host.Stop();
		}
	}
}
