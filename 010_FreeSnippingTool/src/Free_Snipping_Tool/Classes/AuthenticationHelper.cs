/*
 * Declares an empty public class with no members.
 */
namespace Free_Snipping_Tool.Classes
{
    public class AuthenticationHelper
    {
    }
}
