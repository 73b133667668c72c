/*
 * Contract exposing a readable and writable wrapped object of type T.
 */
namespace Midetia.Types
{
	public interface IContainer<T>
	{
		T ContainedObject { get; set; }
	}
}
