/*
 * Write-only contract for handing an object a target of type T.
 */
namespace Midetia.Types
{
	public interface IAware<T>
	{
		T Target { set; }
	}
}
