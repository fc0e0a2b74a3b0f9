/*
 * Delegate shapes for ad and plugin callbacks, taking nothing, an int, a string, a string array,
 * two strings, or one or two generic arguments.
 */
using UnityEngine;

public delegate void AdAction();

public delegate void AdActionInt(int value);

public delegate void AdActionString(string value);

public delegate void AdActionStrings(string[] value);

public delegate void AdActionDoubleString(string value, string value2);

public delegate void AdAction<T>(T t);

public delegate void AdAction<T,K>(T t, K k);
