namespace DalviDex.Logic.Contracts
{
	/// <summary>
	/// Interface que define el contrato entre el Core y los proyectos 
	/// de plataforma
	/// </summary>
	public interface IContext
	{
		/// <summary>
		/// Verificar si se ha registrado satisfactoriamente
		/// en las notificaciones
		/// </summary>
		bool NotificationRegistrationCompleted { get; set; }

		/// <summary>
		/// Oculta el indicador de progreso
		/// </summary>
		void HideProgressDialog();

		/// <summary>
		/// Muestra el indicador de progreso
		/// </summary>
		void ShowProgressDialog();

		/// <summary>
		/// Registra un dispositivo en el servicio de notificaciones 
		/// </summary>
		void RegisterToNotifications();


		/// <summary>
		/// Elimina un dispositivo del servicio de notificaciones 
		/// </summary>
		void UnregisterNotifications();
	}
}
