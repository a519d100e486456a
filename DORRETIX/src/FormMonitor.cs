/*
 * Shows COM port traffic in two read-only rich text views, one as text with control bytes in caret
 * notation and one as uppercase hexadecimal, with one of them visible at a time. AddMensaje passes
 * messages from ports allowed by the filter to InsertarTexto, which builds timestamped lines into
 * two string buffers under a lock. A 500 ms timer then drains those buffers into the views on the
 * UI thread and scrolls them if autoscroll is on. Menu items toggle the check boxes, whose
 * handlers set the flags and the menu check marks. The port filter is requested through
 * OnCOMsAsking, opened by CrearFormCOMsFiltro and applied when the filter window closes.
 */
namespace DORRETIX
{
 using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Threading;

	/// <summary>
	/// Ventana de monitoreo de los puertos COM.
	/// </summary>
	public class FormMonitor : System.Windows.Forms.Form
	{
		/// <summary>
		/// Used both as MaxLength of each view and as the length at which InsertarTexto clears both
		/// views.
		/// </summary>
		const int MAX_BUFFER_MONITOR = 2048000; // maximo tamaño de texto que se muestra en pantalla
		const int MAX_CARACTERES_X_LINEA = 1000; // más caracteres => se agrega una nueva  línea

		public static int InstanceCount = 0;

		//////////////////////////////////////////////////////////

		private bool[] v_filtro;	// mascara para saber que COMs mostrar
		private bool isCapturar, isAutoScroll, isMostrarHEX; // flags
		private string buffer_ASCII="";
		private string buffer_HEX="";	// buffer para ir guardando antes de ir mostrando en pantalla
		/// <summary>
		/// Taken by InsertarTexto, which fills the buffers, and by timer1_Tick, which empties them.
		/// </summary>
		private object bloqueo = new object();	// protege buffer_ASCII y buffer_HEX

		//////////////////////////////////////////////////////////
		// Elementos Gráficos
		//

		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.MenuItem menuArchivoGuardar;
		private System.Windows.Forms.MenuItem menuArchivoSalir;
		private System.Windows.Forms.MenuItem menuVerModo;
		private System.Windows.Forms.MenuItem menuVerModoAscii;
		private System.Windows.Forms.MenuItem menuVerModoHexa;
		private System.Windows.Forms.MenuItem menuBorrarTodo;
		private System.Windows.Forms.MenuItem menuArchivo;
		private System.Windows.Forms.MenuItem menuVer;
		private System.Windows.Forms.MainMenu menu;
		private System.Windows.Forms.CheckBox checkBoxSiempreVisible;
		private System.Windows.Forms.Button buttonBorrar;
		private System.Windows.Forms.CheckBox checkBoxCapturar;
		private System.Windows.Forms.CheckBox checkBoxMostrarHex;
		private System.Windows.Forms.CheckBox checkBoxAutoScroll;
		private System.Windows.Forms.MenuItem menuFiltro;
		private richText_withScrollPos richTextASCII;
		private richText_withScrollPos richTextHEX;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.Windows.Forms.MenuItem menuCapturar;
		private System.Windows.Forms.MenuItem menuSiempreVisible;
		private System.Windows.Forms.MenuItem menuAutodesplazamiento;
		private System.Windows.Forms.MenuItem menuAyuda;
		private System.Windows.Forms.Timer timer1;

		//////////////////////////////////////////////////////////
		// Manejo de Eventos

		public event EventHandler OnMonitorClosing;

		/// <summary>
		/// Raised from the filter menu item; the form does not open the filter window by itself.
		/// </summary>
		public event EventHandler OnCOMsAsking;

		//////////////////////////////////////////////////////////
		/// <summary>
		/// Variable del diseñador requerida.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public FormMonitor()
		{
			//
			// Necesario para admitir el Diseñador de Windows Forms
			//
			InitializeComponent();
		}

