/*
 * Abstraction over local and UTC current time.
 */
using System;

namespace Midetia.Server.Time
{
	public interface ITimeService
	{
		#region Properties

		DateTime Now { get; }

		DateTime UtcNow { get; }

		#endregion
	}
}
