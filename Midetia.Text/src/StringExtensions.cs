namespace Midetia.Text
{
	public static class StringExtensions
	{
		/// <summary>
		/// Extension form of string.IsNullOrWhiteSpace, so it also works on a null reference.
		/// </summary>
		public static bool IsNullOrWhiteSpace( this string value )
		{
			return string.IsNullOrWhiteSpace( value );
		}
	}
}
