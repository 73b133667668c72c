namespace Midetia.Server.EventsAggregation
{
	/// <summary>
	/// Identifies one subscription; compared by reference.
	/// </summary>
	public class SubscriptionToken
	{
	}
}
