/*
 * String helpers shared by registration-time and request-time matching.
 */
using System;

namespace Midetia.Server.ServiceStack.Permissions
{
	public static class RestPermissionTools
	{
		public static string GenerateRestOperationId(string httpVerb, Type parameterType)
		{
			return string.Format("{0}/{1}", httpVerb.ToUpper(), parameterType.FullName);
		}

		public static string TrimRestParameters(string fullRestPath)
		{
			// Cuts the path at the first brace, so /orders/{Id} becomes /orders/. A path with no
			// brace (-1) or one that starts with a brace (0) is returned whole.
			var currentParameterBlockIndex = fullRestPath.IndexOf('{');
			if (currentParameterBlockIndex <= 0)
			{
				return fullRestPath;
			}

			return fullRestPath.Substring(0, currentParameterBlockIndex);
		}
	}
}
