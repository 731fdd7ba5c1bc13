/// <summary>
/// Array helpers.
/// </summary>
public class ArrayTools
{
	/// <summary>
	/// Returns a new array, one longer, with item at the end; the array passed in is left as it was.
	/// </summary>
	public static T[] Push<T>(T[] array, T item)
	{
		T[] result = new T[array.Length + 1];
		array.CopyTo(result, 0);
		result[array.Length] = item;
		return result;
	}
}
