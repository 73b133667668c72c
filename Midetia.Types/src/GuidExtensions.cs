using System;

namespace Midetia.Types
{
	public static class GuidExtensions
	{
		/// <summary>
		/// Braced upper-case form, so equal GUIDs give equal strings: "{D31B7FCA-D7EB-4ACB-BEFA-4671AF90974C}".
		/// </summary>
		public static string ToEquatableString( this Guid guid )
		{
			return guid.ToString( "B" ).ToUpperInvariant();
		}
	}
}
