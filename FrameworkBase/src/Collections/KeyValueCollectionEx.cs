using System;
using System.Collections;

namespace FrameworkBase.Collections
{
  /// <summary>
  /// Коллекция, элементы которой идентифицированы уникальным ключом, значение по которому может быть получено, используя индексатор [] и метод Find.
  /// </summary>
  [Serializable]
  public class KeyValueCollectionEx : CollectionBaseEx
  {
    private readonly IDictionary _dictionary;

    /// <summary>
    /// Сравнить ключи.
    /// </summary>
    /// <param name="aKey1">Первый ключ.</param>
    /// <param name="aKey2">Второй ключ.</param>
    /// <returns>Если &lt; 0 - первый ключ меньше второго; равно 0 - ключи равны; иначе первый больше второго.</returns>
    protected override int Compare(object aKey1, object aKey2)
    {
      // Keys are unboxed as int, so a key of any other type throws InvalidCastException. Explicit
      // comparisons avoid the overflow that i1 - i2 would give, e.g. int.MinValue - 1.
      int i1 = (int)aKey1, i2 = (int)aKey2;
      if (i1 < i2) return -1;
      else if (i1 > i2) return 1;
      else return 0;
    }

    public KeyValueCollectionEx() : this(16) { }

    /// <summary>
    /// _dictionary refers to this same collection, so Add, Contains and Remove go through its
    /// IDictionary implementation with boxed int keys.
    /// </summary>
    public KeyValueCollectionEx(int aCapacity) : base(aCapacity) { _dictionary = this; }

    /// <summary>
    /// Добавить элемент в коллекцию.
    /// </summary>
    /// <param name="aKey">Ключ добавляемого элемента.</param>
    /// <param name="aValue">Добавляемый элемент.</param>
    public virtual void Add(int aKey, object aValue)
    {
      _dictionary.Add(aKey, aValue);
    }

    /// <summary>
    /// Проверить, содержится ли элемент с заданным ключом в коллекции.
    /// </summary>
    /// <param name="aKey">Проверяемый ключ.</param>
    /// <returns>True - элемента с заданным ключом содержится в коллекции; иначе false.</returns>
    public virtual bool Contains(int aKey)
    {
      return _dictionary.Contains(aKey);
    }

    /// <summary>
    /// Обращение к свойству объекта.
    /// </summary>
    /// <param name="aKey">Ключ, по которому ищется объект.</param>
    /// <returns>Значение искомого объекта.</returns>
    public object this[int aKey]
    {
      // The cast reaches the IDictionary indexer; the key is boxed and compared through Compare.
      get { return ((IDictionary)this)[aKey]; }
      set { ((IDictionary)this)[aKey] = value; }
    }

    /// <summary>
    /// Поиск объекта по ключу, если объект не найден, то aValue не определена
    /// </summary>
    /// <param name="aKey">Ключ, по которому ищется объект.</param>
    /// <param name="aValue">Значение искомого объекта.</param>
    /// <returns>True - объект найден; иначе false.</returns>
    public virtual bool Find(int aKey, out object aValue)
    {
      // The cast to object selects the other Find overload; without it this method would call
      // itself forever.
      return Find((object)aKey, out aValue);
    }

    /// <summary>
    /// Удаление элемента по ключу
    /// </summary>
    /// <param name="aKey">Ключ, по которому производитсяи удаление</param>
    public void Remove(Int32 aKey)
    {
      _dictionary.Remove(aKey);
    }

  }
}
