using System.Collections;

namespace FrameworkBase.Collections
{
	/// <summary>
	/// A NameValueCollectionEx that hold a dictionary ordered
	/// </summary>
	[System.Serializable()]
	public class NameValueCollectionEx : CollectionBaseEx
	{
		private readonly IDictionary _dictionary;

		public NameValueCollectionEx()
			: this(16)
		{
		}

		public NameValueCollectionEx(int aCapacity)
			: base(aCapacity)
		{
			// This instance is viewed through IDictionary, so Add, Contains, Remove and the
			// indexer all act on the same collection.
			_dictionary = this;
		}

		/// <summary>
		/// Adds a key with a value to the dictionary
		/// </summary>
		public void Add(string aKey, object aValue)
		{
			_dictionary.Add(aKey, aValue);
		}

		/// <summary>
		/// Returns <c>true</c> if one key is in the dictionary
		/// </summary>
		public virtual bool Contains(string aKey)
		{
			return _dictionary.Contains(aKey);
		}

		/// <summary>
		/// Do a search in the dictionary and returns the key value
		/// </summary>
		public new bool Find(string aKey, out object aValue)
		{
			return base.Find(aKey, out aValue);
		}
		
		/// <summary>
		/// Insert a key/value in the dictionary
		/// </summary>
		public void Insert(int aIndex, string aKey, object aValue)
		{
			// An empty collection or an index equal to Count appends through Add. Any other index
			// inserts a DictionaryEntry at that position through IList.
			if (this.Count > 0 && aIndex != this.Count)
				((IList)this).Insert(aIndex, new DictionaryEntry(aKey, aValue));
			else
				Add(aKey, aValue);
		}
		
		/// <summary>
		/// Removes a key from the dictionary
		/// </summary>
		public void Remove(string aKey)
		{
			_dictionary.Remove(aKey);
		}
		/// <summary>
		/// Returns the value of a key
		/// </summary>
		public object this[string aKey]
		{
			get { return _dictionary[aKey]; }
			set { _dictionary[aKey] = value; }
		}
	}
}
