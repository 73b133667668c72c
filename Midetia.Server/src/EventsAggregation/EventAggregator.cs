/*
 * Delivers events to handlers by exact event type. Subscribe stores a handler with its type and
 * returns a token. Publish copies the matching handlers under the lock and calls them outside it,
 * and Unsubscribe removes handlers by token. All three share one list and one lock. When a handler
 * fails, details of its method are logged, and the exception is either rethrown or passed to an
 * error handler the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;

namespace Midetia.Server.EventsAggregation
{
    public class EventAggregator : IEventAggregator
    {
        private readonly List<Subscription> subscriptions = new List<Subscription>();
        private readonly object sync = new object();
        private static readonly ILog Logger = LogManager.GetLogger(typeof(EventAggregator));

        /// <summary>
        /// Each call creates a new token, so subscribing the same delegate twice adds two entries
        /// and runs the handler twice per publish.
        /// </summary>
        public SubscriptionToken Subscribe<T>(Action<T> action) where T : class, IEvent
        {
            lock (sync)
            {
                var subscription = new Subscription(typeof(T), action);
                subscriptions.Add(subscription);
                return subscription.Token;
            }
        }

        public void Publish<T>(T eventData) where T : IEvent
        {
            List<Subscription> subscriptions;
            lock (sync)
                subscriptions = this.subscriptions.Where(sub => sub.Type == typeof(T)).ToList();

            // The cast holds because Subscribe stored an Action<T> next to typeof(T).
            var actions = subscriptions.Select(subscription => (Action<T>)subscription.Action);
            foreach (var action in actions)
            {
                try
                {
                    action(eventData);
                }
                catch (Exception)
                {
                    LogException(action); 
                    // The exception reaches the publisher, so handlers after the failing one do
                    // not get this event.
                    throw;
                }
            }
        }

        public void Publish<T>(T eventData, Action<T, Exception> errorHandler) where T : IEvent
        {
            List<Subscription> subscriptions;
            lock (sync)
                subscriptions = this.subscriptions.Where(sub => sub.Type == typeof(T)).ToList();

            var actions = subscriptions.Select(subscription => (Action<T>)subscription.Action);
            foreach (var action in actions)
            {
                try
                {
                    action(eventData);
                }
                    // ReSharper disable once CatchAllClause (it's an exception, because we call ErrorHandler with our catch provided by user)
                catch (Exception exception)
                {
                    LogException(action);
                    // Delivery goes on to the next handler once the error handler returns; an
                    // exception from the error handler itself propagates.
                    errorHandler(eventData, exception);
                }
            }
        }

        private static void LogException<T>(Action<T> action) where T : IEvent
        {
            // Describes the handler's method, not the exception. NULL is used when the method has
            // no declaring type, and parameters appear as type and name pairs joined by colons.
            string message = string.Format(
                "Error occurred while executing method associated with action. Type declaring encapsulated method: {0}, Associated method name: {1}, Associated method calling convention: {2}, Associated method attributes: {3}, Associated method parameters: {4}, Associated method return value type: {5}.",
                action.Method.DeclaringType != null ? action.Method.DeclaringType.AssemblyQualifiedName : "NULL", 
                action.Method.Name,
                action.Method.CallingConvention,
                action.Method.Attributes, 
                string.Join(":", action.Method.GetParameters().Select(info => info.ParameterType + " " + info.Name)), 
                action.Method.ReturnType.AssemblyQualifiedName);

            Logger.Error(message);
        }

        public void Unsubscribe(SubscriptionToken subscriptionToken)
        {
            lock (sync)
                subscriptions.RemoveAll(sub => sub.Token == subscriptionToken);
        }
        
        /// <summary>
        /// Keeps the handler as object so that handlers for different event types fit in one list;
        /// Publish casts it back.
        /// </summary>
        private class Subscription
        {
            private readonly object action;
            private readonly Type type;
            private readonly SubscriptionToken token;

            public Subscription(Type type, object action)
            {
                this.action = action;
                this.type = type;
                token = new SubscriptionToken();
            }

            public Type Type
            {
                get { return type; }
            }

            public object Action
            {
                get { return action; }
            }

            public SubscriptionToken Token
            {
                get { return token; }
            }
        }
    }
}
