/*
 * A Dictionary subclass marked Serializable, adding no members of its own.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
{
}
