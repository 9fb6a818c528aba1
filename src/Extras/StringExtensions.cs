/*
 * Parses a hex color string, with or without a leading '#', into a Unity Color, reading an
 * optional alpha pair and otherwise using full opacity.
 */
namespace Extras
{
	using System;
	using System.Globalization;
	using UnityEngine;

	public static class StringExtensions
	{
		public static Color HexStringToColor(this string hex)
		{
			// Null or empty input logs an error and returns opaque red instead of throwing.
			if (string.IsNullOrEmpty(hex))
			{
				Debug.LogError("HexToColor: ERROR - Empty String");
				return (Color) new Color32(255, 0, 0, 255);
			}
			else if (hex.Substring(0, 1) == "#")
			{
				byte r = byte.Parse(hex.Substring(1, 2), NumberStyles.HexNumber);
				byte g = byte.Parse(hex.Substring(3, 2), NumberStyles.HexNumber);
				byte b = byte.Parse(hex.Substring(5, 2), NumberStyles.HexNumber);
				
				// With '#', alpha is read only past 8 characters: "#RRGGBBAA" (9) reads it, while
				// "#RRGGBB" (7) gets 255.
				if (hex.Length > 8)
				{
					byte a = byte.Parse(hex.Substring(7, 2), NumberStyles.HexNumber);
					return new Color32(r, g, b, a);
				}
				else
				{
					return new Color32(r, g, b, 255);
				}
			}
			else
			{
				byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
				byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
				byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);

				// Without '#', "RRGGBBAA" (8 characters) exceeds 7 and reads alpha from offset 6.
				if (hex.Length > 7)
				{
					byte a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
					return new Color32(r, g, b, a);
				}
				else
				{
					return new Color32(r, g, b, 255);
				}

			}
		}
	}
}
