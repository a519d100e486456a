/*
 * Callback signatures for connection, configuration and port-list events raised toward the tray
 * host.
 */
namespace DORRETIX
{
	public delegate void Conex_EventHandler(cConexion sender, cConexEventArgs e);
	public delegate void Conf_EventHandler (object sender,    cConfEventArgs e);
	public delegate void COMs_EventHandler(object sender, cComsEventArgs e);
}
