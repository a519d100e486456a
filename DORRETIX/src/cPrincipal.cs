/*
 * Runs a tray-only host. Main starts a message loop with no form. The constructor shows a starting
 * icon, loads per-port settings from the config file, opens a connection for each enabled port,
 * and then installs the final icon and menu. Settings live in v_propiedades and connections in
 * v_conexion, and the port named "COM" + (i+1) is kept in slot i of each. The configuration, state
 * and monitor windows open from the menu one at a time, and their events update these arrays, save
 * settings on close, or switch connection events on and off.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


namespace DORRETIX
{
	public class cPrincipal
	{
		// Nro de Ventanas asociadas a cada icono de la barra de tareas
		public const ushort CONFIGURACION = 0;
		/// <summary>
		/// Like CONFIGURACION, MONITOREAR and SALIR are reused as insertion indices in the tray
		/// menu built by CrearIconTray.
		/// </summary>
		public const ushort MONITOREAR    = 1;
		public const ushort ESTADO        = 2;
		public const ushort SALIR         = 3;

		// Archivo de configuraciones
		private const string ARCHIVO_PROPIEDADES = "\\dorretix.cfg";


		// Icono del systray
		private NotifyIcon _notifyIcon;

		// Funciones de las ventanas asociadas a cada icono
		private FormConfigurar formConfigurar;
		private FormMonitor    formMonitor;
		private FormEstado     formEstado;
		
		// Ayuda .chm asociada a cada ventana
		private HelpProvider help = new HelpProvider();

		// Conexiones asociadas a los com virtuales
		private cConexion[] v_conexion = new cConexion[global.MAX_COM];
		/// <summary>
		/// Both arrays have one slot per port. A v_conexion slot is null until CrearConexion fills
		/// it, and it is null again after EliminarConexion succeeds.
		/// </summary>
		private cPropiedades[] v_propiedades = new cPropiedades[global.MAX_COM];

		[STAThread]
		static void Main()
		{
			// The tray icon lives as long as cPrincipal, which is kept until Salir ends the loop.
			cPrincipal principal = new cPrincipal();
			Application.Run();
			GC.KeepAlive(principal);
		}

		public cPrincipal()
		{
			// The final icon, menu and double-click handler are attached only after settings are
			// loaded and enabled ports are opened, so every menu handler finds v_propiedades fully
			// populated.
			CrearIconTrayIniciando();
			DeserializeNow();
			LanzarConexionesActivas();
			CrearIconTray();
			help.HelpNamespace = Application.StartupPath + global.PATH_AYUDA;
		}

		#region ARCHIVO DE CONFIGURACIONES, SERIALIZACION DE DATOS: FUNCIONES GET Y SET
		
		// Solo permite deserializar objetos de propiedades
		private sealed class cPropiedadesBinder : SerializationBinder
		{
			/// <summary>
			/// Any type name other than cPropiedades makes deserialization throw. DeserializeNow
			/// catches this and treats it like a short file.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				if(typeName == typeof(cPropiedades).FullName) return typeof(cPropiedades);
				throw new SerializationException("Tipo no permitido: " + typeName);
			}
		}

		public void SerializeNow()
		{
			// FileMode.Create truncates any existing file. Objects are written one after another
			// in slot order, and DeserializeNow relies on that order to put each one back in the
			// same slot. Every slot must be non-null here, which DeserializeNow ensures at
			// startup.
			FileStream fs = new FileStream(Application.StartupPath + ARCHIVO_PROPIEDADES, FileMode.Create);
			BinaryFormatter b = new BinaryFormatter();
			try 
			{
				foreach(cPropiedades prop in v_propiedades) b.Serialize(fs, prop);
			}
			catch(SerializationException)
			{
				//Error al serializar
			}
			finally
			{
				fs.Close();
			}
		}

		public void DeserializeNow()
		{
			if(File.Exists(Application.StartupPath + ARCHIVO_PROPIEDADES))
			{
				FileStream fs = new FileStream(Application.StartupPath + ARCHIVO_PROPIEDADES, FileMode.Open);
				BinaryFormatter b = new BinaryFormatter();
				b.Binder = new cPropiedadesBinder();
				try
				{
					// Reads up to MAX_COM objects in order. A short, corrupt or disallowed stream
					// stops the loop at the first failure, and the slots already read are kept.
					for(int i = 0; i < global.MAX_COM; i++) v_propiedades[i] = (cPropiedades)b.Deserialize(fs);				
				}
				catch(SerializationException)
				{
					//Error al deserializar
				}
				catch
				{
					//Archivo de propiedades corrupto, se fija el archivo a por defecto
				}
				finally
				{
					fs.Close();
				}
				// Any slot still null after a partial read gets default settings, so the array
				// never holds null. Example: a file with two entries fills slots 0 and 1, and the
				// rest get defaults.
				for(ushort i = 0; i < global.MAX_COM; i++) if(v_propiedades[i] == null) v_propiedades[i] = new cPropiedades(i);
			}
			else
			{
				for(ushort i = 0; i < global.MAX_COM; i++) v_propiedades[i] = new cPropiedades(i);				
			}
		}

		#endregion

		#region CONEXIONES
		
		//de los COMs habilitados del archivo de configuracion
		private void LanzarConexionesActivas()
		{
			// Only enabled ports are opened, and disabled slots keep a null connection.
			for(ushort i = 0; i < global.MAX_COM; i++) if(v_propiedades[i].Habilitado == true) CrearConexion(i);
		}
		
		private void CrearConexion(ushort i_com)
		{
			v_conexion[i_com] = new cConexion(v_propiedades[i_com]);
			// Habilitado mirrors whether CrearCom succeeded, so a port that fails to open is saved
			// as disabled. Its connection object still stays in the slot and is subscribed below.
			if(v_conexion[i_com].CrearCom() == true)
				v_propiedades[i_com].Habilitado = true;
			else
				v_propiedades[i_com].Habilitado = false;
					
			EscucharEventosConexion(i_com);
		}

		private void EscucharEventosConexion(ushort i_com)
		{
			v_conexion[i_com].OnEventLogging += new Conex_EventHandler(cConexion_OnEventLogging);
			v_conexion[i_com].OnEstadoChanging += new Conex_EventHandler(cConexion_OnEstadoChanging); // Estado de conexiòn
		}

		private void EliminarConexion(ushort i_com)
		{
			// The slot is unsubscribed and cleared only when DeleteCOM succeeds. Otherwise the
			// port stays enabled and the user is warned. Removing a newly built delegate works
			// because delegates compare equal by target and method.
			if(v_conexion[i_com].DeleteCOM() == true)
			{
				v_propiedades[i_com].Habilitado = false;
				v_conexion[i_com].OnEventLogging -= new Conex_EventHandler(cConexion_OnEventLogging);
				v_conexion[i_com].OnEstadoChanging -= new Conex_EventHandler(cConexion_OnEstadoChanging);
				v_conexion[i_com] = null;
			}
			else
				MessageBox.Show(MessageBoxTexts.COM_EN_USO_1 + v_propiedades[i_com].Com + MessageBoxTexts.COM_EN_USO_2, MessageBoxTexts.ATENCION);
		}
			
		#endregion

		#region ICONOS, BANDEJA DE TAREAS, FUNCIONES ASOCIADAS A LOS MENUS
		
		public void IconoBloqueado()
		{
			_notifyIcon = new NotifyIcon();
			_notifyIcon.Text = "Iniciando...";
			if(File.Exists(Application.StartupPath + "\\IconoECPRbloqueado.ico"))
			{
				if(_notifyIcon.Icon != null)
					_notifyIcon.Icon.Dispose();
				_notifyIcon.Icon = new Icon(Application.StartupPath + "\\IconoECPRbloqueado.ico");
				_notifyIcon.Visible = true;
			}	
		}
		
		private void CrearIconTrayIniciando()
		{
			_notifyIcon = new NotifyIcon();
			_notifyIcon.Text = "Iniciando...";
			// The icon is made visible only if its file exists next to the executable.
			if(File.Exists(Application.StartupPath + "\\IconoECPRinicio.ico"))
			{
				_notifyIcon.Icon = new Icon(Application.StartupPath + "\\IconoECPRinicio.ico");
				_notifyIcon.Visible = true;
			}	
		}

		private void CrearIconTray()
		{
			// Configurar el evento en el systray
			_notifyIcon.Text = MessageBoxTexts.DORREVEL_COM_PORT_REDIRECTOR;
			_notifyIcon.DoubleClick += new EventHandler(notifyIcon_DoubleClick);

			// Verificar si toda hay licencia en discoduro y tipo de licencia
			int result = cClave.Validar();
			bool vencido = false;
			// When Validar returns -1 or 0 and IsVencida reports true, the tooltip and the blocked
			// icon are set, and vencido stops the normal icon from replacing them.
			if(result == -1 || result == 0)
				if(cClave.IsVencida())
				{
					_notifyIcon.Text = "Programa vencido, consiga una licencia";
					if(File.Exists(Application.StartupPath + "\\IconoDORRETIXBloqueado.ico"))
					{
						_notifyIcon.Icon = new Icon(Application.StartupPath + "\\IconoDORRETIXBloqueado.ico");
						_notifyIcon.Visible = true;
					}
					vencido = true;
				}

			// Asignar el icono y el menu del Tray de iconos
			if(!vencido && File.Exists(Application.StartupPath + "\\IconoDORRETIX.ico"))
			{
				if(_notifyIcon.Icon != null)
					_notifyIcon.Icon.Dispose();
				_notifyIcon.Icon = new Icon(Application.StartupPath + "\\IconoDORRETIX.ico");
			}

			// Asignar el icono y el menu del Tray de iconos
			ContextMenu contextMenu = new ContextMenu();
			// Add(index, item) inserts, so later insertions shift earlier items. The resulting
			// order is Configuracion, Monitorear, Estado, Salir, separator, Ayuda.
			contextMenu.MenuItems.Add(CONFIGURACION,new MenuItem("Configuracion...", new EventHandler(OnConfiguracion_Click)));
			contextMenu.MenuItems.Add(1,			new MenuItem("Estado...",        new EventHandler(OnEstado_Click)));
			contextMenu.MenuItems.Add(2,			new MenuItem("-"));
			contextMenu.MenuItems.Add(3,			new MenuItem("Ayuda...", new EventHandler(OnAyuda_Click)));
			contextMenu.MenuItems.Add(MONITOREAR,	new MenuItem("Monitorear...",    new EventHandler(OnMonitorear_Click)));
			contextMenu.MenuItems.Add(SALIR,		new MenuItem("Salir",            new EventHandler(OnSalir_Click)));
			_notifyIcon.ContextMenu = contextMenu;
		}

		private string[] COMsActivos()
		{
			// Copies the Com names of enabled slots, in slot order, into a scratch array, then
			// copies the first j into an array of exact size. Example: with slots 0 and 2 enabled
			// the result is {"COM1","COM3"}; with none enabled it is an empty array.
			string[] coms = new string[global.MAX_COM];
			ushort j = 0;
			for(ushort i = 0; i < global.MAX_COM; i++) if(v_propiedades[i].Habilitado == true) coms[j++] = v_propiedades[i].Com;
			string[] activos = new string[j];
			for(ushort i = 0; i < j; i++) activos[i] = coms[i];
			return activos;
		}

		private void notifyIcon_DoubleClick(object sender, EventArgs e) {OnConfiguracion_Click(this, e);}

		private void OnConfiguracion_Click(Object sender, EventArgs e)
		{
			// Only one configuration window exists at a time. formConfigurar_OnClosing clears the
			// field, so the next click builds a new window.
			if(formConfigurar == null)
			{
				formConfigurar = new FormConfigurar();
				formConfigurar.OnConfigurarClosing += new Conf_EventHandler(formConfigurar_OnClosing);
				formConfigurar.OnClosingCOMs += new COMs_EventHandler(formConfigurar_OnClosingCOMs);
				formConfigurar.OnComChanging += new Conf_EventHandler(formConfigurar_OnComChanging);
				formConfigurar.OnPropChanging += new Conf_EventHandler(formConfigurar_OnPropChanging);
				string[] activos = COMsActivos();
				formConfigurar.SetListaComs(activos);
				formConfigurar.Show();
			}
		}

		private void OnEstado_Click(Object sender, EventArgs e)
		{
			if(formEstado == null)
			{
				formEstado = new FormEstado();
				formEstado.OnEstadoClosing += new EventHandler(formEstado_OnClosing);
				string[] activos = COMsActivos();
				// Remove(0,3) strips the "COM" prefix, so "COM3" maps to slot 2. This relies on
				// each enabled slot holding a connection created by CrearConexion. State events
				// stay on until formEstado_OnClosing turns them off.
				foreach(string com in activos) v_conexion[Convert.ToUInt16(com.Remove(0,3),10) - 1].ActivarEventosEstados(true);
				formEstado.InicializarMatriz(activos);
				formEstado.Show();
			}
		}

		private void OnMonitorear_Click(Object sender, EventArgs e)
		{
			// The field is set once the window has loaded, since AddMensaje needs its filter.
			if(formMonitor == null)
			{
				FormMonitor monitor = new FormMonitor();
				monitor.OnMonitorClosing += new EventHandler(formMonitor_OnClosing);
				monitor.OnCOMsAsking += new EventHandler(formMonitor_OnCOMsAsking);
				monitor.Load += new EventHandler(formMonitor_Load);
				monitor.Show();
			}
		}

		private void OnSalir_Click(Object sender, EventArgs e)
		{
			_notifyIcon.Visible = false;
			Application.Exit();
		}

		/// <summary>
		/// Opens the help file with the program associated with it.
		/// </summary>
		private void OnAyuda_Click(Object sender, EventArgs e)	{ System.Diagnostics.Process.Start(Application.StartupPath + global.PATH_AYUDA); }

		#endregion

		#region HANDLERS DE LOS DELEGATES
		
		private void formConfigurar_OnClosing(object sender, cConfEventArgs e)
		{
			// Settings are written to disk each time the configuration window closes, which covers
			// every change made through it.
			SerializeNow();
			formConfigurar = null;
		}
		private void formConfigurar_OnComChanging(object sender, cConfEventArgs e)
		{
			string com = e.Propiedades.Com;
			// Drops the "COM" text and subtracts one to get the slot: "COM4" gives 4, which is
			// slot 3.
			ushort i_com = Convert.ToUInt16(com.Replace("COM",""),10);
			formConfigurar.SetPropiedad(v_propiedades[i_com - 1]);
		}
		private void formConfigurar_OnPropChanging(object sender, cConfEventArgs e)
		{
			string com = e.Propiedades.Com;
			ushort i_com = Convert.ToUInt16(com.Replace("COM",""),10);
			// Copies only the field named by e.Cambio from the form's copy into the stored
			// settings.
			v_propiedades[i_com - 1].CambiarPropiedad(e.Cambio, e.Propiedades);
		}
		private void formConfigurar_OnClosingCOMs(object sender, cComsEventArgs e)
		{
			ushort i = 0;
			for(;i < global.MAX_COM;i++)
			{
				// Compares the requested state of each slot with its current state, so unchanged
				// ports are left alone. A failed removal leaves the slot enabled, and the list
				// sent back afterwards shows that.
				if(e.ComState(i) == true  &&  v_propiedades[i].Habilitado == false) CrearConexion(i);
				if(e.ComState(i) == false &&  v_propiedades[i].Habilitado == true)  EliminarConexion(i);
			}
			string[] activos = COMsActivos();
			formConfigurar.SetListaComs(activos);
		}

		private void cConexion_OnEventLogging(cConexion sender, cConexEventArgs e)
		{
			// Messages that arrive before the monitor window has loaded, or after it has closed,
			// are dropped.
			if(formMonitor != null) formMonitor.AddMensaje(sender.iCom, e.Mensaje);
		}
		private void cConexion_OnEstadoChanging(cConexion sender, cConexEventArgs e)
		{
			// State events are switched on only while the state window is open, between
			// OnEstado_Click and formEstado_OnClosing.
			formEstado.CambiarEstado(e.State);
		}

		private void formMonitor_Load(object sender, EventArgs e) {formMonitor = (FormMonitor)sender;}
		private void formMonitor_OnClosing(object sender, EventArgs e) {formMonitor = null;}
		private void formMonitor_OnCOMsAsking(object sender, EventArgs e)
		{
			string[] activos = COMsActivos();
			// Sends the current enabled port names so the monitor can build its filter list.
			if(formMonitor != null) formMonitor.CrearFormCOMsFiltro(activos);
		}

		private void formEstado_OnClosing(object sender, EventArgs e)
		{
			string[] activos = COMsActivos();
			// Uses the same name-to-slot mapping as OnEstado_Click to switch state events off
			// before the field is cleared.
			foreach(string com in activos) v_conexion[Convert.ToUInt16(com.Remove(0,3),10) - 1].ActivarEventosEstados(false);
			formEstado = null;
		}

		#endregion

	}
}
