using UnityEngine;

/// <summary>
/// Same shapes as AdAction, kept as a separate type, so the two are not interchangeable.
/// </summary>
public delegate void PMNAction<T>(T t);

public delegate void PMNAction<T,K>(T t, K k);
