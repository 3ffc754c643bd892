/*
 * Serializable pair of a key and its string value.
 */
using System;

[Serializable]
public class LocalizationItem
{
	public string key;
	public string str;
}
