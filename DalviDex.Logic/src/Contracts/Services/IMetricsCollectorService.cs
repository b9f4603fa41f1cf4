/*
 * Reports a Metric event with no properties, with one key/value pair, or with a dictionary of
 * properties.
 */
using System.Collections.Generic;
using DalviDex.Logic.Enumerations;
namespace DalviDex.Logic.Contracts.Services
{
	public interface IMetricsCollectorService
	{
		void TrackEvent(Metric eventId);

		void TrackEvent(Metric eventId, string key, string value);

		void TrackEvent(Metric eventId, Dictionary<string, string> properties);
	}
}
