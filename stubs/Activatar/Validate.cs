// Stand-in for the value check of the outside licensing library `Activatar` (not served by any
// registry): a value is valid when it is there.
namespace Activatar
{
	public static class Validate
	{
		public static bool IsValid<T> (T value)
		{
			return value != null;
		}
	}
}
