/*
 * Cacheable items expose an ID and accept a callback that returns them to a cache.
 */
namespace Game
{
	public delegate void ReturnToCacheDelegate(ICacheableObject item);

	public interface ICacheableObject
	{
		string ID { get; }
		ReturnToCacheDelegate ReturnToCache { set; }
	}
}
