/*
 * Keeps timestamped items and drops those older than a fixed age whenever items are added or
 * enumerated; a zero age keeps everything. Adding and pruning share one lock, and each change
 * replaces the list instead of mutating it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZalroTro.Mobile.Shared.Tools
{
    public class RecentItems<T> : IEnumerable<Tuple<DateTimeOffset,T>>
    {
        private static int ids = 1;
        private readonly TimeSpan oldest;
        private readonly object locker = new object();

        public RecentItems(TimeSpan oldest)
        {
            this.oldest = oldest;
        }

        private int id = ids++;

        private List<Tuple<DateTimeOffset, T>> items = new List<Tuple<DateTimeOffset, T>>();

        public void Add(T item)
        {
            lock (locker)
            {
                Recentize();
                // Building a new list rather than appending means an enumerator handed out earlier
                // keeps walking the old list unchanged.
                items = items.Concat(new[] { Tuple.Create(DateTimeOffset.UtcNow, item) }).ToList();
            }
        }

        public IEnumerator<Tuple<DateTimeOffset, T>> GetEnumerator()
        {
            return Getter();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Getter();
        }

        private IEnumerator<Tuple<DateTimeOffset, T>> Getter()
        {
            lock (locker)
            {
                Recentize();
                return items.GetEnumerator();
            }
        }

        private void Recentize()
        {
            lock(locker)
            {
                if(oldest == default(TimeSpan))
                {
                    return;
                }

                // With a five-minute age and the time now 12:00 UTC, items stamped before 11:55
                // are dropped.
                var comp = DateTimeOffset.UtcNow.Subtract(oldest);

                items = items.Where(x => x.Item1 >= comp).ToList();
            }
        }
    }
}
