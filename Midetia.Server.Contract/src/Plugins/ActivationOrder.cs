namespace Midetia.Server.Plugins
{
	/// <summary>
	/// The underlying values are -1 and 1, so default(ActivationOrder), which is 0, is not a named
	/// member.
	/// </summary>
	public enum ActivationOrder
	{
		Start = -1,
		End = 1
	}
}
