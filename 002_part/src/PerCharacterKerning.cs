/*
 * Serializable pair of a character, kept as a string, and its kerning value.
 */
using System;
using UnityEngine;

[Serializable]
public class PerCharacterKerning
{
	public string First = string.Empty;
	public float Second;

	public PerCharacterKerning(string character, float kerning)
	{
		this.First = character;
		this.Second = kerning;
	}

	public PerCharacterKerning(char character, float kerning)
	{
		this.First = "" + character;
		this.Second = kerning;
	}
	
	public char GetChar()
	{
		// Reads only the first character; an empty First, the field's default, throws
		// IndexOutOfRangeException.
		return this.First[0];
	}

	public float GetKerningValue()
	{
		return this.Second;
	}
}
