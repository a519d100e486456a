/*
 * Shows a live status table of serial COM ports, with one ListView row per port backed by the
 * m_estado string matrix, whose rows line up with the list rows. The owner calls InicializarMatriz
 * first with the port names, then passes state arrays indexed by StatusIndexes to CambiarEstado.
 * Each update is located by port name and compared with the stored row, and the row is redrawn
 * only when a value differs. Closing the form is reported to listeners through OnEstadoClosing.
 */
namespace DORRETIX
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class FormEstado : System.Windows.Forms.Form
    {
		//Arreglo con todos los estados
		private string[,] m_estado; 
		private System.Windows.Forms.ColumnHeader columnCOM;
		private System.Windows.Forms.ColumnHeader columnTD;
		private System.Windows.Forms.ColumnHeader columnRD;
		private System.Windows.Forms.ColumnHeader columnEstado;
		private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.ColumnHeader columnCONTROL;
		private System.Windows.Forms.HelpProvider helpProvider1;

		private System.ComponentModel.Container components = null;

        public FormEstado()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources =
				new System.Resources.ResourceManager(typeof(FormEstado));
			this.listView = new System.Windows.Forms.ListView();
			this.columnCOM = new System.Windows.Forms.ColumnHeader();
			this.columnTD = new System.Windows.Forms.ColumnHeader();
			this.columnRD = new System.Windows.Forms.ColumnHeader();
			this.columnCONTROL = new System.Windows.Forms.ColumnHeader();
			this.columnEstado = new System.Windows.Forms.ColumnHeader();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.SuspendLayout();
			// 
			// listView
			// 
			listView.BackColor = System.Drawing.SystemColors.Window;
			listView.Columns.Add(this.columnCOM);
			listView.Columns.Add(this.columnTD);
			listView.Columns.Add(this.columnRD);
			listView.Columns.Add(this.columnCONTROL);
			listView.Columns.Add(this.columnEstado);
			listView.Dock = System.Windows.Forms.DockStyle.Fill;
			listView.Font = new System.Drawing.Font("Courier New", 9.75F,
				System.Drawing.FontStyle.Regular,
				System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			listView.FullRowSelect = true;
			listView.Location = new System.Drawing.Point(0, 0);
			listView.MultiSelect = false;
			listView.Name = "listView";
			listView.Size = new System.Drawing.Size(488, 269);
			listView.TabIndex = 0;
			listView.View = System.Windows.Forms.View.Details;
			// 
			// columnCOM
			// 
			columnCOM.Text = "COM";
			columnCOM.Width = 65;
			// 
			// columnTD
			// 
			columnTD.Text = "TD";
			columnTD.TextAlign = HorizontalAlignment.Center;
			// 
			// columnRD
			// 
			columnRD.Text = "RD";
			columnRD.TextAlign = HorizontalAlignment.Center;
			// 
			// columnCONTROL
			// 
			columnCONTROL.Text = "TR  DR  CD  RTS  CTS";
			columnCONTROL.Width = 173;
			// 
			// columnEstado
			// 
			columnEstado.Text = "Estado";
			columnEstado.Width = 112;
			// 
			// helpProvider1
			// 
			helpProvider1.HelpNamespace =
				"C:\\Dorrevel\\proyectos\\DORRETIX\\Source\\Ayuda\\AyudaDorretix.chm";
			// 
			// FormEstado
			// 
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(488, 269);
			Controls.Add(listView);
			Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			MinimumSize = new System.Drawing.Size(496, 96);
			Name = "FormEstado";
			Text = "Dorrevel Com Port Redirector - Estado";
			Load += new EventHandler(this.FormEstado_Load);
			Closed += new EventHandler(this.FormEstado_Closed);
			ResumeLayout(false);
		}
		#endregion

		//Inicializa la matriz m_estado
		public void InicializarMatriz(string[] coms)
		{
			// Only the NUM_COM column is filled here, so every other cell starts null and the
			// first update with any value counts as a change. With coms {"COM1","COM2"}, the
			// matrix has two rows and list row 1 is "COM2".
			m_estado = new string[coms.Length, StatusIndexes.MAX_ESTADOS];
			for(ushort i = 0; i < coms.Length; i++)
			{
				m_estado[i, StatusIndexes.NUM_COM] = coms[i];
				listView.Items.Add(coms[i]);
			}
		}

		public void CambiarEstado(string[] newState)
		{
			// Requires InicializarMatriz to have run first; otherwise m_estado is null and the
			// lookup throws.
			int i = BuscarFilaCOM(newState[StatusIndexes.NUM_COM]);

			// Updates for ports that were not given to InicializarMatriz are dropped.
			if(i == -1)
				return;

			if(Cambiado(i, newState))
			{
				// Rebuilding the item at the same index keeps the list rows aligned with the
				// matrix rows.
				listView.Items[i].Remove();
				listView.Items.Insert(i, m_estado[i, StatusIndexes.NUM_COM]);
				// A closed row shows just the COM name; any other state gets its detail columns.
				if(m_estado[i, StatusIndexes.ESTADO_COM] != "Cerrado")
				{
					listView.Items[i].SubItems.Add(m_estado[i, StatusIndexes.TX]);
					listView.Items[i].SubItems.Add(m_estado[i, StatusIndexes.RX]);
					listView.Items[i].SubItems.Add(" " + m_estado[i, StatusIndexes.DTR] + "   " +
						m_estado[i, StatusIndexes.DSR] + "   " + m_estado[i, StatusIndexes.DCD] + "   " +
						m_estado[i, StatusIndexes.RTS] + "    " + m_estado[i, StatusIndexes.CTS]);
					listView.Items[i].SubItems.Add(m_estado[i, StatusIndexes.ESTADO_SOCKET]);
				}
			}
		}

		private void FormEstado_Load(object sender, System.EventArgs e)
		{
			// Replaces the help path set in InitializeComponent with one under the application's
			// startup folder.
			helpProvider1.HelpNamespace = Application.StartupPath + global.PATH_AYUDA;
			helpProvider1.SetShowHelp(this, true);

			// Only results -1 and 0 lead to the trial-expiry check; any other result shows
			// nothing.
			switch(cClave.Validar())
			{
				case -1:
				case 0:
					if(cClave.IsVencida())
					{
						MessageBox.Show(this,
									"Los 30 días de prueba han expirado.\nRequiere una licencia para poder seguir utilizando el Dorrevel Com Port Redirector",
									"Periodo de Prueba finalizado",
									MessageBoxButtons.OK,
									MessageBoxIcon.Information);
					}
					break;
			}
		}

		private void FormEstado_Closed(object sender, System.EventArgs e)
		{
			this.OnClosed();
		}

		//Busca el número de fila (número del COM) a actualizar en la matriz m_estado
		private int BuscarFilaCOM(string s_com)
		{
			// Returns the first matching row, or -1 when no row matches.
			for(int i = 0; i < m_estado.GetLength(0); i++)
				if(m_estado[i, StatusIndexes.NUM_COM] == s_com)
					return i;

			return -1;
		}
		
		//Averigua si el estado ha cambiado
		private bool Cambiado(int i, string[] s)
		{
			// NUM_COM is not compared because it is the lookup key; a difference in any of the
			// other nine fields triggers the update.
			if(m_estado[i, StatusIndexes.ESTADO_COM] != s[StatusIndexes.ESTADO_COM] || m_estado[i, StatusIndexes.TX] != s[StatusIndexes.TX] || m_estado[i, StatusIndexes.RX] != s[StatusIndexes.RX] ||
				m_estado[i, StatusIndexes.DTR] != s[StatusIndexes.DTR] || m_estado[i, StatusIndexes.DSR] != s[StatusIndexes.DSR] || m_estado[i, StatusIndexes.DCD] != s[StatusIndexes.DCD] ||
				m_estado[i, StatusIndexes.RTS] != s[StatusIndexes.RTS] || m_estado[i, StatusIndexes.CTS] != s[StatusIndexes.CTS] || m_estado[i, StatusIndexes.ESTADO_SOCKET] != s[StatusIndexes.ESTADO_SOCKET])
			{
				// The new values are stored here, so a repeated call with the same array returns
				// false.
				m_estado[i, StatusIndexes.ESTADO_COM] = s[StatusIndexes.ESTADO_COM];
				m_estado[i, StatusIndexes.TX] = s[StatusIndexes.TX];
				m_estado[i, StatusIndexes.RX] = s[StatusIndexes.RX];
				m_estado[i, StatusIndexes.DTR] = s[StatusIndexes.DTR];
				m_estado[i, StatusIndexes.DSR] = s[StatusIndexes.DSR];
				m_estado[i, StatusIndexes.DCD] = s[StatusIndexes.DCD];
				m_estado[i, StatusIndexes.RTS] = s[StatusIndexes.RTS];
				m_estado[i, StatusIndexes.CTS] = s[StatusIndexes.CTS];
				m_estado[i, StatusIndexes.ESTADO_SOCKET] = s[StatusIndexes.ESTADO_SOCKET];
				return true;
			}
			else
			return false;
		}

		#region EventHandler
		public event EventHandler OnEstadoClosing;

		private void OnClosed()
		{
			// Skips raising the event when nothing is subscribed.
			if (OnEstadoClosing != null)
				OnEstadoClosing(this, new EventArgs());
		} 
		#endregion
	}
}
