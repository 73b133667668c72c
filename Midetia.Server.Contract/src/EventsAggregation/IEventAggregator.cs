/*
 * Publish and subscribe contract. Subscribe returns a token that Unsubscribe later takes. One
 * Publish overload adds a handler receiving the event and exception.
 */
using System;

namespace Midetia.Server.EventsAggregation
{
	public interface IEventAggregator
	{
		#region Methods

		SubscriptionToken Subscribe<T>(Action<T> action) where T : class, IEvent;

		void Publish<T>(T eventData) where T : IEvent;

		void Publish<T>(T eventData, Action<T, Exception> errorHandler) where T : IEvent;

		void Unsubscribe(SubscriptionToken subscriptionToken);

		#endregion
	}
}
