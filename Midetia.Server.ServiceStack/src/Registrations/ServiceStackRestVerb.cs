/*
 * Verbs that a declared route can carry.
 */
namespace Midetia.Server.ServiceStack.Registrations
{
	public enum ServiceStackRestVerb
	{
		GET,
		PUT,
		POST,
		DELETE,
		PATCH,
		ANY
	}
}
