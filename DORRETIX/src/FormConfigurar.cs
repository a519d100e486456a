/*
 * Shows the redirector's configuration dialog: a list of COM ports on the left and, for the
 * selected port, its host address, port number, DSR and DCD emulation choice and three option
 * boxes. The owner fills the dialog through SetListaComs and SetPropiedad. Each edit the user
 * makes goes to OnPropChanged, which builds a cConfEventArgs holding the selected COM name, a
 * PropertyKeys code and only the changed value, and raises it as OnPropChanging. Choosing another
 * port raises OnComChanging, closing raises OnConfigurarClosing, and the result of the
 * port-selection form is passed on through OnClosingCOMs. The license state from cClave decides,
 * on load and after the license form closes, whether the controls stay usable.
 */
namespace DORRETIX
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class FormConfigurar : System.Windows.Forms.Form
	{
		/// <summary>
		/// Created anew on each click of buttonAgregar; its closing event is what re-enables this
		/// form.
		/// </summary>
		private FormAgregarComs FormAgregarCOMs;
		/// <summary>
		/// Created anew on each click of buttonLicencia; when it closes, the license is validated
		/// again.
		/// </summary>
		private FormClave FormClave;
		private System.Windows.Forms.GroupBox groupBoxCliente;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBoxPuerto;
		private System.Windows.Forms.TextBox textBoxHost;
		private System.Windows.Forms.Button buttonCerrar;
		private System.Windows.Forms.ListBox listCom;
		private System.Windows.Forms.Button buttonAgregar;
		private System.Windows.Forms.CheckBox checkRecuperar;
		private System.Windows.Forms.CheckBox checkDatos;
		private System.Windows.Forms.ComboBox comboDCD;
		private System.Windows.Forms.ComboBox comboDSR;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button buttonLicencia;
		private System.Windows.Forms.Button buttonAyuda;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.Windows.Forms.CheckBox checkStrictBaudRate;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormConfigurar()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormConfigurar));
            this.groupBoxCliente = new System.Windows.Forms.GroupBox();
            this.checkStrictBaudRate = new System.Windows.Forms.CheckBox();
            this.checkDatos = new System.Windows.Forms.CheckBox();
            this.comboDCD = new System.Windows.Forms.ComboBox();
            this.comboDSR = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.checkRecuperar = new System.Windows.Forms.CheckBox();
            this.textBoxPuerto = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxHost = new System.Windows.Forms.TextBox();
            this.buttonCerrar = new System.Windows.Forms.Button();
            this.buttonAgregar = new System.Windows.Forms.Button();
            this.listCom = new System.Windows.Forms.ListBox();
            this.buttonLicencia = new System.Windows.Forms.Button();
            this.buttonAyuda = new System.Windows.Forms.Button();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.groupBoxCliente.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxCliente
            // 
            this.groupBoxCliente.Controls.Add(this.checkStrictBaudRate);
            this.groupBoxCliente.Controls.Add(this.checkDatos);
            this.groupBoxCliente.Controls.Add(this.comboDCD);
            this.groupBoxCliente.Controls.Add(this.comboDSR);
            this.groupBoxCliente.Controls.Add(this.label2);
            this.groupBoxCliente.Controls.Add(this.label1);
            this.groupBoxCliente.Controls.Add(this.checkRecuperar);
            this.groupBoxCliente.Controls.Add(this.textBoxPuerto);
            this.groupBoxCliente.Controls.Add(this.label4);
            this.groupBoxCliente.Controls.Add(this.label3);
            this.groupBoxCliente.Controls.Add(this.textBoxHost);
            this.groupBoxCliente.Location = new System.Drawing.Point(120, 0);
            this.groupBoxCliente.Name = "groupBoxCliente";
            this.helpProvider1.SetShowHelp(this.groupBoxCliente, false);
            this.groupBoxCliente.Size = new System.Drawing.Size(264, 232);
            this.groupBoxCliente.TabIndex = 28;
            this.groupBoxCliente.TabStop = false;
            // 
            // checkStrictBaudRate
            // 
            this.checkStrictBaudRate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkStrictBaudRate.Location = new System.Drawing.Point(16, 199);
            this.checkStrictBaudRate.Name = "checkStrictBaudRate";
            this.helpProvider1.SetShowHelp(this.checkStrictBaudRate, false);
            this.checkStrictBaudRate.Size = new System.Drawing.Size(232, 16);
            this.checkStrictBaudRate.TabIndex = 7;
            this.checkStrictBaudRate.Text = "Baud Rate estricto";
            this.checkStrictBaudRate.CheckedChanged += new System.EventHandler(this.checkStrictBaudRate_CheckedChanged);
            // 
            // checkDatos
            // 
            this.checkDatos.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkDatos.Location = new System.Drawing.Point(16, 174);
            this.checkDatos.Name = "checkDatos";
            this.helpProvider1.SetShowHelp(this.checkDatos, false);
            this.checkDatos.Size = new System.Drawing.Size(232, 16);
            this.checkDatos.TabIndex = 6;
            this.checkDatos.Text = "No descartar datos antes de conectar";
            this.checkDatos.CheckedChanged += new System.EventHandler(this.checkDatos_CheckedChanged);
            // 
            // comboDCD
            // 
            this.comboDCD.AllowDrop = true;
            this.comboDCD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboDCD.ItemHeight = 13;
            this.comboDCD.Items.AddRange(new object[] {
            "ON",
            "OFF",
            "Seguir Conexion"});
            this.comboDCD.Location = new System.Drawing.Point(112, 110);
            this.comboDCD.Name = "comboDCD";
            this.helpProvider1.SetShowHelp(this.comboDCD, false);
            this.comboDCD.Size = new System.Drawing.Size(136, 21);
            this.comboDCD.TabIndex = 4;
            this.comboDCD.SelectedIndexChanged += new System.EventHandler(this.comboDCD_SelectedIndexChanged);
            // 
            // comboDSR
            // 
            this.comboDSR.AllowDrop = true;
            this.comboDSR.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboDSR.ItemHeight = 13;
            this.comboDSR.Items.AddRange(new object[] {
            "ON",
            "OFF",
            "Seguir Conexion"});
            this.comboDSR.Location = new System.Drawing.Point(112, 86);
            this.comboDSR.Name = "comboDSR";
            this.helpProvider1.SetShowHelp(this.comboDSR, false);
            this.comboDSR.Size = new System.Drawing.Size(136, 21);
            this.comboDSR.TabIndex = 3;
            this.comboDSR.SelectedIndexChanged += new System.EventHandler(this.comboDSR_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(16, 112);
            this.label2.Name = "label2";
            this.helpProvider1.SetShowHelp(this.label2, false);
            this.label2.Size = new System.Drawing.Size(90, 16);
            this.label2.TabIndex = 63;
            this.label2.Text = "Emulación DCD";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(16, 88);
            this.label1.Name = "label1";
            this.helpProvider1.SetShowHelp(this.label1, false);
            this.label1.Size = new System.Drawing.Size(90, 16);
            this.label1.TabIndex = 62;
            this.label1.Text = "Emulación DSR";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkRecuperar
            // 
            this.checkRecuperar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkRecuperar.Location = new System.Drawing.Point(16, 149);
            this.checkRecuperar.Name = "checkRecuperar";
            this.helpProvider1.SetShowHelp(this.checkRecuperar, false);
            this.checkRecuperar.Size = new System.Drawing.Size(232, 16);
            this.checkRecuperar.TabIndex = 5;
            this.checkRecuperar.Text = "Recuperar conexiones fallidas";
            this.checkRecuperar.CheckedChanged += new System.EventHandler(this.checkRecuperar_CheckedChanged);
            // 
            // textBoxPuerto
            // 
            this.textBoxPuerto.Location = new System.Drawing.Point(91, 51);
            this.textBoxPuerto.MaxLength = 5;
            this.textBoxPuerto.Name = "textBoxPuerto";
            this.helpProvider1.SetShowHelp(this.textBoxPuerto, false);
            this.textBoxPuerto.Size = new System.Drawing.Size(48, 20);
            this.textBoxPuerto.TabIndex = 2;
            this.textBoxPuerto.Text = "";
            this.textBoxPuerto.TextChanged += new System.EventHandler(this.textBoxPuerto_TextChanged);
            // 
            // label4
            // 
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(14, 52);
            this.label4.Name = "label4";
            this.helpProvider1.SetShowHelp(this.label4, false);
            this.label4.Size = new System.Drawing.Size(56, 16);
            this.label4.TabIndex = 2;
            this.label4.Text = "Puerto:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(14, 24);
            this.label3.Name = "label3";
            this.helpProvider1.SetShowHelp(this.label3, false);
            this.label3.Size = new System.Drawing.Size(74, 16);
            this.label3.TabIndex = 1;
            this.label3.Text = "Dirección IP:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxHost
            // 
            this.textBoxHost.AutoSize = false;
            this.textBoxHost.Location = new System.Drawing.Point(91, 22);
            this.textBoxHost.Name = "textBoxHost";
            this.helpProvider1.SetShowHelp(this.textBoxHost, false);
            this.textBoxHost.Size = new System.Drawing.Size(157, 20);
            this.textBoxHost.TabIndex = 1;
            this.textBoxHost.Text = "";
            this.textBoxHost.TextChanged += new System.EventHandler(this.textBoxHost_TextChanged);
            // 
            // buttonCerrar
            // 
            this.buttonCerrar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonCerrar.Location = new System.Drawing.Point(120, 240);
            this.buttonCerrar.Name = "buttonCerrar";
            this.helpProvider1.SetShowHelp(this.buttonCerrar, false);
            this.buttonCerrar.TabIndex = 8;
            this.buttonCerrar.Text = "&Cerrar";
            this.buttonCerrar.Click += new System.EventHandler(this.buttonCerrar_Click_1);
            // 
            // buttonAgregar
            // 
            this.buttonAgregar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonAgregar.Location = new System.Drawing.Point(8, 240);
            this.buttonAgregar.Name = "buttonAgregar";
            this.helpProvider1.SetShowHelp(this.buttonAgregar, false);
            this.buttonAgregar.Size = new System.Drawing.Size(88, 23);
            this.buttonAgregar.TabIndex = 11;
            this.buttonAgregar.Text = "&Seleccionar...";
            this.buttonAgregar.Click += new System.EventHandler(this.buttonAgregar_Click);
            // 
            // listCom
            // 
            this.listCom.Location = new System.Drawing.Point(8, 8);
            this.listCom.Name = "listCom";
            this.helpProvider1.SetShowHelp(this.listCom, false);
            this.listCom.Size = new System.Drawing.Size(88, 225);
            this.listCom.TabIndex = 0;
            this.listCom.SelectedIndexChanged += new System.EventHandler(this.listCom_SelectedIndexChanged);
            // 
            // buttonLicencia
            // 
            this.buttonLicencia.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonLicencia.Location = new System.Drawing.Point(312, 240);
            this.buttonLicencia.Name = "buttonLicencia";
            this.helpProvider1.SetShowHelp(this.buttonLicencia, false);
            this.buttonLicencia.Size = new System.Drawing.Size(72, 23);
            this.buttonLicencia.TabIndex = 10;
            this.buttonLicencia.Text = "&Licencia...";
            this.buttonLicencia.Click += new System.EventHandler(this.buttonLicencia_Click);
            // 
            // buttonAyuda
            // 
            this.buttonAyuda.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonAyuda.Location = new System.Drawing.Point(216, 240);
            this.buttonAyuda.Name = "buttonAyuda";
            this.helpProvider1.SetShowHelp(this.buttonAyuda, false);
            this.buttonAyuda.TabIndex = 9;
            this.buttonAyuda.Text = "&Ayuda...";
            this.buttonAyuda.Click += new System.EventHandler(this.buttonAyuda_Click);
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = "C:\\Dorrevel\\proyectos\\DORRETIX\\Source\\Ayuda\\AyudaDorretix.chm";
            // 
            // FormConfigurar
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(392, 269);
            this.Controls.Add(this.buttonAyuda);
            this.Controls.Add(this.buttonLicencia);
            this.Controls.Add(this.buttonAgregar);
            this.Controls.Add(this.listCom);
            this.Controls.Add(this.buttonCerrar);
            this.Controls.Add(this.groupBoxCliente);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormConfigurar";
            this.helpProvider1.SetShowHelp(this, false);
            this.Text = "Dorrevel Com Port Redirector - Configuración";
            this.Load += new System.EventHandler(this.FormConfigurar_Load);
            this.Closed += new System.EventHandler(this.FormConfigurar_Closed);
            this.Activated += new System.EventHandler(this.FormConfigurar_Activated);
            this.groupBoxCliente.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		#region propiedades del DORRETIX
		/// <summary>
		/// Copies a stored port's settings into the controls. Assigning a value that differs from
		/// the current one raises that control's change handler, so the assignment is also reported
		/// back through OnPropChanging for the port selected in listCom. DCD and DSR are used as
		/// indexes into the three combo items, so they should lie in 0 to 2, or be -1 for no
		/// selection; other values make the assignment throw.
		/// </summary>
		public void SetPropiedad(cPropiedades prop)
		{
			this.textBoxHost.Text=prop.DirHost;
			this.textBoxPuerto.Text=Convert.ToString(prop.Puerto,10);

			this.checkRecuperar.Checked=prop.Recuperar;
			
			this.comboDCD.SelectedIndex=prop.DCD;
			this.comboDSR.SelectedIndex=prop.DSR;

			this.checkDatos.Checked=prop.Datos;
			this.checkStrictBaudRate.Checked=prop.StrictBaudRate;
		}

		/// <summary>
		/// Replaces the port list and selects the first entry, which raises OnComChanging for it.
		/// With an empty array nothing stays selected, and the group box is disabled on the next
		/// activation.
		/// </summary>
		public void SetListaComs(string[] s_com)
		{
			this.listCom.Items.Clear();

			foreach (string s in s_com)
			{	this.listCom.Items.Add(s); }

			if (s_com.Length>0)
			{	listCom.SelectedIndex=0; }
		}


		#endregion
		private void FormConfigurar_Load(object sender, System.EventArgs e)
		{
			// Results -1 and 0 share one branch, and only there is trial expiry checked; an
			// expired trial leaves only the license button usable. Any other result leaves the
			// form as designed.
			switch (cClave.Validar())
			{
				case (-1) :

				case 0 :
					if (cClave.IsVencida())
					{
						HabilitarTodo(false);
						System.Windows.Forms.MessageBox.Show(this, "Los 30 días de prueba han expirado.\nRequiere una licencia para poder seguir utilizando el Dorrevel Com Port Redirector","Periodo de Prueba finalizado", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					break;

				default :
					break;
			}
			//Seteo la ruta del archivo a mostrar por el help Provider
			this.helpProvider1.HelpNamespace = Application.StartupPath+global.PATH_AYUDA;
			//Habilitamos la esta form para usar help Provider
			this.helpProvider1.SetShowHelp(this,true);

		}

		/// <summary>
		/// Switches every input and button in one step. The license button stays enabled in both
		/// cases, so an expired trial can still be unlocked from here.
		/// </summary>
		private void HabilitarTodo(bool valor)
		{	this.buttonLicencia.Enabled=true;
			this.listCom.Enabled=valor;
			this.buttonAgregar.Enabled=valor;
			this.buttonAyuda.Enabled=valor;
			this.buttonCerrar.Enabled=valor;
			this.groupBoxCliente.Enabled=valor;
			this.label1.Enabled=valor;
			this.label2.Enabled=valor;
			this.label3.Enabled=valor;
			this.label4.Enabled=valor;
			this.textBoxHost.Enabled=valor;
			this.textBoxPuerto.Enabled=valor;
			this.checkDatos.Enabled=valor;
			this.checkRecuperar.Enabled=valor;
			this.checkStrictBaudRate.Enabled=valor;
			this.comboDCD.Enabled=valor;
			this.comboDSR.Enabled=valor;

		}
		
		#region eventos changed
		/// <summary>
		/// Runs on every activation, including the return from the port picker, so the group box
		/// always matches the current list selection.
		/// </summary>
		private void FormConfigurar_Activated(object sender, System.EventArgs e)
		{
			this.HabilitarGroupBox();
		}

		private void buttonCerrar_Click_1(object sender, System.EventArgs e)
		{	this.Close();	}

		private void FormConfigurar_Closed(object sender, System.EventArgs e)
		{	this.OnClosed();			}

		private void listCom_SelectedIndexChanged(object sender, System.EventArgs e)
		{	this.OnComChanged();	}

		private void textBoxHost_TextChanged(object sender, System.EventArgs e)
		{	this.OnPropChanged(PropertyKeys.DIRHOST);	}

		/// <summary>
		/// Setting Text again raises this handler once more. Characters that are not digits are
		/// removed wherever they stand; a number that overflows is trimmed one character at a time
		/// until it parses or is empty. For example, 65536 overflows UInt16 (max 65535) and is cut
		/// to 6553, which is then reported. Zero is refused with a message and not reported.
		/// </summary>
		private void textBoxPuerto_TextChanged(object sender, System.EventArgs e)
		{	
			try
			{
				ushort puerto=Convert.ToUInt16(this.textBoxPuerto.Text,10);
				if(puerto==0) MessageBox.Show(MessageBoxTexts.PUERTO_FUERA_DE_RANGO, MessageBoxTexts.ERROR);
				else this.OnPropChanged(PropertyKeys.PUERTO);
			}
			catch (FormatException ) 
			{	MessageBox.Show(MessageBoxTexts.PUERTO_SIN_CARACTERES, MessageBoxTexts.ERROR); 
				this.textBoxPuerto.Text=System.Text.RegularExpressions.Regex.Replace(this.textBoxPuerto.Text,"[^0-9]","");
			}
			catch (OverflowException ) 
			{	MessageBox.Show(MessageBoxTexts.PUERTO_FUERA_DE_RANGO, MessageBoxTexts.ERROR); 
				this.textBoxPuerto.Text=this.textBoxPuerto.Text.Substring(0,this.textBoxPuerto.Text.Length-1);
			}
	
			catch (ArgumentException )
			{				
			}
		
		}

		private void checkRecuperar_CheckedChanged(object sender, System.EventArgs e)
		{	this.OnPropChanged(PropertyKeys.RECUPERAR);}

		private void comboDSR_SelectedIndexChanged(object sender, System.EventArgs e)
		{	this.OnPropChanged(PropertyKeys.DSR);	}

		private void comboDCD_SelectedIndexChanged(object sender, System.EventArgs e)
		{	this.OnPropChanged(PropertyKeys.DCD); }

		private void checkDatos_CheckedChanged(object sender, System.EventArgs e)
		{	this.OnPropChanged(PropertyKeys.DATOS);	}

		private void checkStrictBaudRate_CheckedChanged(object sender, System.EventArgs e)
		{	this.OnPropChanged(PropertyKeys.STRICTBAUD); }

		/// <summary>
		/// The handler is attached before Show, and this form stays disabled while the picker is
		/// open; FormAgregarCOMs_OnClosing re-enables it.
		/// </summary>
		private void buttonAgregar_Click(object sender, System.EventArgs e)
		{	this.FormAgregarCOMs=new FormAgregarComs();
			this.FormAgregarCOMs.OnCOMClosing+=new COMs_EventHandler(this.FormAgregarCOMs_OnClosing);
			this.FormAgregarCOMs.ActualizarListaCOMs();
			this.FormAgregarCOMs.Show();
			this.Enabled=false;

		}

		#endregion

		private void buttonAyuda_Click(object sender, System.EventArgs e)
		{	Help.ShowHelp(this,this.helpProvider1.HelpNamespace);}

		private void buttonLicencia_Click(object sender, System.EventArgs e)
		{	this.FormClave=new FormClave();
			this.FormClave.Show();			
			this.FormClave.OnClaveClosing+=new EventHandler(this.FormClave_OnClosing);
		}

		/// <summary>
		/// The per-port settings apply only to a selected port, so the group box is enabled exactly
		/// when listCom has a selection.
		/// </summary>
		private void HabilitarGroupBox()
		{
			//Deshabilito el groupbox de configuracion de cliente, habilitando solo uno, que esta seleccionado en la lista
			if (listCom.SelectedIndex<0)
			{	groupBoxCliente.Enabled=false; }
			else
			{	groupBoxCliente.Enabled=true;} 
 		}

		/// <summary>
		/// Unlike the check on load, a result outside -1 and 0 re-enables everything here, which
		/// lifts the lockout once a license is entered. For -1 and 0 the controls are disabled only
		/// if the trial has expired; otherwise they are left as they were.
		/// </summary>
		private void FormClave_OnClosing(object sender, System.EventArgs e)
		{
			switch (cClave.Validar())
			{
				case (-1) :

				case 0 :
					if (cClave.IsVencida())
					{this.HabilitarTodo(false);
					}
						break;

				default :
					this.HabilitarTodo(true);
					break;
			}
		}

		#region Eventos de cerrado de Configurar
		/// <summary>
		/// Raised from the Closed handler, so subscribers run after the form has already closed.
		/// </summary>
		public event Conf_EventHandler OnConfigurarClosing;
		
		/// <summary>
		/// Sends a new cConfEventArgs with no fields set here, which only signals that the dialog
		/// closed.
		/// </summary>
		private void OnClosed()
		{
			if (OnConfigurarClosing!=null)
			{	OnConfigurarClosing(this,new cConfEventArgs()); }

		}
		#endregion	
		
		#region propiedades del canal changing

		public event Conf_EventHandler OnComChanging;

		/// <summary>
		/// Reports the newly selected port name, with Cambio set to PropertyKeys.COM.
		/// </summary>
		private void OnComChanged()
		{
			cConfEventArgs datos=new cConfEventArgs();
			datos.Cambio=PropertyKeys.COM;
			datos.Propiedades.Com=listCom.SelectedItem.ToString();
			if (OnComChanging!=null) OnComChanging(this, datos);
		}
		#endregion

		#region propiedades del canal seleccionado changing
		public event Conf_EventHandler OnPropChanging;		

		/// <summary>
		/// Each event carries one change. Cambio names the property, and besides Com, which
		/// identifies the port, only the matching field of Propiedades is read from its control. A
		/// code not listed in the switch sends just the port name.
		/// </summary>
		private void OnPropChanged(short cambio)
		{
		
			cConfEventArgs datos=new cConfEventArgs();
			datos.Cambio=cambio;
			datos.Propiedades.Com=listCom.SelectedItem.ToString();
			switch (cambio)
			{
				case PropertyKeys.DIRHOST :
					datos.Propiedades.DirHost =this.textBoxHost.Text;
					break;
				case PropertyKeys.PUERTO :
					// Reached only after textBoxPuerto_TextChanged has parsed this same text and
					// found it non-zero, so this conversion repeats one that already succeeded.
					datos.Propiedades.Puerto=Convert.ToUInt16(this.textBoxPuerto.Text,10);
					break;

				case PropertyKeys.RECUPERAR :
					datos.Propiedades.Recuperar=this.checkRecuperar.Checked;
					break;

				case PropertyKeys.DCD :
					// The combo index is sent unchanged: 0 is ON, 1 is OFF and 2 is Seguir
					// Conexion, following the order of Items.
					datos.Propiedades.DCD=(short)this.comboDCD.SelectedIndex;
					break;

				case PropertyKeys.DSR :
					datos.Propiedades.DSR=(short)this.comboDSR.SelectedIndex;
					break;

				case PropertyKeys.DATOS :
					datos.Propiedades.Datos=this.checkDatos.Checked;
					break;	 
                    
				case PropertyKeys.STRICTBAUD :
					datos.Propiedades.StrictBaudRate=this.checkStrictBaudRate.Checked;
					break;
			}
			
			if (OnPropChanging!=null)	OnPropChanging(this,datos );
		}
		#endregion

		/// <summary>
		/// Passes the picker's result on first, then re-enables this form and restores the default
		/// cursor.
		/// </summary>
		private void FormAgregarCOMs_OnClosing(object sender, cComsEventArgs e)
		{
			this.OnCloseCOM(e);
			this.Enabled=true;
			Cursor.Current=Cursors.Default;
		}

		#region FormAgregarComs
		
		/// <summary>
		/// Raised with the cComsEventArgs received from FormAgregarComs, passed on without changes.
		/// </summary>
		public event COMs_EventHandler OnClosingCOMs;
		
		private void OnCloseCOM(cComsEventArgs e)
		{
			if (OnClosingCOMs!=null)
			{	OnClosingCOMs(this, e);}
		}
		#endregion
	}
}
