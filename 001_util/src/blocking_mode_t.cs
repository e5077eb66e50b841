/*
 * An int-backed enum choosing between Wait at zero and NoWait at one.
 */
using System.Security.Principal;

namespace util
{
	enum blocking_mode_t : int
	{
		Wait,
		NoWait,
	}
} // ns util
