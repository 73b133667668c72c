namespace Midetia.Server.EventsAggregation
{
	/// <summary>
	/// Marker of the events that IEventAggregator publishes.
	/// </summary>
	public interface IEvent
	{
	}
}
