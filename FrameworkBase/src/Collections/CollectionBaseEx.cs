/*
 * Stores key/value pairs in a single array of DictionaryEntry slots and exposes them both as an
 * IDictionary looked up by key and as an IList addressed by position. While Sorted is true, which
 * is the default, keys are kept in order and found by binary search through the virtual Compare.
 * Otherwise lookups scan linearly and new keys go to the end. Every insert runs through
 * ItemInsert, which grows the array on demand; dictionary removal shifts later entries down and
 * may shrink the array. The Keys and Values views and the enumerators read the owner's array and
 * count rather than keeping their own entries.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;
using FrameworkBase.Data;
using FrameworkBase.Utils;
using FrameworkBase.Exceptions;

namespace FrameworkBase.Collections {

  [Serializable]
  public class CollectionBaseEx : XmlSerializableBase, IDictionary, IList {
    /// <summary>
    /// Slots 0 to _Count-1 hold live entries, and the rest of the array is spare capacity.
    /// </summary>
    private DictionaryEntry[] _collection;
    private Int32 _Count;
    private readonly Boolean _IsFixedSize;
    private readonly Boolean _IsReadOlny;
    private ICollection _Keys;
    private Boolean _Sorted;
    private ICollection _Values;

    /// <summary>
    /// Adds a quarter of the capacity above 64 slots, 16 slots above 8, and 4 slots otherwise. For
    /// example, 100 becomes 125, 16 becomes 32, 8 becomes 12 and 0 becomes 4.
    /// </summary>
    private void Grow() {
      Int32 growth;
      Int32 capacity = this.Capacity;
      if (capacity > 0x40) {
        growth = capacity / 4;
      } else if (capacity > 8) {
        growth = 0x10;
      } else {
        growth = 4;
      }
      this.Capacity = capacity + growth;
    }

    /// <summary>
    /// The bounds check uses _Count, not Capacity, so spare slots are never returned.
    /// </summary>
    private DictionaryEntry ItemGet(Int32 aIndex) {
      if ((aIndex < 0) || (aIndex >= _Count)) {
        throw new ExceptionFrameworkArgumentOutOfRange(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()) + 
          "Index '" + aIndex + "' is out of bounds");
      }
      return _collection[aIndex];
    }

    private void KeysCopy(Array aArray, Int32 aArrayIndex) {
      for (Int32 i = 0; i < _Count; i++) {
        aArray.SetValue(_collection[i].Key, aArrayIndex + i);
      }
    }

    private Object KeyGet(Int32 aIndex) {
      return this.ItemGet(aIndex).Key;
    }

    /// <summary>
    /// A linear scan that calls Equals on the searched key, so a null key throws. It returns the
    /// first match, or -1 if there is none.
    /// </summary>
    private Int32 KeyIndexFind(Object aKey) {
      for (Int32 i = 0; i < _Count; i++) {
        if (aKey.Equals(_collection[i].Key)) {
          return i;
        }
      }
      return -1;
    }

    /// <summary>
    /// Acts only above 64 slots and only when more than half of them are empty. It then cuts
    /// capacity to the count plus a quarter: with 128 slots and 40 entries, 88 empty slots exceed
    /// 64, so capacity becomes 50.
    /// </summary>
    private void Shrink() {
      Int32 capacity = this.Capacity;
      if (capacity > 0x40) {
        if ((capacity - _Count) > (capacity >> 1)) {
          Capacity = (_Count + (_Count >> 2));
        }
      }
    }

    private void ValuesCopy(Array aArray, Int32 aArrayIndex) {
      for (Int32 i = 0; i < _Count; i++) {
        aArray.SetValue(_collection[i].Value, aArrayIndex + i);
      }
    }

    /// <summary>
    /// Uses the static object.Equals so that null values can be searched for and matched. Returns
    /// -1 when the loop runs past the last entry.
    /// </summary>
    private Int32 ValueIndexFind(Object aValue) {
      Int32 i;
      for (i = 0; (i < _Count) && !object.Equals(aValue, _collection[i].Value); i++) {
      }
      if (i == _Count) {
        return -1;
      }
      return i;
    }

    // Methods
    internal Int32 ItemAdd(Object aKey, Object aValue) {
      // Used by IDictionary.Add. When EndAdd is true the entry is appended without a duplicate
      // check; otherwise the search both rejects an existing key and yields the position that
      // keeps the sort order.
      Int32 aIndex;
      if (this.EndAdd) {
        aIndex = _Count;
      } else if (this.KeyIndexFind(aKey, out aIndex)) {
        throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()) + "Item '" + aKey.ToString() + "' already exists");
      }
      this.ItemInsert(aKey, aValue, aIndex);
      return aIndex;
    }

    internal void ValueSet(Int32 aIndex, Object aValue) {
      if ((aIndex < 0) || (aIndex >= _Count)) {
        throw new ExceptionFrameworkArgumentOutOfRange(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()) + 
          "Index '" + aIndex + "' is out of bounds");
      }
      _collection[aIndex].Value = aValue;
    }

    internal Object ValueGet(Int32 aIndex) {
      return this.ItemGet(aIndex).Value;
    }


    /// <summary>
    /// Keys must implement IComparable unless a subclass overrides this method. It drives the
    /// binary search whenever Sorted is true.
    /// </summary>
    protected virtual Int32 Compare(Object aKey1, Object aKey2) {
      return ((IComparable) aKey1).CompareTo(aKey2);
    }

    protected virtual IDictionaryEnumerator EnumeratorGet() {
      return new EntriesEnumerator(this);
    }

    /// <summary>
    /// Rejects only indexes past _Count; an index equal to _Count means append.
    /// </summary>
    protected void ItemInsert(Object aKey, Object aValue, Int32 aIndex) {
      if (aIndex > _Count) {
        throw new ExceptionFrameworkArgumentOutOfRange(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()) + "Index '" + aIndex + "' is out range");
      }
      // Grows before shifting so that the slot at _Count exists for the moved tail.
      if (_Count == Capacity) {
        this.Grow();
      }
      // Moves the entries from aIndex onward up one slot to open aIndex.
      if (aIndex < _Count) {
        Array.Copy(_collection, aIndex, _collection, aIndex + 1, _Count - aIndex);
      }
      _collection[aIndex] = new DictionaryEntry(aKey, aValue);
      _Count++;
    }

    protected Boolean Find(Object aKey, out Object aValue) {
      Int32 index;
      if (this.KeyIndexFind(aKey, out index)) {
        aValue = _collection[index].Value;
        return true;
      }
      aValue = null;
      return false;
    }

    /// <summary>
    /// Returns whether the key exists. When it does not, aIndex is where the key should be
    /// inserted: _Count for an unsorted collection, or the binary-search insertion point for a
    /// sorted one.
    /// </summary>
    protected Boolean KeyIndexFind(Object aKey, out Int32 aIndex) {
      if (!this.Sorted) {
        aIndex = this.KeyIndexFind(aKey);
        Boolean found = aIndex != -1;
        if (!found) {
          aIndex = _Count;
        }
        return found;
      }
      // Keys that compare below aKey move low up; any other key moves high down, and an Equals
      // match returns at once. Searching for d in a, c, e: middle 1 holds c, which is below d, so
      // low becomes 2. Middle 2 holds e, which is neither below nor equal, so high becomes 1. The
      // loop ends with aIndex 2, just before e.
      Int32 low = 0;
      Int32 high = _Count - 1;
      while (low <= high) {
        Int32 middle = (low + high) >> 1;
        if (this.Compare(_collection[middle].Key, aKey) < 0) {
          low = middle + 1;
        } else {
          high = middle - 1;
          // Compare may report 0 for keys that Equals does not accept, so equality is confirmed
          // separately before returning.
          if (_collection[middle].Key.Equals(aKey)) {
            aIndex = middle;
            return true;
          }
        }
      }
      aIndex = low;
      return false;
    }


    /// <summary>
    /// A subclass that returns true here makes additions append at the end with no search and no
    /// duplicate check.
    /// </summary>
    protected virtual Boolean EndAdd {
      get {
        return false;
      }
    }

    /// <summary>
    /// A capacity of 0 is allowed; the first insert grows it to 4. Keys and Values are live views
    /// bound to this instance.
    /// </summary>
    public CollectionBaseEx(Int32 aCapacity) {
      _collection = new DictionaryEntry[aCapacity];
      _Values = new KeyValueCollection(this, false);
      _Keys = new KeyValueCollection(this, true);
      _Count = 0;
      _IsFixedSize = false;
      _IsReadOlny = false;
      // New collections are sorted. Changing Sorted later does not reorder existing entries in
      // either direction.
      _Sorted = true;
    }

    /// <summary>
    /// Drops all entries by replacing the array with a fresh 16-slot one, whatever capacity the
    /// constructor was given.
    /// </summary>
    public virtual void Clear() {
      _Count = 0;
      _collection = new DictionaryEntry[16];
    }

    public Int32 Capacity {
      get {
        return _collection.Length;
      }
      // Rejects values below _Count and copies only the live entries into the new array. Assigning
      // the current length does nothing.
      set {
        if (value != _collection.Length) {
          if (value < _Count) {
            throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()) 
              + "You cannot set capacity less than the actual number of objects in the list");
          }
          DictionaryEntry[] newCollection = new DictionaryEntry[value];
          if (_Count > 0) {
            Array.Copy(_collection, 0, newCollection, 0, _Count);
          }
          _collection = newCollection;
        }
      }
    }

    public virtual Int32 Count {
      get {
        return _Count;
      }
    }

    public Boolean IsSynchronized {
      get {
        return false;
      }
    }

    public virtual ICollection Keys {
      get {
        return _Keys;
      }
    }

    public Object SyncRoot {
      get {
        return this;
      }
    }

    public Boolean Sorted {
      get {
        return _Sorted;
      }
      set {
        _Sorted = value;
      }
    }

    public virtual ICollection Values {
      get {
        return _Values;
      }
    }


    /// <summary>
    /// Copies whole DictionaryEntry structs, not bare keys or values, and relies on Array.Copy for
    /// bounds checks.
    /// </summary>
    void ICollection.CopyTo(Array aArray, Int32 aIndex) {
      Array.Copy(_collection, 0, aArray, aIndex, _Count);
    }

    // IDictionary' Members 
    void IDictionary.Add(Object aKey, Object aValue) {
      this.ItemAdd(aKey, aValue);
    }

    Boolean IDictionary.Contains(Object aKey) {
      Int32 index;
      return this.KeyIndexFind(aKey, out index);
    }

    IDictionaryEnumerator IDictionary.GetEnumerator() {
      return this.EnumeratorGet();
    }

    /// <summary>
    /// A missing key is ignored silently.
    /// </summary>
    void IDictionary.Remove(Object aKey) {
      Int32 index;
      if (this.KeyIndexFind(aKey, out index)) {
        // Shifts the tail down over the removed slot, then clears the vacated last slot so it no
        // longer references the old value.
        Array.Copy(_collection, index + 1, _collection, index, (_Count - index) - 1);
        _collection[--_Count].Value = null;
        _collection[_Count].Key = string.Empty;
        this.Shrink();
      }
    }

    /// <summary>
    /// Both accessors work only on existing keys; the setter never adds a key. A miss throws, and
    /// the message lists every current key.
    /// </summary>
    Object IDictionary.this[Object aKey] {
      get {
        Int32 index;
        if (!this.KeyIndexFind(aKey, out index)) {
          StringBuilder message = new StringBuilder();
          message.Append(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()));
          message.Append("Item \"");
          message.Append(aKey.ToString());
          message.AppendLine("\" not found in the collection.");
          message.Append("Keys = {");
          Boolean separatorNeeded = false;
          foreach (Object key in _Keys) {
            if (separatorNeeded) {
              message.Append(", ");
            }
            separatorNeeded = true;
            message.Append(key.ToString());
          }
          message.Append("}");
          throw new ExceptionFramework(message.ToString());
        }
        return _collection[index].Value;
      }
      set {
        Int32 index;
        if (!this.KeyIndexFind(aKey, out index)) {
          StringBuilder message = new StringBuilder();
          message.Append(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()));
          message.Append("Item \"");
          message.Append(aKey.ToString());
          message.AppendLine("\" not found in the collection.");
          message.Append("Keys = {");
          Boolean separatorNeeded = false;
          foreach (Object key in _Keys) {
            if (separatorNeeded) { 
              message.Append(", ");
            }
            separatorNeeded = true;
            message.Append(key.ToString());
          }
          message.Append("}");
          throw new ExceptionFramework(message.ToString());
        }
        _collection[index].Value = value;
      }
    }

    Boolean IDictionary.IsFixedSize {
      get {
        return _IsFixedSize;
      }
    }

    Boolean IDictionary.IsReadOnly {
      get {
        return _IsReadOlny;
      }
    }

    //IEnumerable member
    IEnumerator IEnumerable.GetEnumerator() {
      return this.EnumeratorGet();
    }

    // IList members 
    Int32 IList.Add(Object aValue) {
      // The argument must be a boxed DictionaryEntry; anything else fails the unboxing cast.
      DictionaryEntry entry = (DictionaryEntry) aValue;
      Int32 index;
      if (this.EndAdd) {
        index = _Count;
      } else {
        if (this.KeyIndexFind(entry.Key, out index)) {
          throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()) + "Item '" + entry.Key.ToString() + "' already exists");
        }
      }
      this.ItemInsert(entry.Key, entry.Value, index);
      return index;
    }

    Boolean IList.Contains(Object aValue) {
      return this.ValueIndexFind(aValue) != -1;
    }

    Int32 IList.IndexOf(Object aValue) {
      return this.ValueIndexFind(aValue);
    }

    /// <summary>
    /// The bounds check allows aIndex equal to _Count, meaning append. Duplicate keys are rejected
    /// even when a position is given.
    /// </summary>
    void IList.Insert(Int32 aIndex, Object aValue) {
      if ((aIndex < 0) || (aIndex > _Count)) {
        throw new ExceptionFrameworkArgumentOutOfRange(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()) + 
          "Index '" + aIndex + "' is out of bounds");
      }
      DictionaryEntry entry = (DictionaryEntry) aValue;
      Int32 index;
      if (this.KeyIndexFind(entry.Key, out index)) {
        throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()) + "Item '" + entry.Key.ToString() + "' already exists");
      }
      this.ItemInsert(entry.Key, entry.Value, this.Sorted ? index : aIndex); // a sorted collection keeps its keys in order
    }

    void IList.Remove(Object aValue) {
      // Removes only the first entry whose value matches; a value that is not present is ignored.
      Int32 index = this.ValueIndexFind(aValue);
      if (index == -1) {
        return;
      }
      ((IList) this).RemoveAt(index);
    }

    /// <summary>
    /// Goes through the key so that removal follows the dictionary path, including shrinking. An
    /// out-of-range index throws in ItemGet.
    /// </summary>
    void IList.RemoveAt(Int32 aIndex) {
      ((IDictionary) this).Remove(this.KeyGet(aIndex));
    }



    /// <summary>
    /// Reads and writes values by position. The setter replaces only the value and leaves the key
    /// and the order unchanged.
    /// </summary>
    Object IList.this[Int32 aIndex] {
      get {
        return this.ValueGet(aIndex);
      }
      set {
        this.ValueSet(aIndex, value);
      }
    }

    Boolean IList.IsFixedSize {
      get {
        return _IsFixedSize;
      }
    }

    Boolean IList.IsReadOnly {
      get {
        return _IsReadOlny;
      }
    }


    // Nested Types 
    [Serializable]
    private class EntriesEnumerator : IDictionaryEnumerator, IEnumerator {
      /// <summary>
      /// Holds the array reference and count taken at construction. An insert that grows the array,
      /// or a Clear, replaces the owner's array, so the enumerator keeps reading the old one;
      /// changes made in place are still seen.
      /// </summary>
      private DictionaryEntry[] _collection;
      private Int32 _count;
      private DictionaryEntry _Curent;
      private Int32 _index;

      protected DictionaryEntry Curent {
        get {
          return _Curent;
        }
      }

      public EntriesEnumerator(CollectionBaseEx aCollection) {
        _index = -1;
        _count = aCollection._Count;
        _collection = aCollection._collection;
      }

      // Properties 
      DictionaryEntry IDictionaryEnumerator.Entry {
        get {
          return _Curent;
        }
      }

      Object IDictionaryEnumerator.Key {
        get {
          return _Curent.Key;
        }
      }

      Object IDictionaryEnumerator.Value {
        get {
          return _Curent.Value;
        }
      }

      // Methods
      public Boolean MoveNext() {
        Boolean hasNext;
        // Once the end is passed, Current stays at the last entry; Reset only rewinds the index.
        if (!((hasNext = (++_index < _count)))) {
          return hasNext;
        }
        _Curent = _collection[_index];
        return true;
      }

      public void Reset() {
        _index = -1;
      }

      // IEnumerator Members 
      Object IEnumerator.Current {
        get {
          return _Curent;
        }
      }
    }

    /// <summary>
    /// Reimplements IEnumerator.Current to yield just the key; ValuesEnumerator does the same for
    /// the value. Entry, Key and Value behave as in the base class.
    /// </summary>
    private class KeysEnumerator : CollectionBaseEx.EntriesEnumerator, IEnumerator {
      public KeysEnumerator(CollectionBaseEx aCollection)
        : base(aCollection) {
      }

      // IEnumerator Members 
      Object IEnumerator.Current {
        get {
          return base.Curent.Key;
        }
      }
    }

    private class ValuesEnumerator : CollectionBaseEx.EntriesEnumerator, IEnumerator {
      public ValuesEnumerator(CollectionBaseEx aCollection)
        : base(aCollection) {
      }

      // IEnumerator Members 
      Object IEnumerator.Current {
        get {
          return base.Curent.Value;
        }
      }
    }

    /// <summary>
    /// A Keys or Values view of the owner, chosen by the flag. It stores nothing and reads the
    /// owner's entries on each call.
    /// </summary>
    [Serializable]
    private class KeyValueCollection : ICollection, IEnumerable {
      private CollectionBaseEx _collection;
      private Boolean _isKeyCollection;

      public KeyValueCollection(CollectionBaseEx aCollection, Boolean aIsKeyCollection) {
        _collection = aCollection;
        _isKeyCollection = aIsKeyCollection;
      }

      // IEnumerable members 
      IEnumerator IEnumerable.GetEnumerator() {
        if (_isKeyCollection) {
          return new CollectionBaseEx.KeysEnumerator(_collection);
        }
        return new CollectionBaseEx.ValuesEnumerator(_collection);
      }

      // ICollection members 
      void ICollection.CopyTo(Array aArray, Int32 aIndex) {
        // Checks that the target array has room for all entries from aIndex onward before copying
        // anything.
        if (aIndex < 0) {
          throw new ExceptionFrameworkArgumentOutOfRange("aIndex is out of range", ExceptionKind.ekDeveloper);
        }
        if ((aArray.Length - aIndex) < _collection._Count) {
          throw new ExceptionFrameworkArgument("aIndex is out of range", ExceptionKind.ekDeveloper);
        }
        if (_isKeyCollection) {
          _collection.KeysCopy(aArray, aIndex);
        } else {
          _collection.ValuesCopy(aArray, aIndex);
        }
      }

      Int32 ICollection.Count {
        get {
          return _collection._Count;
        }
      }

      Boolean ICollection.IsSynchronized {
        get {
          return _collection.IsSynchronized;
        }
      }

      Object ICollection.SyncRoot {
        get {
          return _collection.SyncRoot;
        }
      }

    }

  }
}