		/// <summary>
		/// Limpiar los recursos que se estén utilizando.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Código generado por el Diseñador de Windows Forms
		/// <summary>
		/// Método necesario para admitir el Diseñador, no se puede modificar
		/// el contenido de este método con el editor de código.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormMonitor));
            this.menu = new System.Windows.Forms.MainMenu();
            this.menuArchivo = new System.Windows.Forms.MenuItem();
            this.menuArchivoGuardar = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuArchivoSalir = new System.Windows.Forms.MenuItem();
            this.menuVer = new System.Windows.Forms.MenuItem();
            this.menuFiltro = new System.Windows.Forms.MenuItem();
            this.menuCapturar = new System.Windows.Forms.MenuItem();
            this.menuSiempreVisible = new System.Windows.Forms.MenuItem();
            this.menuAutodesplazamiento = new System.Windows.Forms.MenuItem();
            this.menuVerModo = new System.Windows.Forms.MenuItem();
            this.menuVerModoAscii = new System.Windows.Forms.MenuItem();
            this.menuVerModoHexa = new System.Windows.Forms.MenuItem();
            this.menuItem15 = new System.Windows.Forms.MenuItem();
            this.menuBorrarTodo = new System.Windows.Forms.MenuItem();
            this.menuAyuda = new System.Windows.Forms.MenuItem();
            this.buttonBorrar = new System.Windows.Forms.Button();
            this.checkBoxCapturar = new System.Windows.Forms.CheckBox();
            this.checkBoxMostrarHex = new System.Windows.Forms.CheckBox();
            this.checkBoxAutoScroll = new System.Windows.Forms.CheckBox();
            this.checkBoxSiempreVisible = new System.Windows.Forms.CheckBox();
            this.richTextASCII = new DORRETIX.richText_withScrollPos();
            this.richTextHEX = new DORRETIX.richText_withScrollPos();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // menu
            // 
            this.menu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuArchivo,
            this.menuVer,
            this.menuAyuda});
            // 
            // menuArchivo
            // 
            this.menuArchivo.Index = 0;
            this.menuArchivo.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuArchivoGuardar,
            this.menuItem4,
            this.menuArchivoSalir});
            this.menuArchivo.Text = "&Archivo";
            // 
            // menuArchivoGuardar
            // 
            this.menuArchivoGuardar.Index = 0;
            this.menuArchivoGuardar.Text = "&Guardar";
            this.menuArchivoGuardar.Click += new System.EventHandler(this.menuArchivoGuardar_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 1;
            this.menuItem4.Text = "-";
            // 
            // menuArchivoSalir
            // 
            this.menuArchivoSalir.Index = 2;
            this.menuArchivoSalir.Text = "&Salir";
            this.menuArchivoSalir.Click += new System.EventHandler(this.menuArchivoSalir_Click);
            // 
            // menuVer
            // 
            this.menuVer.Index = 1;
            this.menuVer.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuFiltro,
            this.menuCapturar,
            this.menuSiempreVisible,
            this.menuAutodesplazamiento,
            this.menuVerModo,
            this.menuItem15,
            this.menuBorrarTodo});
            this.menuVer.Text = "&Ver";
            // 
            // menuFiltro
            // 
            this.menuFiltro.Index = 0;
            this.menuFiltro.Text = "&Filtro para Visualizar...";
            this.menuFiltro.Click += new System.EventHandler(this.menuFiltro_Click);
            // 
            // menuCapturar
            // 
            this.menuCapturar.Index = 1;
            this.menuCapturar.Text = "&Capturar";
            this.menuCapturar.Click += new System.EventHandler(this.menuCapturar_Click);
            // 
            // menuSiempreVisible
            // 
            this.menuSiempreVisible.Index = 2;
            this.menuSiempreVisible.Text = "&Siempre Visible";
            this.menuSiempreVisible.Click += new System.EventHandler(this.menuSiempreVisible_Click);
            // 
            // menuAutodesplazamiento
            // 
            this.menuAutodesplazamiento.Index = 3;
            this.menuAutodesplazamiento.Text = "&Autodesplazamiento";
            this.menuAutodesplazamiento.Click += new System.EventHandler(this.menuAutodesplazamiento_Click);
            // 
            // menuVerModo
            // 
            this.menuVerModo.Index = 4;
            this.menuVerModo.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuVerModoAscii,
            this.menuVerModoHexa});
            this.menuVerModo.Text = "&Mostrar...";
            // 
            // menuVerModoAscii
            // 
            this.menuVerModoAscii.Checked = true;
            this.menuVerModoAscii.Index = 0;
            this.menuVerModoAscii.Text = "ASCII";
            this.menuVerModoAscii.Click += new System.EventHandler(this.menuVerModoAscii_Click);
            // 
            // menuVerModoHexa
            // 
            this.menuVerModoHexa.Index = 1;
            this.menuVerModoHexa.Text = "HEXA";
            this.menuVerModoHexa.Click += new System.EventHandler(this.menuVerModoHexa_Click);
            // 
            // menuItem15
            // 
            this.menuItem15.Index = 5;
            this.menuItem15.Text = "-";
            // 
            // menuBorrarTodo
            // 
            this.menuBorrarTodo.Index = 6;
            this.menuBorrarTodo.Text = "&Limpiar";
            this.menuBorrarTodo.Click += new System.EventHandler(this.menuBorrarTodo_Click);
            // 
            // menuAyuda
            // 
            this.menuAyuda.Index = 2;
            this.menuAyuda.Text = "A&yuda";
            this.menuAyuda.Click += new System.EventHandler(this.menuAyuda_Click);
            // 
            // buttonBorrar
            // 
            this.buttonBorrar.Location = new System.Drawing.Point(8, 240);
            this.buttonBorrar.Name = "buttonBorrar";
            this.buttonBorrar.Size = new System.Drawing.Size(72, 24);
            this.buttonBorrar.TabIndex = 1;
            this.buttonBorrar.Text = "&Limpiar";
            this.buttonBorrar.Click += new System.EventHandler(this.buttonBorrar_Click);
            // 
            // checkBoxCapturar
            // 
            this.checkBoxCapturar.Location = new System.Drawing.Point(96, 240);
            this.checkBoxCapturar.Name = "checkBoxCapturar";
            this.checkBoxCapturar.Size = new System.Drawing.Size(88, 24);
            this.checkBoxCapturar.TabIndex = 2;
            this.checkBoxCapturar.Text = "Capturar";
            this.checkBoxCapturar.CheckedChanged += new System.EventHandler(this.checkBoxCapturar_CheckedChanged);
            // 
            // checkBoxMostrarHex
            // 
            this.checkBoxMostrarHex.Location = new System.Drawing.Point(431, 240);
            this.checkBoxMostrarHex.Name = "checkBoxMostrarHex";
            this.checkBoxMostrarHex.TabIndex = 3;
            this.checkBoxMostrarHex.Text = "Mostrar HEXA";
            this.checkBoxMostrarHex.CheckedChanged += new System.EventHandler(this.checkBoxMostrarHex_CheckedChanged);
            // 
            // checkBoxAutoScroll
            // 
            this.checkBoxAutoScroll.Location = new System.Drawing.Point(298, 240);
            this.checkBoxAutoScroll.Name = "checkBoxAutoScroll";
            this.checkBoxAutoScroll.Size = new System.Drawing.Size(128, 24);
            this.checkBoxAutoScroll.TabIndex = 4;
            this.checkBoxAutoScroll.Text = "Autodesplazamiento";
            this.checkBoxAutoScroll.CheckedChanged += new System.EventHandler(this.checkBoxAutoScroll_CheckedChanged);
            // 
            // checkBoxSiempreVisible
            // 
            this.checkBoxSiempreVisible.Location = new System.Drawing.Point(189, 240);
            this.checkBoxSiempreVisible.Name = "checkBoxSiempreVisible";
            this.checkBoxSiempreVisible.TabIndex = 5;
            this.checkBoxSiempreVisible.Text = "Siempre Visible";
            this.checkBoxSiempreVisible.CheckedChanged += new System.EventHandler(this.checkBoxSiempreVisible_CheckedChanged);
            // 
            // richTextASCII
            // 
            this.richTextASCII.DetectUrls = false;
            this.richTextASCII.Dock = System.Windows.Forms.DockStyle.Top;
            this.richTextASCII.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.richTextASCII.Location = new System.Drawing.Point(0, 0);
            this.richTextASCII.MaxLength = MAX_BUFFER_MONITOR;
            this.richTextASCII.Name = "richTextASCII";
            this.richTextASCII.NumLines = 0;
            this.richTextASCII.ReadOnly = true;
            this.richTextASCII.Size = new System.Drawing.Size(544, 232);
            this.richTextASCII.TabIndex = 6;
            this.richTextASCII.TabStop = false;
            this.richTextASCII.Text = "richTextASCII";
            this.richTextASCII.WordWrap = false;
            // 
            // richTextHEX
            // 
            this.richTextHEX.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.richTextHEX.Location = new System.Drawing.Point(48, 32);
            this.richTextHEX.MaxLength = MAX_BUFFER_MONITOR;
            this.richTextHEX.Name = "richTextHEX";
            this.richTextHEX.NumLines = 0;
            this.richTextHEX.ReadOnly = true;
            this.richTextHEX.Size = new System.Drawing.Size(96, 88);
            this.richTextHEX.TabIndex = 7;
            this.richTextHEX.Text = "richTextHEX";
            this.richTextHEX.Visible = false;
            this.richTextHEX.WordWrap = false;
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Filter = "Archivo RTF (ASCII) (*.rtf)|*.rtf|Archivo texto (ASCII) (*.txt)|*.txt|Archivo RTF" +
                " (HEX) (*.rtf)|*.rtf|Archivo txt (HEX) (*.txt)|*.txt";
            this.saveFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog_FileOk);
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = "C:\\Dorrevel\\proyectos\\DORRETIX\\Source\\Ayuda\\AyudaDorretix.chm";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FormMonitor
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(544, 269);
            this.Controls.Add(this.richTextHEX);
            this.Controls.Add(this.richTextASCII);
            this.Controls.Add(this.checkBoxSiempreVisible);
            this.Controls.Add(this.checkBoxAutoScroll);
            this.Controls.Add(this.checkBoxMostrarHex);
            this.Controls.Add(this.checkBoxCapturar);
            this.Controls.Add(this.buttonBorrar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.menu;
            this.MinimumSize = new System.Drawing.Size(460, 150);
            this.Name = "FormMonitor";
            this.Text = "Dorrevel Com Port Redirector - Monitor";
            this.Resize += new System.EventHandler(this.FormMonitor_Resize);
            this.Load += new System.EventHandler(this.FormMonitor_Load);
            this.Closed += new System.EventHandler(this.FormMonitor_Closed);
            this.ResumeLayout(false);

        }
		#endregion

		public void CrearFormCOMsFiltro(string[] v_com)
		{
			// The filter window is shown modeless, so this form is disabled until
			// formFiltro_OnClosing receives the new states and enables it again.
			FormAgregarComs formFiltro = new FormAgregarComs();

			formFiltro.ListaCOMsActivos(v_com);
			formFiltro.OnCOMClosing += new COMs_EventHandler(formFiltro_OnClosing);
			formFiltro.Text = "Filtro de puertos de Captura";
			formFiltro.Show();
			this.Enabled = false;
		}


		public void AddMensaje(ushort i_com, string mensaje)
		{
			// i_com is 1-based and v_filtro exists only after Load, so ports 1 to MAX_COM are
			// valid once the form has loaded; with capture off, messages are dropped rather than
			// held.
			if(v_filtro[i_com-1] && isCapturar)
			{
				InsertarTexto(i_com, mensaje);
			}
		}


		//********************************************************
		///////////////////////////////////////////////////////////
		// Manejo de eventos generados por la interfaz windows
		///////////////////////////////////////////////////////////
		private void FormMonitor_Load(object sender, System.EventArgs e)
		{
			// Trial and invalid keys take the same path; an expired period only shows a message
			// and the form still loads.
			switch(cClave.Validar())
			{
				case cClave.TRIAL:
				case cClave.INVALIDA:
				{
					if(cClave.IsVencida())
						MessageBox.Show(this, "Los 30 días de prueba han expirado.\nRequiere una licencia para poder seguir utilizando el Dorrevel Com Port Redirector", "Periodo de Prueba finalizado", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				break;
			}
			// Ventana de monitoreo
			v_filtro = new bool[global.MAX_COM];
			for(ushort i=0; i<global.MAX_COM; i++)		// cargo el filtro con verdaderos
				v_filtro[i] = true;
			richTextASCII.myClear();
			richTextHEX.myClear();
			// Docking the hex view at the top with the same height puts it exactly over the text
			// view, so switching visibility swaps them in place.
			richTextHEX.Dock = DockStyle.Top;
			richTextHEX.Height = richTextASCII.Height;

			helpProvider1.HelpNamespace = Application.StartupPath + global.PATH_AYUDA;
			helpProvider1.SetShowHelp(this, true);

			// The flags are read from the check boxes here because their handlers run only on a
			// change.
			isCapturar = this.checkBoxCapturar.Checked;
			isAutoScroll = this.checkBoxAutoScroll.Checked;
		}

		private void FormMonitor_Closed(object sender, System.EventArgs e)
		{
			OnClosed();
		}

		/// <summary>
		/// Chooses the color for text inserted next in both views from the message prefix: RX blue,
		/// TX green, ERROR red, anything else black.
		/// </summary>
		private void SetColor(string texto)
		{
			if(texto.StartsWith(LogMessages.RX))
			{
				richTextASCII.SelectionColor = Color.Blue;
				richTextHEX.SelectionColor = Color.Blue;
			}
			else if(texto.StartsWith(LogMessages.TX))
			{
				richTextASCII.SelectionColor = Color.Green;
				richTextHEX.SelectionColor = Color.Green;
			}
			else if(texto.StartsWith(LogMessages.ERROR))
			{
				richTextASCII.SelectionColor = Color.Red;
				richTextHEX.SelectionColor = Color.Red;
			}
			else
			{
				richTextASCII.SelectionColor = Color.Black;
				richTextHEX.SelectionColor = Color.Black;
			}
		}

		private void InsertarTexto(ushort i_com, string mensaje)
		{
			// Both views are cleared together so their contents stay aligned line for line.
			if(richTextASCII.Text.Length >= MAX_BUFFER_MONITOR)	// Limpiamos la pantalla si el buffer está lleno
			{
				richTextASCII.myClear();
				richTextHEX.myClear();
			}
			byte[] b;
			System.DateTime ahora = System.DateTime.Now;
			// Long time pattern plus milliseconds padded to three digits, for example 7 ms gives
			// ".007".
			string temp_fecha = ahora.ToString("T") + "." + String.Format("{0:000}" ,ahora.Millisecond);
			string temp_com = "COM" + Convert.ToString(i_com, 10);
			// Pads the port tag to six characters so columns line up, for example "COM3" becomes
			// "COM3" followed by two spaces.
			for(;temp_com.Length < 6; temp_com += " ");
			string texto, v;
			string texto_ASCII = mensaje;
			string texto_HEX = mensaje;
				// Only RX and TX messages are converted; any other message goes into both buffers
				// unchanged.
				if(mensaje.StartsWith(LogMessages.RX) || mensaje.StartsWith(LogMessages.TX))
				{
					// The first three characters are kept as the line prefix and the rest is
					// treated as data.
					v = mensaje.Substring(0, 3);
					texto = mensaje.Substring(3, mensaje.Length - 3);
					b = new Byte[texto.Length];
					System.Text.ASCIIEncoding	ascii = new System.Text.ASCIIEncoding();
					// ASCIIEncoding turns any character above 127 into '?', so such bytes show as
					// 3F in the hex view.
					ascii.GetBytes(texto, 0, texto.Length, b, 0);
					byte c;
					texto_ASCII = v;
					texto_HEX = v;
					int i_maxcaract = 1;
					for(int i = 0; i < b.Length; i++)
					{
						// Splits long data into several lines: with i_maxcaract 1 the first flush
						// happens at i 1001, so the first line holds 1001 bytes and each later one
						// 1000, every line starting with the same prefix.
						if (i>MAX_CARACTERES_X_LINEA*i_maxcaract)
						{
							lock(bloqueo)
							{
								buffer_ASCII += temp_fecha + "\t" + temp_com + ":  " + texto_ASCII + "\n";
								buffer_HEX += temp_fecha + "\t" + temp_com + ":  " + texto_HEX + "\n";
							}
							texto_ASCII = v;
							texto_HEX = v;
							i_maxcaract++;
						}
						// Two uppercase hex digits per byte with no separator, for example 13
						// becomes "0D".
						texto_HEX +=  String.Format("{0:x2}" ,b[i]).ToUpper();
						if(b[i]<32)
						{
							// Caret notation: 0x0D plus 0x40 is 0x4D, so a carriage return shows
							// as "^M".
							c = (byte)(b[i] + 0x40);
							texto_ASCII += "^" + Convert.ToChar(c);
						}
						else
						{
							texto_ASCII += Convert.ToChar(b[i]);
						}
					}
				}
				lock(bloqueo)
				{
					buffer_ASCII += temp_fecha + "\t" + temp_com + ":  " + texto_ASCII + "\n";
					buffer_HEX += temp_fecha + "\t" + temp_com + ":  " + texto_HEX + "\n";
				}

		}

		// mantiene la ventana en un tamaño adecuado
		private void FormMonitor_Resize(object sender, System.EventArgs e)
		{
			// Keeps the views 8 pixels above the row of controls, which sits 80 pixels above the
			// bottom of the form.
			int h = this.Size.Height - 80;
			this.richTextHEX.Height = h - 8;
			this.richTextASCII.Height = h - 8;
			this.checkBoxAutoScroll.Top = h;
			this.checkBoxCapturar.Top = h;
			this.checkBoxMostrarHex.Top = h;
			this.checkBoxSiempreVisible.Top = h;
			this.buttonBorrar.Top = h;
		}

		// permite capturar puertos
		private void checkBoxCapturar_CheckedChanged(object sender, System.EventArgs e)
		{
			this.isCapturar = checkBoxCapturar.Checked;
			this.menuCapturar.Checked = this.isCapturar;
		}

		// mostrar ventana arriba de todas las otras
		private void checkBoxSiempreVisible_CheckedChanged(object sender, System.EventArgs e)
		{
			this.TopMost = checkBoxSiempreVisible.Checked;
			this.menuSiempreVisible.Checked = this.TopMost;
		}

		// activa o desactiva el autodesplazamiento
		private void checkBoxAutoScroll_CheckedChanged(object sender, System.EventArgs e)
		{
			this.isAutoScroll = this.checkBoxAutoScroll.Checked;
			this.menuAutodesplazamiento.Checked = this.isAutoScroll;
		}

		// muestra el monitor en Hex o en Ascii
		private void checkBoxMostrarHex_CheckedChanged(object sender, System.EventArgs e)
		{
			this.isMostrarHEX = this.checkBoxMostrarHex.Checked;
			if(isMostrarHEX)	// se debe mostrar en HEX
			{
				this.richTextASCII.Visible = false;
				this.richTextHEX.Visible = true;
				// Copies the scroll position from the hidden view so the newly shown one stays on
				// the same lines.
				this.richTextHEX.SetScrollPos(this.richTextASCII.GetScrollPos());
				this.richTextHEX.Focus();
			}
			else
			{
				this.richTextASCII.Visible = true;
				this.richTextHEX.Visible = false;
				this.richTextASCII.SetScrollPos(this.richTextHEX.GetScrollPos());
				this.richTextASCII.Focus();
			}
			// actualizar las marcas del menú
			this.menuVerModoAscii.Checked = !isMostrarHEX;
			// Keeps the two mode menu items mutually exclusive, matching the check box.
			this.menuVerModoHexa.Checked = isMostrarHEX;
		}
		// limpiar texto del monitor
		private void buttonBorrar_Click(object sender, System.EventArgs e)
		{
			this.richTextASCII.myClear();
			this.richTextHEX.myClear();
		}

		private void menuArchivoSalir_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void menuVerAutoScroll_Click(object sender, System.EventArgs e)
		{
			this.checkBoxAutoScroll.Checked = !checkBoxAutoScroll.Checked;
		}

		private void menuFiltro_Click(object sender, System.EventArgs e)
		{
			// Whoever handles OnCOMsAsking is expected to supply the port list to
			// CrearFormCOMsFiltro.
			OnCOMsAsk();
		}

		// iniciar dialogo para guardar
		private void menuArchivoGuardar_Click(object sender, System.EventArgs e)
		{
			saveFileDialog.ShowDialog();
		}
		// guardar en formato rtf o txt
		private void saveFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				if(saveFileDialog.FileName != "")
				{
					System.IO.StreamWriter sw=System.IO.File.CreateText(saveFileDialog.FileName);

					// FilterIndex is 1-based and follows the order of the filter pairs: ASCII RTF,
					// ASCII text, hex RTF, hex text.
					switch(saveFileDialog.FilterIndex)
					{
						case 1:
							sw.WriteLine(richTextASCII.Rtf);
							break;
						case 2:
							sw.WriteLine(richTextASCII.Text);
							break;
						case 3:
							sw.WriteLine(richTextHEX.Rtf);
							break;
						case 4:
							sw.WriteLine(richTextHEX.Text);
							break;
					}
					sw.Close();
				}
			}
			catch(Exception ex)
			{
				// Any error creating or writing the file is reported in a message box and not
				// rethrown.
				MessageBox.Show(MessageBoxTexts.ERROR + ex.Message);
			}
		}

		private void menuVerModoAscii_Click(object sender, System.EventArgs e)
		{
			// Setting the check box raises its CheckedChanged, which switches the views and the
			// menu marks.
			checkBoxMostrarHex.Checked = false;
		}

		private void menuVerModoHexa_Click(object sender, System.EventArgs e)
		{
			checkBoxMostrarHex.Checked = true;
		}

		private void menuAutodesplazamiento_Click(object sender, System.EventArgs e)
		{
			checkBoxAutoScroll.Checked = !checkBoxAutoScroll.Checked;
		}

		private void menuBorrarTodo_Click(object sender, System.EventArgs e)
		{
			buttonBorrar_Click(this, e);
		}

		private void menuCapturar_Click(object sender, System.EventArgs e)
		{
			checkBoxCapturar.Checked = !checkBoxCapturar.Checked;
		}

		private void menuSiempreVisible_Click(object sender, System.EventArgs e)
		{
			checkBoxSiempreVisible.Checked = !checkBoxSiempreVisible.Checked;
		}

		private void menuAyuda_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, helpProvider1.HelpNamespace);
		}
		//*********************************************************
		// Metodos de clase
		//*********************************************************
		// Setea el filtro a aplicar
		private void formFiltro_OnClosing(object sender, cComsEventArgs e)
		{
			// ComState index i maps to port i plus one, matching how AddMensaje reads v_filtro.
			for(ushort i =0; i<global.MAX_COM; i++)
				v_filtro[i] = e.ComState(i);
			this.Enabled = true;
		}
		private void OnClosed()
		{
			// The null check skips raising when no handler is attached.
			if(OnMonitorClosing != null)
				OnMonitorClosing(this, new EventArgs());
		}

		private void OnCOMsAsk()
		{
			if(OnCOMsAsking != null)
				OnCOMsAsking(this, new EventArgs());
		}


		private void timer1_Tick(object sender, System.EventArgs e)
		{
			string texto="";
			// The buffers are swapped out under the lock and appended outside it, so InsertarTexto
			// is never held up by the text controls; because the two swaps use separate locks, a
			// message added between them appears in the hex view one tick before the text view.
			lock(bloqueo)
			{
				texto = buffer_ASCII;
				buffer_ASCII = "";
			}
			richTextASCII.myAppendText(texto);
			lock(bloqueo)
			{
				texto = buffer_HEX;
				buffer_HEX = "";
		}
			richTextHEX.myAppendText(texto);
			// Scrolled here rather than in AddMensaje, which may run on a socket thread.
			if(isAutoScroll)
			{
				richTextASCII.myScrollToCaret();
				richTextHEX.myScrollToCaret();
			}
		}

	}
}
