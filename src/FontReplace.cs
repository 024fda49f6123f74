/*
 * Serializable pairing of a language string with a list of UIFont assets.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class FontReplace
{
	public string lng;
	public List<UIFont> listFont;
}
