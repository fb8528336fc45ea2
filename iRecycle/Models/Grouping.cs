using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace iRecycle.Models
{
    /// <summary>
    /// A group of a grouped list, shown under its key.
    /// </summary>
    public class Grouping<K, T> : ObservableCollection<T>
    {
        public K Key { get; private set; }

        public Grouping(K key, IEnumerable<T> items) : base(items)
        {
            Key = key;
        }
    }
}
