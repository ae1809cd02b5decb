/*
 * Removes adjacent duplicates from a list in place, and concatenates several lists into a new
 * array.
 */
using System;
using System.Collections.Generic;

namespace SybeTixServer {
    public static class Algorithm {
        public static int RemoveConsecutiveDuplicates<T>(IList<T> list, IEqualityComparer<T> comparer) {
            // Compaction moves the kept items to the front, so all duplicates sit in the tail and
            // can be cut from the end.
            int numberDuplicates = RemoveConsecutiveDuplicatesNoResize<T>(list, comparer);
            // Try to release unused storage
            if (list is List<T>) {
                ((List<T>)list).RemoveRange(list.Count - numberDuplicates, numberDuplicates);
            }
            else {
                // For other IList types, removes items from the end one at a time, which avoids
                // shifting the kept items.
                for (int i = 0, j = list.Count; i < numberDuplicates; ++i)
                    list.RemoveAt(--j);
            }
            return numberDuplicates;
        }

        /// <summary>
        /// Keeps the first item of each run of equal neighbours and blanks the freed tail without
        /// shrinking the list. Example: a,a,b,b,b,c becomes a,b,c followed by three default values,
        /// returning 3. Lists of fewer than two items are left alone.
        /// </summary>
        public static int RemoveConsecutiveDuplicatesNoResize<T>(IList<T> list, IEqualityComparer<T> comparer) {
            int count = list.Count;
            if (count < 2)
                return 0;
            T previous = list[0];
            int readIndex = 1;
            int writeIndex = 1;
            while (readIndex < count) {
                T current = list[readIndex];
                if (!comparer.Equals(previous, current)) {
                    if (writeIndex != readIndex)
                        list[writeIndex] = current;
                    ++writeIndex;
                }
                previous = current;
                ++readIndex;
            }
            int numberDuplicates = count - writeIndex;
            // Clear unused storage
            for (int i = writeIndex; i < count; ++i)
                list[i] = default(T);
            return numberDuplicates;
        }

        public static T[] CombineLists<T>(params IList<T>[] lists) {
            int resultCount = 0;
            foreach (IList<T> list in lists)
                resultCount += list.Count;
            T[] result = new T[resultCount];
            int position = 0;
            foreach (IList<T> list in lists)
                foreach (T item in list)
                    result[position++] = item;
            return result;
        }
    }
}
