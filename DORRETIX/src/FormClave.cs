/*
 * Shows the program version and how many ports the stored license allows, and lets the user enter
 * a new license key. On accept, the typed text is decrypted with cCriptografia and checked with
 * cHash. Only a key that passes is written to dorretix.clv in the startup folder, and the port
 * count is then read again through cClave.Validar. However the form closes, OnClaveClosing is
 * raised.
 */
namespace DORRETIX
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO;

	/// <summary>
	/// Muestra la version y los puertos de la licencia, y guarda una clave valida en dorretix.clv.
	/// </summary>
	public class FormClave : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.Label labelLicencia;
		private System.Windows.Forms.TextBox textBoxClave;
		private System.Windows.Forms.Button buttonAceptar;
		private System.Windows.Forms.Button buttonCerrar;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormClave()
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
			this.labelVersion = new System.Windows.Forms.Label();
			this.labelLicencia = new System.Windows.Forms.Label();
			this.textBoxClave = new System.Windows.Forms.TextBox();
			this.buttonAceptar = new System.Windows.Forms.Button();
			this.buttonCerrar = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelVersion
			// 
			this.labelVersion.Location = new System.Drawing.Point(8, 8);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(472, 16);
			this.labelVersion.TabIndex = 0;
			// 
			// labelLicencia
			// 
			this.labelLicencia.Location = new System.Drawing.Point(8, 32);
			this.labelLicencia.Name = "labelLicencia";
			this.labelLicencia.Size = new System.Drawing.Size(472, 16);
			this.labelLicencia.TabIndex = 1;
			this.labelLicencia.Text = MessageBoxTexts.NUMERO_LICENCIA_VALIDA;
			// 
			// textBoxClave
			// 
			this.textBoxClave.Location = new System.Drawing.Point(8, 56);
			this.textBoxClave.Name = "textBoxClave";
			this.textBoxClave.Size = new System.Drawing.Size(472, 20);
			this.textBoxClave.TabIndex = 2;
			this.textBoxClave.Text = "";
			// 
			// buttonAceptar
			// 
			this.buttonAceptar.Location = new System.Drawing.Point(312, 88);
			this.buttonAceptar.Name = "buttonAceptar";
			this.buttonAceptar.Size = new System.Drawing.Size(80, 23);
			this.buttonAceptar.TabIndex = 3;
			this.buttonAceptar.Text = "&Aceptar";
			this.buttonAceptar.Click += new System.EventHandler(this.buttonAceptar_Click);
			// 
			// buttonCerrar
			// 
			this.buttonCerrar.Location = new System.Drawing.Point(400, 88);
			this.buttonCerrar.Name = "buttonCerrar";
			this.buttonCerrar.Size = new System.Drawing.Size(80, 23);
			this.buttonCerrar.TabIndex = 4;
			this.buttonCerrar.Text = "&Cerrar";
			this.buttonCerrar.Click += new System.EventHandler(this.buttonCerrar_Click);
			// 
			// FormClave
			// 
			this.AcceptButton = this.buttonAceptar;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(488, 120);
			this.Controls.Add(this.buttonCerrar);
			this.Controls.Add(this.buttonAceptar);
			this.Controls.Add(this.textBoxClave);
			this.Controls.Add(this.labelLicencia);
			this.Controls.Add(this.labelVersion);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormClave";
			this.Text = "Dorrevel Com Port Redirector - Licencia";
			this.Load += new System.EventHandler(this.FormClave_Load);
			this.Closed += new System.EventHandler(this.FormClave_Closed);
			this.ResumeLayout(false);

		}
		#endregion

		private void FormClave_Load(object sender, System.EventArgs e)
		{	this.MostrarPuertos();	}

		private void MostrarPuertos()
		{
			// The port count is whatever cClave.Validar returns now. That is the same limit
			// cConexion.Abrir compares its open ports against, so this label shows the limit the
			// redirector enforces.
			this.labelVersion.Text = MessageBoxTexts.PUERTOS_HABILITADOS_1 + Application.ProductVersion +
				MessageBoxTexts.PUERTOS_HABILITADOS_2 + cClave.Validar();
		}

		/// <summary>
		/// Solo una clave que se desencripta y valida se guarda, en el formato que lee cClave.Validar.
		/// </summary>
		private void buttonAceptar_Click(object sender, System.EventArgs e)
		{
			cCriptografia criptografia = new cCriptografia();
			// DecryptString returns "" for text that is not Base64 or does not decrypt.
			// HashValidate rejects any string of 15 characters or fewer, so a garbled key ends
			// here with the error message instead of throwing.
			if (!cHash.HashValidate(criptografia.DecryptString(this.textBoxClave.Text)))
			{
				MessageBox.Show(this, MessageBoxTexts.CLAVE_INCORRECTA, MessageBoxTexts.ERROR);
				return;
			}
			// The second argument false overwrites the file, so the previous key is replaced
			// rather than appended to.
			StreamWriter sw = new StreamWriter(Application.StartupPath + @"\dorretix.clv", false);
			sw.WriteLine("0");
			sw.WriteLine("0");
			// What is stored is the encrypted text as typed, not its decrypted form, after two
			// lines of "0" and behind a "00" prefix.
			sw.WriteLine("00" + this.textBoxClave.Text);
			sw.Close();
			// Validar runs after the file is written, so the message reports the count from the
			// new key.
			MessageBox.Show(this, MessageBoxTexts.CLAVE_CORRECTA_1 + cClave.Validar() + MessageBoxTexts.CLAVE_CORRECTA_2,
				MessageBoxTexts.DORREVEL_COM_PORT_REDIRECTOR);
			this.MostrarPuertos();
		}

		private void buttonCerrar_Click(object sender, System.EventArgs e)
		{	this.Close();	}

		private void FormClave_Closed(object sender, System.EventArgs e)
		{	this.OnClosed();	}

		#region Eventos de cerrado
		public event EventHandler OnClaveClosing;

		private void OnClosed()
		{
			if (OnClaveClosing != null)
			{	OnClaveClosing(this, new EventArgs()); }
		}
		#endregion
	}
}
