namespace DORRETIX
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using VSPortLib;

	/// <summary>
	/// Lista de puertos COM para tildar: los virtuales a crear, o los que muestra el monitor.
	/// </summary>
	public class FormAgregarComs : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckedListBox checkedListCOMs;
		private System.Windows.Forms.Button buttonAceptar;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormAgregarComs()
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
			this.checkedListCOMs = new System.Windows.Forms.CheckedListBox();
			this.buttonAceptar = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// checkedListCOMs
			// 
			this.checkedListCOMs.CheckOnClick = true;
			this.checkedListCOMs.Location = new System.Drawing.Point(8, 8);
			this.checkedListCOMs.Name = "checkedListCOMs";
			this.checkedListCOMs.Size = new System.Drawing.Size(144, 214);
			this.checkedListCOMs.TabIndex = 0;
			// 
			// buttonAceptar
			// 
			this.buttonAceptar.Location = new System.Drawing.Point(40, 232);
			this.buttonAceptar.Name = "buttonAceptar";
			this.buttonAceptar.Size = new System.Drawing.Size(80, 23);
			this.buttonAceptar.TabIndex = 1;
			this.buttonAceptar.Text = "&Aceptar";
			this.buttonAceptar.Click += new System.EventHandler(this.buttonAceptar_Click);
			// 
			// FormAgregarComs
			// 
			this.AcceptButton = this.buttonAceptar;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(160, 264);
			this.Controls.Add(this.buttonAceptar);
			this.Controls.Add(this.checkedListCOMs);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAgregarComs";
			this.Text = "Seleccionar puertos virtuales";
			this.Closed += new System.EventHandler(this.FormAgregarComs_Closed);
			this.ResumeLayout(false);

		}
		#endregion

		#region Listas de COMs
		/// <summary>
		/// Lista COM1 a COM256 y tilda los que existen como puertos virtuales.
		/// </summary>
		public void ActualizarListaCOMs()
		{
			this.checkedListCOMs.Items.Clear();
			for (ushort i = 1; i <= global.MAX_COM; i++)
			{	this.checkedListCOMs.Items.Add("COM" + Convert.ToString(i, 10)); }
			try
			{
				VSPortAxClass puerto = new VSPortAxClass();
				string com;
				for (int i = 0; !String.IsNullOrEmpty(com = puerto.EnumVirtualPort(i)); i++)
				{
					int indice = this.checkedListCOMs.Items.IndexOf(com);
					if (indice >= 0) this.checkedListCOMs.SetItemChecked(indice, true);
				}
			}
			catch (Exception ex)
			{	MessageBox.Show(MessageBoxTexts.EXCEPCION_ACTUALIZAR_LISTA + ex.Message, MessageBoxTexts.ERROR); }
		}

		/// <summary>
		/// Lista solo los COMs dados, tildados.
		/// </summary>
		public void ListaCOMsActivos(string[] coms)
		{
			this.checkedListCOMs.Items.Clear();
			foreach (string com in coms)
			{	this.checkedListCOMs.Items.Add(com, true); }
		}
		#endregion

		private void buttonAceptar_Click(object sender, System.EventArgs e)
		{	this.Close();	}

		private void FormAgregarComs_Closed(object sender, System.EventArgs e)
		{	this.OnClosed();	}

		#region Eventos de cerrado
		public event COMs_EventHandler OnCOMClosing;

		private void OnClosed()
		{
			if (OnCOMClosing != null)
			{	OnCOMClosing(this, new cComsEventArgs(this.checkedListCOMs)); }
		}
		#endregion
	}
}
