/*
 * An ObservableCollection tagged with a Key; the constructor fills the inner Items list directly,
 * so the initial items raise no change events.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CoreLogic {

    public class ListViewGroup<K, T>: ObservableCollection<T> {
        public K Key {
            get; set;
        }

        public ListViewGroup(K key, IEnumerable<T> items) {
            Key = key;
            foreach (var item in items)
                this.Items.Add(item);
        }
    }
}
