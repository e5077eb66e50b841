/*
 * Holds no state; new_page returns an instance of it.
 */
namespace lorlerio
{
public class Browser_vm
{
    public Browser_vm() { }
}
}
