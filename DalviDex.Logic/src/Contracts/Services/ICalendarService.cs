using DalviDex.Logic.Models;
using System;

namespace DalviDex.Logic.Contracts.Services
{
	/// <summary>
	/// Servicio para interactuar con el calendario del dispositivo
	/// </summary>
	public interface ICalendarService
	{
		/// <summary>
		/// Agregar un evento al calendario del dispositivo
		/// </summary>
		/// <param name="reminder">Evento</param>
		/// <param name="action">Accion a ejecutar al agregado el evento</param>
		void AddReminder(Reminder reminder, Action<string> action = null);

		/// <summary>
		/// Eliminar un evento del calendario
		/// </summary>
		/// <param name="eventId">Id del evento</param>
		/// <param name="action">Accion a ejecutar al eliminar el evento</param>
		void RemoveReminder(string eventId, Action action = null);
	}
}
