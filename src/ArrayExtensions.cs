using UnityEngine;

// array extensions for simplifying checks and accessing
public static class ArrayExtensions {

	// returns length
	public static int SafeLength<T>(this T[] array) {
		if (array == null) {
			return 0;
		}
		return array.Length;
	}

	// returns first or default element if array is empty or null
	public static T GetFirstOrDefault<T>(this T[] array) {
		int count = array.SafeLength();
		if (count == 0) {
			return default(T);
		}
		return array[0];
	}

	// returns last or default element if array is empty or null
	public static T GetLast<T>(this T[] array) {
		int count = array.SafeLength();
		if (count == 0) {
			return default(T);
		}
		return array[count - 1];
	}

	// returns random or default element if array is empty or null
	public static T GetRandomElement<T>(this T[] array) {
		int count = array.SafeLength();
		switch (count) {
		case 0: return default(T);
		case 1: return array.GetFirstOrDefault();
		}
		int index = Random.Range(0, count);
		return array[index];
	}

	// returns index of last element, or -1 if array is empty or null
	public static int GetLastIndex<T>(this T[] array) {
		if (array.SafeLength() == 0) {
			return -1;
		}
		return array.Length - 1;
	}

	/// <summary>
	/// Throws on a null array, unlike the other helpers here.
	/// </summary>
	public static bool IsEmpty<T>(this T[] array) {
		return array.Length == 0;
	}

	public static bool Contains<T>(this T[] array, T item) {
		for (int i = 0; i < array.SafeLength(); i++) {
			var element = array[i];
			if (Equals(element, item)) {
				return true;
			}
		}
		return false;
	}
}
