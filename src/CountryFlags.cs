/*
 * Maps country codes to flag sprites with a linear search that ignores case, so "de" finds the DE
 * entry. A null or empty code, or one with no match, gives null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CountryFlags : MonoBehaviour
{
	[Serializable]
	public class CountryFlag
	{
		public string code;
		public Sprite sprite;
	}

	public List<CountryFlag> flags = new List<CountryFlag>();

	public Sprite GetFlagForCountryCode(string countryCode)
	{
		if (string.IsNullOrEmpty(countryCode))
		{
			return null;
		}
		foreach (CountryFlag flag in flags)
		{
			if (string.Equals(flag.code, countryCode, StringComparison.OrdinalIgnoreCase))
			{
				return flag.sprite;
			}
		}
		return null;
	}
}
