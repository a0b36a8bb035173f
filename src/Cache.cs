namespace Game
{
	using System.Collections.Generic;

	/// <summary>
	/// Pools cacheable objects by ID. An empty pool is refilled with precacheCount new items, and
	/// each item gets the ReturnToCache callback that files it back under its own ID.
	/// </summary>
	public class Cache
	{
		private readonly CreateItemDelegate m_CreateItem;
		private readonly int m_PrecacheCount;
		private readonly Dictionary<string, List<ICacheableObject>> m_Items = new Dictionary<string, List<ICacheableObject>>();

		public Cache(CreateItemDelegate createItem, int precacheCount)
		{
			m_CreateItem = createItem;
			m_PrecacheCount = precacheCount;
		}

		/// <summary>
		/// Returns null when no item can be created for the ID.
		/// </summary>
		public ICacheableObject Get(string id)
		{
			List<ICacheableObject> items = GetItems(id);
			if (items.Count == 0)
			{
				Precache(id, items);
			}

			int index = items.GetLastIndex();
			if (index < 0)
			{
				return null;
			}

			ICacheableObject item = items[index];
			items.RemoveAt(index);
			return item;
		}

		private void Precache(string id, List<ICacheableObject> items)
		{
			// At least one item is created, whatever the precache count.
			int i = 0;
			do
			{
				ICacheableObject item = m_CreateItem(id);
				if (item == null)
				{
					return;
				}

				item.ReturnToCache = Return;
				items.Add(item);
			}
			while (++i < m_PrecacheCount);
		}

		private void Return(ICacheableObject item)
		{
			// Returning an item twice would hand it out twice.
			GetItems(item.ID).AddUnique(item);
		}

		private List<ICacheableObject> GetItems(string id)
		{
			List<ICacheableObject> items;
			if (!m_Items.TryGetValue(id, out items))
			{
				items = new List<ICacheableObject>();
				m_Items.Add(id, items);
			}

			return items;
		}
	}
}
