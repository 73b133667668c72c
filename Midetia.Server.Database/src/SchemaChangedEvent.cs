/*
 * An event with no payload; its type alone carries the meaning for the event aggregator.
 */
using Midetia.Server.EventsAggregation;

namespace Midetia.Server.Database
{
    public class SchemaChangedEvent:IEvent
    {
        
    }
}
