using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Ports, the licence count and the windows are shared by the whole process: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DORRETIX.Tests
{
	static class Ayudantes
	{
		// COMn of the stand-in listens on 127.0.0.1 at BASE + n
		public const int BASE = 23000;

		public static void Iniciar() { Environment.SetEnvironmentVariable("VSPORT_BASE", Convert.ToString(BASE)); }

		// Runs the UI thread's messages until the condition holds, 10 seconds at most
		public static bool Esperar(Func<bool> condicion)
		{
			DateTime fin = DateTime.Now.AddSeconds(10);
			while(!condicion())
			{
				if(DateTime.Now > fin) return false;
				Application.DoEvents();
				Thread.Sleep(20);
			}
			return true;
		}

		public static T Campo<T>(object objeto, string nombre)
		{
			return (T)objeto.GetType().GetField(nombre, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(objeto);
		}

		public static void Invocar(object objeto, string metodo, params object[] argumentos)
		{
			objeto.GetType().GetMethod(metodo, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(objeto, argumentos);
		}

		// Runs the action and closes the message box it shows; answers the box's caption
		public static string CerrarMensaje(Action accion)
		{
			string titulo = null;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				List<Form> modales = new List<Form>();
				foreach(Form form in Application.OpenForms)
					if(form.Modal) modales.Add(form);
				foreach(Form form in modales)
				{
					titulo = form.Text;
					form.Close();
				}
			};
			timer.Start();
			accion();
			timer.Stop();
			return titulo;
		}

		// The serial application: a TCP client of the stand-in's COMn
		public static TcpClient AbrirCom(int n)
		{
			TcpClient aplicacion = new TcpClient("127.0.0.1", BASE + n);
			aplicacion.ReceiveTimeout = 10000;
			return aplicacion;
		}

		public static Socket Aceptar(TcpListener host)
		{
			Assert.True(Esperar(() => host.Pending()));
			Socket socket = host.AcceptSocket();
			socket.ReceiveTimeout = 10000;
			return socket;
		}

		public static void Escribir(Socket socket, string texto) { socket.Send(Encoding.GetEncoding(28591).GetBytes(texto)); }

		public static string Leer(Socket socket, int cantidad)
		{
			byte[] datos = new byte[cantidad];
			for(int leidos = 0; leidos < cantidad; )
			{
				int n = socket.Receive(datos, leidos, cantidad - leidos, SocketFlags.None);
				if(n == 0) break;
				leidos += n;
			}
			return Encoding.GetEncoding(28591).GetString(datos);
		}
	}

	/// <summary>
	/// A cConexion of the program on COMn, redirected to a host of the test, with its log.
	/// </summary>
	class cEnlace : IDisposable
	{
		public TcpListener Host = new TcpListener(IPAddress.Loopback, 0);
		public cPropiedades Propiedades;
		public cConexion Conexion;
		public Socket Aplicacion;
		private List<string> logs = new List<string>();
		private int com;

		public cEnlace(int com, Action<cPropiedades> ajustar = null)
		{
			Ayudantes.Iniciar();
			this.com = com;
			Host.Start();
			Propiedades = new cPropiedades((ushort)(com - 1));
			Propiedades.Puerto = (ushort)((IPEndPoint)Host.LocalEndpoint).Port;
			if(ajustar != null) ajustar(Propiedades);
			Conexion = new cConexion(Propiedades);
			Conexion.OnEventLogging += delegate(cConexion sender, cConexEventArgs e) { lock(logs) logs.Add(e.Mensaje); };
			Assert.True(Conexion.CrearCom());
		}

		public void Abrir() { Aplicacion = Ayudantes.AbrirCom(com).Client; }

		public int Cuenta(string mensaje) { lock(logs) return logs.FindAll(m => m == mensaje).Count; }

		public bool Esperar(string mensaje, int veces = 1) { return Ayudantes.Esperar(() => Cuenta(mensaje) >= veces); }

		public void Dispose()
		{
			if(Aplicacion != null) Aplicacion.Close();
			Ayudantes.Esperar(() => Conexion.DeleteCOM());
			Host.Stop();
		}
	}
}
