/*
 * Holds two boolean options, skip_generate and skip_stealth, both false until set.
 */
namespace lorlerio
{
public class dca_launch_emulate_opt
{
    public dca_launch_emulate_opt() { }

    public bool skip_generate { get ; set; }

    public bool skip_stealth { get; set; }
}
}
