/*
 * DeserializeList parses the text once and walks the root array, handing each element to ToValue.
 * ToValue picks a conversion by the target type and recurses through arrays and object members,
 * and ToPlainValue handles members typed object. The parsed document is disposed once the list is
 * built, and the returned objects hold only converted values, not JSON elements. JSON properties
 * with no matching public member are skipped silently.
 */
namespace Extras
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Reflection;
	using System.Text.Json;

	/// <summary>
	/// Reads the definition files: a JSON array of records into a list of T. Public fields and
	/// properties with any setter are filled by name, nested objects and arrays recursively, enums
	/// by name; members marked [SerializationIgnore] are skipped. An object member gets a plain
	/// number, string, boolean or string array.
	/// </summary>
	public static class Json
	{
		public static List<T> DeserializeList<T>(string json)
		{
			List<T> list = new List<T>();
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				// The root must be an array; EnumerateArray throws InvalidOperationException
				// otherwise.
				foreach (JsonElement element in document.RootElement.EnumerateArray())
				{
					list.Add((T)ToValue(element, typeof(T)));
				}
			}
			return list;
		}

		private static object ToValue(JsonElement element, Type type)
		{
			// JSON null gives the type's default, e.g. 0 for an int, or null for a string or an
			// array.
			if (element.ValueKind == JsonValueKind.Null)
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			if (type == typeof(object))
			{
				return ToPlainValue(element);
			}
			if (type == typeof(string))
			{
				// ToString gives the raw text for values that are not strings, so the number 5
				// becomes "5" instead of failing.
				return element.ToString();
			}
			if (type.IsEnum)
			{
				// Names must match a member exactly, since Enum.Parse is called case-sensitively;
				// a number is taken as the underlying value.
				return element.ValueKind == JsonValueKind.String ? Enum.Parse(type, element.GetString()) : Enum.ToObject(type, element.GetInt64());
			}
			if (type == typeof(bool))
			{
				return element.GetBoolean();
			}
			if (type.IsPrimitive)
			{
				// Every number is read as a double and then converted, so 2.7 into an int becomes
				// 3 by Convert's rounding instead of failing.
				return Convert.ChangeType(element.GetDouble(), type, CultureInfo.InvariantCulture);
			}
			if (type.IsArray)
			{
				Type elementType = type.GetElementType();
				Array array = Array.CreateInstance(elementType, element.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in element.EnumerateArray())
				{
					array.SetValue(ToValue(item, elementType), i++);
				}
				return array;
			}
			// Needs a public parameterless constructor. Name matching is case-sensitive, and a
			// property is tried only when no usable field has that name.
			object obj = Activator.CreateInstance(type);
			foreach (JsonProperty property in element.EnumerateObject())
			{
				FieldInfo field = type.GetField(property.Name, BindingFlags.Public | BindingFlags.Instance);
				if (field != null && !field.IsDefined(typeof(SerializationIgnoreAttribute), true))
				{
					field.SetValue(obj, ToValue(property.Value, field.FieldType));
					continue;
				}
				PropertyInfo info = type.GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance);
				if (info != null && info.SetMethod != null && !info.IsDefined(typeof(SerializationIgnoreAttribute), true))
				{
					info.SetValue(obj, ToValue(property.Value, info.PropertyType));
				}
			}
			return obj;
		}

		private static object ToPlainValue(JsonElement element)
		{
			switch (element.ValueKind)
			{
			case JsonValueKind.Number:
				int i;
				// Whole numbers that fit an int come back boxed as int and all others as double,
				// e.g. 3 gives an int, while 3.5 or 3000000000 give doubles.
				return element.TryGetInt32(out i) ? (object)i : element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			case JsonValueKind.Array:
				// Every item becomes text, so [1, true] gives the strings "1" and "true".
				List<string> strings = new List<string>();
				foreach (JsonElement item in element.EnumerateArray())
				{
					strings.Add(item.ToString());
				}
				return strings.ToArray();
			default:
				// Strings give their value, and objects give their raw JSON text.
				return element.ToString();
			}
		}
	}
}
