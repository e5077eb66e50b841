/*
 * Two throttles. rate_limit is a fixed-window counter: update returns true for up to limit calls
 * within time milliseconds of the window start. leaky_bucket holds a level that drains at rate
 * units per millisecond. inc accepts an increment only if the level would stay within size.
 * inc_size grows or shrinks the capacity and scales the drain rate by the same factor.
 */
using System;
using System.Linq;

#nullable enable

namespace util;

internal class rate_limit
{
    private int time;
    private int limit;
    private int   count;
    private DateTime ts;
    public rate_limit(int time, int limit)
    {
        this.time = time;
        this.limit = limit;
        this.count = 0;
        this.ts = DateTime.UtcNow;
    }
    public bool update()
    {
        var ts = DateTime.UtcNow;
        // A fresh window starts on the first call or once time ms have passed. For example, with
        // time=1000 and limit=3, calls one to three return true and the fourth returns false until
        // the window expires.
        if (count == 0 || this.ts.AddMilliseconds(time) < ts)
        {
            this.count = 1;
            this.ts = ts;
            return true;
        }
        // The count keeps rising past the limit, so every later call in the window returns false.
        count++;
        return count <= limit;
    }

    public override string ToString()
    {
        return string.Format("cur {0}/{1} limit {2}/{3}", count, DateTime.UtcNow - ts, limit, time);
    }

    public class leaky_bucket
    {
        private int size;
        private double rate;
        private int min_size;
        private int max_size;

        private DateTime time;
        private int level;

        public leaky_bucket(int size, double rate, int min_size = -1, int max_size = -1)
        {
            this.size = size;
            this.rate = rate;
            this.min_size = min_size;
            this.max_size = max_size;
            time = DateTime.UtcNow;
            level = 0;
        }

        private void update_level()
        {
            var ts = DateTime.UtcNow;
            // The drain equals rate multiplied by the elapsed milliseconds, truncated to an int,
            // and the level is then floored at zero.
            level -= (int)(rate * (ts - time).toMilliseconds());
            time = ts;
            if (level < 0)
                level = 0;
        }
        public bool inc_would_exceed(int inc = 1)
        {
            update_level();
            // This only checks capacity and does not change the level.
            return level + inc > size;
        }
        public bool inc(int inc = 1)
        {
            update_level();
            var new_level = level + inc;
            if (new_level > size)
                return false;
            level = new_level;
            return true;
        }
        public void inc_size(int inc = 1)
        {
            update_level();
            var new_size = size + inc;
            // A bound of -1 disables that clamp.
            if (min_size > -1)
                new_size = Math.Max(new_size, min_size);
            if (max_size > -1)
                new_size = Math.Min(new_size, max_size);
            // When size is 0, the coefficient is 1 to avoid dividing by zero. For example, size
            // 100 with rate 0.1 and inc_size(50) becomes size 150 with rate 0.15.
            var rate_coef = size != 0 ? ((double)new_size / size) : 1;
            size = new_size;
            rate *= rate_coef;
        }
    }
}
